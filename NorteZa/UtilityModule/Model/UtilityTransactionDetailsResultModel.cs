/*
 * Holds the details of one utility payment transaction, deserialized by Newtonsoft.Json from the
 * JSON keys named in each JsonProperty: the batch date, number, option and total, plus the payment
 * lines inside it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    //Utility Module for View Utility Paymant Transactions
    public class UtilityTransactionDetailsResultModel
    {
        [JsonProperty(PropertyName = "paymentDate")]
        public DateTime paymentDate { get; set; }

        [JsonProperty(PropertyName = "paymentBatchNo")]
        public string paymentBatchNo { get; set; }

        [JsonProperty(PropertyName = "paymentOption")]
        public string paymentOption { get; set; }

        [JsonProperty(PropertyName = "totalAmount")]
        public double totalAmount { get; set; }

        /// <summary>
        /// Each entry is one payment line of the batch; it stays null if the JSON has no
        /// paymentDetails key.
        /// </summary>
        [JsonProperty(PropertyName = "paymentDetails")]
        public List<UtilityTransactionsPaymentDetailsModel> paymentDetails { get; set; }

    }
}
