using System;
using System.Collections.ObjectModel;
using Autofac;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Order.Model;

namespace NorteZa.Order.ViewModel
{
    public class OrderListViewModel : BaseViewModel
    {
        /// <summary>
        /// The constructor stores the deserializer but does not use it.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        public ObservableCollection<OrderListModel> Orders { get; set; }
        public OrderListViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {

            try
            {
                this.ApiResponseDeserializer = _apiResponseDeserializer;

                // Orders is filled once here with five fixed entries. Its status label is set by
                // hand next to the enum, so changing one means changing the other.
                Orders = new ObservableCollection<OrderListModel>()
                {
                    new OrderListModel() {OrderNo = "624940940", OrderDate = "9-1-2020", OrderStatus = OrderStatus.Delivered, OrderType = OrderType.Delivery, OrderStatusString = "Delivered", OrderTotal = 6245},
                    new OrderListModel() {OrderNo = "654064658", OrderDate = "4-1-2020", OrderStatus = OrderStatus.Pending, OrderType = OrderType.Pickup, OrderStatusString = "Pending",OrderTotal = 1355},
                    new OrderListModel() {OrderNo = "466461641", OrderDate = "4-1-2020", OrderStatus = OrderStatus.PendingFeedback, OrderType = OrderType.Pickup, OrderStatusString = "Pending feedback", OrderTotal = 3126},
                    new OrderListModel() {OrderNo = "461654566", OrderDate = "9-1-2020", OrderStatus = OrderStatus.Placed, OrderType = OrderType.Pickup, OrderStatusString = "Order placed", OrderTotal = 3215},
                    new OrderListModel() {OrderNo = "641464614", OrderDate = "5-1-2020", OrderStatus = OrderStatus.Ready,OrderType = OrderType.Delivery, OrderStatusString = "Ready to dispatch", OrderTotal = 9568},
                };

            }
            catch (Exception ex)
            {
                // Failures in the try block are logged with no extra context and swallowed, so the
                // screen still opens. If the list setup throws, Orders stays null and bindings see
                // no items.
                TrackError(ex, null);
            }

        }
    }
}
