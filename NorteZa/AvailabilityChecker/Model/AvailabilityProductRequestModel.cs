using Newtonsoft.Json;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// Body of the availability products call: the products of one category, or those whose name
    /// holds the search text.
    /// </summary>
    public class AvailabilityProductRequestModel
    {
        [JsonProperty("categoryId")]
        public string CategoryId { get; set; }

        [JsonProperty("searchText")]
        public string SearchText { get; set; }
    }
}
