// Stand-in for Plugin.Connectivity: the device starts online over WiFi. A run or a test changes the
// state with SetConnected, which raises ConnectivityChanged and ConnectivityTypeChanged.
// IsRemoteReachable really opens a TCP connection.
using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public class ConnectivityImplementation : IConnectivity
    {
        private readonly object sync = new object();
        private bool isConnected = true;
        private ConnectionType[] connectionTypes = { ConnectionType.WiFi };

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public event EventHandler<ConnectivityTypeChangedEventArgs> ConnectivityTypeChanged;

        public bool IsConnected
        {
            get
            {
                lock (sync)
                {
                    return isConnected;
                }
            }
        }

        /// <summary>
        /// Sets the network state. ConnectivityChanged is raised when IsConnected changes and
        /// ConnectivityTypeChanged when the connection types change. Connected with no type given
        /// means WiFi; disconnected means no types.
        /// </summary>
        public void SetConnected(bool connected, params ConnectionType[] types)
        {
            ConnectionType[] newTypes = connected
                ? (types != null && types.Length > 0 ? types.Distinct().ToArray() : new[] { ConnectionType.WiFi })
                : new ConnectionType[0];
            bool connectedChanged;
            bool typesChanged;
            lock (sync)
            {
                connectedChanged = isConnected != connected;
                typesChanged = !connectionTypes.SequenceEqual(newTypes);
                isConnected = connected;
                connectionTypes = newTypes;
            }
            if (connectedChanged || typesChanged)
            {
                Console.WriteLine($"[connectivity] {(connected ? "connected (" + string.Join(", ", newTypes) + ")" : "disconnected")}");
            }
            if (typesChanged)
            {
                ConnectivityTypeChanged?.Invoke(this, new ConnectivityTypeChangedEventArgs(connected, newTypes));
            }
            if (connectedChanged)
            {
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs(connected));
            }
        }

        public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
        {
            if (string.IsNullOrWhiteSpace(host))
            {
                throw new ArgumentNullException(nameof(host));
            }
            if (!IsConnected)
            {
                return false;
            }
            // A full address such as "https://api.example.com/v1" is reduced to its host name.
            if (Uri.TryCreate(host, UriKind.Absolute, out Uri uri) && !string.IsNullOrEmpty(uri.Host))
            {
                host = uri.Host;
            }
            using (var timeout = new CancellationTokenSource(Math.Max(msTimeout, 1)))
            using (var client = new TcpClient())
            {
                try
                {
                    await client.ConnectAsync(host, port, timeout.Token);
                    return client.Connected;
                }
                catch (Exception ex) when (ex is SocketException || ex is OperationCanceledException || ex is ArgumentException)
                {
                    return false;
                }
            }
        }
    }
}
