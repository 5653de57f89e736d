using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Autofac;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Order.Model;

namespace NorteZa.Order.ViewModel
{
    public class OrderListViewModel : BaseViewModel
    {
        /// <summary>
        /// Injected deserializer that Initialize uses to turn the raw MyOrders response into an
        /// OrdersReply.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        public ObservableCollection<OrderListModel> Orders { get; set; }
        public OrderListViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {

            try
            {
                this.ApiResponseDeserializer = _apiResponseDeserializer;

                // Starts empty so bindings have a collection to show before Initialize replaces
                // it.
                Orders = new ObservableCollection<OrderListModel>();

            }
            catch (Exception ex)
            {
                TrackError(ex, null);
            }

        }

        /// <summary>The signed-in user's orders from order-service/myorders.</summary>
        public override async Task Initialize(object navigationData)
        {
            try
            {
                var response = await ApiManager.MyOrders(new OrderRequestModel());
                var reply = await ApiResponseDeserializer.GetResponseDeserialized<OrdersReply>(response);
                // A null reply or a null result both yield an empty collection, so Orders is never
                // left null here.
                Orders = new ObservableCollection<OrderListModel>(reply?.result ?? new List<OrderListModel>());
                // Orders is swapped for a new instance and its auto-property setter raises
                // nothing, so this notification is what makes bindings see the new list.
                OnPropertyChanged(nameof(Orders));
            }
            catch (Exception ex)
            {
                // A failed call or deserialization is only reported, leaving the previous Orders
                // in place.
                TrackError(ex, null);
            }
        }

        /// <summary>
        /// Reply envelope that Initialize deserializes into; only result is read.
        /// </summary>
        internal class OrdersReply
        {
            public bool isSuccess { get; set; }
            public List<OrderListModel> result { get; set; }
        }
    }
}
