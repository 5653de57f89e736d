using Newtonsoft.Json;

namespace NorteZa.UserModule.SignUp.Model
{
    /// <summary>
    /// Body of the verify e-mail call. The action either asks for a code to be sent to the e-mail
    /// address or checks the code the shopper typed.
    /// </summary>
    public class VerifyEmailRequestModel
    {
        [JsonProperty(PropertyName = "action")]
        public string action { get; set; }

        [JsonProperty(PropertyName = "attributes")]
        public VerifyEmailAttributes attributes { get; set; }

        [JsonProperty(PropertyName = "clientId")]
        public string clientId { get; set; }

        [JsonProperty(PropertyName = "deviceId")]
        public string deviceId { get; set; }

        [JsonProperty(PropertyName = "deviceType")]
        public string deviceType { get; set; }
    }

    /// <summary>
    /// The e-mail being verified. correlationId ties the check to the sign-up's phone OTP;
    /// emailCorrelationId and otp are empty when a new code is asked for.
    /// </summary>
    public class VerifyEmailAttributes
    {
        [JsonProperty(PropertyName = "email")]
        public string email { get; set; }

        [JsonProperty(PropertyName = "correlationId")]
        public string correlationId { get; set; }

        [JsonProperty(PropertyName = "emailCorrelationId")]
        public string emailCorrelationId { get; set; }

        [JsonProperty(PropertyName = "otp")]
        public string otp { get; set; }
    }
}
