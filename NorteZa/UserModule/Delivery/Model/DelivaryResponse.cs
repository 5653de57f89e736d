using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// Reply of saving a delivery address: the saved address with its new id.
    /// </summary>
    public class DelivaryResponse
    {
        [JsonProperty("isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty("error")]
        public ErrorResponse error { get; set; }

        [JsonProperty("result")]
        public DeliveryAttributes result { get; set; }
    }
}
