/*
 * Shapes the JSON reply that lists merchant settings: a success flag, an error, a validity string,
 * an untyped additionalInfo and a list of MerchantDetails. Each MerchantDetails is tagged with a
 * cardType string and carries the currency, transaction type and merchant credentials as plain
 * strings.
 */
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;
using System.Collections.Generic;

namespace NorteZa.CartModule.CheckOutPage.Model
{
    public class MerchantDetailsResponse
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "error")]
        public ErrorResponse Error { get; set; }

        [JsonProperty(PropertyName = "validTill")]
        public string validTill { get; set; }

        /// <summary>
        /// Declared as object, so Newtonsoft fills it with whatever JSON shape arrives (for example
        /// a JObject or a primitive); callers must check its runtime type.
        /// </summary>
        [JsonProperty(PropertyName = "additionalInfo")]
        public object additionalInfo { get; set; }

        [JsonProperty(PropertyName = "result")]
        public List<MerchantDetails> result { get; set; }
    }

    public class MerchantDetails
    {
        [JsonProperty(PropertyName = "cardType")]
        public string cardType { get; set; }

        [JsonProperty(PropertyName = "merchantCurrency")]
        public string merchantCurrency { get; set; }

        [JsonProperty(PropertyName = "transactionType")]
        public string transactionType { get; set; }

        /// <summary>
        /// After deserializing, these keys and the API password sit in memory as ordinary strings.
        /// </summary>
        [JsonProperty(PropertyName = "merchantAccessKey")]
        public string merchantAccessKey { get; set; }

        [JsonProperty(PropertyName = "merchantProfileId")]
        public string merchantProfileId { get; set; }

        [JsonProperty(PropertyName = "merchantSecretKey")]
        public string merchantSecretKey { get; set; }

        [JsonProperty(PropertyName = "merchant")]
        public string merchant { get; set; }

        [JsonProperty(PropertyName = "apiUsername")]
        public string apiUsername { get; set; }

        [JsonProperty(PropertyName = "apiPassword")]
        public string apiPassword { get; set; }
    }
}
