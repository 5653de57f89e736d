using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// One shopping-list item as stocked by one store, with its price per unit, promotions and
    /// substitutes. A base unit of "NO" means the item is sold by count, with no base quantity.
    /// </summary>
    public class AvailabilityCheckStoreProductModel
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("statusId")]
        public int StatusId { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        /// <summary>
        /// Colour of the status text; not part of the JSON.
        /// </summary>
        [JsonIgnore]
        public Color StatusColor { get; set; }

        [JsonProperty("isOnlineStockAvailable")]
        public bool IsOnlineStockAvailable { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("pricePerUnit")]
        public double PricePerUnit { get; set; }

        [JsonProperty("baseUnit")]
        public string BaseUnit { get; set; }

        [JsonProperty("baseQuantity")]
        public double BaseQuantity { get; set; }

        [JsonProperty("promotions")]
        public List<AvailabilityProductPromotionResultModel> Promotions { get; set; }

        [JsonProperty("similarProducts")]
        public List<AvailabilityCheckStoreProductModel> SimilarProducts { get; set; }
    }
}
