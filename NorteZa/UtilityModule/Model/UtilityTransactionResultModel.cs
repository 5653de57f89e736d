/*
 * Describes one row of the utility payment transaction list, as returned inside
 * UtilityTransactionsResponseModel.result; each property binds to the JSON key of the same name
 * through JsonProperty.
 */
using System;
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    //Utility Module for View Utility Paymant Transactions
    public class UtilityTransactionResultModel
    {
        /// <summary>
        /// utilityPaymentId is an int, so a missing key deserializes to 0 rather than null.
        /// </summary>
        [JsonProperty(PropertyName = "utilityPaymentId")]
        public int utilityPaymentId { get; set; }

        [JsonProperty(PropertyName = "transactionNumber")]
        public string transactionNumber { get; set; }

        [JsonProperty(PropertyName = "accountNumber")]
        public string accountNumber { get; set; }

        [JsonProperty(PropertyName = "templateName")]
        public string templateName { get; set; }

        [JsonProperty(PropertyName = "amount")]
        public double amount { get; set; }

        [JsonProperty(PropertyName = "paymentDate")]
        public DateTime paymentDate { get; set; }

        /// <summary>
        /// statusId and status arrive as separate fields, and nothing here links one to the other,
        /// so both are kept exactly as sent.
        /// </summary>
        [JsonProperty(PropertyName = "statusId")]
        public int statusId { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string status { get; set; }
    }
}
