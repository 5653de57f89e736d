using System;
using System.Collections.Concurrent;
using System.Net.Http;
using Fusillade;
using Refit;

namespace NorteZa.Services.NetworkServices
{
    /// <summary>
    /// Gives the Refit client of T for the back end at one base address. One client is built per
    /// priority, on first use, and kept for the life of this instance; its requests go through
    /// Fusillade's RateLimitedHttpMessageHandler at that priority, so calls the shopper waits for
    /// go before background ones. Bodies are written with Newtonsoft.Json so the [JsonProperty]
    /// names of the request models are the names sent.
    /// </summary>
    public class ApiService<T> : IApiService<T>
    {
        private readonly string apiBaseAddress;
        private readonly ConcurrentDictionary<Priority, Lazy<T>> apis = new ConcurrentDictionary<Priority, Lazy<T>>();

        public ApiService(string apiBaseAddress)
        {
            if (string.IsNullOrWhiteSpace(apiBaseAddress))
            {
                throw new ArgumentException("The API base address is empty.", nameof(apiBaseAddress));
            }
            this.apiBaseAddress = apiBaseAddress;
        }

        public T GetApi(Priority priority)
        {
            return apis.GetOrAdd(priority, p => new Lazy<T>(() => CreateApi(p))).Value;
        }

        private T CreateApi(Priority priority)
        {
            var handler = new RateLimitedHttpMessageHandler(new HttpClientHandler(), priority);
            var client = new HttpClient(handler)
            {
                BaseAddress = new Uri(apiBaseAddress)
            };
            var settings = new RefitSettings
            {
                ContentSerializer = new NewtonsoftContentSerializer()
            };
            return RestService.For<T>(client, settings);
        }
    }
}
