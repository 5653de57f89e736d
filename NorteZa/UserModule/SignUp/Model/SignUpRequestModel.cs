using Newtonsoft.Json;

namespace NorteZa.UserModule.SignUp.Model
{
    /// <summary>
    /// Body of the create account call, built by SignUpCreateAccountViewModel after the phone
    /// number was verified (the server knows the user from the bearer token).
    /// </summary>
    public class SignUpRequestModel
    {
        [JsonProperty(PropertyName = "action")]
        public string action { get; set; }
        [JsonProperty(PropertyName = "attributes")]
        public SignUpAttributes attributes { get; set; }
        [JsonProperty(PropertyName = "clientId")]
        public string clientId { get; set; }
        [JsonProperty(PropertyName = "deviceId")]
        public string deviceId { get; set; }
        [JsonProperty(PropertyName = "deviceType")]
        public string deviceType { get; set; }
    }

    /// <summary>
    /// The new account's details. emailCorrelationId is the id of a verified e-mail code, empty
    /// when no e-mail address is given.
    /// </summary>
    public class SignUpAttributes
    {
        [JsonProperty(PropertyName = "titleId")]
        public string titleId { get; set; }
        [JsonProperty(PropertyName = "firstName")]
        public string firstName { get; set; }
        [JsonProperty(PropertyName = "lastName")]
        public string lastName { get; set; }
        [JsonProperty(PropertyName = "email")]
        public string email { get; set; }
        [JsonProperty(PropertyName = "emailCorrelationId")]
        public string emailCorrelationId { get; set; }
        [JsonProperty(PropertyName = "isTermsAccepted")]
        public bool isTermsAccepted { get; set; }
        [JsonProperty(PropertyName = "isPromotionsAccepted")]
        public bool isPromotionsAccepted { get; set; }
    }
}
