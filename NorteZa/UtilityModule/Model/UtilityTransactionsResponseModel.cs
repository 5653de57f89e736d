/*
 * Wraps the reply for the utility transaction list: success flag, message, error entries and a
 * list of UtilityTransactionResultModel rows, one per transaction.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    //Utility Module for View Utility Paymant Transactions
    public class UtilityTransactionsResponseModel
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "statusMessage")]
        public string statusMessage { get; set; }

        [JsonProperty(PropertyName = "error")]
        public List<UtilityTransactionsPaymentErrorModel> error { get; set; }

        /// <summary>
        /// result is null, not empty, when the JSON omits it or sends null, so it must be checked
        /// before iterating.
        /// </summary>
        [JsonProperty(PropertyName = "result")]
        public List<UtilityTransactionResultModel> result { get; set; }

    }
}
