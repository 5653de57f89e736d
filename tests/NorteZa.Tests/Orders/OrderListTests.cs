using System.Linq;
using NorteZa.HomeModule.HomePage.View;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.Order.Model;
using NorteZa.Order.View;
using NorteZa.Order.ViewModel;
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
        public void OrderListShowsTheUsersCheckedOutOrdersNewestFirstWithStatus()
        {
            var app = StartSignedIn(fixture, "771000501");
            var first = Cart.CartSteps.Checkout(fixture, "P101", 2);
            System.Threading.Thread.Sleep(20);
            var second = Cart.CartSteps.Checkout(fixture, "P201", 3);

            // As after checkout's Orders button: home on its Orders tab, then the orders entry.
            var home = Open<HomaMaincategoryViewModel, HomaMaincategoryPage>(app, HomeCategoryTabSwitcher.Orders.ToString());
            var homeVm = FormsHost.Invoke(() => (HomaMaincategoryViewModel)home.BindingContext);
            Assert.True(AppFixture.WaitFor(() => homeVm.CurrentStateText == HomeCategoryTabSwitcher.Orders), "orders tab");
            Run(homeVm.OrderItemTappedCommand);
            var page = WaitForPage<OrderListPage>(app);
            var vm = FormsHost.Invoke(() => (OrderListViewModel)page.BindingContext);
            Assert.True(AppFixture.WaitFor(() => vm.Orders.Count == 2), "orders loaded");
            FormsHost.Invoke(() =>
            {
                Assert.Equal(new[] { second, first }, vm.Orders.Select(o => o.OrderNo));
                Assert.All(vm.Orders, o => Assert.Equal(OrderType.Pickup, o.OrderType));
                Assert.Equal(210.0, vm.Orders[0].OrderTotal, 6);
                Assert.Equal(300.0, vm.Orders[1].OrderTotal, 6);
                // Cash on delivery settles the order, so the server moves it on from pending.
                Assert.All(vm.Orders, o => Assert.Equal(OrderStatus.Placed, o.OrderStatus));
                Assert.All(vm.Orders, o => Assert.Equal("Order placed", o.OrderStatusString));
            });
        }

        [Fact]
        public void UnpaidCardOrderIsListedAsPaymentPendingUntilTheGatewayConfirms()
        {
            var app = StartSignedIn(fixture, "771000503");
            var orderNo = Cart.CartSteps.Checkout(fixture, "P101", 1, "1");

            var page = Open<OrderListViewModel, OrderListPage>(app);
            var vm = FormsHost.Invoke(() => (OrderListViewModel)page.BindingContext);
            Assert.True(AppFixture.WaitFor(() => vm.Orders.Count == 1), "orders loaded");
            Assert.Equal(OrderStatus.Pending, FormsHost.Invoke(() => vm.Orders[0].OrderStatus));
            Assert.Equal("Payment pending", FormsHost.Invoke(() => vm.Orders[0].OrderStatusString));

            lock (fixture.State.Sync)
            {
                fixture.State.MarkPaid(orderNo);
            }
            // Opening the list again reads the order's new status.
            FormsHost.Invoke(() => { _ = NorteZa.Utills.DependencyInjection.Locator.Instance.Resolve<NorteZa.Services.NavigationServices.INavigationService>().NavigateToAsync<OrderListViewModel>(); });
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
            System.Threading.Thread.Sleep(500);
            Assert.Empty(FormsHost.Invoke(() => vm.Orders.ToList()));
        }
    }
}
