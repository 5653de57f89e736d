/*
 * Receives the reply to a redemption request. Besides a success flag, a nested code-and-message
 * Error and three untyped extras, its Result describes the customer and the transaction. It holds
 * merchant, transaction, customer and point statuses as int codes with text descriptions, point
 * totals, a manualPin string, profile fields and several boolean preferences. Many profile fields
 * are typed object, so they accept whatever JSON shape arrives.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorteZa.NexusModule.NexusRedemption.Model
{
    public class NexusRedeemResponce
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "error")]
        public Error error { get; set; }

        /// <summary>
        /// Null when the JSON result is null or absent; check it before reading.
        /// </summary>
        [JsonProperty(PropertyName = "result")]
        public Result result { get; set; }

        [JsonProperty(PropertyName = "itemError")]
        public object itemError { get; set; }

        [JsonProperty(PropertyName = "promotions")]
        public object promotions { get; set; }

        [JsonProperty(PropertyName = "attributeErrors")]
        public object attributeErrors { get; set; }

        public class Error
        {
            [JsonProperty(PropertyName = "code")]
            public string code { get; set; }

            [JsonProperty(PropertyName = "message")]
            public string message { get; set; }
        }
        public class Result
        {
            [JsonProperty(PropertyName = "merStatus")]
            public int merStatus { get; set; }

            [JsonProperty(PropertyName = "merStatusDesc")]
            public string merStatusDesc { get; set; }

            /// <summary>
            /// Status codes are int here; a JSON string of digits such as "1" is converted by
            /// Newtonsoft.Json, but a non-numeric string or a null makes deserialization throw.
            /// </summary>
            [JsonProperty(PropertyName = "trxStatus")]
            public int trxStatus { get; set; }

            [JsonProperty(PropertyName = "trxStatusDesc")]
            public string trxStatusDesc { get; set; }

            [JsonProperty(PropertyName = "trxRefID")]
            public int trxRefID { get; set; }

            [JsonProperty(PropertyName = "custStatus")]
            public int custStatus { get; set; }

            [JsonProperty(PropertyName = "custStatusDesc")]
            public string custStatusDesc { get; set; }

            [JsonProperty(PropertyName = "custTrxStatus")]
            public int custTrxStatus { get; set; }

            [JsonProperty(PropertyName = "custTrxStatusDesc")]
            public string custTrxStatusDesc { get; set; }

            /// <summary>
            /// Point totals are double and stay 0 when their key is missing.
            /// </summary>
            [JsonProperty(PropertyName = "custPointsAwarded")]
            public double custPointsAwarded { get; set; }

            [JsonProperty(PropertyName = "custPointsRedeemed")]
            public double custPointsRedeemed { get; set; }

            [JsonProperty(PropertyName = "custBalPoints")]
            public double custBalPoints { get; set; }

            [JsonProperty(PropertyName = "custPointsStatus")]
            public int custPointsStatus { get; set; }

            [JsonProperty(PropertyName = "custID")]
            public int custID { get; set; }

            [JsonProperty(PropertyName = "custPointsStatusDesc")]
            public string custPointsStatusDesc { get; set; }

            [JsonProperty(PropertyName = "custName")]
            public string custName { get; set; }

            [JsonProperty(PropertyName = "expirePoints")]
            public double expirePoints { get; set; }

            [JsonProperty(PropertyName = "custNexusCardNo")]
            public string custNexusCardNo { get; set; }

            [JsonProperty(PropertyName = "custRegisteredMob")]
            public string custRegisteredMob { get; set; }

            /// <summary>
            /// Kept as text, so a PIN such as "0042" keeps its leading zeros when the JSON sends it
            /// as a string.
            /// </summary>
            [JsonProperty(PropertyName = "manualPin")]
            public string manualPin { get; set; }

            [JsonProperty(PropertyName = "promotionList")]
            public object promotionList { get; set; }

            /// <summary>
            /// custNIC is object here but a string in GetNexusDataResponceModel.Result; a JSON
            /// string arrives as a string, and other shapes arrive as Newtonsoft.Json tokens.
            /// </summary>
            [JsonProperty(PropertyName = "custNIC")]
            public object custNIC { get; set; }

            /// <summary>
            /// dateOfBirth is not nullable, so a missing value leaves DateTime.MinValue and a JSON
            /// null throws during deserialization.
            /// </summary>
            [JsonProperty(PropertyName = "dateOfBirth")]
            public DateTime dateOfBirth { get; set; }

            [JsonProperty(PropertyName = "oneGalleFaceID")]
            public object oneGalleFaceID { get; set; }

            /// <summary>
            /// firstName and lastName are object here, unlike the string fields in
            /// GetNexusDataResponceModel.Result, so display code must convert them.
            /// </summary>
            [JsonProperty(PropertyName = "firstName")]
            public object firstName { get; set; }

            [JsonProperty(PropertyName = "lastName")]
            public object lastName { get; set; }

            [JsonProperty(PropertyName = "addressLine1")]
            public object addressLine1 { get; set; }

            [JsonProperty(PropertyName = "addressLine2")]
            public object addressLine2 { get; set; }

            [JsonProperty(PropertyName = "addressLine3")]
            public object addressLine3 { get; set; }

            [JsonProperty(PropertyName = "city")]
            public object city { get; set; }

            [JsonProperty(PropertyName = "email")]
            public object email { get; set; }

            [JsonProperty(PropertyName = "custTittle")]
            public object custTittle { get; set; }

            /// <summary>
            /// Boolean flags stay false when absent, which cannot be told apart from an explicit
            /// false.
            /// </summary>
            [JsonProperty(PropertyName = "isStaffMember")]
            public bool isStaffMember { get; set; }

            [JsonProperty(PropertyName = "isEBillSubscribe")]
            public bool isEBillSubscribe { get; set; }

            [JsonProperty(PropertyName = "sapNumber")]
            public object sapNumber { get; set; }

            [JsonProperty(PropertyName = "isEmailPromoEnable")]
            public bool isEmailPromoEnable { get; set; }

            /// <summary>
            /// questionMode, and likewise scanAndGoStatusID and custChangeMoney below, stay 0 when
            /// absent.
            /// </summary>
            [JsonProperty(PropertyName = "questionMode")]
            public int questionMode { get; set; }

            [JsonProperty(PropertyName = "custChangeMoney")]
            public double custChangeMoney { get; set; }

            [JsonProperty(PropertyName = "scanAndGoStatusID")]
            public int scanAndGoStatusID { get; set; }

            [JsonProperty(PropertyName = "scanAndGoStatusDescription")]
            public object scanAndGoStatusDescription { get; set; }
        }
    }
}
