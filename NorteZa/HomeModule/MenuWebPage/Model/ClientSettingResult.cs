using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.HomeModule.MenuWebPage.Model
{
    /// <summary>
    /// One client setting, found by its type (e.g. "AppVesrionInfo", "DefaultImageUrls", or a
    /// WebviewType name). A simple setting is the text in value; a composite one is valueList,
    /// a list of key/value dictionaries (e.g. {"CurrentiOSVersion": "1.0"}).
    /// </summary>
    public class ClientSettingResult
    {
        [JsonProperty(PropertyName = "type")]
        public string type { get; set; }

        /// <summary>
        /// Always text, including flags ("true") and numbers, which callers parse.
        /// </summary>
        [JsonProperty(PropertyName = "value")]
        public string value { get; set; }

        [JsonProperty(PropertyName = "valueList")]
        public List<Dictionary<string, string>> valueList { get; set; }
    }
}
