using System;
using NorteZa.UserModule.Delivery.ViewModel;

namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// Navigation data of the delivery address pages: the flow that opened them, the address being
    /// set up or edited (a DeliveryAttributes in Params, or null for a new one), the current
    /// default address and a callback run after an edited address is saved.
    /// </summary>
    public class SetupDeliverNavigationData
    {
        public NavigationSender SenderView { get; set; }
        public object Params { get; set; }
        public DeliveryAttributes DefaultDeliveryAddress { get; set; }
        public Action SuccessCallback { get; set; }

        public SetupDeliverNavigationData(NavigationSender senderView, object navParams)
        {
            SenderView = senderView;
            Params = navParams;
        }
    }
}
