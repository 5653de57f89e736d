using System.Collections.Generic;
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.UserModule.Delivery.Model;

namespace NorteZa.LMDModule.Model
{
    /// <summary>
    /// Reply of the saved delivery address list; result is null when there are none.
    /// </summary>
    public class AddressListResponse
    {
        [JsonProperty("isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty("error")]
        public ErrorResponse error { get; set; }

        [JsonProperty("result")]
        public List<DeliveryAttributes> result { get; set; }
    }
}
