/*
 * Maps one promotion record to and from JSON through explicit Newtonsoft property names. The cart
 * page builds these objects by copying each field of its own promotion list, and then hands them
 * to the cart update call.
 */
using System;

namespace NorteZa.ShopingCart.Model
{
    using Newtonsoft.Json;
    using System;

    public class PromotionModel
    {
        [JsonProperty("itemId")]
        public string ItemId { get; set; }

        [JsonProperty("promotionId")]
        public string PromotionId { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("typeId")]
        public string TypeId { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// QtyFrom and QtyTo are doubles, so fractional quantity bounds deserialize without loss of
        /// the fraction.
        /// </summary>
        [JsonProperty("qtyFrom")]
        public double QtyFrom { get; set; }

        [JsonProperty("qtyTo")]
        public double QtyTo { get; set; }

        [JsonProperty("isApplicable")]
        public bool IsApplicable { get; set; }

        [JsonProperty("percentage")]
        public double Percentage { get; set; }

        /// <summary>
        /// Typed as object, so whatever JSON value arrives under currency is kept as-is instead of
        /// being bound to a fixed type.
        /// </summary>
        [JsonProperty("currency")]
        public object Currency { get; set; }

        [JsonProperty("savePrice")]
        public double SavePrice { get; set; }

        [JsonProperty("price")]
        public double Price { get; set; }

        [JsonProperty("discountType")]
        public string DiscountType { get; set; }

        [JsonProperty("promotionName")]
        public string PromotionName { get; set; }

        [JsonProperty("validDateFrom")]
        public DateTime ValidDateFrom { get; set; }

        [JsonProperty("validDateTo")]
        public DateTime ValidDateTo { get; set; }

        /// <summary>
        /// The time-of-day bounds are DateTime, so the JSON must hold a value that Newtonsoft can
        /// parse as a full date-time.
        /// </summary>
        [JsonProperty("validTimeFrom")]
        public DateTime ValidTimeFrom { get; set; }

        [JsonProperty("validTimeTo")]
        public DateTime ValidTimeTo { get; set; }

        [JsonProperty("days")]
        public string Days { get; set; }
    }
}
