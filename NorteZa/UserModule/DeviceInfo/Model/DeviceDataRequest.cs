/*
 * Defines the JSON shapes for a device-data call: a request with action, client and device
 * identifiers plus nested attributes, and a response with a success flag, an error and an optional
 * result.
 */
using NorteZa.Services.NetworkServices.APIResponseModel;
using Newtonsoft.Json;

namespace NorteZa.UserModule.DeviceInfo.Model
{
   public class DeviceDataRequest
    {
        [JsonProperty("action")]
        public string action { get; set; }

        [JsonProperty("attributes")]
        public attributeObj attributes { get; set; }

        [JsonProperty("clientId")]
        public string clientId { get; set; }

        [JsonProperty("deviceId")]
        public string deviceId { get; set; }

        [JsonProperty("deviceType")]
        public string deviceType { get; set; }

    }

    public class attributeObj
    {
        [JsonProperty("isActive")]
        public bool isActive { get; set; }

        /// <summary>
        /// This key is written in PascalCase, unlike the camelCase keys around it.
        /// </summary>
        [JsonProperty("ApplicationVersion")]
        public string ApplicationVersion { get; set; }
    }

    public class DeviceDataResponse 
    {
        [JsonProperty("isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty("error")]
        public ErrorResponse Error { get; set; }

        /// <summary>
        /// A null result is left out when serializing.
        /// </summary>
        [JsonProperty("result", NullValueHandling = NullValueHandling.Ignore)]
        public Deviceresult result { get; set; }
    }
    /// <summary>
    /// Has no members, so any fields sent under "result" are dropped when a response is read.
    /// </summary>
    public class Deviceresult
    {
     
    }



}
