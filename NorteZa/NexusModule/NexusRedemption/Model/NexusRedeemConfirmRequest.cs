/*
 * Body for confirming a Nexus redemption: it has the same transaction, customer and points fields
 * as NexusRedeemRequest, drops SmsRequestCount and adds an ApprovalCode.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorteZa.NexusModule.NexusRedemption.Model
{
    public class NexusRedeemConfirmRequest
    {
        [JsonProperty(PropertyName = "trxReferance")]
        public string trxReferance { get; set; }

        /// <summary>
        /// trxDateTime is a string, so the caller chooses the date format; the serializer sends
        /// whatever text is set.
        /// </summary>
        [JsonProperty(PropertyName = "trxDateTime")]
        public string trxDateTime { get; set; }

        /// <summary>
        /// trxAmount and TrxPointsRedeemed are double; an unset value is sent as 0.
        /// </summary>
        [JsonProperty(PropertyName = "trxAmount")]
        public double trxAmount { get; set; }

        [JsonProperty(PropertyName = "trxSourceIP")]
        public string trxSourceIP { get; set; }

        [JsonProperty(PropertyName = "custMobileNo")]
        public string custMobileNo { get; set; }

        [JsonProperty(PropertyName = "userID")]
        public string userID { get; set; }

        [JsonProperty(PropertyName = "ApprovalCode")]
        public string ApprovalCode { get; set; }

        [JsonProperty(PropertyName = "custNexusCardNo")]
        public string custNexusCardNo { get; set; }

        [JsonProperty(PropertyName = "TrxPointsRedeemed")]
        public double TrxPointsRedeemed { get; set; }
    }
}
