using Newtonsoft.Json;

namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// Body of the home page call (shared-service/homepage): the pickup store or the delivery
    /// address whose stock the home page shows (one of the two is empty), and whether liquor may
    /// be listed.
    /// </summary>
    public class HomaMaincategoryRequestModel
    {
        [JsonProperty("storeId")]
        public string storeId { get; set; }

        [JsonProperty("deliveryAddressId")]
        public string deliveryAddressId { get; set; }

        [JsonProperty("isAgeVerified")]
        public bool isAgeVerified { get; set; }
    }
}
