using Newtonsoft.Json;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// Body of the outlet search (autocomplete) call.
    /// </summary>
    public class SearchOutletsRequestModel
    {
        [JsonProperty("action")]
        public string action { get; set; }

        [JsonProperty("parameters")]
        public SearchOutletParametersModel parameters { get; set; }

        [JsonProperty("clientId")]
        public string clientId { get; set; }

        [JsonProperty("deviceId")]
        public string deviceId { get; set; }

        [JsonProperty("deviceType")]
        public string deviceType { get; set; }
    }

    /// <summary>
    /// The text typed, how many suggestions to return, and the last known position (empty strings
    /// when there is none, so the search is by text only).
    /// </summary>
    public class SearchOutletParametersModel
    {
        [JsonProperty("searchText")]
        public string searchText { get; set; }

        [JsonProperty("requiredCount")]
        public int requiredCount { get; set; }

        [JsonProperty("latitude")]
        public string latitude { get; set; }

        [JsonProperty("longitude")]
        public string longitude { get; set; }
    }
}
