using Newtonsoft.Json;

namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// The donation card on offer: the value of one card and the payment mode it is paid to. Kept
    /// in Settings.DonationProperty and passed to the donation page.
    /// </summary>
    public class DonationCard
    {
        /// <summary>
        /// Value of one card, e.g. 500.
        /// </summary>
        [JsonProperty("donationValue")]
        public double donationValue { get; set; }

        [JsonProperty("paymentModeID")]
        public int paymentModeID { get; set; }

        [JsonProperty("paymentModeName")]
        public string paymentModeName { get; set; }
    }
}
