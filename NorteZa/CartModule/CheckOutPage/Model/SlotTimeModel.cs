/*
 * Shapes the JSON reply that lists time slots: a success flag, an error, a validity string and a
 * list of Result entries. Each entry pairs a pickup date with a from-to slot string.
 */
using System;
using System.Collections.Generic;
using NorteZa.Services.NetworkServices.APIResponseModel;
using Newtonsoft.Json;

namespace NorteZa.CartModule.CheckOutPage.Model
{
    public class TimeslotResponseModel
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "error")]
        public ErrorResponse Error { get; set; }

        [JsonProperty(PropertyName = "validTill")]
        public string validTill { get; set; }

        /// <summary>
        /// A null "result" is skipped on read, so the list stays at its default of null; callers
        /// must check before iterating.
        /// </summary>
        [JsonProperty(PropertyName = "result",NullValueHandling =NullValueHandling.Ignore)]
        public List<Result> result { get; set; }
    }

    public class Result
    {
        [JsonProperty(PropertyName = "pickupDate")]
        public DateTime pickupDate { get; set; }

        [JsonProperty(PropertyName = "timeSlotFromTo")]
        public string timeSlotFromTo { get; set; }
    }
}
