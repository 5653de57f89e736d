/*
 * Request fields sent with API calls to identify the client and the device, mapped by Json.NET to
 * camelCase JSON names.
 */
using Newtonsoft.Json;

namespace NorteZa.Services.NetworkServices.APIRequestModel
{
    public class BaseRequestModel
    {
        [JsonProperty("clientId")]
        public string ClientId { get; set; }
        [JsonProperty("deviceId")]
        public string DeviceId { get; set; }
        [JsonProperty("deviceType")]
        public string DeviceType { get; set; }
    }

}
