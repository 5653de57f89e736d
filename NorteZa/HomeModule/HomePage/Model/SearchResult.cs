using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// One product found by the product search. Quantities are doubles because weighed items can
    /// be bought in fractions of a unit.
    /// </summary>
    public class SearchResult
    {
        [JsonProperty("id")]
        public string id { get; set; }

        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("description")]
        public string description { get; set; }

        [JsonProperty("pricePerUnit")]
        public double pricePerUnit { get; set; }

        /// <summary>
        /// Unit of measure, e.g. "g"; "NO" marks items sold by count.
        /// </summary>
        [JsonProperty("unitMeasure")]
        public string unitMeasure { get; set; }

        [JsonProperty("thumbnail")]
        public string thumbnail { get; set; }

        /// <summary>
        /// The product's images for the detail page gallery.
        /// </summary>
        [JsonProperty("image")]
        public List<string> image { get; set; }

        [JsonProperty("maxPerOrder")]
        public double maxPerOrder { get; set; }

        [JsonProperty("minPerOrder")]
        public double minPerOrder { get; set; }

        [JsonProperty("availableStock")]
        public double availableStock { get; set; }

        /// <summary>
        /// The step by which the quantity grows.
        /// </summary>
        [JsonProperty("slab")]
        public double slab { get; set; }

        [JsonProperty("baseQty")]
        public double baseQty { get; set; }

        [JsonProperty("baseQtyForDisplay")]
        public string baseQtyForDisplay { get; set; }

        /// <summary>
        /// How many products match the search in all, on every page.
        /// </summary>
        [JsonProperty("totalItemCount")]
        public int totalItemCount { get; set; }

        [JsonProperty("isLiquorAvailable")]
        public bool isLiquorAvailable { get; set; }

        /// <summary>
        /// "Soft" or "Hard" for liquor.
        /// </summary>
        [JsonProperty("liquorType")]
        public string liquorType { get; set; }

        /// <summary>
        /// Size in liquor units.
        /// </summary>
        [JsonProperty("itmUnit")]
        public double itmUnit { get; set; }

        [JsonProperty("departmentId")]
        public string departmentId { get; set; }

        [JsonProperty("departmentName")]
        public string departmentName { get; set; }

        [JsonProperty("subDepartmentId")]
        public string subDepartmentId { get; set; }

        [JsonProperty("subDepartmentName")]
        public string subDepartmentName { get; set; }

        /// <summary>
        /// The promotions running on the product, the first one shown; an empty list when there
        /// are none.
        /// </summary>
        [JsonProperty("promotions")]
        public List<Promotions> promotions { get; set; }
    }
}
