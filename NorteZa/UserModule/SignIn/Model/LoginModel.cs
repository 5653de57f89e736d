/*
 * Defines the JSON shapes for a phone-number sign-in exchange. The request carries an action,
 * client and device identifiers, and nested user attributes: phone number, correlation id, OTP and
 * country. The response holds a success flag alongside a result or an error. Newtonsoft.Json maps
 * each attributed property to the JSON name given in its attribute.
 */
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;
namespace NorteZa.UserModule.SignIn.Model
{
    public class SignInPhonenumModel
    {
        /// <summary>
        /// The constructor is empty, and the class declares no members.
        /// </summary>
        public SignInPhonenumModel()
        {


        }
    }

    public class LoginRequestModel
    {
        [JsonProperty(PropertyName = "action")]
        public string action { get; set; }

        /// <summary>
        /// Serialized as a nested object under "attributes".
        /// </summary>
        [JsonProperty(PropertyName = "attributes")]
        public UserAttributesModel attributes { get; set; }

        [JsonProperty(PropertyName = "clientId")]
        public string clientId { get; set; }

        [JsonProperty(PropertyName = "deviceId")]
        public string deviceId { get; set; }

        [JsonProperty(PropertyName = "deviceType")]
        public string deviceType { get; set; }
    }

    public class UserAttributesModel
    {
        [JsonProperty(PropertyName = "phoneNumber")]
        public string phoneNumber { get; set; }

        [JsonProperty(PropertyName = "correlationId")]
        public string correlationId { get; set; }

        [JsonProperty(PropertyName = "otp")]
        public string otp { get; set; }

        [JsonProperty(PropertyName = "countryId")]
        public string countryId { get; set; }
    }

    public class LoginResponseModel
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "result")]
        public LoginResult result { get; set; }

        /// <summary>
        /// Unlike the other properties, this one maps to the capitalized key "Error".
        /// </summary>
        [JsonProperty(PropertyName = "Error")]
        public ErrorResponse Error { get; set; }
    }

    public class LoginResult
    {
        [JsonProperty(PropertyName = "correlationId")]
        public string correlationId { get; set; }

        [JsonProperty(PropertyName = "phoneNumber")]
        public string phoneNumber { get; set; }

        [JsonProperty(PropertyName = "countryId")]
        public string countryId { get; set; }

        /// <summary>
        /// With no JsonProperty attribute, this maps to the JSON key "mobileNo", taken from the
        /// property name.
        /// </summary>
        public string mobileNo { get; set; }
    }
}
