using Newtonsoft.Json;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// A promotion on a store product; the promoted price is Price minus SavePrice.
    /// </summary>
    public class AvailabilityProductPromotionResultModel
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("price")]
        public double Price { get; set; }

        [JsonProperty("savePrice")]
        public double SavePrice { get; set; }
    }
}
