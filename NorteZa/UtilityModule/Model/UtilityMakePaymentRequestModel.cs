using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    /// <summary>
    /// Utility make payment request model.
    /// </summary>
    public class UtilityMakePaymentRequestModel
    {
        /// <value>The payment batch no.</value>
        [JsonProperty("paymentBatchNo")]
        public string paymentBatchNo { get; set; }


        /// <summary>
        /// Gateway outcome of the payment: token, reference, amount, decision and message.
        /// </summary>
        [JsonProperty("payment")]
        public MakePaymentPaymentModel payment { get; set; }


        [JsonProperty("paymentCard")]
        public string paymentCard { get; set; }


        /// <summary>
        /// Typed as object, so Json.NET writes whatever is assigned. On reading, a JSON object
        /// comes back as a JObject rather than a typed model.
        /// </summary>
        [JsonProperty("paymentResponseObj")]
        public object paymentResponseObj { get; set; }
    }

    /// <summary>
    /// Make payment request model.
    /// </summary>
    public class MakePaymentRequestModel
    {
        /// <value><c>true</c> if is success; otherwise, <c>false</c></value>
        [JsonProperty("isSuccess")]
        public bool isSuccess { get; set; }
    }

    /// <summary>
    /// Make payment payment model.
    /// </summary>
    public class MakePaymentPaymentModel
    {
        /// <value>The pay token.</value>
        [JsonProperty("payToken")]
        public string payToken { get; set; }


        /// <summary>
        /// A string, so its format is whatever the caller writes; no DateTime conversion happens.
        /// </summary>
        [JsonProperty("transactionDate")]
        public string transactionDate { get; set; }

        /// <value>The currency.</value>
        [JsonProperty("currency")]
        public string currency { get; set; }


        /// <summary>
        /// Also a string, passed through unchanged.
        /// </summary>
        [JsonProperty("transactionReference")]
        public string transactionReference { get; set; }

        /// <value>The amount.</value>
        [JsonProperty("amount")]
        public double amount { get; set; }

        /// <value>The payment decision.</value>
        [JsonProperty("paymentDecision")]
        public string paymentDecision { get; set; }

        /// <value>The payment gateway message.</value>
        [JsonProperty("paymentGatewayMsg")]
        public string paymentGatewayMsg { get; set; }

        /// <value>The is save.</value>
        [JsonProperty("IsSave")]
        public bool IsSave { get; set; }


        /// <summary>
        /// IsSave and IsDonationCard are capitalised on the wire, unlike the other keys. The
        /// attribute fixes the name, so renaming the property leaves the JSON key as is.
        /// </summary>
        [JsonProperty("IsDonationCard")]
        public bool IsDonationCard { get; set; }
    }


    public class PaymentResponseModel
    {
        public PaymentResponseModel()
        {
        }
    }
}
