// Stand-in for Plugin.Connectivity: the event arguments of ConnectivityChanged and
// ConnectivityTypeChanged, and the kinds of connection.
using System;
using System.Collections.Generic;

namespace Plugin.Connectivity.Abstractions
{
    /// <summary>
    /// Plugin.Connectivity also defines Desktop, Wimax and Bluetooth, which this stub lacks.
    /// </summary>
    public enum ConnectionType
    {
        WiFi,
        Cellular,
        Other
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(bool isConnected)
        {
            IsConnected = isConnected;
        }

        public bool IsConnected { get; }
    }

    public class ConnectivityTypeChangedEventArgs : EventArgs
    {
        public ConnectivityTypeChangedEventArgs(bool isConnected, IEnumerable<ConnectionType> connectionTypes)
        {
            IsConnected = isConnected;
            ConnectionTypes = connectionTypes ?? new ConnectionType[0];
        }

        public bool IsConnected { get; }

        public IEnumerable<ConnectionType> ConnectionTypes { get; }
    }
}
