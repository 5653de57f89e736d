/*
 * Turns objects into JSON and HTTP response bodies back into typed objects with Json.NET. Any
 * failure while reading or deserializing a response is reported to App Center Crashes, together
 * with the request URL, the request body and the raw response text. The exception is then thrown
 * again, so callers still see the failure.
 */
using System.Net.Http;
using System.Threading.Tasks;
using NorteZa.Services.NetworkServices.APIResponseModel;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;

namespace NorteZa.Services.NetworkServices.DeserializeService
{
    /// <summary>
    /// API response deserializer.
    /// </summary>
    public class ApiResponseDeserializer : IApiResponseDeserializer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApiResponseDeserializer"/> class.
        /// </summary>
        public ApiResponseDeserializer()
        {

        }

        string IApiResponseDeserializer.getObjectSerialized(object value)
        {
			string serializedData = JsonConvert.SerializeObject(value);
            return serializedData;
        }

        /// <inheritdoc/>
        async Task<T> IApiResponseDeserializer.GetResponseDeserialized<T>(HttpResponseMessage httpResponseMessage)
        {
            string response = null;
            try
            {
                response = await httpResponseMessage.Content.ReadAsStringAsync();
                if (!string.IsNullOrWhiteSpace(response))
                {

                    // Json.NET parsing is synchronous, so Task.Run moves it off the calling
                    // thread.
                    return await Task.Run(() => JsonConvert.DeserializeObject<T>(response));
                }

                // A blank body is treated as an error; the handler below catches it, so it is
                // logged like any other failure.
                throw new System.ArgumentNullException(nameof(httpResponseMessage.Content), $"{nameof(httpResponseMessage.Content.ReadAsStringAsync)}() returns null or empty.");
            }
            catch (System.Exception e)
            {
                var properties = new System.Collections.Generic.Dictionary<string, string>();
                properties.Add("RequestUrl", httpResponseMessage.RequestMessage.RequestUri.ToString());
                // Records the request content's ToString() result, or the text "null" when the
                // request had no content.
                properties.Add("RequestBody", httpResponseMessage.RequestMessage.Content?.ToString() ?? "null");
                // response is still null if ReadAsStringAsync itself failed, so the logged value
                // tells that case apart from an empty body.
                properties.Add("ResponseContent", response == null? "null" : response);
                Crashes.TrackError(e, properties);
                throw e;
            }

        }
    }
}
