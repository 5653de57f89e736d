using Newtonsoft.Json;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// An item on the availability shopping list; its Id is sent with the availability check
    /// and its Name is shown in the lists.
    /// </summary>
    public class AvailabilityProductResultModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
