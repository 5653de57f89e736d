using Newtonsoft.Json;

namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// Body of the default info call: saves the shopper's default order type ("Delivery" or
    /// "Pickup") and the address or outlet it refers to.
    /// </summary>
    public class DefaultInfoRequestModel
    {
        [JsonProperty("orderTypeName")]
        public string orderTypeName { get; set; }
        [JsonProperty("objectId")]
        public string objectId { get; set; }
        [JsonProperty("clientId")]
        public string clientId { get; set; }
        [JsonProperty("deviceId")]
        public string deviceId { get; set; }
        [JsonProperty("deviceType")]
        public string deviceType { get; set; }
    }
}
