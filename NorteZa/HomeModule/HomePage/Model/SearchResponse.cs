using System.Collections.Generic;
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// Reply of the product search call: one page of products. Read result only when isSuccess is
    /// true; otherwise Error says why.
    /// </summary>
    public class SearchResponse
    {
        [JsonProperty("isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty("error")]
        public ErrorResponse Error { get; set; }

        [JsonProperty("result")]
        public List<SearchResult> result { get; set; }
    }
}
