using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// What a product search looks for: free text, a category, given item ids or filters, one page
    /// at a time. Only one of storeId (pickup) or deliveryAddressId (delivery) is filled. Also
    /// passed between pages as the search to run.
    /// </summary>
    public class SearchRequestParamModel
    {
        [JsonProperty("deliveryAddressId")]
        public string deliveryAddressId { get; set; }

        [JsonProperty("storeId")]
        public string storeId { get; set; }

        [JsonProperty("categoryId")]
        public string categoryId { get; set; }

        /// <summary>
        /// Shown as the title of the results page; the server does not need it.
        /// </summary>
        [JsonProperty("categoryName")]
        public string categoryName { get; set; }

        [JsonProperty("freeText")]
        public string freeText { get; set; }

        /// <summary>
        /// Zero-based page number.
        /// </summary>
        [JsonProperty("pageNo")]
        public int pageNo { get; set; }

        [JsonProperty("pageSize")]
        public int pageSize { get; set; }

        [JsonProperty("itemIds")]
        public List<string> itemIds { get; set; }

        [JsonProperty("itemFilterTypes")]
        public List<SearchRequestFilterTypesModel> itemFilterTypes { get; set; }

        /// <summary>
        /// True lets liquor items come back.
        /// </summary>
        [JsonProperty("isAgeVerified")]
        public bool IsAgeVerified { get; set; }
    }
}
