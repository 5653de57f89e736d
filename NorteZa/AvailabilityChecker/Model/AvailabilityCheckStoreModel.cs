using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// One store of an availability check reply with the shopping-list items it was checked for.
    /// </summary>
    public class AvailabilityCheckStoreModel
    {
        [JsonProperty("storeId")]
        public string StoreId { get; set; }

        [JsonProperty("storeName")]
        public string StoreName { get; set; }

        [JsonProperty("items")]
        public List<AvailabilityCheckStoreProductModel> Items { get; set; }
    }
}
