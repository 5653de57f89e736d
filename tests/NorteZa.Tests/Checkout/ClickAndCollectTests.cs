/*
 * These tests cover click-and-collect checkout for a guest who picked store pickup at outlet O1 in
 * Colombo and has a cart of 2 apples at 150, worth 300. Each test moves through the pages by their
 * view models: the cart, the click-and-collect details, the card payment choice and the card
 * details, ending on the thank-you page. It then checks the order and payment records on the
 * server state under its lock. The private helpers must run in order: `PickupShopperWithCart`
 * first, then `OpenClickAndCollect`, then `FillClickAndCollect`. One test reaches the payment type
 * page by direct navigation instead.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using NorteZa.CartModule.CheckOutPage.View;
using NorteZa.CartModule.CheckOutPage.ViewModel;
using NorteZa.Helpers.Settings;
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
    /// <summary>
    /// Shares the single `AppFixture` with the other "app" collection classes, and xUnit runs them
    /// one at a time.
    /// </summary>
    [Collection("app")]
    public class ClickAndCollectTests
    {
        private readonly AppFixture fixture;

        public ClickAndCollectTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Pickup shopper: cart, click-and-collect details, card, order placed; the gateway has not been paid.</summary>
        [Fact]
        public void ClickAndCollectCardOrderUnpaidIsDeclinedOnTheThankYouPage()
        {
            // Starts a pickup guest whose cart holds only the apples.
            var app = PickupShopperWithCart();
            var collect = OpenClickAndCollect(app);
            FillClickAndCollect(collect);
            Run(collect.ICommandNext);

            var select = (SelectCardPaymentViewModel)Vm(WaitForPage<SelectCardPaymentPage>(app));
            // The payment page's total is 2 × 150 = 300, with no delivery charge for pickup.
            Assert.Equal(300, FormsHost.Invoke(() => select.TotalAmount));
            Run(select.ICommandPay);
            var card = (CardDetailsViewModel)Vm(WaitForPage<CardDetailsPage>(app));
            // The order already exists on the server once the card page shows, so its number can
            // be read before any payment.
            string orderNo;
            lock (fixture.State.Sync)
            {
                // `Single` fails unless the current user has exactly one order. That holds because
                // each test starts a fresh guest.
                var order = fixture.State.Orders.Values.Single(o => o.UserId == CurrentUser(fixture).Id);
                Assert.Equal("O1", order.OutletId);
                Assert.Equal("Card", order.PaymentMethod);
                Assert.Equal("Kamal Silva", order.RecipientName);
                orderNo = order.OrderNo;
            }
            // Clears the dialog log, so the decline check below sees only dialogs raised after
            // paying.
            UserDialogs.ClearLog();
            Cart.CartSteps.EnterCard(card);
            Run(card.ICommandPay);

            var thanks = (AfterCheckoutThankYouPageViewModel)Vm(WaitForPage<AfterCheckoutThankYouPage>(app, 30));
            Assert.Equal(orderNo, FormsHost.Invoke(() => thanks.OrderNo));
            // The gateway was never marked paid, so paying ends on the thank-you page with the
            // decline message shown.
            Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Any(d => d.Message == NorteZa.Utills.Constants.PAYMENT_DECLINE_MESSAGE)));
            lock (fixture.State.Sync)
            {
                // The payment record for the order must not have reached "Paid".
                Assert.NotEqual("Paid", fixture.State.Payments[orderNo].Status);
            }
        }

        [Fact]
        public void PaidCardOrderEmptiesTheCartOnTheThankYouPage()
        {
            var app = PickupShopperWithCart();
            var collect = OpenClickAndCollect(app);
            FillClickAndCollect(collect);
            Run(collect.ICommandNext);
            var select = (SelectCardPaymentViewModel)Vm(WaitForPage<SelectCardPaymentPage>(app));
            Run(select.ICommandPay);
            var card = (CardDetailsViewModel)Vm(WaitForPage<CardDetailsPage>(app));
            lock (fixture.State.Sync)
            {
                var order = fixture.State.Orders.Values.Single(o => o.UserId == CurrentUser(fixture).Id);
                // Marks the order paid on the server before the card is submitted, so the app's
                // payment check finds it settled. A null result would mean the order number was
                // not found.
                Assert.NotNull(fixture.State.MarkPaid(order.OrderNo));
            }
            UserDialogs.ClearLog();
            Set(() =>
            {
                card.FirstName = "Kamal";
                card.LastName = "Silva";
                card.CardNumber = "4111111111111111";
                card.ExpiryMonth = "01";
                // The expiry year is always next year, so the date never falls in the past
                // whenever the test runs.
                card.ExpiryYear = (DateTime.Today.Year + 1).ToString();
                card.SecurityCode = "999";
            });
            Run(card.ICommandPay);

            var thanks = (AfterCheckoutThankYouPageViewModel)Vm(WaitForPage<AfterCheckoutThankYouPage>(app, 30));
            var repository = Locator.Instance.Resolve<IViewModelRepositoryService<CartItemsRepositoryService>>();
            // Polls the cart table every 100 ms for up to 20 seconds, reading it on the main
            // thread. `left` keeps the last count read, so a timeout fails with the rows still
            // left.
            var end = DateTime.UtcNow.AddSeconds(20);
            int left;
            while ((left = FormsHost.RunOnMainThread(async () => ((System.Collections.IList)await repository.GetAllRecords()).Count).GetAwaiter().GetResult()) > 0 && DateTime.UtcNow < end)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.Equal(0, left);
            Assert.DoesNotContain(UserDialogs.Log, d => d.Message == NorteZa.Utills.Constants.PAYMENT_DECLINE_MESSAGE);

            // The Orders link goes to the home page (its orders tab).
            Run(thanks.ICommandOrdersPageTapped);
            WaitForPage<NorteZa.HomeModule.HomePage.View.HomaMaincategoryPage>(app);
        }

        [Fact]
        public void CardDetailsRejectABadNumberAndAnExpiredDate()
        {
            var app = PickupShopperWithCart();
            var collect = OpenClickAndCollect(app);
            FillClickAndCollect(collect);
            Run(collect.ICommandNext);
            var select = (SelectCardPaymentViewModel)Vm(WaitForPage<SelectCardPaymentPage>(app));
            Run(select.ICommandPay);
            var card = (CardDetailsViewModel)Vm(WaitForPage<CardDetailsPage>(app));
            // Every field is invalid except the first name: an empty last name, a number that
            // differs from the accepted one by its last digit, month 13, last year's expiry and a
            // two-digit security code.
            Set(() =>
            {
                card.FirstName = "Kamal";
                card.LastName = "";
                card.CardNumber = "4111111111111112";
                card.ExpiryMonth = "13";
                card.ExpiryYear = (DateTime.Today.Year - 1).ToString();
                card.SecurityCode = "12";
            });

            Run(card.ICommandPay);

            // The year, number, last name and security code flags must all be raised. The month
            // has no flag checked here.
            Assert.True(AppFixture.WaitFor(() => card.IsLastNameError && card.IsCardNumberError && card.IsYearError && card.IsSecurityCodeError));
            Assert.False(FormsHost.Invoke(() => card.IsFirstNameError));
            // Gives any wrong navigation time to happen before checking that the card page is
            // still in front.
            System.Threading.Thread.Sleep(500);
            Assert.IsType<CardDetailsPage>(AppFixture.CurrentPage(app));
        }

        [Fact]
        public void ClickAndCollectWithoutDetailsShowsEachError()
        {
            var app = PickupShopperWithCart();
            var collect = OpenClickAndCollect(app);
            // Only the phone is filled, and with letters, so name, mobile, time slot and refund
            // are all left invalid.
            Set(() => collect.PhoneNumber = "12ab");

            Run(collect.ICommandNext);

            Assert.True(AppFixture.WaitFor(() => collect.IsNameError && collect.IsMobileError && collect.IsTimeError && collect.IsRefundError));
            Assert.IsType<CheckoutClickNCollectPage>(AppFixture.CurrentPage(app));
        }

        /// <summary>The payment type page (opened as its mapping allows): cash places the order at once.</summary>
        [Fact]
        public void CashOnThePaymentTypePagePlacesTheOrderAndEmptiesTheCart()
        {
            var app = PickupShopperWithCart();
            // Builds the amounts the payment type page expects directly: tomorrow, the first
            // pickup slot and a total of 300.
            var amounts = new NorteZa.CartModule.CheckOutPage.Model.CartAmountSummaryModel { SelectDate = DateTime.Today.AddDays(1), TimeSlot = "10:00 - 12:00", Total = 300, SubTotal = 300 };
            Navigate(nav => nav.NavigateToAsync<SelectPaymentTypePageViewModel>(amounts));
            var type = (SelectPaymentTypePageViewModel)Vm(WaitForPage<SelectPaymentTypePage>(app));
            // The button reads "CONTINUE" until cash is picked, then "PLACE ORDER";
            // `ICommand_CheckedDelivary` is the cash choice here.
            Assert.Equal("CONTINUE", FormsHost.Invoke(() => type.ButtonString));
            Run(type.ICommand_CheckedDelivary);
            Assert.Equal("PLACE ORDER", FormsHost.Invoke(() => type.ButtonString));
            Run(type.ICommandContinue);

            WaitForPage<AfterCheckoutThankYouPage>(app, 30);
            lock (fixture.State.Sync)
            {
                var order = fixture.State.Orders.Values.Single(o => o.UserId == CurrentUser(fixture).Id);
                Assert.Equal("Cash", order.PaymentMethod);
                Assert.Equal(300, order.Total);
            }
            // Placing a cash order must leave no apples in the device cart.
            Assert.True(AppFixture.WaitFor(() => NorteZa.Tests.Home.ItemDetailTests.CartQty("P101") == 0));
        }

        /// <summary>
        /// Picks store pickup at O1 in Colombo as a guest, then rewrites the device cart directly
        /// on the main thread. The later steps expect the cart page to show exactly this one row: 2
        /// apples at 150.
        /// </summary>
        private App PickupShopperWithCart()
        {
            var app = StartAsGuest(fixture);
            var choice = (DeliveryPickupViewModel)Vm(AppFixture.CurrentPage(app));
            Run(choice.ICommand_CheckedStorePickup);
            Run(choice.ICommandContinue);
            var pickup = (StorePickupViewModel)Vm(WaitForPage<StorePickupPage>(app));
            Assert.True(AppFixture.WaitFor(() => pickup.cityList.Count > 0));
            Set(() => pickup.SelectedDeliveryCity = pickup.cityList.First(c => c.name == "Colombo"));
            // The suburb behavior command loads Colombo's outlets, which are awaited next.
            Run(pickup.SelectBySelection_BehaviorSuburb);
            Assert.True(AppFixture.WaitFor(() => pickup.OutletList.Count > 0));
            Set(() => pickup.SelectedSuburb = pickup.OutletList.First(o => o.id == "O1"));
            Run(pickup.ICommandContinueTappedcmd);
            ThanksThenHome(app);

            var cart = Locator.Instance.Resolve<IViewModelRepositoryService<CartItemsRepositoryService>>();
            FormsHost.RunOnMainThread(async () =>
            {
                await cart.RemoveRecord(null);
                await cart.InsertRecord(new CartItemsTable
                {
                    ITEM_ID = "P101",
                    ITEM_NAME = "Red Apple",
                    CART_ITEM_QTY = 2,
                    CART_ITEM_PRICE = 150,
                    CART_ITEM_DISCOUNTED_PRICE = 150,
                    CART_ITEM_SLAB_QTY = 1,
                    ITEM_MIN_PER_ORDER = 1,
                    ITEM_BASE_QTY = 1,
                    CART_ITEM_AVAILABLE_STOCK = 60,
                    CART_ITEM_QTY_METRIX = "NO",
                    CART_ADDEDTIME = DateTime.Now
                });
            }).GetAwaiter().GetResult();
            return app;
        }

        /// <summary>
        /// Opens the cart, waits for its single row and taps go-to-payment. For a pickup shopper
        /// that leads to the click-and-collect page. The helper returns only once the refund
        /// options are loaded, because `FillClickAndCollect` takes the first one.
        /// </summary>
        private static CheckoutClickNCollectViewModel OpenClickAndCollect(App app)
        {
            Navigate(nav => nav.NavigateToAsync<ShoppingCartViewModel>());
            var cart = (ShoppingCartViewModel)Vm(WaitForPage<ShoppingCartPage>(app));
            Assert.True(AppFixture.WaitFor(() => cart.ShoppingCollection.Count == 1));
            Run(cart.GoToPaymentTapCommand);
            var collect = (CheckoutClickNCollectViewModel)Vm(WaitForPage<CheckoutClickNCollectPage>(app));
            Assert.True(AppFixture.WaitFor(() => collect.RefundList.Count > 0));
            return collect;
        }

        private static void FillClickAndCollect(CheckoutClickNCollectViewModel collect)
        {
            // Tomorrow: today's slots may be past the cut-off.
            PickDate(() => collect.TimeSlots, () => collect.SelectedDate = DateTime.Today.AddDays(1));
            // Tomorrow offers three pickup slots, starting at "10:00 - 12:00". The second slot is
            // the one chosen.
            Assert.Equal(3, FormsHost.Invoke(() => collect.TimeSlots.Count));
            Assert.Equal("10:00 - 12:00", FormsHost.Invoke(() => collect.TimeSlots[0]));
            Set(() =>
            {
                collect.SelectedTimeSlot = collect.TimeSlots[1];
                collect.SelectedRefund = collect.RefundList[0];
                collect.Name = "Kamal Silva";
                collect.PhoneNumber = "0771234567";
            });
        }
    }
}
