/*
 * Turns HTTP responses into typed objects, and objects into serialized strings, for the network
 * layer.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace NorteZa.Services.NetworkServices.DeserializeService
{
    public interface IApiResponseDeserializer
    {
        Task<T> GetResponseDeserialized<T>(HttpResponseMessage httpResponseMessage);
        string getObjectSerialized(object value);
    }
}
