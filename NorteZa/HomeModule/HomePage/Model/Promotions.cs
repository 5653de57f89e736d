using Newtonsoft.Json;

namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// A promotion on a product found by the product search. Prices, the saving and the
    /// percentage come as text, e.g. "225.00" and "10".
    /// </summary>
    public class Promotions
    {
        [JsonProperty("promotionId")]
        public string promotionId { get; set; }

        [JsonProperty("promotionCode")]
        public string promotionCode { get; set; }

        /// <summary>
        /// e.g. "Nexus Deals" or "Rentenor Deals".
        /// </summary>
        [JsonProperty("promotionName")]
        public string promotionName { get; set; }

        [JsonProperty("promotionLable")]
        public string promotionLable { get; set; }

        [JsonProperty("promotionMessage")]
        public string promotionMessage { get; set; }

        /// <summary>
        /// "%" for a percentage discount; any other type saves an amount.
        /// </summary>
        [JsonProperty("discountType")]
        public string discountType { get; set; }

        [JsonProperty("promotionPrice")]
        public string promotionPrice { get; set; }

        [JsonProperty("savePrice")]
        public string savePrice { get; set; }

        [JsonProperty("promotionPercentage")]
        public string promotionPercentage { get; set; }

        [JsonProperty("currency")]
        public string currency { get; set; }

        [JsonProperty("isPromotionApplicable")]
        public bool isPromotionApplicable { get; set; }

        /// <summary>
        /// The quantity range the promotion applies to.
        /// </summary>
        [JsonProperty("minPromoQnty")]
        public double minPromoQnty { get; set; }

        [JsonProperty("maxPromoQnty")]
        public double maxPromoQnty { get; set; }
    }
}
