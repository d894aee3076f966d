/*
 * A contract for finding a peer and connecting; in DiscoverThread, a successful TryConnect also
 * raises ConnectionEstablished.
 */
using System;
using Java.Util;

namespace Vallavex.Mobile.Droid.Services.Connection
{
    internal interface IDiscoverer
    {
        event EventHandler<Connection> ConnectionEstablished;
        bool IsScanning { get; }
        string TAG { get; }

        void StartDiscovery();
        void StopDiscovery();
        bool TryConnect(object connectionInfo);
    }
}
