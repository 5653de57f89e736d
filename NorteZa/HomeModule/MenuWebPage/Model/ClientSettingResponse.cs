using System.Collections.Generic;
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.HomeModule.MenuWebPage.Model
{
    /// <summary>
    /// Reply of the client settings call: one entry per setting. When isSuccess is false, read
    /// Error rather than result.
    /// </summary>
    public class ClientSettingResponse
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "result")]
        public List<ClientSettingResult> result { get; set; }

        [JsonProperty(PropertyName = "error")]
        public ErrorResponse Error { get; set; }
    }
}
