using Newtonsoft.Json;

namespace NorteZa.NexusModule.NexusRegistration.Model
{
    /// <summary>
    /// Body of the loyalty (Nexus) registration call: the signed-in customer's name and mobile
    /// number.
    /// </summary>
    public class NexusRegistrationRequestModel
    {
        [JsonProperty("fullName")]
        public string fullName { get; set; }

        [JsonProperty("mobileNo")]
        public string mobileNo { get; set; }

        [JsonProperty("clientId")]
        public string clientId { get; set; }

        [JsonProperty("deviceId")]
        public string deviceId { get; set; }

        [JsonProperty("deviceType")]
        public string deviceType { get; set; }
    }
}
