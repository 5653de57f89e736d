// Stand-in for Plugin.Connectivity: the network state the app reads and listens to.
using System;
using System.Threading.Tasks;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }

        /// <summary>Whether a TCP connection to host:port opens within msTimeout milliseconds.</summary>
        Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000);

        event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        event EventHandler<ConnectivityTypeChangedEventArgs> ConnectivityTypeChanged;
    }
}
