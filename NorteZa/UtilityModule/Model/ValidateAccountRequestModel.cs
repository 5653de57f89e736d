/*
 * Builds the request body for checking a utility account before paying, serialized with the keys
 * set by JsonProperty: the account number, its payment mode detail, and the calling client and
 * device.
 */
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    //Utility Module for Utility Bill Verification
    public class ValidateAccountRequestModel
    {
        [JsonProperty(PropertyName = "accountNumber")]
        public string accountNumber { get; set; }
        /// <summary>
        /// paymentModeDetailId is an int, so an unset value is sent as 0.
        /// </summary>
        [JsonProperty(PropertyName = "paymentModeDetailId")]
        public int paymentModeDetailId { get; set; }
        [JsonProperty(PropertyName = "clientId")]
        public string clientId { get; set; }
        [JsonProperty(PropertyName = "deviceId")]
        public string deviceId { get; set; }
        [JsonProperty(PropertyName = "deviceType")]
        public string deviceType { get; set; }
    }
}
