using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    /// <summary>
    /// Holds only the success flag and status message; no error list or result is read.
    /// </summary>
    public class UtilityMakePaymentResponseModel
    {
        /// <value><c>true</c> if is success; otherwise, <c>false</c></value>
        [JsonProperty("isSuccess")]
        public bool isSuccess { get; set; }
        /// <value>The status message.</value>
        [JsonProperty("statusMessage")]
        public string statusMessage { get; set; }
    }
}
