/*
 * Receives the reply to a redemption confirmation. The top level holds a success flag, a nested
 * Error with a code and a message, a Result, and three untyped extras: itemError, promotions and
 * attributeErrors. Result describes the recorded transaction: order and payment ids, points
 * redeemed and remaining, merchant, transaction, customer and point statuses each given as a code
 * with a description, reconciliation and full-redeem flags, and nexusAPIRequest and
 * nexusAPIResponse kept as text.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorteZa.NexusModule.NexusRedemption.Model
{
    public class NexusRedeemConfirmResponce
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        /// <summary>
        /// This Error type is declared inside this class and is distinct from
        /// NexusRedeemResponce.Error, though both have the same code-and-message shape.
        /// </summary>
        [JsonProperty(PropertyName = "error")]
        public Error error { get; set; }

        /// <summary>
        /// Null when the JSON result is null or absent, so read isSuccess and error before touching
        /// it.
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
            /// <summary>
            /// id is object, so it may hold a number, a string or null, depending on the JSON.
            /// </summary>
            [JsonProperty(PropertyName = "id")]
            public object id { get; set; }

            [JsonProperty(PropertyName = "orderId")]
            public string orderId { get; set; }

            [JsonProperty(PropertyName = "paymentId")]
            public string paymentId { get; set; }

            [JsonProperty(PropertyName = "custPointsRedeemed")]
            public double custPointsRedeemed { get; set; }

            [JsonProperty(PropertyName = "custBalPoints")]
            public double custBalPoints { get; set; }

            /// <summary>
            /// trxRefID is an int here and in NexusRedeemResponce; a value beyond int range or a
            /// JSON null makes deserialization fail.
            /// </summary>
            [JsonProperty(PropertyName = "trxRefID")]
            public int trxRefID { get; set; }

            [JsonProperty(PropertyName = "custRegisteredMob")]
            public string custRegisteredMob { get; set; }

            [JsonProperty(PropertyName = "redeemedNexusPoints")]
            public double redeemedNexusPoints { get; set; }

            [JsonProperty(PropertyName = "redeemedChangeMoney")]
            public double redeemedChangeMoney { get; set; }

            [JsonProperty(PropertyName = "nexusAPIRequest")]
            public string nexusAPIRequest { get; set; }

            [JsonProperty(PropertyName = "nexusAPIResponse")]
            public string nexusAPIResponse { get; set; }

            [JsonProperty(PropertyName = "isCurrent")]
            public bool isCurrent { get; set; }

            [JsonProperty(PropertyName = "merStatus")]
            public int merStatus { get; set; }

            [JsonProperty(PropertyName = "merStatusDesc")]
            public string merStatusDesc { get; set; }

            /// <summary>
            /// trxStatus is a string in this model but an int in NexusRedeemResponce.Result, so
            /// code that compares statuses across the two must convert one side.
            /// </summary>
            [JsonProperty(PropertyName = "trxStatus")]
            public string trxStatus { get; set; }

            [JsonProperty(PropertyName = "trxStatusDesc")]
            public string trxStatusDesc { get; set; }

            [JsonProperty(PropertyName = "custStatus")]
            public int custStatus { get; set; }

            [JsonProperty(PropertyName = "custStatusDesc")]
            public string custStatusDesc { get; set; }

            [JsonProperty(PropertyName = "custTrxStatus")]
            public int custTrxStatus { get; set; }

            [JsonProperty(PropertyName = "custTrxStatusDesc")]
            public string custTrxStatusDesc { get; set; }

            [JsonProperty(PropertyName = "isReconciled")]
            public bool isReconciled { get; set; }

            [JsonProperty(PropertyName = "isFullyReedem")]
            public bool isFullyReedem { get; set; }

            [JsonProperty(PropertyName = "isNexus")]
            public bool isNexus{ get; set; }

            [JsonProperty(PropertyName = "paymentCardId")]
            public string paymentCardId { get; set; }

            [JsonProperty(PropertyName = "customerId")]
            public int customerId { get; set; }

            /// <summary>
            /// custPointsAwarded is an int here, while the other models use double for the same
            /// name.
            /// </summary>
            [JsonProperty(PropertyName = "custPointsAwarded")]
            public int custPointsAwarded { get; set; }

            [JsonProperty(PropertyName = "custPointsStatus")]
            public int custPointsStatus { get; set; }

            [JsonProperty(PropertyName = "custPointsStatusDesc")]
            public object custPointsStatusDesc { get; set; }

            [JsonProperty(PropertyName = "createdBy")]
            public string createdBy { get; set; }
        }

    }
}
