/*
 * Data model for a JSON response read with Newtonsoft.Json: a top-level isSuccess flag with an
 * error object, a result object and loosely typed extra fields. Each property is mapped to its
 * JSON key through JsonProperty. Error and Result are nested types that are filled only when their
 * keys are present.
 */
using System;
using Newtonsoft.Json;

namespace NorteZa.NexusModule.NexusRedemption.Model
{
    public class NexusReverseResponce
    {
        /// <summary>
        /// Code and message are both kept as strings, whatever form the server sends them in.
        /// </summary>
        public class Error
        {
            [JsonProperty(PropertyName = "code")]
            public string code { get; set; }

            [JsonProperty(PropertyName = "message")]
            public string message { get; set; }
        }

        /// <summary>
        /// Status codes with descriptions, point totals and customer details.
        /// </summary>
        public class Result
        {
            [JsonProperty(PropertyName = "merStatus")]
            public int merStatus { get; set; }

            [JsonProperty(PropertyName = "merStatusDesc")]
            public string merStatusDesc { get; set; }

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
            /// Point amounts are doubles, so fractional values deserialize without loss of the
            /// fraction.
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

            /// <summary>
            /// Properties typed object take any JSON token as-is: null, a primitive or a nested
            /// object or array, which Newtonsoft exposes as JToken values.
            /// </summary>
            [JsonProperty(PropertyName = "custNexusCardNo")]
            public object custNexusCardNo { get; set; }

            [JsonProperty(PropertyName = "custRegisteredMob")]
            public string custRegisteredMob { get; set; }

            [JsonProperty(PropertyName = "manualPin")]
            public object manualPin { get; set; }

            [JsonProperty(PropertyName = "promotionList")]
            public object promotionList { get; set; }

            [JsonProperty(PropertyName = "custNIC")]
            public object custNIC { get; set; }
            /// <summary>
            /// A non-nullable DateTime: a missing key leaves DateTime.MinValue, and a JSON null
            /// fails deserialization under Newtonsoft's default settings.
            /// </summary>
            [JsonProperty(PropertyName = "dateOfBirth")]
            public DateTime dateOfBirth { get; set; }

            [JsonProperty(PropertyName = "oneGalleFaceID")]
            public object oneGalleFaceID { get; set; }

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
            [JsonProperty(PropertyName = "isStaffMember")]
            public bool isStaffMember { get; set; }
            [JsonProperty(PropertyName = "isEBillSubscribe")]
            public bool isEBillSubscribe { get; set; }

            [JsonProperty(PropertyName = "sapNumber")]
            public object sapNumber { get; set; }
            [JsonProperty(PropertyName = "isEmailPromoEnable")]
            public bool isEmailPromoEnable { get; set; }

            [JsonProperty(PropertyName = "questionMode")]
            public int questionMode { get; set; }

            [JsonProperty(PropertyName = "custChangeMoney")]
            public double custChangeMoney { get; set; }

            [JsonProperty(PropertyName = "scanAndGoStatusID")]
            public int scanAndGoStatusID { get; set; }

            [JsonProperty(PropertyName = "scanAndGoStatusDescription")]
            public object scanAndGoStatusDescription { get; set; }

            [JsonProperty(PropertyName = "pointsBreakdown")]
            public object pointsBreakdown { get; set; }
        }

        /// <summary>
        /// Like the other int, double and bool properties, this keeps its default (false) when the
        /// key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "error")]
        public Error error { get; set; }

        [JsonProperty(PropertyName = "result")]
        public Result result { get; set; }

        /// <summary>
        /// These three are typed object, so their contents must be cast or inspected before use.
        /// </summary>
        [JsonProperty(PropertyName = "itemError")]
        public object itemError { get; set; }

        [JsonProperty(PropertyName = "promotions")]
        public object promotions { get; set; }

        [JsonProperty(PropertyName = "attributeErrors")]
        public object attributeErrors { get; set; }
    }
}
