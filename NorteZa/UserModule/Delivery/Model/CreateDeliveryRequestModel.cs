using Newtonsoft.Json;

namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// Body of the delivery address call. The action says what to do (add, save or list) and
    /// attributes carries the address; for a list only attributes.isMe is filled.
    /// </summary>
    public class CreateDeliveryRequestModel
    {
        [JsonProperty("action")]
        public string action { get; set; }

        [JsonProperty("attributes")]
        public DeliveryAttributes attributes { get; set; }

        [JsonProperty("clientId")]
        public string clientId { get; set; }

        [JsonProperty("deviceId")]
        public string deviceId { get; set; }

        [JsonProperty("deviceType")]
        public string deviceType { get; set; }
    }
}
