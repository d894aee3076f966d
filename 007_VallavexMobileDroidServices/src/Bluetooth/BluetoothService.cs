/*
 * Connects the app to a remote peer over Bluetooth and exchanges byte messages with it, and is
 * registered as a Xamarin.Forms dependency. Setting IsActivated to true starts a DiscoverThread
 * with a fixed service UUID. When that thread reports a connection, a ConnectedThread is created
 * to carry it, and incoming bytes are dispatched by their first byte. When the connection is lost,
 * discovery restarts if the service is still activated and the adapter is on; otherwise the state
 * becomes DISABLED. The connected thread is swapped under connectionLock, and every change of
 * State raises StateChanged.
 */
using System;
using System.Threading;
using Android.App;
using Android.Bluetooth;
using Android.Util;
using Java.Util;
using Vallavex.Mobile.Droid.Services.Connection;
using Vallavex.Mobile.Infrastructure.Services.Common;
using Vallavex.Mobile.Infrastructure.Services.RemoteNfc;
using Vallavex.Mobile.Infrastructure.Services.RemoteNfc.Protocol.App;
using Android.OS;
using Vallavex.Mobile.Infrastructure.Services.RemoteNfc.Protocol.Game;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(Vallavex.Mobile.Droid.Services.Bluetooth.BluetoothService))]
namespace Vallavex.Mobile.Droid.Services.Bluetooth
{
    /// <summary>
    /// Holds at most one discoverer and one connected thread at a time; callers drive it through
    /// IsActivated, Send and Enable, and follow it through the StateChanged and MessageReceived
    /// events.
    /// </summary>
    internal class BluetoothService : IBluetoothService, IConnectivityService
    {
        public const string TAG = "VallavexBTService";

        private readonly BluetoothAdapter bluetoothAdapter;
        private readonly object connectionLock = new object();
        /// <summary>
        /// Handed unchanged to every DiscoverThread this service creates.
        /// </summary>
        private readonly UUID SERVICE_UUID = UUID.FromString("f636af62-4960-44bc-ab9a-4a2b581372d3");

        private ConnectedThread connectedThread;
        private DiscoverThread discoverer;
        private bool isActivated;
        private ServiceStates state = ServiceStates.DISABLED;

        public BluetoothService()
        {
            // If the system service lookup throws, the error is only logged and bluetoothAdapter
            // stays null, so IsAvailable reports false.
            try
            {
                var bluetoothManager = (BluetoothManager) Android.App.Application.Context.GetSystemService("bluetooth");
                bluetoothAdapter = bluetoothManager.Adapter;
            }
            catch (Exception ex)
            {
                Log.Error(TAG, ex.Message);
            }
        }

        public event EventHandler<BaseMessage> MessageReceived;
        public event EventHandler<ServiceStates> StateChanged;
        internal event EventHandler SettingsNeeded;

        /// <summary>
        /// Read only when StartDiscovery builds a new DiscoverThread, so a change reaches only the
        /// next discoverer created.
        /// </summary>
        public bool HasBluetoothLe { get; internal set; }

        public bool IsActivated
        {
            get { return isActivated; }
            set
            {
                // The flag is set before discovery starts or stops, so a connection loss caused by
                // StopConnection sees the service as deactivated and reports DISABLED instead
                // of restarting discovery.
                isActivated = value;
                if (value)
                {
                    StartDiscovery();
                }
                else
                {
                    StopDiscovery();
                    StopConnection();
                }
            }
        }

        public bool IsAvailable => bluetoothAdapter != null;

        public bool IsEnabled => bluetoothAdapter.IsEnabled;

        /// <summary>
        /// Reports false when no discoverer exists, and the setter does nothing in that case.
        /// </summary>
        public bool IsScanning
        {
            get
            {
                if (discoverer != null)
                {
                    return discoverer.IsScanning;
                }

                return false;
            }
            internal set
            {
                if (discoverer != null)
                {
                    discoverer.IsScanning = value;
                }
            }
        }

        public ServiceStates State
        {
            get { return state; }
            // Raises StateChanged on every assignment, even when the value is unchanged.
            internal set
            {
                state = value;
                StateChanged?.Invoke(this, value);
            }
        }

        /// <summary>
        /// Leaves the adapter untouched; a SettingsNeeded subscriber is expected to handle turning
        /// Bluetooth on.
        /// </summary>
        public void Enable()
        {
            SettingsNeeded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// With no open connection, the message is dropped without notice.
        /// </summary>
        public void Send(BaseMessage message)
        {
            connectedThread?.Write(message.ToBytes());
        }

        internal void OnEnablingChanged()
        {
            if (IsEnabled)
            {
                State = ServiceStates.ENABLED;
            }
            else
            {
                isActivated = true;
            }
        }

        internal void StartDiscovery()
        {
            // A discoverer that is still running is kept, so repeated calls never start a second
            // discovery thread.
            if (discoverer == null || !discoverer.IsAlive)
            {
                discoverer = new DiscoverThread(bluetoothAdapter, SERVICE_UUID, HasBluetoothLe)
                {
                    Name = "BluetoothService.DiscoverThread"
                };
                discoverer.ConnectionEstablished += Discoverer_ConnectionEstablished;

                discoverer.StartDiscovery();
            }
        }

        /// <summary>
        /// Returns false when no discoverer exists; otherwise it passes on the discoverer's result.
        /// </summary>
        internal bool TryConnect(BluetoothDevice device)
        {
            var isConnected = false;

            if (discoverer != null)
            {
                // try connecting
                isConnected = discoverer.TryConnect(device);
            }

            return isConnected;
        }

        private void ConnectedThread_MessageReceived(object sender, byte[] message)
        {
            Log.Verbose(TAG, "Message received " + message[0]);

            // The first byte is the message type. Any other value falls through the switch and is
            // ignored.
            switch (message[0])
            {
                // Type 1 is answered with an InfoMessage carrying the app version and the Android
                // release, sent back over the same connection after a 200 ms pause on the
                // receiving thread.
                case 1:
                    Thread.Sleep(200);
                    var appVersionProvider = DependencyService.Get<IAppVersionProvider>();
                    var infoMessage = new InfoMessage("SBT", appVersionProvider.AppVersion, "Android", Build.VERSION.Release);
                    Send(infoMessage);
                    break;

                case 2:
                    MessageReceived?.Invoke(this, new ListeningMessage());
                    break;

                case 3:
                    MessageReceived?.Invoke(this, new OutOfTimeMessage());
                    break;

                case 4:
                    // The game is initialized: the link is CONNECTED and the connection stays open.
                    State = ServiceStates.CONNECTED;
                    break;
            }
        }

        private void ConnectedThread_ConnectionLost(object sender, EventArgs e)
        {
            // Shares the lock with Discoverer_ConnectionEstablished, so clearing the old thread
            // cannot overlap with storing a new one.
            lock (connectionLock)
            {
                if (connectedThread != null)
                {
                    // Unhooking both handlers before dropping the reference keeps a dead thread
                    // from sending more events to this service.
                    connectedThread.MessageReceived -= ConnectedThread_MessageReceived;
                    connectedThread.ConnectionLost -= ConnectedThread_ConnectionLost;
                    connectedThread = null;
                }

                // Discovery restarts only when the service is both activated and the adapter is
                // on; either one being false ends in DISABLED.
                if (IsActivated && IsEnabled)
                {
                    State = ServiceStates.ENABLED;
                    StartDiscovery();
                }
                else
                {
                    State = ServiceStates.DISABLED;
                }
            }
        }

        private void Discoverer_ConnectionEstablished(object sender, Connection.Connection connection)
        {
            lock (connectionLock)
            {
                // Replaces any stored thread. Both handlers are attached before Start, so the
                // first message or an early loss is not missed.
                connectedThread = new ConnectedThread(connection)
                {
                    Name = "BluetoothService.ConnectedThread"
                };
                connectedThread.MessageReceived += ConnectedThread_MessageReceived;
                connectedThread.ConnectionLost += ConnectedThread_ConnectionLost;

                connectedThread.Start();
            }
        }

        private void StopConnection()
        {
            // The DisablingReaderMessage is written before Disconnect so it can still reach the
            // peer over the open link.
            connectedThread?.Write(new DisablingReaderMessage().ToBytes());
            connectedThread?.Disconnect();
        }

        private void StopDiscovery()
        {
            if (discoverer != null)
            {
                // Unsubscribing first keeps a connection reported while discovery is shutting down
                // from being adopted.
                discoverer.ConnectionEstablished -= Discoverer_ConnectionEstablished;
                discoverer.StopDiscovery();

                Log.Info(discoverer.TAG, "Interrupted");
                discoverer = null;
            }
        }
    }
}
