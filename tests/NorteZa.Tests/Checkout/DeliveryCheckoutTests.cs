using System;
using System.Linq;
using NorteZa.CartModule.CheckOutPage.View;
using NorteZa.CartModule.CheckOutPage.ViewModel;
using NorteZa.CartModule.ContactlessDelivery.View;
using NorteZa.CartModule.ContactlessDelivery.ViewModel;
using NorteZa.CartModule.RefundOptionPage.View;
using NorteZa.CartModule.RefundOptionPage.ViewModel;
using NorteZa.LMDModule.View;
using NorteZa.LMDModule.ViewModel;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.ShopingCart.View;
using NorteZa.ShopingCart.ViewModel;
using NorteZa.UserModule.Delivery.View;
using NorteZa.UserModule.Delivery.ViewModel;
using NorteZa.Utills.DependencyInjection;
using Xamarin.Forms.Platform.Host;
using Xunit;
using static NorteZa.Tests.Delivery.DeliverySteps;

namespace NorteZa.Tests.Checkout
{
    [Collection("app")]
    public class DeliveryCheckoutTests
    {
        private readonly AppFixture fixture;

        public DeliveryCheckoutTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Delivery shopper: contactless option and refund from the server, then the day's delivery slots.</summary>
        [Fact]
        public void DeliveryCheckoutOffersTheServersOptionsThenTheDaysSlots()
        {
            var app = StartAsGuest(fixture);
            SaveHomeAddress(app);
            var cart = Locator.Instance.Resolve<IViewModelRepositoryService<CartItemsRepositoryService>>();
            FormsHost.RunOnMainThread(async () =>
            {
                await cart.RemoveRecord(null);
                await cart.InsertRecord(new CartItemsTable
                {
                    ITEM_ID = "P101", ITEM_NAME = "Red Apple", CART_ITEM_QTY = 2, CART_ITEM_PRICE = 150, CART_ITEM_DISCOUNTED_PRICE = 150,
                    CART_ITEM_SLAB_QTY = 1, ITEM_MIN_PER_ORDER = 1, ITEM_BASE_QTY = 1, CART_ITEM_AVAILABLE_STOCK = 60, CART_ITEM_QTY_METRIX = "NO",
                    CART_ADDEDTIME = DateTime.Now
                });
            }).GetAwaiter().GetResult();
            Navigate(nav => nav.NavigateToAsync<ShoppingCartViewModel>());
            var cartVm = (ShoppingCartViewModel)Vm(WaitForPage<ShoppingCartPage>(app));
            Assert.True(AppFixture.WaitFor(() => cartVm.ShoppingCollection.Count == 1));
            Run(cartVm.GoToPaymentTapCommand);

            var contactless = (ContactlessDeliveryOptionViewModel)Vm(WaitForPage<ContactlessDeliveryOptionPage>(app));
            Assert.True(AppFixture.WaitFor(() => contactless.RecieveOrder != null && contactless.RecieveOrder.Count > 0 && contactless.Refundoption != null && contactless.Refundoption.Count > 0));
            Assert.Contains("Leave it at my door", FormsHost.Invoke(() => contactless.RecieveOrder.Select(o => o.name).ToList()));
            // Choosing how to receive the order reloads the refund options for it (the picker's behaviour).
            Set(() => contactless.SelectedRecieveOrder = contactless.RecieveOrder.First(o => o.name == "Leave it at my door"));
            Assert.True(AppFixture.WaitFor(() => contactless.Refundoption != null && contactless.Refundoption.Count > 0));
            Set(() => contactless.SelectedRefundType = contactless.Refundoption.First());
            Run(contactless.ICommandConfirmButtonTapped);

            var slots = (DateTimeSelectionViewModel)Vm(WaitForPage<NorteZa.CartModule.DateTimeSelection.View.DeliveryTimeSelectionPage>(app));
            Set(() => slots.SelectedDate = DateTime.Today.AddDays(1));
            Run(slots.SelectBySelection_BehaviorSuburb);
            Assert.True(AppFixture.WaitFor(() => slots.TimeSlots.Count == 4));
            Assert.Equal("09:00 - 12:00", FormsHost.Invoke(() => slots.TimeSlots[0]));
            Run(slots.ICommand_NEXT_Tapped);
            Assert.True(AppFixture.WaitFor(() => slots.IstimeSlotsErrorMessageVisible));
            Set(() => slots.SelectedTimeSlot = slots.TimeSlots[0]);
            Run(slots.ICommand_NEXT_Tapped);

            // The refund page starts on the server's default option; Next needs one chosen.
            var refund = (RefundOptionDeliveryViewModel)Vm(WaitForPage<RefundOptionDeliveryPage>(app));
            Assert.True(AppFixture.WaitFor(() => refund.SelectedrefundMethod?.name == "Refund to my card"));
            Set(() => refund.SelectedrefundMethod = null);
            Run(refund.ICommand_NEXT_Tapped);
            Assert.True(AppFixture.WaitFor(() => refund.IsrefundMethodErrorMessageVisible));
            Set(() => refund.SelectedrefundMethod = refund.Refundoption.First(o => o.name == "Store credit"));
            Run(refund.ICommand_NEXT_Tapped);

            var select = (SelectCardPaymentViewModel)Vm(WaitForPage<SelectCardPaymentPage>(app));
            Run(select.ICommandPay);
            WaitForPage<CardDetailsPage>(app);
            lock (fixture.State.Sync)
            {
                var order = fixture.State.Orders.Values.Single(o => o.UserId == CurrentUser(fixture).Id);
                Assert.Equal("Store credit", order.RefundOption);
                Assert.Equal("09:00 - 12:00", order.TimeSlot);
                Assert.Equal(NorteZa.Helpers.Settings.Settings.deliveryAddressIdFlag, order.DeliveryAddressId);
            }
        }

        private void SaveHomeAddress(App app)
        {
            var choice = (DeliveryPickupViewModel)Vm(AppFixture.CurrentPage(app));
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
    }
}
