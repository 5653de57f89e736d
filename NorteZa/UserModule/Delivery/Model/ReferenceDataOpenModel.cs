using Newtonsoft.Json;

namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// An entry of the open reference data (no sign-in needed), such as a phone country code:
    /// Name is the code, Thumbnail the flag, Max and Min the allowed number length.
    /// </summary>
    public class ReferenceDataOpenModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("thumbnail")]
        public string Thumbnail { get; set; }

        [JsonProperty("order")]
        public int Order { get; set; }

        [JsonProperty("min")]
        public int Min { get; set; }

        [JsonProperty("max")]
        public int Max { get; set; }
    }
}
