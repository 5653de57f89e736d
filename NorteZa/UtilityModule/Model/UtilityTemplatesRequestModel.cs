/*
 * Template request: an action string, a list of attribute entries and the client, device and
 * device-type strings. Each entry carries a template id, a reference number, a nickname, a
 * mode-detail id and an active flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    public class UtilityTemplatesRequestModel
    {
        [JsonProperty("action")]
        public string action { get; set; }
        [JsonProperty("attributes")]
        public List<UtilityTemplatesRequestAttributes> attributes { get; set; }
        [JsonProperty("clientId")]
        public string clientId { get; set; }
        [JsonProperty("deviceId")]
        public string deviceId { get; set; }
        [JsonProperty("deviceType")]
        public string deviceType { get; set; }
    }
    public class UtilityTemplatesRequestAttributes
    {
        /// <summary>
        /// An int, so an unset id is written as 0 rather than left out.
        /// </summary>
        [JsonProperty("templateId")]
        public int templateId { get; set; }
        [JsonProperty("referenceNumber")]
        public string referenceNumber { get; set; }
        [JsonProperty("nickName")]
        public string nickName { get; set; }
        /// <summary>
        /// Written under the key utilityPaymentModeDetailId, ending in Id, while the template
        /// record's key ends in ID.
        /// </summary>
        [JsonProperty("utilityPaymentModeDetailId")]
        public int utilityPaymentModeDetailId { get; set; }
        /// <summary>
        /// Defaults to false, and that value is written when the flag isn't set.
        /// </summary>
        [JsonProperty("isActive")]
        public bool isActive { get; set; }
    }
}
