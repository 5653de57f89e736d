/*
 * Shapes a JSON reply holding a success flag, an error, a validTill text and a list of entries.
 * Each property is mapped to its JSON name.
 */
using System.Collections.Generic;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.NetworkServices.APIResponseModel;
using Newtonsoft.Json;

namespace NorteZa.CartModule.ContactlessDelivery.Model
{
    public class RecieveOrderResponseModel
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "error")]
        public ErrorResponse Error { get; set; }

        [JsonProperty(PropertyName = "validTill")]
        public string validTill { get; set; }

        /// <summary>
        /// NullValueHandling.Ignore skips a JSON null, so result keeps its default null instead of
        /// being assigned one.
        /// </summary>
        [JsonProperty(PropertyName = "result", NullValueHandling = NullValueHandling.Ignore)]
        public List<RecieveOrderTypeModel> result { get; set; }
    }

    /// <summary>
    /// Derives from BaseViewModel, but none of its properties raise change notifications.
    /// </summary>
    public class RecieveOrderTypeModel : BaseViewModel
    {
        [JsonProperty(PropertyName = "objectId")]
        public string objectId { get; set; }

        [JsonProperty(PropertyName = "parentId")]
        public string parentId { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }

        /// <summary>
        /// An absent displayOrder deserializes as 0.
        /// </summary>
        [JsonProperty(PropertyName = "displayOrder")]
        public int displayOrder { get; set; }

        [JsonProperty(PropertyName = "isDefaultRefundOption")]
        public bool isDefaultRefundOption { get; set; }
    }
}
