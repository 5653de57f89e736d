namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// Navigation data of the address page: whether the delivery is for the shopper or for
    /// someone else.
    /// </summary>
    public class DeliveryStatusModel
    {
        public bool IsMe { get; set; }
    }
}
