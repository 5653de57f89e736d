/*
 * JSON shapes for a delivery date and time slot response, mapped with Newtonsoft JsonProperty
 * names. The outer model carries the success flag, an error, a validity string, extra info, a list
 * of delivery type strings and a nested result. The nested result wraps the actual list of slots.
 * Each slot holds a delivery date and a from and to time.
 */
using NorteZa.Services.NetworkServices.APIResponseModel;
using System;
using System.Collections.Generic;

namespace NorteZa.CartModule.DateTimeSelection.Model
{
    public class DateTimeSlotsResponseModel
    {
        [Newtonsoft.Json.JsonProperty("isSuccess")]
        public bool IsSuccess { get; set; }

        [Newtonsoft.Json.JsonProperty("error")]
        public ErrorResponse Error { get; set; }

        [Newtonsoft.Json.JsonProperty("validTill")]
        public string ValidTill { get; set; }

        [Newtonsoft.Json.JsonProperty("additionalInfo")]
        public object AdditionalInfo { get; set; }

        [Newtonsoft.Json.JsonProperty("result")]
        public DateTimeResult Result { get; set; }

        [Newtonsoft.Json.JsonProperty("deliveryTypes")]
        public List<string> deliveryTypes { get; set; }
    }

    /// <summary>
    /// Apart from the slot list, this class's fields carry the same names as the public properties
    /// of a .NET Task, such as status, isFaulted and asyncState.
    /// </summary>
    public class DateTimeResult
    {
        [Newtonsoft.Json.JsonProperty("result")]
        public List<ResultElement> Result { get; set; }

        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get; set; }

        [Newtonsoft.Json.JsonProperty("exception")]
        public object Exception { get; set; }

        [Newtonsoft.Json.JsonProperty("status")]
        public string Status { get; set; }

        [Newtonsoft.Json.JsonProperty("isCanceled")]
        public bool IsCanceled { get; set; }

        [Newtonsoft.Json.JsonProperty("isCompleted")]
        public bool IsCompleted { get; set; }

        [Newtonsoft.Json.JsonProperty("isCompletedSuccessfully")]
        public bool IsCompletedSuccessfully { get; set; }

        [Newtonsoft.Json.JsonProperty("creationOptions")]
        public string CreationOptions { get; set; }

        [Newtonsoft.Json.JsonProperty("asyncState")]
        public string AsyncState { get; set; }

        [Newtonsoft.Json.JsonProperty("isFaulted")]
        public bool IsFaulted { get; set; }
    }

    /// <summary>
    /// Each element is one bookable window. TimeSlotFrom and TimeSlotTo are full DateTime values
    /// rather than times of day.
    /// </summary>
    public class ResultElement
    {
        [Newtonsoft.Json.JsonProperty("deliveryDate")]
        public DateTime DeliveryDate { get; set; }

        [Newtonsoft.Json.JsonProperty("timeSlotFrom")]
        public DateTime TimeSlotFrom { get; set; }

        [Newtonsoft.Json.JsonProperty("timeSlotTo")]
        public DateTime TimeSlotTo { get; set; }
    }
    /// <summary>
    /// This class has no JsonProperty attribute, so Name is matched by Newtonsoft's default
    /// property-name matching.
    /// </summary>
    public class DeliveryType
    {
        public string Name { get; set; }
    }
}
