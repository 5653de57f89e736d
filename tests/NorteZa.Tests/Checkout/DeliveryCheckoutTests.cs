/*
 * These tests cover home-delivery checkout. A shopper with a saved home address goes from the cart
 * through the contactless options, a delivery date and slot, a refund option and the card payment
 * choice. The tests then check that the server's order holds each choice, and that the delivery
 * charge is added to a cart of weighed items. Server records are read under the state's lock once
 * the card page shows, since the order exists by then.
 */
using System;
using System.Linq;
using NorteZa.CartModule.CheckOutPage.View;
using NorteZa.CartModule.CheckOutPage.ViewModel;
using NorteZa.CartModule.ContactlessDelivery.View;
using NorteZa.CartModule.ContactlessDelivery.ViewModel;
using NorteZa.CartModule.RefundOptionPage.View;
using NorteZa.CartModule.RefundOptionPage.ViewModel;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.Tests.Home;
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
            // With a saved home address, go-to-payment leads to the contactless options rather
            // than the pickup details.
            SaveHomeAddress(app);
            var cart = Locator.Instance.Resolve<IViewModelRepositoryService<CartItemsRepositoryService>>();
            FormsHost.RunOnMainThread(async () =>
            {
                // Rewrites the device cart on the main thread and blocks until done, so the cart
                // page is expected to list only the apples.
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
            // Waits for both the receive-order choices and the refund options to load from the
            // server.
            Assert.True(AppFixture.WaitFor(() => contactless.RecieveOrder != null && contactless.RecieveOrder.Count > 0 && contactless.Refundoption != null && contactless.Refundoption.Count > 0));
            Assert.Contains("Leave it at my door", FormsHost.Invoke(() => contactless.RecieveOrder.Select(o => o.name).ToList()));
            // Choosing how to receive the order reloads the refund options for it (the picker's behaviour).
            Set(() => contactless.SelectedRecieveOrder = contactless.RecieveOrder.First(o => o.name == "Leave it at my door"));
            Assert.True(AppFixture.WaitFor(() => contactless.Refundoption != null && contactless.Refundoption.Count > 0));
            Set(() => contactless.SelectedRefundType = contactless.Refundoption.First());
            Run(contactless.ICommandConfirmButtonTapped);

            // Tomorrow's delivery slots are used: there are four, and the first is "09:00 -
            // 12:00".
            var slots = PickDate(app, DateTime.Today.AddDays(1));
            Assert.Equal(4, FormsHost.Invoke(() => slots.TimeSlots.Count));
            Assert.Equal("09:00 - 12:00", FormsHost.Invoke(() => slots.TimeSlots[0]));
            // Next with no slot chosen must raise the slot error instead of moving on.
            Run(slots.ICommand_NEXT_Tapped);
            Assert.True(AppFixture.WaitFor(() => slots.IstimeSlotsErrorMessageVisible));
            Set(() => slots.SelectedTimeSlot = slots.TimeSlots[0]);
            Run(slots.ICommand_NEXT_Tapped);

            // The refund page starts on the server's default option; Next needs one chosen.
            var refund = (RefundOptionDeliveryViewModel)Vm(WaitForPage<RefundOptionDeliveryPage>(app));
            Assert.True(AppFixture.WaitFor(() => refund.SelectedrefundMethod?.name == "Refund to my card"));
            // Clears the server's default refund choice, so Next's validation can be checked.
            Set(() => refund.SelectedrefundMethod = null);
            Run(refund.ICommand_NEXT_Tapped);
            Assert.True(AppFixture.WaitFor(() => refund.IsrefundMethodErrorMessageVisible));
            Set(() => refund.SelectedrefundMethod = refund.Refundoption.First(o => o.name == "Store credit"));
            Run(refund.ICommand_NEXT_Tapped);

            var select = (SelectCardPaymentViewModel)Vm(WaitForPage<SelectCardPaymentPage>(app));
            Run(select.ICommandPay);
            // Reaching the card page is what guarantees the order exists for the checks below.
            WaitForPage<CardDetailsPage>(app);
            lock (fixture.State.Sync)
            {
                var order = fixture.State.Orders.Values.Single(o => o.UserId == CurrentUser(fixture).Id);
                Assert.Equal("Store credit", order.RefundOption);
                Assert.Equal("09:00 - 12:00", order.TimeSlot);
                // The order must carry the address id the app keeps in its settings after saving
                // the home address.
                Assert.Equal(NorteZa.Helpers.Settings.Settings.deliveryAddressIdFlag, order.DeliveryAddressId);
            }
        }

        /// <summary>
        /// Bread (450 g a tap) twice and cheese (200 g) once, by taps on their pages: the cart
        /// prices them as the server does, and the card page asks the server's total with its
        /// delivery charge.
        /// </summary>
        [Fact]
        public void AWeighedCartByDeliveryIsAskedWhatTheServerCharges()
        {
            // A signed-in shopper is used here rather than a guest.
            var (app, _) = NorteZa.Tests.Loyalty.SignInSteps.SignedIn(fixture);
            SaveHomeAddress(app);
            NorteZa.Tests.Cart.CartSteps.FillCart();
            var bread = ItemDetailTests.OpenFromSearch(app, "bread", "P300");
            Run(bread.AddItemCommand);
            // Each add is awaited, so the second tap starts from a quantity of 1 and ends at 2.
            Assert.True(AppFixture.WaitFor(() => ItemDetailTests.CartQty("P300") == 1));
            Run(bread.AddItemCommand);
            Assert.True(AppFixture.WaitFor(() => ItemDetailTests.CartQty("P300") == 2));
            var cheese = ItemDetailTests.OpenFromSearch(app, "cheddar", "P210");
            Run(cheese.AddItemCommand);
            Assert.True(AppFixture.WaitFor(() => ItemDetailTests.CartQty("P210") == 1));

            Navigate(nav => nav.NavigateToAsync<ShoppingCartViewModel>());
            var cartVm = (ShoppingCartViewModel)Vm(WaitForPage<ShoppingCartPage>(app));
            // The subtotal must be 360 + 1250 = 1610. The failure message carries the actual
            // subtotal.
            Assert.True(AppFixture.WaitFor(() => cartVm.ShoppingCollection.Count == 2 && cartVm.ShoppingCartSubTotal == 360 + 1250), "cart " + FormsHost.Invoke(() => cartVm.ShoppingCartSubTotal));
            CheckoutByDelivery(app);

            var select = (SelectCardPaymentViewModel)Vm(WaitForPage<SelectCardPaymentPage>(app));
            // The card choice page shows the subtotal plus a 250 delivery charge: 1610 + 250 =
            // 1860.
            Assert.Equal(1610 + 250, FormsHost.Invoke(() => select.TotalAmount));
            Run(select.ICommandPay);
            var card = (CardDetailsViewModel)Vm(WaitForPage<CardDetailsPage>(app));
            Assert.Equal(1860, FormsHost.Invoke(() => card.Amount));
            lock (fixture.State.Sync)
            {
                var order = fixture.State.Orders.Values.Single(o => o.UserId == CurrentUser(fixture).Id);
                // The server's order and its payment must both hold the charge of 250 and the
                // total of 1860.
                Assert.Equal((250.0, 1860.0), (order.DeliveryCharge, order.Total));
                Assert.Equal(1860, fixture.State.Payments[order.OrderNo].Amount);
            }
        }
    }
}
