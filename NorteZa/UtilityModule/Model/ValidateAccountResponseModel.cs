/*
 * Wraps the account validation reply: a success flag and message for the call,
 * ValidateAccountErrorModel entries, and a ValidateAccountResultModel holding the verdict.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    //Utility Module for Utility Bill Verification
    public class ValidateAccountResponseModel
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "statusMessage")]
        public string statusMessage { get; set; }

        [JsonProperty(PropertyName = "error")]
        public List<ValidateAccountErrorModel> error { get; set; }

        /// <summary>
        /// The account's own validity is carried separately from isSuccess, in result.valid.
        /// </summary>
        [JsonProperty(PropertyName = "result")]
        public ValidateAccountResultModel result { get; set; }
    }
}
