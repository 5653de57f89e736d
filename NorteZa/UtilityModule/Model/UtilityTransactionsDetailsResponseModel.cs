/*
 * Wraps the reply for one transaction's details: a success flag and message, a list of
 * UtilityTransactionsPaymentErrorModel entries, and a single UtilityTransactionDetailsResultModel
 * under result.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    //Utility Module for View Utility Paymant Transactions
    public class UtilityTransactionsDetailsResponseModel
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "statusMessage")]
        public string statusMessage { get; set; }

        [JsonProperty(PropertyName = "error")]
        public List<UtilityTransactionsPaymentErrorModel> error { get; set; }

        /// <summary>
        /// Unlike UtilityTransactionsResponseModel, result here is one object, not a list.
        /// </summary>
        [JsonProperty(PropertyName = "result")]
        public UtilityTransactionDetailsResultModel result { get; set; }

    }
}
