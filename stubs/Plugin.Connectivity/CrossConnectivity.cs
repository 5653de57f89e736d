// Stand-in for Plugin.Connectivity: CrossConnectivity.Current, the one network monitor of the app.
using System;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        private static readonly Lazy<ConnectivityImplementation> Implementation =
            new Lazy<ConnectivityImplementation>(() => new ConnectivityImplementation());

        public static IConnectivity Current => Implementation.Value;
    }
}
