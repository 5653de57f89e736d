using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.AvailabilityChecker.Model.Requests
{
    /// <summary>
    /// Body of the availability check: which of the listed items each chosen store has.
    /// </summary>
    public class AvailabilityCheckRequestModel
    {
        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("parameters")]
        public AvailabilityCheckerParametersModel Parameters { get; set; }

        [JsonProperty("clientId")]
        public string ClientId { get; set; }

        [JsonProperty("deviceId")]
        public string DeviceId { get; set; }

        [JsonProperty("deviceType")]
        public string DeviceType { get; set; }
    }

    /// <summary>
    /// The outlet codes of the chosen stores and the ids of the shopping list items.
    /// </summary>
    public class AvailabilityCheckerParametersModel
    {
        [JsonProperty("storeIds")]
        public List<string> StoreIds { get; set; }

        [JsonProperty("itemIds")]
        public List<string> ItemIds { get; set; }
    }
}
