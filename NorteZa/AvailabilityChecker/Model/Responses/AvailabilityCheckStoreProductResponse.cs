using System.Collections.Generic;
using Newtonsoft.Json;
using NorteZa.AvailabilityChecker.Model;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.AvailabilityChecker.Model.Responses
{
    /// <summary>
    /// Reply of the availability check: one entry per requested store.
    /// </summary>
    public class AvailabilityCheckStoreProductResponse
    {
        [JsonProperty("isSuccess")]
        public bool IsSuccess { get; set; }

        [JsonProperty("error")]
        public ErrorResponse Error { get; set; }

        [JsonProperty("result")]
        public List<AvailabilityCheckStoreModel> Result { get; set; }
    }
}
