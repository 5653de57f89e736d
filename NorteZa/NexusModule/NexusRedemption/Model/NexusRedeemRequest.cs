/*
 * Body for starting a Nexus redemption: it names the transaction (reference, date-time text,
 * amount, source IP), the customer's mobile and card numbers, the user and the points to redeem.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorteZa.NexusModule.NexusRedemption.Model
{
    public class NexusRedeemRequest
    {

        [JsonProperty(PropertyName = "trxReferance")]
        public string trxReferance { get; set; }

        [JsonProperty(PropertyName = "trxDateTime")]
        public string trxDateTime { get; set; }

        [JsonProperty(PropertyName = "trxAmount")]
        public double trxAmount { get; set; }

        [JsonProperty(PropertyName = "trxSourceIP")]
        public string trxSourceIP { get; set; }

        [JsonProperty(PropertyName = "custMobileNo")]
        public string custMobileNo { get; set; }

        [JsonProperty(PropertyName = "userID")]
        public string userID { get; set; }

        [JsonProperty(PropertyName = "custNexusCardNo")]
        public string custNexusCardNo { get; set; }

        [JsonProperty(PropertyName = "TrxPointsRedeemed")]
        public double TrxPointsRedeemed { get; set; }

        /// <summary>
        /// SmsRequestCount is an int that is sent as 0 when not set; NexusRedeemConfirmRequest has
        /// no counterpart.
        /// </summary>
        [JsonProperty(PropertyName = "SmsRequestCount")]
        public int SmsRequestCount { get; set; }
    }
}
