using Newtonsoft.Json;

namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// A utility payment mode (a biller) of a payment category, shown as a tile with its image.
    /// </summary>
    public class PaymentModesResultModel
    {
        [JsonProperty("id")]
        public int id { get; set; }

        /// <summary>
        /// True for the donation card: it is paid as a utility payment of donationValue a card.
        /// </summary>
        [JsonProperty("isDonationCard")]
        public bool isDonationCard { get; set; }

        [JsonProperty("donationValue")]
        public double donationValue { get; set; }

        [JsonProperty("name")]
        public string name { get; set; }

        /// <summary>
        /// Id of the payment category (ReferenceDataResult.id) the mode is listed under.
        /// </summary>
        [JsonProperty("categoryId")]
        public string categoryId { get; set; }

        [JsonProperty("imageUrl")]
        public string imageUrl { get; set; }
    }
}
