/*
 * Reply read with Newtonsoft.Json: a success flag, a status message, a list of errors and a flat
 * list of template records.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    public class UtilityGetAllTemplatesResponseModel
    {
        [JsonProperty("isSuccess")]
        public bool isSuccess { get; set; }
        [JsonProperty("statusMessage")]
        public string statusMessage { get; set; }
        [JsonProperty("error")]
        public List<UtilityTemplatesErrorResponseModel> error { get; set; }
        /// <summary>
        /// A flat list, unlike UtilityTemplatesResponseModel, whose result is a list of lists of
        /// the same record type.
        /// </summary>
        [JsonProperty("result")]
        public List<UtilityTemplatesResultResponseMode> result { get; set; }
    }
}
