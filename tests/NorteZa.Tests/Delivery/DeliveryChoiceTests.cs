/*
 * These tests cover the guest's first choice between store pickup and delivery, and a later change
 * of pickup store. Pickup goes through a city and its outlets. Delivery goes through who receives
 * the order, the address details and a map pin. The tests check the validation errors on each
 * page, the `Settings` flags the app keeps, and the default location on the server user.
 * `PickUpAtNugegoda` holds the pickup path for several tests and returns the app on its home page.
 */
using System.Linq;
using NorteZa.Helpers.Settings;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.LMDModule.View;
using NorteZa.LMDModule.ViewModel;
using NorteZa.UserModule.Delivery.View;
using NorteZa.UserModule.Delivery.ViewModel;
using Xamarin.Forms.Platform.Host;
using Xunit;
using NorteZa.Tests.Home;
using NorteZa.Tests.Menu;
using static NorteZa.Tests.Delivery.DeliverySteps;

namespace NorteZa.Tests.Delivery
{
    /// <summary>
    /// Runs one at a time with the other "app" collection classes, on one shared `AppFixture`.
    /// </summary>
    [Collection("app")]
    public class DeliveryChoiceTests
    {
        private readonly AppFixture fixture;

        public DeliveryChoiceTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void StorePickupSavesTheOutletAndThanksTheShopper()
        {
            // All the checks sit in the helper, with the store kept as the default.
            PickUpAtNugegoda();
        }

        [Fact]
        public void PickupNotKeptAsDefaultServesHomeAndSearchFromTheChosenStore()
        {
            var app = PickUpAtNugegoda(asDefault: false);
            // Nugegoda holds 4 of the featured bananas and no black tea (the first store 40 and 35).
            var home = (HomaMaincategoryViewModel)Vm(AppFixture.CurrentPage(app));
            // The home page must list the featured bananas with the chosen store's stock of 4.
            Assert.True(AppFixture.WaitFor(() => home.FeaturedItems.Any(p => p.id == "P100")));
            Assert.Equal(4, home.FeaturedItems.First(p => p.id == "P100").availableStock);

            var search = SearchTests.OpenSearch(app);
            SearchTests.TypeAndSearch(app, search, "tea");
            Assert.True(AppFixture.WaitFor(() => search.ItemList.Any(i => i.ItemId == "P410")));
            // Its row reads "Out of stock"; the coffee's (3 there) does not.
            var list = FormsHost.Invoke(() => MenuTests.Find<Xamarin.Forms.ListView>(AppFixture.CurrentPage(app)));
            // Finds the row shown for the item and its "Out of stock" label. `Single` fails if the
            // row has no such label or more than one.
            bool OutOfStock(string id)
            {
                var row = HomeSteps.ItemView(list, FormsHost.Invoke(() => search.ItemList.First(i => i.ItemId == id)));
                return FormsHost.Invoke(() => HomeSteps.Views<Xamarin.Forms.Label>(row).Single(l => l.Text == "Out of stock").IsVisible);
            }
            Assert.True(OutOfStock("P410"));
            // The coffee is in stock at the chosen store, so its label stays hidden.
            Assert.False(OutOfStock("P411"));
        }

        /// <summary>
        /// With `asDefault` false, the page's checkbox is tapped to untick "default pickup", so the
        /// server user keeps no default. Either way the app's settings must record pickup at O2.
        /// </summary>
        private App PickUpAtNugegoda(bool asDefault = true)
        {
            var app = StartAsGuest(fixture);
            var choice = (DeliveryPickupViewModel)Vm(AppFixture.CurrentPage(app));
            Run(choice.ICommand_CheckedStorePickup);
            Run(choice.ICommandContinue);
            var page = WaitForPage<StorePickupPage>(app);
            var vm = (StorePickupViewModel)Vm(page);
            Assert.True(AppFixture.WaitFor(() => vm.cityList.Count > 0));

            Set(() => vm.SelectedDeliveryCity = vm.cityList.First(c => c.name == "Colombo"));
            // Selecting a city does not load outlets on its own here; this command loads them.
            Run(vm.SelectBySelection_BehaviorSuburb);
            Assert.True(AppFixture.WaitFor(() => vm.OutletList.Count > 0));
            // Colombo lists two outlets in this order.
            Assert.Equal(new[] { "Rentenor Kollupitiya", "Rentenor Nugegoda" }, vm.OutletList.Select(o => o.name).ToArray());
            Set(() => vm.SelectedSuburb = vm.OutletList.First(o => o.name == "Rentenor Nugegoda"));
            if (!asDefault)
            {
                // Taps the first `CheckBox` on the page, which must be the default-pickup box,
                // since the check that follows expects it unticked.
                HomeSteps.Tap(FormsHost.Invoke(() => MenuTests.Find<Plugin.InputKit.Shared.Controls.CheckBox>(page)));
                Assert.False(vm.IsDefaultPickups);
            }
            Run(vm.ICommandContinueTappedcmd);

            ThanksThenHome(app);
            Assert.Equal("Pickup", Settings.deliveryOptionFlag);
            Assert.Equal("O2", Settings.outletIdFlag);
            // The user's default becomes O2 only when kept as default; otherwise it stays null.
            Assert.Equal(asDefault ? "O2" : null, CurrentUser(fixture).DefaultObjectId);
            return app;
        }

        [Fact]
        public void ChangingTheLocationLaterNeedsACityAndOutletThenSavesTheNewStore()
        {
            var app = PickUpAtNugegoda();
            Navigate(n => n.NavigateToAsync<ChangeDeliveryLocationViewModel>());
            var vm = (ChangeDeliveryLocationViewModel)Vm(WaitForPage<ChangeDeliveryLocation>(app));
            // A saved pickup opens the change page in click-and-collect mode, with cities loaded.
            Assert.True(AppFixture.WaitFor(() => vm.IsClickCollect && vm.cityList.Count > 0));

            // Confirming before any choice must raise both the city and the outlet errors.
            Run(vm.ICommandConfirm);
            Assert.True(AppFixture.WaitFor(() => vm.IsCityError && vm.IsOutletError));
            Set(() => vm.SelectedCity = vm.cityList.First(c => c.name == "Kandy"));
            // On this page, choosing a city loads its outlets without a separate command.
            Assert.True(AppFixture.WaitFor(() => vm.OutletList.Count > 0));
            Set(() => vm.SelectedOutlet = vm.OutletList.First(o => o.name == "Rentenor Kandy"));
            Run(vm.ICommandConfirm);

            WaitForPage<NorteZa.HomeModule.HomePage.View.HomaMaincategoryPage>(app);
            Assert.Equal("O3", Settings.outletIdFlag);
            Assert.Equal("11", Settings.cityIdFlag);
            // Unlike the first choice, this change sets the server default to the new store.
            Assert.Equal("O3", CurrentUser(fixture).DefaultObjectId);
        }

        [Fact]
        public void StorePickupWithoutCityOrOutletShowsBothErrors()
        {
            var app = StartAsGuest(fixture);
            var choice = (DeliveryPickupViewModel)Vm(AppFixture.CurrentPage(app));
            Run(choice.ICommand_CheckedStorePickup);
            Run(choice.ICommandContinue);
            var page = WaitForPage<StorePickupPage>(app);
            var vm = (StorePickupViewModel)Vm(page);
            Assert.True(AppFixture.WaitFor(() => vm.cityList.Count > 0));

            Run(vm.ICommandContinueTappedcmd);

            // Continue with neither city nor outlet chosen must show both errors and stay on the
            // page.
            Assert.True(AppFixture.WaitFor(() => vm.IsVisibleDeliveryCityError && vm.IsVisibleSuburbError));
            Assert.IsType<StorePickupPage>(AppFixture.CurrentPage(app));
        }

        /// <summary>Delivery for me: new address, details, the map pin at the current location, saved.</summary>
        [Fact]
        public void DeliveryForMeSavesTheNewAddressWithTheMapPin()
        {
            var app = StartAsGuest(fixture);
            var detail = OpenNewAddressDetails(app, forMe: true);
            var vm = (SetupDeliveryInfoDetailPageViewModel)Vm(detail);
            Assert.True(AppFixture.WaitFor(() => vm.countryList != null && vm.countryList.Count > 0 && vm.cityList != null && vm.cityList.Count > 0));
            // Picking the country reloads the cities (the picker's behaviour), then the city loads its suburbs.
            var cities = FormsHost.Invoke(() => vm.cityList);
            Set(() => vm.country1 = vm.countryList[0]);
            Assert.True(AppFixture.WaitFor(() => vm.cityList != cities && vm.cityList.Count > 0));
            Set(() => vm.city1 = vm.cityList.First(c => c.name == "Colombo"));
            Assert.True(AppFixture.WaitFor(() => vm.suburbList != null && vm.suburbList.Count > 0));
            Set(() =>
            {
                vm.suburb1 = vm.suburbList.First(s => s.name == "Kollupitiya");
                vm.HouseNo = "12";
                vm.StreetName = "Galle Road";
                vm.Label = "Home flat";
            });
            Run(vm.ICommandNextButtonTapped);

            var map = WaitForPage<MapPage>(app);
            var mapVm = (MapPageViewModel)Vm(map);
            // Sets the device position that the current-location command is expected to read.
            Xamarin.Essentials.Geolocation.Position = new Xamarin.Essentials.Location(6.9000, 79.8550);
            Run(mapVm.ICommandGetCurrentLocation);
            Assert.True(AppFixture.WaitFor(() => mapVm.Maps.Pins.Count == 1));
            // The pin must sit at the set latitude, compared to 4 decimal places.
            Assert.Equal(6.9000, FormsHost.Invoke(() => mapVm.Maps.Pins[0].Position.Latitude), 4);
            Run(mapVm.ICommandNextButtonTapped);

            ThanksThenHome(app);
            Assert.Equal("Delivery", Settings.deliveryOptionFlag);
            var user = CurrentUser(fixture);
            lock (fixture.State.Sync)
            {
                // The server stores the address under the id the app keeps in its settings, and
                // the user's default must point at it. "100" is the suburb id expected for
                // Kollupitiya.
                var saved = fixture.State.Addresses[Settings.deliveryAddressIdFlag];
                Assert.Equal(saved["deliveryAddressId"].ToString(), user.DefaultObjectId);
                Assert.Equal("Galle Road", saved["address2"].ToString());
                Assert.Equal("100", saved["suburbId"].ToString());
                Assert.Equal(6.9000, (double)saved["location"]["latitude"], 4);
            }
        }

        [Fact]
        public void EmptyAddressDetailsShowTheFieldErrorsAndStayOnThePage()
        {
            var app = StartAsGuest(fixture);
            var detail = OpenNewAddressDetails(app, forMe: true);
            var vm = (SetupDeliveryInfoDetailPageViewModel)Vm(detail);
            Assert.True(AppFixture.WaitFor(() => vm.cityList != null && vm.cityList.Count > 0));
            // Fills only the text fields with very short values and leaves country, city and
            // suburb unset.
            Set(() => { vm.HouseNo = "1"; vm.StreetName = "Rd"; vm.Label = "Ho"; });

            Run(vm.ICommandNextButtonTapped);

            // The street and label are flagged along with the three unset pickers, while a
            // one-character house number is accepted.
            Assert.True(AppFixture.WaitFor(() => vm.IsStreetNameVisible && vm.IsLabelVisible && vm.IsCountryVisible && vm.IsCityVisible && vm.IsSuburbVisible));
            Assert.False(FormsHost.Invoke(() => vm.IsHouseNoVisible));
            Assert.IsType<SetupDeliveryInfoDetailPage>(AppFixture.CurrentPage(app));
        }

        [Fact]
        public void AddressPageWithoutSavedAddressOrNewChoiceAsksForALocation()
        {
            var app = StartAsGuest(fixture);
            var choice = (DeliveryPickupViewModel)Vm(AppFixture.CurrentPage(app));
            Run(choice.ICommandContinue);
            var who = WaitForPage<SetupDeliveryInfoPage>(app);
            // Leaves "for someone else" as it is and moves on to the address page.
            Run(((SetupDeliveryInfoPageViewModel)Vm(who)).CommandNextButtonClicked);
            var address = WaitForPage<AddressPage>(app);
            var vm = (AddressPageViewModel)Vm(address);

            // Continue with no saved address and no new-address choice must ask for a location. A
            // new guest has no saved addresses.
            Run(vm.ICommandContinue);

            Assert.True(AppFixture.WaitFor(() => vm.IsLocationVisible));
            Assert.Empty(FormsHost.Invoke(() => vm.DefaultAddressList.ToList()));
            Assert.IsType<AddressPage>(AppFixture.CurrentPage(app));
        }

        /// <summary>
        /// `IsForSomeOne` is the opposite of `forMe`. The address page then opens the detail page
        /// for the shopper's own address, or the recipient page when the order is for someone else.
        /// </summary>
        private static Xamarin.Forms.Page OpenNewAddressDetails(App app, bool forMe)
        {
            var choice = (DeliveryPickupViewModel)Vm(AppFixture.CurrentPage(app));
            Run(choice.ICommandContinue);
            var who = WaitForPage<SetupDeliveryInfoPage>(app);
            var whoVm = (SetupDeliveryInfoPageViewModel)Vm(who);
            Set(() => whoVm.IsForSomeOne = !forMe);
            Run(whoVm.CommandNextButtonClicked);
            var address = WaitForPage<AddressPage>(app);
            var vm = (AddressPageViewModel)Vm(address);
            Set(() => vm.IsNewAddressSelected = true);
            Run(vm.ICommandContinue);
            return forMe ? WaitForPage<SetupDeliveryInfoDetailPage>(app) : (Xamarin.Forms.Page)WaitForPage<SetupDeliveryInfoDetailRecipientPage>(app);
        }
    }
}
