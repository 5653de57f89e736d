/*
 * Checkout request written with Newtonsoft.Json. It carries a list of payment items, the payment
 * method and card ids, the client and device ids, a currency code and rate, and a donation flag.
 * Each item holds a mode id, an amount, an account number and two commission amounts. JsonProperty
 * fixes each key, so renaming a C# property leaves the JSON name unchanged.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    public class UtilityPaymentCheckoutRequest
    {
        /// <summary>
        /// If this list is left null, the serializer's default settings write null rather than an
        /// empty array.
        /// </summary>
        [JsonProperty("paymentItems")]
        public List<UtilityPaymentPaymentItemModel> paymentItems { get; set; }
        [JsonProperty("paymentMethodId")]
        public string paymentMethodId { get; set; }
        [JsonProperty("clientId")]
        public string clientId { get; set; }
        [JsonProperty("deviceId")]
        public string deviceId { get; set; }
        [JsonProperty("deviceType")]
        public string deviceType { get; set; }
        [JsonProperty("paymentCardId")]
        public string paymentCardId { get; set; }
        /// <summary>
        /// CurrencyCode, CurrencyRate and IsDonation have keys starting with a capital letter,
        /// unlike the camel-case keys around them.
        /// </summary>
        [JsonProperty("CurrencyCode")]
        public string CurrencyCode { get; set; }
        [JsonProperty("CurrencyRate")]
        public double CurrencyRate { get; set; }
        [JsonProperty("IsDonation")]
        public bool IsDonation { get; set; }
    }
    public class UtilityPaymentPaymentItemModel
    {
        [JsonProperty("paymentModeId")]
        public int paymentModeId { get; set; }
        [JsonProperty("amount")]
        public double amount { get; set; }
        [JsonProperty("accountNumber")]
        public string accountNumber { get; set; }
        /// <summary>
        /// This key is cardCommision, while the template record uses cardCommission, so renaming
        /// either one to match the other changes the JSON.
        /// </summary>
        [JsonProperty("cardCommision")]
        public double cardCommision { get; set; }
        [JsonProperty("serviceCommission")]
        public double serviceCommission { get; set; }
    }
}
