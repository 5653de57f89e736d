namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// Navigation data of the map page: the delivery address request still to be sent, the
    /// navigation data of the address page, and the address text to geocode.
    /// </summary>
    public class MapPageNavData
    {
        public CreateDeliveryRequestModel DeliveryDetails { get; set; }
        public SetupDeliverNavigationData NavData { get; set; }
        public string Address { get; set; }
    }
}
