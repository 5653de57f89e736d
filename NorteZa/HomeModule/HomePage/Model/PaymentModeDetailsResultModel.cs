using Newtonsoft.Json;

namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// The account rules of a payment mode: what the account number is called (name), how it is
    /// checked (regexPattern when isRegexEnabled) and the amount range accepted.
    /// </summary>
    public class PaymentModeDetailsResultModel
    {
        [JsonProperty("id")]
        public int id { get; set; }

        /// <summary>
        /// Id of the payment mode these details belong to.
        /// </summary>
        [JsonProperty("paymentModeId")]
        public int paymentModeId { get; set; }

        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("displayMessage")]
        public string displayMessage { get; set; }

        [JsonProperty("isRegexEnabled")]
        public bool isRegexEnabled { get; set; }

        [JsonProperty("regexPattern")]
        public string regexPattern { get; set; }

        [JsonProperty("minAmount")]
        public double minAmount { get; set; }

        [JsonProperty("maxAmount")]
        public double maxAmount { get; set; }
    }
}
