using Newtonsoft.Json;

namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// Body of the product search call. type says what to search (products), parameters what to
    /// look for and where (store or delivery address).
    /// </summary>
    public class SearchRequestModel
    {
        [JsonProperty("type")]
        public string type { get; set; }

        [JsonProperty("parameters")]
        public SearchRequestParamModel parameters { get; set; }

        [JsonProperty("clientId")]
        public string clientId { get; set; }

        [JsonProperty("deviceId")]
        public string deviceId { get; set; }

        [JsonProperty("deviceType")]
        public string deviceType { get; set; }

        /// <summary>
        /// The app version, e.g. "1.0.0".
        /// </summary>
        [JsonProperty("appInfo")]
        public string AppInfo { get; set; }
    }
}
