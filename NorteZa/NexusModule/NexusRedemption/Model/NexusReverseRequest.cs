/*
 * Body for reversing a Nexus transaction: it identifies the transaction by OrderId and
 * trxReferance with a date-time string, source IP and customer mobile number, and unlike the
 * redeem requests it carries no amount or points.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorteZa.NexusModule.NexusRedemption.Model
{
    public class NexusReverseRequest
    {
        [JsonProperty(PropertyName = "OrderId")]
        public string OrderId { get; set; }

        [JsonProperty(PropertyName = "trxReferance")]
        public string trxReferance { get; set; }

        [JsonProperty(PropertyName = "trxDateTime")]
        public string trxDateTime { get; set; }

        [JsonProperty(PropertyName = "trxSourceIP")]
        public string trxSourceIP { get; set; }

        [JsonProperty(PropertyName = "custMobileNo")]
        public string custMobileNo { get; set; }
    }
}
