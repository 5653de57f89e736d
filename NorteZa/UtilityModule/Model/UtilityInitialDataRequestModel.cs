/*
 * Request body written with Newtonsoft.Json: a type string plus client, device and device-type
 * strings under the camel-case keys fixed by JsonProperty.
 */
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    public class UtilityInitialDataRequestModel
    {
        [JsonProperty("type")]
        public string type { get; set; }
        [JsonProperty("clientId")]
        public string clientId { get; set; }
        [JsonProperty("deviceId")]
        public string deviceId { get; set; }
        [JsonProperty("deviceType")]
        public string deviceType { get; set; }
    }
}
