/*
 * Holds the verdict of an account validation: the valid flag, a text message and the account
 * number.
 */
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    //Utility Module for Utility Bill Verification
    public class ValidateAccountResultModel
    {
        [JsonProperty(PropertyName = "valid")]
        public bool valid { get; set; }

        /// <summary>
        /// The JSON key is messgae, spelled as shown, so it binds only to a key with exactly that
        /// spelling.
        /// </summary>
        [JsonProperty(PropertyName = "messgae")]
        public string messgae { get; set; }

        [JsonProperty(PropertyName = "accountNumber")]
        public string accountNumber { get; set; }
    }
}
