/*
 * Maps one payment line within UtilityTransactionDetailsResultModel.paymentDetails, reading JSON
 * keys that match the property names.
 */
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    //Utility Module for View Utility Paymant Transactions
    public class UtilityTransactionsPaymentDetailsModel
    {
        [JsonProperty(PropertyName = "paymentNo")]
        public string paymentNo { get; set; }

        [JsonProperty(PropertyName = "paymentModeName")]
        public string paymentModeName { get; set; }

        /// <summary>
        /// This accountNumber belongs to the single line, so lines in one batch can carry different
        /// accounts.
        /// </summary>
        [JsonProperty(PropertyName = "accountNumber")]
        public string accountNumber { get; set; }

        /// <summary>
        /// commission1, commission2, payment and lineTotal are all read as given; nothing here
        /// derives lineTotal from the other amounts.
        /// </summary>
        [JsonProperty(PropertyName = "commission1")]
        public double commission1 { get; set; }

        [JsonProperty(PropertyName = "commission2")]
        public double commission2 { get; set; }

        [JsonProperty(PropertyName = "payment")]
        public double payment { get; set; }

        [JsonProperty(PropertyName = "lineTotal")]
        public double lineTotal { get; set; }

    }
}
