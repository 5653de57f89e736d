using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Order.Model;
using Xamarin.Forms;

namespace NorteZa.Order.ViewModel
{
    /// <summary>
    /// The lines of one order (navigation data: the OrderListModel, optionally with its lines as
    /// an OrderItemDetailedNavData) and their total.
    /// </summary>
    public class OrderItemDetailedViewModel : BaseViewModel
    {
        private OrderListModel _order;
        public OrderListModel Order
        {
            get { return _order; }
            set
            {
                _order = value;
                OnPropertyChanged(nameof(Order));
            }
        }

        private ObservableCollection<OrderItemDetailModel> _orderItems = new ObservableCollection<OrderItemDetailModel>();
        public ObservableCollection<OrderItemDetailModel> OrderItems
        {
            get { return _orderItems; }
            set
            {
                _orderItems = value;
                OnPropertyChanged(nameof(OrderItems));
                OnPropertyChanged(nameof(ItemsTotal));
            }
        }

        public double ItemsTotal
        {
            get { return OrderItems?.Sum(o => o.ItemTotal) ?? 0; }
        }

        public ICommand ICommandNavigateBack { get; set; }

        public OrderItemDetailedViewModel()
        {
            ICommandNavigateBack = new Command(async () => await NavigationService.PopAsync(true));
        }

        public override Task Initialize(object navigationData)
        {
            if (navigationData is OrderItemDetailedNavData data)
            {
                Order = data.Order;
                OrderItems = new ObservableCollection<OrderItemDetailModel>(data.Items ?? Enumerable.Empty<OrderItemDetailModel>());
            }
            else if (navigationData is OrderListModel order)
            {
                Order = order;
            }
            return base.Initialize(navigationData);
        }
    }

    /// <summary>
    /// An order together with its lines, for the order detail page.
    /// </summary>
    public class OrderItemDetailedNavData
    {
        public OrderListModel Order { get; set; }
        public System.Collections.Generic.List<OrderItemDetailModel> Items { get; set; }
    }
}
