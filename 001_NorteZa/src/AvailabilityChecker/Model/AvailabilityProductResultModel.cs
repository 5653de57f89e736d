using Newtonsoft.Json;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// An item on the availability shopping list; its Id is sent with the availability check.
    /// </summary>
    public class AvailabilityProductResultModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
