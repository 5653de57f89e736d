using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.Feedback.Model
{
    /// <summary>
    /// Body of the review call ("postReview"): the shopper's ratings of an order's service and of
    /// the app, and a free comment.
    /// </summary>
    public class FeedbackRequestModel
    {
        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("attributes")]
        public FeedbackAttributes Attributes { get; set; }

        [JsonProperty("clientId")]
        public string ClientId { get; set; }

        [JsonProperty("deviceId")]
        public string DeviceId { get; set; }

        [JsonProperty("deviceType")]
        public string DeviceType { get; set; }
    }

    /// <summary>
    /// The review entries, one per rated subject.
    /// </summary>
    public class FeedbackAttributes
    {
        [JsonProperty("ratings")]
        public List<FeedbackModel> Ratings { get; set; }
    }

    /// <summary>
    /// One review entry. Type is "service" (carries the order number), "platform" or
    /// "generalComment" (no rating, so Rate goes out as 0).
    /// </summary>
    public class FeedbackModel
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("rate")]
        public int Rate { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("orderNo")]
        public string orderNo { get; set; }
    }
}
