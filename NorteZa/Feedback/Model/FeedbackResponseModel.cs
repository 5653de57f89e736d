using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.Feedback.Model
{
    /// <summary>
    /// Reply of the review call; when IsSuccess is false, Error says why.
    /// </summary>
    public class FeedbackResponseModel
    {
        [JsonProperty("isSuccess")]
        public bool IsSuccess { get; set; }

        [JsonProperty("error")]
        public ErrorResponse Error { get; set; }
    }
}
