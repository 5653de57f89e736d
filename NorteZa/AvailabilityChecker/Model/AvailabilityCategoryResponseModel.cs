/*
 * Newtonsoft.Json fills these properties from the reply's isSuccess, error and result keys; the
 * categories come back in the same ReferenceDataResult shape as other reference data.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// Reply of the availability home page categories call.
    /// </summary>
    public class AvailabilityCategoryResponseModel
    {
        [JsonProperty("isSuccess")]
        public bool IsSuccess { get; set; }

        [JsonProperty("error")]
        public ErrorResponse Error { get; set; }

        [JsonProperty("result")]
        public List<ReferenceDataResult> Result { get; set; }
    }
}
