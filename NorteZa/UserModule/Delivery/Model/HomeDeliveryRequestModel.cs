namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// Body of the home delivery address call (same route as CreateDeliveryRequestModel). No screen
    /// builds one yet, so it has no fields and goes out as an empty JSON object.
    /// </summary>
    public class HomeDeliveryRequestModel
    {
    }
}
