using Newtonsoft.Json;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// A place suggested by the outlet search; its LocationId starts a nearby-store lookup.
    /// </summary>
    public class Outlet
    {
        [JsonProperty("locationId")]
        public string LocationId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
