/*
 * Holds the client-settings reply that Newtonsoft.Json builds from a JSON body: a success flag,
 * error and extra info left as untyped objects, an expiry time, and a list of Result entries, each
 * of which may carry a list of ValueList records. Each wire name is fixed by its JsonProperty
 * attribute, so the C# properties can be renamed without changing the JSON, but the attribute
 * strings must keep matching the server's keys.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorteZa.NexusModule.NexusRedemption.Model
{
    public class ClientsettingsNexusRedeemedEnabledResponceModel
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "error")]
        public object error { get; set; }

        /// <summary>
        /// DateTime is a value type, so a reply without validTill leaves DateTime.MinValue here,
        /// and a JSON null for it makes Newtonsoft.Json throw instead of returning the object.
        /// </summary>
        [JsonProperty(PropertyName = "validTill")]
        public DateTime validTill { get; set; }

        [JsonProperty(PropertyName = "additionalInfo")]
        public object additionalInfo { get; set; }

        /// <summary>
        /// Null when the key is missing or null, so check it before iterating; an empty JSON array
        /// gives an empty list.
        /// </summary>
        [JsonProperty(PropertyName = "result")]
        public List<Result> result { get; set; }
        /// <summary>
        /// Every field here, including version numbers, force-update flags and MaxQuantity, is a
        /// string, so any numeric or boolean meaning must be parsed by the caller; for example, a
        /// MaxQuantity of "3" stays the text "3".
        /// </summary>
        public class ValueList
        {
            [JsonProperty(PropertyName = "CurrentAndriodVersion")]
            public string CurrentAndriodVersion { get; set; }

            [JsonProperty(PropertyName = "CurrentiOSVersion")]
            public string CurrentiOSVersion { get; set; }

            [JsonProperty(PropertyName = "ForceUpdateAndriod")]
            public string ForceUpdateAndriod { get; set; }

            [JsonProperty(PropertyName = "ForceUpdateiOS")]
            public string ForceUpdateiOS { get; set; }

            [JsonProperty(PropertyName = "Type")]
            public string Type { get; set; }

            [JsonProperty(PropertyName = "SubCategory")]
            public string SubCategory { get; set; }

            [JsonProperty(PropertyName = "MaxQuantity")]
            public string MaxQuantity { get; set; }

            [JsonProperty(PropertyName = "defaultCategoryImage")]
            public string defaultCategoryImage { get; set; }

            [JsonProperty(PropertyName = "defaultItemImage")]
            public string defaultItemImage { get; set; }

            [JsonProperty(PropertyName = "defaultItemThumbnail")]
            public string defaultItemThumbnail { get; set; }

            [JsonProperty(PropertyName = "defaultUtilityImage")]
            public string defaultUtilityImage { get; set; }

            [JsonProperty(PropertyName = "defaultUtilityThumbnail")]
            public string defaultUtilityThumbnail { get; set; }

        }

        public class Result
        {
            [JsonProperty(PropertyName = "id")]
            public string id { get; set; }

            [JsonProperty(PropertyName = "parentId")]
            public object parentId { get; set; }

            [JsonProperty(PropertyName = "type")]
            public string type { get; set; }

            [JsonProperty(PropertyName = "value")]
            public string value { get; set; }

            [JsonProperty(PropertyName = "valueList")]
            public List<ValueList> valueList { get; set; }
        }

    }
}
