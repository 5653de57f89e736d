using Newtonsoft.Json;

namespace NorteZa.LMDModule.Model
{
    /// <summary>
    /// Map coordinates of a delivery address; 0,0 counts as no location.
    /// </summary>
    public class LocationCode
    {
        [JsonProperty("latitude")]
        public double latitude { get; set; }

        [JsonProperty("longitude")]
        public double longitude { get; set; }
    }
}
