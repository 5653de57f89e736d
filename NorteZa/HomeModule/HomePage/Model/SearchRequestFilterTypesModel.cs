using Newtonsoft.Json;

namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// One search filter. For filterType "Price", attribute1 and attribute2 are the lowest and
    /// highest price, attribute3 and attribute4 the department category and sub category ids.
    /// </summary>
    public class SearchRequestFilterTypesModel
    {
        [JsonProperty("filterType")]
        public string filterType { get; set; }

        [JsonProperty("attribute1")]
        public string attribute1 { get; set; }

        [JsonProperty("attribute2")]
        public string attribute2 { get; set; }

        [JsonProperty("attribute3")]
        public string attribute3 { get; set; }

        [JsonProperty("attribute4")]
        public string attribute4 { get; set; }

        [JsonProperty("attribute5")]
        public string attribute5 { get; set; }
    }
}
