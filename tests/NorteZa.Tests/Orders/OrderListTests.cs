using System.Linq;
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
            var first = Checkout(fixture, "P101", 2);
            System.Threading.Thread.Sleep(20);
            var second = Checkout(fixture, "P201", 3);

            var page = Open<OrderListViewModel, OrderListPage>(app);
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
