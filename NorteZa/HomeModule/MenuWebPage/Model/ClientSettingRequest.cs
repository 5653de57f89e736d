using Newtonsoft.Json;

namespace NorteZa.HomeModule.MenuWebPage.Model
{
    /// <summary>
    /// Body of the client settings call, used both signed in and, for the version check, before
    /// sign-in.
    /// </summary>
    public class ClientSettingRequest
    {
        [JsonProperty(PropertyName = "action")]
        public string action { get; set; }

        [JsonProperty(PropertyName = "clientId")]
        public string clientId { get; set; }
    }
}
