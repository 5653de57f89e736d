using Newtonsoft.Json;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// Body of the nearby outlets call: the outlets near a GPS point, or near a chosen location
    /// when the coordinates are empty and locationId is set.
    /// </summary>
    public class GetNearbyOutletsRequestModel
    {
        [JsonProperty("action")]
        public string action { get; set; }

        [JsonProperty("parameters")]
        public NearbyOutletParametersModel parameters { get; set; }

        [JsonProperty("clientId")]
        public string clientId { get; set; }

        [JsonProperty("deviceId")]
        public string deviceId { get; set; }

        [JsonProperty("deviceType")]
        public string deviceType { get; set; }
    }

    /// <summary>
    /// Where to look: coordinates as text in the current culture's format, or a location id.
    /// </summary>
    public class NearbyOutletParametersModel
    {
        [JsonProperty("latitude")]
        public string latitude { get; set; }

        [JsonProperty("longitude")]
        public string longitude { get; set; }

        [JsonProperty("locationId")]
        public string locationId { get; set; }
    }
}
