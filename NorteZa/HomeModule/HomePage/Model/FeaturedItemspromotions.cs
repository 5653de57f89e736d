using Newtonsoft.Json;

namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// A promotion on a featured, campaign or brand page product (ProductModel.promotions). Price
    /// and percentage come as text; qtyRangeFrom and qtyRangeTo bound the quantity it applies to.
    /// </summary>
    public class FeaturedItemspromotions
    {
        [JsonProperty("id")]
        public string id { get; set; }

        [JsonProperty("code")]
        public string code { get; set; }

        /// <summary>
        /// e.g. "Nexus Deals" or "Rentenor Deals".
        /// </summary>
        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("label")]
        public string label { get; set; }

        [JsonProperty("message")]
        public string message { get; set; }

        /// <summary>
        /// "%" for a percentage discount; any other type saves an amount.
        /// </summary>
        [JsonProperty("discountType")]
        public string discountType { get; set; }

        /// <summary>
        /// Price during the promotion, e.g. "225.00"; empty when the promotion sets none.
        /// </summary>
        [JsonProperty("price")]
        public string price { get; set; }

        /// <summary>
        /// The amount saved per unit.
        /// </summary>
        [JsonProperty("savePrice")]
        public double savePrice { get; set; }

        [JsonProperty("percentage")]
        public string percentage { get; set; }

        [JsonProperty("isApplicable")]
        public bool isApplicable { get; set; }

        [JsonProperty("qtyRangeFrom")]
        public double qtyRangeFrom { get; set; }

        [JsonProperty("qtyRangeTo")]
        public double qtyRangeTo { get; set; }
    }
}
