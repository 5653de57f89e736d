using System.Collections.Generic;
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// Reply of the reference data call; besides cities it carries countries, suburbs, phone
    /// countries, order types and feedback types.
    /// </summary>
    public class CityResponseModel
    {
        [JsonProperty("isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty("error")]
        public ErrorResponse Error { get; set; }

        [JsonProperty("result")]
        public List<ReferenceDataResult> result { get; set; }
    }
}
