using System.Collections.Generic;
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.CartModule.RefundOptionPage.Model
{
    /// <summary>
    /// Reply of the reference data call for refund options.
    /// </summary>
    public class RefundResponseModel
    {
        [JsonProperty("isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty("error")]
        public ErrorResponse Error { get; set; }

        [JsonProperty("result")]
        public List<RefundDataResult> result { get; set; }
    }
}
