/*
 * Tests for delivery to someone else, each run against the shared AppFixture server. Each test
 * starts as a fresh guest on the delivery/pickup page, walks to the recipient detail page through
 * OpenRecipientPage, and drives its view model on the main thread through FormsHost. The first
 * test picks India from the country popup, saves an address and reads it back from the server's
 * state, then reopens it for editing twice, the second time with the reference-data route dropped.
 * The other two tests check the name and phone validation without leaving the page.
 */
using System.Linq;
using Acr.UserDialogs;
using NorteZa.Helpers.Settings;
using NorteZa.LMDModule.View;
using NorteZa.LMDModule.ViewModel;
using NorteZa.PartialViews.Popups.CountryPickupPopups;
using NorteZa.UserModule.Delivery.View;
using NorteZa.UserModule.Delivery.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Host;
using Xunit;
using static NorteZa.Tests.Delivery.DeliverySteps;

namespace NorteZa.Tests.Delivery
{
    /// <summary>
    /// Tests in the "app" collection share one AppFixture and its server, so any change to server
    /// state is made under State.Sync and undone before the test ends.
    /// </summary>
    [Collection("app")]
    public class RecipientTests
    {
        private readonly AppFixture fixture;

        public RecipientTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Delivery for someone else: recipient, phone country from the picker, address, map, saved.</summary>
        [Fact]
        public void DeliveryForSomeoneElseSavesTheRecipient()
        {
            // StartAsGuest returns only once DeliveryPickupPage is showing, which
            // OpenRecipientPage relies on because it reads the current page without waiting.
            var app = StartAsGuest(fixture);
            var vm = OpenRecipientPage(app);
            // Before any pick, the page starts on +94 with a nine-digit minimum.
            Assert.True(AppFixture.WaitFor(() => vm.CountryCode == "+94" && vm.MinPhoneDigits == 9));

            Run(vm.CommandSelectCountryTapped);
            // The picker is a popup rather than a page, so it is found on top of the popup stack.
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is CountrySelect));
            var picker = FormsHost.Invoke(() => (CountrySelect)PopupNavigation.Instance.PopupStack.Last());
            Assert.Equal(new[] { "Sri Lanka", "India", "United Kingdom" }, picker.Countries.Select(c => c.CountryName).ToArray());
            Set(() => picker.SelectCountry(picker.Countries.First(c => c.CountryName == "India")));
            // The pop is not awaited; the wait below sees the picker's choice reach the view model
            // as +91 and a ten-digit minimum.
            Set(() => { _ = PopupNavigation.Instance.PopAsync(); });
            Assert.True(AppFixture.WaitFor(() => vm.CountryCode == "+91" && vm.MinPhoneDigits == 10));

            FillAddress(vm);
            Set(() => { vm.RecipientName = "Nimal Perera"; vm.MobileNoEntryValues = "9876543210"; });
            Run(vm.ICommandNextButtonTapped);

            var map = WaitForPage<MapPage>(app);
            var mapVm = (MapPageViewModel)Vm(map);
            Run(mapVm.ICommandGetCurrentLocation);
            Assert.True(AppFixture.WaitFor(() => mapVm.Maps.Pins.Count == 1));
            Run(mapVm.ICommandNextButtonTapped);

            ThanksThenHome(app);
            // Saving for someone else leaves deliveryAddressIsMe false, and deliveryAddressIdFlag
            // holds the key of the address the server stored.
            Assert.False(Settings.deliveryAddressIsMe);
            lock (fixture.State.Sync)
            {
                var saved = fixture.State.Addresses[Settings.deliveryAddressIdFlag];
                Assert.Equal("Nimal Perera", saved["recepientName"].ToString());
                Assert.Equal("9876543210", saved["contactNo"].ToString());
                // "2" is the country id saved for India, the same id the edit page reads back
                // below.
                Assert.Equal("2", saved["contactNoCountryId"].ToString());
                Assert.False((bool)saved["isMe"]);
            }

            // Editing it later restores the number's country with that country's digit limits.
            var edit = EditSavedAddress(app);
            // HouseNo "4" is what FillAddress entered, so seeing it means the saved address has
            // loaded into the edit page.
            Assert.True(AppFixture.WaitFor(() => edit.CountryCode == "+91" && edit.HouseNo == "4"));
            // For India both the minimum and the maximum are ten digits.
            Assert.Equal((10, 10, "2"), FormsHost.Invoke(() => (edit.MinPhoneDigits, edit.MaxPhoneDigits, edit.countryId)));

            // When the reference data cannot be reached, the page still takes its loading off.
            const string route = "shared-service/getreferencedata";
            // The route stays on the server's DroppedRoutes only inside the try; the finally block
            // removes it even when an assertion fails, so later tests see it again.
            lock (fixture.State.Sync)
            {
                fixture.State.DroppedRoutes.Add(route);
            }
            try
            {
                edit = EditSavedAddress(app);
                // The title shows the page has opened; loading must already be off, because no
                // reference data arrives to turn it off.
                Assert.True(AppFixture.WaitFor(() => edit.PageTitle == "Save Address"));
                Assert.False(((UserDialogsImpl)UserDialogs.Instance).IsLoading);
            }
            finally
            {
                lock (fixture.State.Sync)
                {
                    fixture.State.DroppedRoutes.Remove(route);
                }
            }
        }

        /// <summary>
        /// Clearing the dialog log first means the hideloading wait below matches only this visit's
        /// first list, not an earlier one.
        /// </summary>
        private static SetupDeliveryInfoDetailRecipientPageViewModel EditSavedAddress(App app)
        {
            UserDialogs.ClearLog();
            Navigate(n => n.NavigateToAsync<ChangeDeliveryLocationViewModel>());
            var change = (ChangeDeliveryLocationViewModel)Vm(WaitForPage<ChangeDeliveryLocation>(app));
            // "Someone else" is tapped once the page's first list (the shopper's own) is in.
            Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Any(d => d.Kind == "hideloading")));
            Run(change.ICommandSomeOneElseTapped);
            Assert.True(AppFixture.WaitFor(() => change.AddressList?.Count > 0));
            // The edit command takes the row as its parameter, so it is run directly with the row
            // whose id matches the saved address.
            FormsHost.Invoke(() => change.ICommandListEditButtonTapped.Execute(change.AddressList.First(a => a.Address.deliveryAddressId == Settings.deliveryAddressIdFlag)));
            return (SetupDeliveryInfoDetailRecipientPageViewModel)Vm(WaitForPage<SetupDeliveryInfoDetailRecipientPage>(app));
        }

        /// <summary>
        /// "Ann" and the five-digit "77123" both fail; "Annette" clears only the name error while
        /// the phone error still blocks moving on.
        /// </summary>
        [Fact]
        public void ShortRecipientNameAndPhoneShowTheirErrorsAndStayOnThePage()
        {
            var app = StartAsGuest(fixture);
            var vm = OpenRecipientPage(app);
            Assert.True(AppFixture.WaitFor(() => vm.MinPhoneDigits == 9));
            FillAddress(vm);
            Set(() => { vm.RecipientName = "Ann"; vm.MobileNoEntryValues = "77123"; });

            Run(vm.ICommandNextButtonTapped);

            Assert.True(AppFixture.WaitFor(() => vm.IsRecipientNameVisible && vm.IsmobileNoEntryErrorMessageVisible));
            // The short pause gives any navigation the Next command might start a chance to happen
            // before the page is checked as unchanged.
            System.Threading.Thread.Sleep(500);
            Assert.IsType<SetupDeliveryInfoDetailRecipientPage>(AppFixture.CurrentPage(app));

            // A long enough name alone still leaves the short phone number blocking the form.
            Set(() => vm.RecipientName = "Annette");
            Run(vm.ICommandNextButtonTapped);
            Assert.True(AppFixture.WaitFor(() => !vm.IsRecipientNameVisible && vm.IsmobileNoEntryErrorMessageVisible));
            System.Threading.Thread.Sleep(500);
            Assert.IsType<SetupDeliveryInfoDetailRecipientPage>(AppFixture.CurrentPage(app));
        }

        /// <summary>
        /// Passing false to the focus command stands for leaving the field: an empty value gives
        /// one message, seven digits (below the nine-digit minimum) give another, and nine digits
        /// give none.
        /// </summary>
        [Fact]
        public void PhoneLeavingFocusExplainsEmptyAndTooShortNumbers()
        {
            var app = StartAsGuest(fixture);
            var vm = OpenRecipientPage(app);
            Assert.True(AppFixture.WaitFor(() => vm.MinPhoneDigits == 9));

            FormsHost.Invoke(() => vm.CommandPhoneNumberFocusChanged.Execute(false));
            Assert.Equal("Please enter your mobile number", FormsHost.Invoke(() => vm.PhoneNumberErrorMessage));
            Assert.True(FormsHost.Invoke(() => vm.IsmobileNoEntryErrorMessageVisible));

            Set(() => vm.MobileNoEntryValues = "7712345");
            // Typing hides the error straight away; it only comes back on the next focus-out.
            Assert.False(FormsHost.Invoke(() => vm.IsmobileNoEntryErrorMessageVisible));
            FormsHost.Invoke(() => vm.CommandPhoneNumberFocusChanged.Execute(false));
            Assert.Equal("Please enter a valid mobile number", FormsHost.Invoke(() => vm.PhoneNumberErrorMessage));
            Assert.True(FormsHost.Invoke(() => vm.IsmobileNoEntryErrorMessageVisible));

            Set(() => vm.MobileNoEntryValues = "771234567");
            FormsHost.Invoke(() => vm.CommandPhoneNumberFocusChanged.Execute(false));
            Assert.False(FormsHost.Invoke(() => vm.IsmobileNoEntryErrorMessageVisible));
        }

        /// <summary>
        /// IsForSomeOne set before Next leads to the recipient variant of the detail page rather
        /// than the shopper's own.
        /// </summary>
        private static SetupDeliveryInfoDetailRecipientPageViewModel OpenRecipientPage(App app)
        {
            var choice = (DeliveryPickupViewModel)Vm(AppFixture.CurrentPage(app));
            Run(choice.ICommandContinue);
            var who = WaitForPage<SetupDeliveryInfoPage>(app);
            var whoVm = (SetupDeliveryInfoPageViewModel)Vm(who);
            Set(() => whoVm.IsForSomeOne = true);
            Run(whoVm.CommandNextButtonClicked);
            var address = WaitForPage<AddressPage>(app);
            var addressVm = (AddressPageViewModel)Vm(address);
            Set(() => addressVm.IsNewAddressSelected = true);
            Run(addressVm.ICommandContinue);
            return (SetupDeliveryInfoDetailRecipientPageViewModel)Vm(WaitForPage<SetupDeliveryInfoDetailRecipientPage>(app));
        }

        /// <summary>
        /// The city list instance is kept so the wait can tell when picking a country replaces it;
        /// Kandy and Peradeniya must exist in the server's data, or First throws.
        /// </summary>
        private static void FillAddress(SetupDeliveryInfoDetailRecipientPageViewModel vm)
        {
            Assert.True(AppFixture.WaitFor(() => vm.countryList != null && vm.countryList.Count > 0 && vm.cityList != null && vm.cityList.Count > 0));
            var cities = FormsHost.Invoke(() => vm.cityList);
            Set(() => vm.country1 = vm.countryList[0]);
            Assert.True(AppFixture.WaitFor(() => vm.cityList != cities && vm.cityList.Count > 0));
            Set(() => vm.city1 = vm.cityList.First(c => c.name == "Kandy"));
            Assert.True(AppFixture.WaitFor(() => vm.suburbList != null && vm.suburbList.Count > 0));
            Set(() =>
            {
                vm.suburb1 = vm.suburbList.First(s => s.name == "Peradeniya");
                vm.HouseNo = "4";
                vm.StreetName = "Temple Road";
                vm.Label = "Mother's house";
            });
        }
    }
}
