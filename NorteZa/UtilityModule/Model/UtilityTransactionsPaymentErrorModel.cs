/*
 * Carries one error entry for the utility transaction replies, used in the error lists of both
 * UtilityTransactionsResponseModel and UtilityTransactionsDetailsResponseModel.
 */
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    //Utility Module for View Utility Paymant Transactions
    public class UtilityTransactionsPaymentErrorModel
    {
        [JsonProperty(PropertyName = "description")]
        public string description { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string message { get; set; }

        /// <summary>
        /// errorType is an int and defaults to 0 when absent from the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "errorType")]
        public int errorType { get; set; }

        [JsonProperty(PropertyName = "code")]
        public string code { get; set; }

    }
}
