using Newtonsoft.Json;

namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// Body of the reference data calls (open and signed-in). type names the list wanted (cities,
    /// suburbs, order types, ...) and parentId narrows it, e.g. the suburbs of one city.
    /// </summary>
    public class ReferenceDataRequest
    {
        [JsonProperty("type")]
        public string type { get; set; }

        [JsonProperty("parentId")]
        public string parentId { get; set; }

        [JsonProperty("deliveryAddressId")]
        public string deliveryAddressId { get; set; }

        [JsonProperty("storeId")]
        public string storeId { get; set; }

        [JsonProperty("objectId")]
        public string objectId { get; set; }

        /// <summary>
        /// Sent as the text the caller formats, e.g. "2024-05-01" or a sortable date-time; null
        /// when not set.
        /// </summary>
        [JsonProperty("date")]
        public string date { get; set; }

        /// <summary>
        /// True asks for active entries only; the address edit flow sends false so an inactive city
        /// or suburb can still be shown. Always sent, as false when not set.
        /// </summary>
        [JsonProperty("isActive")]
        public bool isActive { get; set; }

        [JsonProperty("clientId")]
        public string clientId { get; set; }

        [JsonProperty("deviceId")]
        public string deviceId { get; set; }

        [JsonProperty("deviceType")]
        public string deviceType { get; set; }
    }
}
