/*
 * Checks the customer's order lists: the Orders tab of the home page and the separate order list
 * page. Each test creates orders through CartSteps.Checkout on a signed-in session, waits for the
 * view model to load them, and then compares order numbers, types, totals and status strings. One
 * test changes an order's payment in the server state and reopens the list to see the new status.
 */
using System.Linq;
using NorteZa.HomeModule.HomePage.View;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.Order.Model;
using NorteZa.Order.View;
using NorteZa.Order.ViewModel;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Host;
using Xunit;
using static NorteZa.Tests.Cart.CartSteps;

namespace NorteZa.Tests.Orders
{
    [Collection("app")]
    public class OrderListTests
    {
        private readonly AppFixture fixture;

        public OrderListTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void HomesOrdersTabListsTheCheckedOutOrdersNewestFirstAndARowOpensItsLines()
        {
            var app = StartSignedIn(fixture, "771000501");
            var first = Cart.CartSteps.Checkout(fixture, "P101", 2);
            // A short pause keeps the two orders' placement times apart, so newest first has a
            // defined order.
            System.Threading.Thread.Sleep(20);
            var second = Cart.CartSteps.Checkout(fixture, "P201", 3);

            var home = WaitForPage<HomaMaincategoryPage>(app);
            var homeVm = FormsHost.Invoke(() => (HomaMaincategoryViewModel)home.BindingContext);
            // Switches the page's tab view to the Orders tab; the wait below checks that the view
            // model followed and loaded both orders.
            FormsHost.Invoke(() => home.FindByName<SfTabView>("mainTabViewOfPage").SelectedIndex = (int)HomeCategoryTabSwitcher.Orders);
            Assert.True(AppFixture.WaitFor(() => homeVm.IsOrdersTab && homeVm.Orders.Count == 2), "orders loaded");
            FormsHost.Invoke(() =>
            {
                // Newest first means the second checkout comes before the first one.
                Assert.Equal(new[] { second, first }, homeVm.Orders.Select(o => o.OrderNo));
                Assert.All(homeVm.Orders, o => Assert.Equal(OrderType.Pickup, o.OrderType));
                // Three of P201 total 210, which is 70 each, and two of P101 total 300, which is
                // 150 each; the detail page below shows the same 210.
                Assert.Equal(210.0, homeVm.Orders[0].OrderTotal, 6);
                Assert.Equal(300.0, homeVm.Orders[1].OrderTotal, 6);
                // Cash on delivery settles the order, so the server moves it on from pending.
                Assert.All(homeVm.Orders, o => Assert.Equal(OrderStatus.Placed, o.OrderStatus));
                Assert.All(homeVm.Orders, o => Assert.Equal("Order placed", o.OrderStatusString));
            });

            // Tapping the first row, the newer order, opens its detail page.
            Home.HomeSteps.Tap(Home.HomeSteps.ItemView(home.FindByName<ListView>("ordersListView"), FormsHost.Invoke(() => homeVm.Orders[0])));
            var detail = FormsHost.Invoke(() => (OrderItemDetailedViewModel)WaitForPage<OrderItemDetailedPage>(app).BindingContext);
            Assert.True(AppFixture.WaitFor(() => detail.OrderItems.Count == 1), "order lines");
            FormsHost.Invoke(() =>
            {
                Assert.Equal(second, detail.Order.OrderNo);
                Assert.Equal("Highland Set Yoghurt 80g", detail.OrderItems[0].ItemName);
                Assert.Equal(3, detail.OrderItems[0].ItemCount);
                Assert.Equal(210.0, detail.ItemsTotal, 6);
            });
        }

        [Fact]
        public void UnpaidCardOrderIsListedAsPaymentPendingUntilTheGatewayConfirms()
        {
            var app = StartSignedIn(fixture, "771000503");
            // With the extra "1" argument the checkout leaves the order unpaid, so the list shows
            // it as pending.
            var orderNo = Cart.CartSteps.Checkout(fixture, "P101", 1, "1");

            var page = Open<OrderListViewModel, OrderListPage>(app);
            var vm = FormsHost.Invoke(() => (OrderListViewModel)page.BindingContext);
            Assert.True(AppFixture.WaitFor(() => vm.Orders.Count == 1), "orders loaded");
            Assert.Equal(OrderStatus.Pending, FormsHost.Invoke(() => vm.Orders[0].OrderStatus));
            Assert.Equal("Payment pending", FormsHost.Invoke(() => vm.Orders[0].OrderStatusString));

            lock (fixture.State.Sync)
            {
                // Marks the order as paid in the server state, as a confirmed payment would.
                fixture.State.MarkPaid(orderNo);
            }
            // Opening the list again reads the order's new status.
            FormsHost.Invoke(() => { _ = NorteZa.Utills.DependencyInjection.Locator.Instance.Resolve<NorteZa.Services.NavigationServices.INavigationService>().NavigateToAsync<OrderListViewModel>(); });
            // again != page makes sure a new page with a fresh view model was pushed, not the old
            // one still on top.
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OrderListPage again && again != page), "list again");
            var vm2 = FormsHost.Invoke(() => (OrderListViewModel)AppFixture.CurrentPage(app).BindingContext);
            Assert.True(AppFixture.WaitFor(() => vm2.Orders.Count == 1 && vm2.Orders[0].OrderStatus == OrderStatus.Placed), "placed after payment");
        }

        [Fact]
        public void UserWithNoOrdersSeesAnEmptyList()
        {
            var app = StartSignedIn(fixture, "771000502");
            var page = Open<OrderListViewModel, OrderListPage>(app);
            var vm = FormsHost.Invoke(() => (OrderListViewModel)page.BindingContext);
            // An empty list gives no count to wait for, so the test sleeps to let loading finish
            // before it checks.
            System.Threading.Thread.Sleep(500);
            Assert.Empty(FormsHost.Invoke(() => vm.Orders.ToList()));
        }
    }
}
