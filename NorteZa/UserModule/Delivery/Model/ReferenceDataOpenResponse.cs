using System.Collections.Generic;
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// Reply of the open reference data call.
    /// </summary>
    public class ReferenceDataOpenResponse
    {
        /// <summary>
        /// The names in JsonProperty must match the server's JSON keys exactly; renaming the C#
        /// properties does not affect deserialization.
        /// </summary>
        [JsonProperty("isSuccess")]
        public bool IsSuccess { get; set; }

        [JsonProperty("error")]
        public ErrorResponse Error { get; set; }

        [JsonProperty("result")]
        public List<ReferenceDataOpenModel> Result { get; set; }
    }
}
