using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.UserModule.SignUp.Model
{
    /// <summary>
    /// Reply of the verify e-mail call; also passed as navigation data to the e-mail code page.
    /// When isSuccess is false, read Error rather than result.
    /// </summary>
    public class VerifyEmailResponseModel
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "result")]
        public VerifyEmailResult result { get; set; }

        [JsonProperty(PropertyName = "error")]
        public ErrorResponse Error { get; set; }
    }

    /// <summary>
    /// The e-mail a code was sent to and the correlation id to send back with that code.
    /// </summary>
    public class VerifyEmailResult
    {
        [JsonProperty(PropertyName = "email")]
        public string email { get; set; }

        [JsonProperty(PropertyName = "emailCorrelationId")]
        public string emailCorrelationId { get; set; }
    }
}
