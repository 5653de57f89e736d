using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Refit;

namespace NorteZa.Services.NetworkServices
{
    /// <summary>
    /// Refit body writer and reader on Newtonsoft.Json. Refit's own default is System.Text.Json,
    /// which ignores [JsonProperty], so the app's request models would go out under their C#
    /// names (e.g. "Action" instead of "action").
    /// </summary>
    public class NewtonsoftContentSerializer : IHttpContentSerializer
    {
        public HttpContent ToHttpContent<TItem>(TItem item)
        {
            return new StringContent(JsonConvert.SerializeObject(item), Encoding.UTF8, "application/json");
        }

        public async Task<TItem> FromHttpContentAsync<TItem>(HttpContent content, CancellationToken cancellationToken = default)
        {
            if (content == null)
            {
                return default;
            }
            var text = await content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            return string.IsNullOrWhiteSpace(text) ? default : JsonConvert.DeserializeObject<TItem>(text);
        }

        /// <summary>
        /// Name used for a property sent as a query or form field: its [JsonProperty] name, if any.
        /// </summary>
        public string GetFieldNameForProperty(PropertyInfo propertyInfo)
        {
            return propertyInfo?.GetCustomAttribute<JsonPropertyAttribute>(true)?.PropertyName;
        }
    }
}
