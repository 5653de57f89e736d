using System;

namespace NorteZa.Services.NetworkServices
{
    /// <summary>
    /// Where the app's back end is. Read from the environment variable RENTENOR_API_URL, so a run
    /// or a test can point the app at its own server; without it the app talks to the local
    /// stand-in server at http://127.0.0.1:5080. Nothing here names an outside address.
    /// </summary>
    public static class RentenorApiConfig
    {
        /// <summary>
        /// Name of the environment variable holding the base address.
        /// </summary>
        private const string ApiUrlVariable = "RENTENOR_API_URL";

        /// <summary>
        /// Base address used when RENTENOR_API_URL is not set.
        /// </summary>
        private const string DefaultApiUrl = "http://127.0.0.1:5080";

        /// <summary>
        /// Base address of every call, without a trailing slash (the routes start with "/").
        /// Read on each use, so a test may change the variable between runs.
        /// </summary>
        public static string ApiUrl
        {
            get
            {
                // System.Environment is written out in full: inside this class the name
                // Environment means the property below.
                var url = System.Environment.GetEnvironmentVariable(ApiUrlVariable);
                if (string.IsNullOrWhiteSpace(url))
                {
                    url = DefaultApiUrl;
                }
                return url.Trim().TrimEnd('/');
            }
        }

        /// <summary>
        /// Host part of ApiUrl (no scheme, no port), e.g. "127.0.0.1"; the reachability check
        /// probes it before each call.
        /// </summary>
        public static string ApiHostName => new Uri(ApiUrl).Host;

        /// <summary>
        /// Port of ApiUrl; the reachability check opens a connection to it.
        /// </summary>
        public static int ApiPort => new Uri(ApiUrl).Port;

        /// <summary>
        /// The outside services the app asks besides the shop (its public address, that address's
        /// country, map geocoding) are reached under the same setting, so nothing leaves this machine.
        /// </summary>
        public static string PublicIpUrl => ApiUrl + "/outside/ip";

        public static string IpCountryUrl => ApiUrl + "/outside/ip-country/json/";

        public static string MapsApiUrl => ApiUrl + "/outside/maps/api/";

        /// <summary>
        /// The {env} segment of every route: /api/v1/{env}/...
        /// </summary>
        public static string Environment => "dev";
    }
}
