/*
 * Newtonsoft.Json fills these properties from the reply's isSuccess, error and result keys; each
 * product in result carries an id and a name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// Reply of the availability products call.
    /// </summary>
    public class AvailabilityProductResponseModel
    {
        [JsonProperty("isSuccess")]
        public bool IsSuccess { get; set; }

        [JsonProperty("error")]
        public ErrorResponse Error { get; set; }

        [JsonProperty("result")]
        public List<AvailabilityProductResultModel> Result { get; set; }
    }
}
