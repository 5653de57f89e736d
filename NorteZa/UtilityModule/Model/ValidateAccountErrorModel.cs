/*
 * Carries one error entry for account validation replies, with the same four JSON fields as
 * UtilityTransactionsPaymentErrorModel but as a separate type used by
 * ValidateAccountResponseModel.
 */
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    //Utility Module for Utility Bill Verification
    public class ValidateAccountErrorModel
    {
        [JsonProperty(PropertyName = "description")]
        public string description { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string message { get; set; }

        [JsonProperty(PropertyName = "errorType")]
        public int errorType { get; set; }

        /// <summary>
        /// code is read as a string while errorType is an int.
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public string code { get; set; }
    }
}
