/*
 * Carries the fields posted to ask for a customer's Nexus details: client, device and app
 * identifiers plus NexusNo, StoreId and DeliveryAddressId, all strings keyed by their JsonProperty
 * names.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorteZa.NexusModule.NexusRedemption.Model
{
public class GetNexusDataRequestModel
    {
        /// <summary>
        /// With default Newtonsoft.Json settings, an unset property is still written, as null,
        /// rather than left out.
        /// </summary>
        [JsonProperty(PropertyName = "clientId")]
        public string clientId { get; set; }

        [JsonProperty(PropertyName = "deviceId")]
        public string deviceId { get; set; }

        [JsonProperty(PropertyName = "deviceType")]
        public string deviceType { get; set; }

        [JsonProperty(PropertyName = "AppInfo")]
        public string AppInfo { get; set; }

        [JsonProperty(PropertyName = "NexusNo")]
        public string NexusNo { get; set; }

        [JsonProperty(PropertyName = "StoreId")]
        public string StoreId { get; set; }

        [JsonProperty(PropertyName = "DeliveryAddressId")]
        public string DeliveryAddressId { get; set; }
    }
}
