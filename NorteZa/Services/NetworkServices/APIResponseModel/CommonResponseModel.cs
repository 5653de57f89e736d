/*
 * Envelope for API replies whose payload arrives as a single string in result, with an error
 * object holding a code and a message.
 */
using Newtonsoft.Json;

namespace NorteZa.Services.NetworkServices.APIResponseModel
{
    public class CommonResponseModel
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "result")]
        public string result { get; set; }

        [JsonProperty(PropertyName = "Error")]
        public ErrorResponse Error { get; set; }

    }

    public class ErrorResponse
    {
        /// <summary>
        /// Ignore only affects serialization: a null Code or Message is left out of the written
        /// JSON, and reading is unaffected.
        /// </summary>
        [JsonProperty(PropertyName = "Code", NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "Message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }

    }
}
