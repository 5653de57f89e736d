using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.LMDModule.Model
{
    /// <summary>
    /// Reply of the Google geocoding call; only the coordinates of each result are read.
    /// </summary>
    public class GeoLocation
    {
        [JsonProperty("results")]
        public List<GeoLocationResult> results { get; set; }
    }

    public class GeoLocationResult
    {
        [JsonProperty("geometry")]
        public GeoLocationGeometry geometry { get; set; }
    }

    public class GeoLocationGeometry
    {
        [JsonProperty("location")]
        public GeoLocationPoint location { get; set; }
    }

    public class GeoLocationPoint
    {
        [JsonProperty("lat")]
        public double lat { get; set; }

        [JsonProperty("lng")]
        public double lng { get; set; }
    }
}
