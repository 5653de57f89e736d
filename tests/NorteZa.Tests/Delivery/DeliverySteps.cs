using System;
using System.Linq;
using System.Windows.Input;
using NorteZa.CartModule.CheckOutPage.ViewModel;
using NorteZa.CartModule.ContactlessDelivery.View;
using NorteZa.CartModule.ContactlessDelivery.ViewModel;
using NorteZa.CartModule.DateTimeSelection.View;
using NorteZa.CartModule.RefundOptionPage.View;
using NorteZa.CartModule.RefundOptionPage.ViewModel;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.LMDModule.View;
using NorteZa.LMDModule.ViewModel;
using NorteZa.Onboarding.View;
using NorteZa.Services.NavigationServices;
using NorteZa.ShopingCart.View;
using NorteZa.ShopingCart.ViewModel;
using NorteZa.UserModule.Delivery.View;
using NorteZa.UserModule.Delivery.ViewModel;
using NorteZa.UserModule.SignIn.View;
using NorteZa.UserModule.SignIn.ViewModel;
using NorteZa.Utills.DependencyInjection;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.Delivery
{
    /// <summary>Steps the delivery and checkout tests share: start, guest sign-in, commands, waits.</summary>
    public static class DeliverySteps
    {
        /// <summary>
        /// First run, then the sign-in page's guest button, as the app does; the guest of this
        /// device starts without a saved delivery choice, so the app shows the delivery/pickup page.
        /// </summary>
        public static App StartAsGuest(AppFixture fixture)
        {
            lock (fixture.State.Sync)
            {
                foreach (var guest in fixture.State.Users.Values.Where(u => u.IsGuest))
                {
                    guest.DefaultOrderTypeId = null;
                    guest.DefaultObjectId = null;
                }
            }
            fixture.FreshSettings();
            var app = fixture.Start();
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage));
            Navigate(nav => nav.NavigateToAsync<SignInPhonenumViewModel>());
            var signIn = WaitForPage<SignInPhonenumPage>(app);
            Run(signIn, ((SignInPhonenumViewModel)Vm(signIn)).CommandSignInGuestBtnClicked);
            WaitForPage<DeliveryPickupPage>(app);
            return app;
        }

        /// <summary>
        /// From the delivery/pickup page: delivery to a new home address in Colombo placed on the
        /// map, then the thank-you page and home.
        /// </summary>
        public static void SaveHomeAddress(App app)
        {
            var choice = (DeliveryPickupViewModel)Vm(WaitForPage<DeliveryPickupPage>(app));
            Run(choice.ICommandContinue);
            var who = (SetupDeliveryInfoPageViewModel)Vm(WaitForPage<SetupDeliveryInfoPage>(app));
            Run(who.CommandNextButtonClicked);
            var address = (AddressPageViewModel)Vm(WaitForPage<AddressPage>(app));
            Set(() => address.IsNewAddressSelected = true);
            Run(address.ICommandContinue);
            var vm = (SetupDeliveryInfoDetailPageViewModel)Vm(WaitForPage<SetupDeliveryInfoDetailPage>(app));
            Assert.True(AppFixture.WaitFor(() => vm.countryList != null && vm.countryList.Count > 0 && vm.cityList != null && vm.cityList.Count > 0));
            var cities = FormsHost.Invoke(() => vm.cityList);
            Set(() => vm.country1 = vm.countryList[0]);
            Assert.True(AppFixture.WaitFor(() => vm.cityList != cities && vm.cityList.Count > 0));
            Set(() => vm.city1 = vm.cityList.First(c => c.name == "Colombo"));
            Assert.True(AppFixture.WaitFor(() => vm.suburbList != null && vm.suburbList.Count > 0));
            Set(() => { vm.suburb1 = vm.suburbList[0]; vm.HouseNo = "7"; vm.StreetName = "Flower Road"; vm.Label = "Home"; });
            Run(vm.ICommandNextButtonTapped);
            var map = (MapPageViewModel)Vm(WaitForPage<MapPage>(app));
            Run(map.ICommandGetCurrentLocation);
            Assert.True(AppFixture.WaitFor(() => map.Maps.Pins.Count == 1));
            Run(map.ICommandNextButtonTapped);
            ThanksThenHome(app);
        }

        /// <summary>
        /// Delivery checkout from the cart page: the first way to receive the order and refund,
        /// tomorrow's first slot, the refund page's default; ends where the refund page goes next.
        /// </summary>
        public static void CheckoutByDelivery(App app)
        {
            var cart = (ShoppingCartViewModel)Vm(WaitForPage<ShoppingCartPage>(app));
            Assert.True(AppFixture.WaitFor(() => cart.ShoppingCollection.Count > 0));
            Run(cart.GoToPaymentTapCommand);
            var contactless = (ContactlessDeliveryOptionViewModel)Vm(WaitForPage<ContactlessDeliveryOptionPage>(app));
            Assert.True(AppFixture.WaitFor(() => contactless.RecieveOrder?.Count > 0 && contactless.Refundoption?.Count > 0));
            Set(() => contactless.SelectedRecieveOrder = contactless.RecieveOrder.First());
            Assert.True(AppFixture.WaitFor(() => contactless.Refundoption?.Count > 0));
            Set(() => contactless.SelectedRefundType = contactless.Refundoption.First());
            Run(contactless.ICommandConfirmButtonTapped);
            var slots = PickDate(app, DateTime.Today.AddDays(1));
            Set(() => slots.SelectedTimeSlot = slots.TimeSlots[0]);
            Run(slots.ICommand_NEXT_Tapped);
            var refund = (RefundOptionDeliveryViewModel)Vm(WaitForPage<RefundOptionDeliveryPage>(app));
            Assert.True(AppFixture.WaitFor(() => refund.SelectedrefundMethod != null));
            Run(refund.ICommand_NEXT_Tapped);
        }

        /// <summary>The delivery slot page's view model, with the date picked (see PickDate).</summary>
        public static DateTimeSelectionViewModel PickDate(App app, DateTime date)
        {
            var slots = (DateTimeSelectionViewModel)Vm(WaitForPage<DeliveryTimeSelectionPage>(app));
            var navData = typeof(DateTimeSelectionViewModel).GetField("navData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            Assert.True(AppFixture.WaitFor(() => navData.GetValue(slots) != null), "slot page initialised");
            PickDate(() => slots.TimeSlots, () => slots.SelectedDate = date);
            return slots;
        }

        /// <summary>
        /// Picks a date on a page with slots through the page's date picker, whose behaviour loads the
        /// day's slots. A list that comes late replaces the picker's items and drops the slot chosen,
        /// so the page's own first load (run after the page shows) is let end before, and the date's
        /// load after.
        /// </summary>
        public static void PickDate(Func<System.Collections.ObjectModel.ObservableCollection<string>> timeSlots, Action pickDate)
        {
            var first = Settled(timeSlots);
            Set(pickDate);
            Assert.True(AppFixture.WaitFor(() => timeSlots() != first && timeSlots().Count > 0));
            Settled(timeSlots);
        }

        /// <summary>The slot list once it has stayed the same for a second.</summary>
        private static System.Collections.ObjectModel.ObservableCollection<string> Settled(Func<System.Collections.ObjectModel.ObservableCollection<string>> timeSlots)
        {
            System.Collections.ObjectModel.ObservableCollection<string> shown;
            do
            {
                shown = FormsHost.Invoke(timeSlots);
                System.Threading.Thread.Sleep(1000);
            }
            while (FormsHost.Invoke(timeSlots) != shown);
            return shown;
        }

        /// <summary>The server's user for the app's current access token.</summary>
        public static RentenorApi.User CurrentUser(AppFixture fixture)
        {
            lock (fixture.State.Sync)
            {
                var session = fixture.State.Resolve(NorteZa.Helpers.Settings.Settings.CurrentAccessToken);
                return session == null ? null : fixture.State.Users[session.UserId];
            }
        }

        /// <summary>
        /// The start-shopping thank-you page, which moves on to home by itself; waiting for home
        /// also keeps its delayed move from reaching the next test's app.
        /// </summary>
        public static void ThanksThenHome(App app)
        {
            WaitForPage<ThankyouStratShopingPage>(app);
            WaitForPage<NorteZa.HomeModule.HomePage.View.HomaMaincategoryPage>(app, 30);
            // The progress page takes itself off the stack once home has loaded; pages pushed before
            // that would be taken off in its place.
            Assert.True(AppFixture.WaitFor(() => !app.MainPage.Navigation.NavigationStack.Any(p => p is NorteZa.PartialViews.Views.ProgressIndicatorPage.View.ProgressIndicatorPage)), "progress page gone");
        }

        public static void Navigate(Func<INavigationService, System.Threading.Tasks.Task> go)
        {
            FormsHost.Invoke(() => { _ = go(Locator.Instance.Resolve<INavigationService>()); });
        }

        public static T WaitForPage<T>(App app, int seconds = 20) where T : Page
        {
            Page page = null;
            var ok = AppFixture.WaitFor(() => (page = AppFixture.CurrentPage(app)) is T, seconds);
            Assert.True(ok, $"expected {typeof(T).Name}, shown: {page?.GetType().Name}");
            return (T)page;
        }

        public static object Vm(Page page)
        {
            return FormsHost.Invoke(() => page.BindingContext);
        }

        public static void Run(Page page, ICommand command)
        {
            FormsHost.Invoke(() => command.Execute(null));
        }

        public static void Run(ICommand command)
        {
            FormsHost.Invoke(() => command.Execute(null));
        }

        public static void Set(Action action)
        {
            FormsHost.Invoke(action);
        }
    }
}
