using Newtonsoft.Json;

namespace NorteZa.CartModule.RefundOptionPage.Model
{
    /// <summary>
    /// A refund option offered at checkout; name is what the picker shows and is sent on as the
    /// refund type.
    /// </summary>
    public class RefundDataResult
    {
        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("isDefault")]
        public bool isDefault { get; set; }
    }
}
