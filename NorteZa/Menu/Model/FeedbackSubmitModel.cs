/*
 * JSON contracts for submitting feedback. The request uses the same action, attributes, clientId,
 * deviceId and deviceType envelope as the delivery-address request. The response carries an
 * isSuccess flag, a status message and an error.
 */
using Newtonsoft.Json;


namespace NorteZa.Menu.Model
{
    public class FeedbackSubmitRequest
    {
        [JsonProperty(PropertyName = "action")]
        public string action { get; set; }

        [JsonProperty(PropertyName = "attributes")]
        public FeedbackAttributes attributes { get; set; }

        [JsonProperty(PropertyName = "clientId")]
        public string clientId { get; set; }

        [JsonProperty(PropertyName = "deviceId")]
        public string deviceId { get; set; }

        [JsonProperty(PropertyName = "deviceType")]
        public string deviceType { get; set; }
    }

    /// <summary>
    /// Every field is sent as a string, including the type and category ids.
    /// </summary>
    public class FeedbackAttributes
    {
        [JsonProperty(PropertyName = "typeId")]
        public string typeId { get; set; }

        [JsonProperty(PropertyName = "categoryId")]
        public string categoryId { get; set; }

        [JsonProperty(PropertyName = "firstName")]
        public string firstName { get; set; }

        [JsonProperty(PropertyName = "lastName")]
        public string lastName { get; set; }

        [JsonProperty(PropertyName = "address")]
        public string address { get; set; }

        [JsonProperty(PropertyName = "contactNo")]
        public string contactNo { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string email { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string message { get; set; }
    }

    public class FeedbackSubmitResponse
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "result")]
        public feedbackResult result { get; set; }

        /// <summary>
        /// The C# name differs in case from the other properties, but JsonProperty still maps it to
        /// the lower-case "error" key.
        /// </summary>
        [JsonProperty(PropertyName = "error")]
        public NorteZa.Services.NetworkServices.APIResponseModel.ErrorResponse Error { get; set; }
    }

    /// <summary>
    /// Only the server's status message is read from a successful result.
    /// </summary>
    public class feedbackResult
    {
        [JsonProperty(PropertyName = "statusMessage")]
        public string statusMessage { get; set; }
    }
}
