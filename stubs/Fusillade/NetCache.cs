// Stand-in for Fusillade: ready-made handlers, one per priority, each passing requests on to its
// own HttpClientHandler through RateLimitedHttpMessageHandler.
using System;
using System.Net.Http;

namespace Fusillade
{
    public static class NetCache
    {
        /// <summary>
        /// Unlike Fusillade, speculative requests get no byte budget here, and these handlers have
        /// no setters for replacing them.
        /// </summary>
        private static readonly Lazy<HttpMessageHandler> SpeculativeHandler = Create(Priority.Speculative);
        private static readonly Lazy<HttpMessageHandler> UserInitiatedHandler = Create(Priority.UserInitiated);
        private static readonly Lazy<HttpMessageHandler> BackgroundHandler = Create(Priority.Background);

        public static HttpMessageHandler Speculative => SpeculativeHandler.Value;

        public static HttpMessageHandler UserInitiated => UserInitiatedHandler.Value;

        public static HttpMessageHandler Background => BackgroundHandler.Value;

        private static Lazy<HttpMessageHandler> Create(Priority priority)
        {
            return new Lazy<HttpMessageHandler>(() => new RateLimitedHttpMessageHandler(new HttpClientHandler(), priority));
        }
    }
}
