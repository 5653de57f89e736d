/*
 * Reply whose result is a UtilityPayments object and whose error is a single ErrorResponse.
 * isSuccess is left false when the key is missing.
 */
using NorteZa.HomeModule.HomePage.Model;
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.UtilityModule.Model
{
    public class UtilityInitialDataResponseModel
    {
        [JsonProperty("result")]
        public UtilityPayments result { get; set; }
        [JsonProperty("isSuccess")]
        public bool isSuccess { get; set; }
        [JsonProperty("error")]
        public ErrorResponse error { get; set; }
    }
}
