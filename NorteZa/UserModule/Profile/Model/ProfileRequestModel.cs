/*
 * Request body for profile calls: an action name plus client, device and device-type identifiers
 * wraps a ProfileAttributes object holding the profile fields. Each field is serialized by
 * Newtonsoft.Json under the name in its JsonProperty attribute.
 */
using Newtonsoft.Json;

namespace NorteZa.UserModule.Profile.Model
{
    public class ProfileRequestModel
    {
        [JsonProperty(PropertyName = "action")]
        public string action { get; set; }

        [JsonProperty(PropertyName = "attributes")]
        public ProfileAttributes attributes { get; set; }

        [JsonProperty(PropertyName = "clientId")]
        public string clientId { get; set; }

        [JsonProperty(PropertyName = "deviceId")]
        public string deviceId { get; set; }

        [JsonProperty(PropertyName = "deviceType")]
        public string deviceType { get; set; }
    }

    /// <summary>
    /// Profile fields sent under "attributes". Birthday and contact number are plain strings, so
    /// their format is whatever the caller writes.
    /// </summary>
    public class ProfileAttributes
    {
        [JsonProperty(PropertyName = "titleId")]
        public string titleId { get; set; }

        [JsonProperty(PropertyName = "firstName")]
        public string firstName { get; set; }

        [JsonProperty(PropertyName = "lastName")]
        public string lastName { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string email { get; set; }

        [JsonProperty(PropertyName = "birthday")]
        public string birthday { get; set; }

        [JsonProperty(PropertyName = "contactNumber")]
        public string contactNumber { get; set; }

    }

}
