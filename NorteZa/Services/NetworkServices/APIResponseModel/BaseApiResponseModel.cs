/*
 * Error body shape with a numeric status, a title, a type and a trace identifier;
 * HttpRemoteRequest serializes one of these as the body of the response it builds when the device
 * is offline.
 */
using NorteZa.Services.NetworkServices.APIRequestModel;
using Newtonsoft.Json;

namespace NorteZa.Services.NetworkServices.APIResponseModel
{
    public class BaseApiResponseModel
    {
        /// <summary>
        /// NullValueHandling.Ignore has no effect on this int, which can never be null, so status
        /// is always written.
        /// </summary>
        [JsonProperty(PropertyName = "status", NullValueHandling = NullValueHandling.Ignore)]
        public int status { get; set; }

        [JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
        public string title { get; set; }

        [JsonProperty(PropertyName = "type", NullValueHandling = NullValueHandling.Ignore)]
        public string type { get; set; }

        [JsonProperty(PropertyName = "traceId", NullValueHandling = NullValueHandling.Ignore)]
        public string traceId { get; set; }

    }
}
