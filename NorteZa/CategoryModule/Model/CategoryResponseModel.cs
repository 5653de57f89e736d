/*
 * Response envelope for category reference data: a success flag, a result holding the list of
 * reference items and a completeness flag, a validity time, and an error object for failed calls.
 */
using System;
using System.Collections.Generic;
using NorteZa.Services.NetworkServices.APIResponseModel;
using Newtonsoft.Json;

namespace NorteZa.CategoryModule.Model
{

    public class CategoryResponseModel
    {
        [JsonProperty("isSuccess")]
        public bool IsSuccess { get; set; }
        [JsonProperty("result")]
        public CategoryResult Result { get; set; }
        [JsonProperty("validTill")]
        public DateTime ValidTill { get; set; }
        [JsonProperty("Error")]
        public ErrorResponse Error { get; set; }
    }

    public class CategoryResult
    {
        [JsonProperty("referenceDataResponse")]
        public IList<ReferenceDataResult> ReferenceDataResponse { get; set; }
        [JsonProperty("isComplete")]
        public bool IsComplete { get; set; }
    }
}
