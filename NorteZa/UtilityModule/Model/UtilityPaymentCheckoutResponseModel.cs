/*
 * Checkout reply: a success flag, a status message, a result held as a plain string and a list of
 * errors, each with a description, a message, a numeric errorType and a string code.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    public class UtilityPaymentCheckoutResponseModel
    {
        [JsonProperty("isSuccess")]
        public bool isSuccess { get; set; }
        [JsonProperty("statusMessage")]
        public string statusMessage { get; set; }
        /// <summary>
        /// Typed as string, so a JSON object or array in this key makes deserialisation throw.
        /// </summary>
        [JsonProperty("result")]
        public string result { get; set; }
        [JsonProperty("error")]
        public List<UtilityPaymentCheckoutError> error { get; set; }
    }
    /// <summary>
    /// Same keys as UtilityTemplatesErrorResponseModel, but declared as a separate type.
    /// </summary>
    public class UtilityPaymentCheckoutError
    {
        [JsonProperty("description")]
        public string description { get; set; }
        [JsonProperty("message")]
        public string message { get; set; }
        [JsonProperty("errorType")]
        public int errorType { get; set; }
        [JsonProperty("code")]
        public string code { get; set; }
    }
}
