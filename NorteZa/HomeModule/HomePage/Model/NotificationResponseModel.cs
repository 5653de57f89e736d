using System.Collections.Generic;
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// Reply of the notifications call (shared-service/GetNotification): the user's notifications,
    /// newest first.
    /// </summary>
    public class NotificationResponseModel : BaseParentResponseModel
    {
        [JsonProperty("result")]
        public List<NotificationDataResult> Result { get; set; }
    }
}
