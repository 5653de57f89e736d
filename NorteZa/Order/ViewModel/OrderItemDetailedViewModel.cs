/*
 * Shows the lines of one order and their total, and chooses where the lines come from according to
 * the navigation data. An OrderItemDetailedNavData already carries its lines, so they are used as
 * they are. A bare OrderListModel makes Initialize await LoadOrderItemsAsync, which posts the
 * order number to the order details call and maps each returned line to an OrderItemDetailModel.
 * ItemsTotal is computed from OrderItems, and the OrderItems setter raises its change, so
 * replacing the collection is what refreshes the total. Any other navigation data leaves Order
 * null and the list empty.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Order.Model;
using NorteZa.Services.NetworkServices.DeserializeService;
using Xamarin.Forms;

namespace NorteZa.Order.ViewModel
{
    /// <summary>
    /// The lines of one order (navigation data: the OrderListModel, whose lines come from the my
    /// order details call, or an OrderItemDetailedNavData with its lines) and their total.
    /// </summary>
    public class OrderItemDetailedViewModel : BaseViewModel
    {
        /// <summary>
        /// Reads the order details response into the private reply classes at the bottom of this
        /// class.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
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

        /// <summary>
        /// Starts as an empty collection, so bindings and ItemsTotal see zero lines before
        /// Initialize runs or when loading fails.
        /// </summary>
        private ObservableCollection<OrderItemDetailModel> _orderItems = new ObservableCollection<OrderItemDetailModel>();
        public ObservableCollection<OrderItemDetailModel> OrderItems
        {
            get { return _orderItems; }
            set
            {
                _orderItems = value;
                OnPropertyChanged(nameof(OrderItems));
                // ItemsTotal has no setter and is recomputed on every read, so its change is
                // announced here; adding to the current collection in place would not update the
                // shown total.
                OnPropertyChanged(nameof(ItemsTotal));
            }
        }

        public double ItemsTotal
        {
            // Example: lines with ItemTotal 120.5 and 79.5 give 200. An empty collection sums to
            // 0; the ?? 0 only covers a null collection.
            get { return OrderItems?.Sum(o => o.ItemTotal) ?? 0; }
        }

        public ICommand ICommandNavigateBack { get; set; }

        public OrderItemDetailedViewModel(IApiResponseDeserializer apiResponseDeserializer)
        {
            ApiResponseDeserializer = apiResponseDeserializer;
            ICommandNavigateBack = new Command(async () => await NavigationService.PopAsync(true));
        }

        public override async Task Initialize(object navigationData)
        {
            // Lines that arrive with the navigation data are used directly, and no network call is
            // made.
            if (navigationData is OrderItemDetailedNavData data)
            {
                Order = data.Order;
                // Null Items give an empty list rather than a null collection.
                OrderItems = new ObservableCollection<OrderItemDetailModel>(data.Items ?? Enumerable.Empty<OrderItemDetailModel>());
            }
            else if (navigationData is OrderListModel order)
            {
                Order = order;
                // Awaited, so Initialize completes only after the lines are loaded or the load
                // fails.
                await LoadOrderItemsAsync(order.OrderNo);
            }
        }

        private async Task LoadOrderItemsAsync(string orderNo)
        {
            try
            {
                var response = await ApiManager.MyOrderDetails(new OrderDetailRequest { orderNo = orderNo });
                var reply = await ApiResponseDeserializer.GetResponseDeserialized<OrderDetailReply>(response);
                // An unsuccessful or empty reply leaves OrderItems as it was, so the previous
                // lines, or an empty list, stay on screen.
                if (reply?.isSuccess == true && reply.result?.items != null)
                {
                    // ItemWeight and ItemType are left unset. A discount of 25 gives "You saved
                    // Rs. 25.00" (N format, two decimals, current culture separators); a zero or
                    // negative discount gives no note and HasDscount is false.
                    OrderItems = new ObservableCollection<OrderItemDetailModel>(reply.result.items.Select(l => new OrderItemDetailModel
                    {
                        ItemName = l.name,
                        ItemPrice = l.unitPrice,
                        ItemCount = l.qty,
                        ItemTotal = l.lineTotal,
                        HasDscount = l.discount > 0,
                        DiscountString = l.discount > 0 ? $"You saved Rs. {l.discount:N}" : null
                    }));
                }
            }
            catch (System.Exception ex)
            {
                // The error is logged and the page keeps whatever lines it already had.
                TrackError(ex, null);
            }
        }

        /// <summary>
        /// Shape of the order details reply; these classes are used only by LoadOrderItemsAsync.
        /// </summary>
        private class OrderDetailReply
        {
            public bool isSuccess { get; set; }
            public OrderDetailResult result { get; set; }
        }

        private class OrderDetailResult
        {
            public System.Collections.Generic.List<OrderDetailLine> items { get; set; }
        }

        private class OrderDetailLine
        {
            public string name { get; set; }
            public double qty { get; set; }
            public double unitPrice { get; set; }
            public double discount { get; set; }
            public double lineTotal { get; set; }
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
