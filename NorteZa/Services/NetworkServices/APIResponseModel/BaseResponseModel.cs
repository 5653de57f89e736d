/*
 * Response envelopes for API replies: the base carries a success flag and an optional error, and
 * the derived type adds an expiry timestamp.
 */
using System;
using Newtonsoft.Json;

namespace NorteZa.Services.NetworkServices.APIResponseModel
{
    public class BaseParentResponseModel
    {
        [JsonProperty("isSuccess")]
        public bool IsSuccess { get; set; }

        [JsonProperty("error")]
        public ErrorResponse Error { get; set; }
    }

    public class BaseResponseModel : BaseParentResponseModel
    {
        /// <summary>
        /// DateTime is not nullable, so a response without validTill deserializes to
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("validTill")]
        public DateTime ValidTill { get; set; }
    }
}
