/*
 * Defines the request body for a custom page details call, serialized with Newtonsoft.Json under
 * property names that match the C# names. The top-level model carries the request type, app and
 * device identity, client id, and master and sub search types. ParamObject nests the store,
 * delivery address, brand, sort and campaign filters plus a fromCount to toCount range.
 */
using Newtonsoft.Json;

namespace NorteZa.HomeModule.BrandsPage.Model
{
    public class GetCustomPageDetailsRequestModel
    {
        [JsonProperty(PropertyName = "type")]
        public string type { get; set; }

        /// <summary>
        /// Written as a nested JSON object; with no NullValueHandling set, a null value is written
        /// as null.
        /// </summary>
        [JsonProperty(PropertyName = "parameters")]
        public ParamObject parameters { get; set; }

        [JsonProperty(PropertyName = "appInfo")]
        public string appInfo { get; set; }

        [JsonProperty(PropertyName = "deviceId")]
        public string deviceId { get; set; }

        [JsonProperty(PropertyName = "deviceType")]
        public string deviceType { get; set; }

        [JsonProperty(PropertyName = "clientId")]
        public string clientId { get; set; }

        [JsonProperty(PropertyName = "searchTypeMaster")]
        public string searchTypeMaster { get; set; }

        [JsonProperty(PropertyName = "searchTypeSub")]
        public string searchTypeSub { get; set; }
    }

    public class ParamObject
    {
        [JsonProperty(PropertyName = "deliveryAddressId")]
        public string deliveryAddressId { get; set; }

        [JsonProperty(PropertyName = "storeId")]
        public string storeId { get; set; }

        /// <summary>
        /// Both counts are ints, so when left unset they serialize as 0 rather than being left out.
        /// </summary>
        [JsonProperty(PropertyName = "fromCount")]
        public int fromCount { get; set; }

        [JsonProperty(PropertyName = "toCount")]
        public int toCount { get; set; }

        [JsonProperty(PropertyName = "brandId")]
        public string brandId { get; set; }

        [JsonProperty(PropertyName = "sortBy")]
        public string sortBy { get; set; }

        [JsonProperty(PropertyName = "campaignGroupID")]
        public string campaignGroupID { get; set; }
    }
}
