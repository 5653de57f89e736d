/*
 * JSON reply model read through Newtonsoft attributes: a success flag, an error object, a boolean
 * result, a validTill string and untyped extra information.
 */
using NorteZa.Services.NetworkServices.APIResponseModel;
using Newtonsoft.Json;

namespace NorteZa.PartialViews.Views.ProgressIndicatorPage.Model
{
    public class PremiumCustomerUpdateResponse
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "error")]
        public ErrorResponse Error { get; set; }

        [JsonProperty(PropertyName = "validTill")]
        public string validTill { get; set; }

        /// <summary>
        /// Typed as object, so Newtonsoft keeps whatever JSON arrives here as a JToken or primitive
        /// value.
        /// </summary>
        [JsonProperty(PropertyName = "additionalInfo")]
        public object additionalInfo { get; set; }

        [JsonProperty(PropertyName = "result")]
        public bool result { get; set; }
    }
}
