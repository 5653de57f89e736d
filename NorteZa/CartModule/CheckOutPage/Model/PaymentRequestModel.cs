/*
 * Defines the JSON sent after a card payment. PaymentRequestModel ties an order number to a
 * CybersourceResponse that holds the gateway result, along with a card string and an untyped raw
 * response. CybersourceResponse shares the JSON names "CurrencyRate", "RedeemType",
 * "IsNexusRedeemPayment", "NexusReferenceId" and "ChangeMoney" with CartCheckoutRequestModel.
 */
using Newtonsoft.Json;

namespace NorteZa.CartModule.CheckOutPage.Model
{
    public class PaymentRequestModel
    {
        [JsonProperty(PropertyName = "orderNo")]
        public string orderNo { get; set; }

        [JsonProperty(PropertyName = "payment")]
        public CybersourceResponse payment { get; set; }

        [JsonProperty(PropertyName = "paymentCard")]
        public string paymentCard
        {
            get; set;
        }

        /// <summary>
        /// Declared as object, so the value is serialized according to its runtime type.
        /// </summary>
        [JsonProperty(PropertyName = "paymentResponseObj")]
        public object paymentResponseObj { get; set; }
    }

    public class CybersourceResponse
    {
        [JsonProperty(PropertyName = "payToken")]
        public string payToken { get; set; }

        /// <summary>
        /// Held as a string, so the date format is whatever the caller supplies.
        /// </summary>
        [JsonProperty(PropertyName = "transactionDate")]
        public string transactionDate { get; set; }

        [JsonProperty(PropertyName = "currency")]
        public string currency { get; set; }

        [JsonProperty(PropertyName = "transactionReference")]
        public string transactionReference { get; set; }

        [JsonProperty(PropertyName = "amount")]
        public double amount { get; set; }

        [JsonProperty(PropertyName = "paymentDecision")]
        public string paymentDecision { get; set; }

        [JsonProperty(PropertyName = "paymentGatewayMsg")]
        public string paymentGatewayMsg { get; set; }

        /// <summary>
        /// Sent as "IsSave" with a capital I, while CartCheckoutRequestModel sends "isSave"; keep
        /// each spelling as it is.
        /// </summary>
        [JsonProperty(PropertyName = "IsSave")]
        public bool IsSave { get; set; }

        [JsonProperty(PropertyName = "CurrencyRate")]
        public double CurrencyRate { get; set; }

        [JsonProperty(PropertyName = "RedeemType")]
        public RedeemType RedeemType { get; set; }

        [JsonProperty(PropertyName = "IsNexusRedeemPayment")]
        public bool IsNexusRedeemPayment { get; set; }

        [JsonProperty(PropertyName = "NexusReferenceId")]
        public string NexusReferenceId { get; set; }

        [JsonProperty(PropertyName = "ChangeMoney")]
        public double ChangeMoney { get; set; }

        [JsonProperty(PropertyName = "IsDonationCard")]
        public bool IsDonationCard { get; set; }
    }

}
