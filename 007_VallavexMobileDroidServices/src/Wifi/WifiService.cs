/*
 * Links the device to a peer over Wi-Fi. Setting IsActivated to true starts a UDP discoverer, and
 * each connection it establishes gets a ConnectedThread, built under connectionLock. Incoming byte
 * messages are routed by their first byte: the service replies with an info message, raises
 * MessageReceived, or moves State to CONNECTED. When the connection drops, the thread is unhooked,
 * and discovery restarts only if the service is still activated and Wi-Fi is on. Deactivating
 * stops discovery and then tells the peer before disconnecting.
 */
using Android.Net.Wifi;
using Android.OS;
using Android.Util;
using Android.Widget;
using System.Threading;

using Vallavex.Mobile.Infrastructure.Services.RemoteNfc;
using Vallavex.Mobile.Infrastructure.Services.RemoteNfc.Protocol.App;
using Vallavex.Mobile.Infrastructure.Services.RemoteNfc.Protocol.Game;

using Vallavex.Mobile.Droid.Services.Connection;
using Xamarin.Forms;
using System;
using Vallavex.Mobile.Infrastructure.Services.Common;

[assembly: Xamarin.Forms.Dependency(typeof(Vallavex.Mobile.Droid.Services.Wifi.WifiService))]
namespace Vallavex.Mobile.Droid.Services.Wifi
{
  class WifiService : IWifiService, IConnectivityService
  {
    public const string TAG = "VallavexWifiService";

    private Connection.IDiscoverer discoverer;
    private readonly WifiManager wifiManager;
    private readonly object connectionLock = new object();
    private ConnectedThread connectedThread;
    private bool isActivated = false;
    private ServiceStates state = ServiceStates.DISABLED;

    public WifiService()
    {
      wifiManager = (WifiManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.WifiService);
    }

    public event EventHandler<BaseMessage> MessageReceived;
    public event EventHandler<ServiceStates> StateChanged;
    internal event EventHandler SettingsNeeded;

    public bool IsActivated
    {
      get => isActivated;
      set
      {
        isActivated = value;

        if (value)
          StartDiscovery();
        else
        {
          StopDiscovery();
          StopConnection();
        }
      }
    }

    public bool IsAvailable => wifiManager != null;

    public bool IsEnabled => wifiManager.IsWifiEnabled;

    public ServiceStates State
    {
      get => state;
      // Every assignment raises StateChanged, even an unchanged value, so setting ENABLED twice
      // notifies twice.
      internal set
      {
        state = value;
        StateChanged?.Invoke(this, value);
      }
    }

    public void Enable()
    {
      SettingsNeeded?.Invoke(this, System.EventArgs.Empty);
    }

    public void Send(BaseMessage message)
    {
      // With no connection thread the message is silently dropped.
      connectedThread?.Write(message.ToBytes());
    }

    internal void OnEnablingChanged()
    {
      if (IsEnabled)
        State = ServiceStates.ENABLED;
      else
        State = ServiceStates.DISABLED;
    }

    internal void StartDiscovery()
    {
      try
      {
        // A discoverer is only created when none exists, so calling this while discovery runs does
        // nothing.
        if (discoverer == null)
        {
          discoverer = new UdpDiscoverer();
          discoverer.ConnectionEstablished += Discoverer_ConnectionEstablished;
          discoverer.StartDiscovery();
        }
      }
      catch (System.Exception ex)
      {
        Log.Error(TAG, "Error at starting discovery: {0}", ex);
        // Cleared so that a later start tries again.
        discoverer = null;
      }
    }

    private void ConnectedThread_ConnectionLost(object sender, System.EventArgs e)
    {
      lock(connectionLock)
      {
        if (connectedThread != null)
        {
          // Handlers are detached so the finished thread cannot raise more events into this
          // service.
          connectedThread.MessageReceived -= ConnectedThread_MessageReceived;
          connectedThread.ConnectionLost -= ConnectedThread_ConnectionLost;
          connectedThread = null;
        }
        
        // Both checks must hold to reconnect; deactivating or Wi-Fi being off ends in DISABLED
        // instead.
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

    private void ConnectedThread_MessageReceived(object sender, byte[] message)
    {
      Log.Verbose(TAG, "Message received " + message[0]);

      // The first byte is the message code; codes other than 1 to 4 are ignored.
      switch(message[0])
      {
        case 1: // PC is requesting infos
          Thread.Sleep(200);
          var versionProvider = DependencyService.Get<IAppVersionProvider>();
          // Replies with the app version from the shared dependency service and the Android
          // release string.
          var response = new InfoMessage("SLAN", versionProvider.AppVersion, "Android", Build.VERSION.Release);

          Send(response);
          break;

        case 2: // Begin of game
          MessageReceived?.Invoke(this, new ListeningMessage());
          break;

        case 3:
          MessageReceived?.Invoke(this, new OutOfTimeMessage());
          break;

        case 4:
          // This code is the only place the Wi-Fi link reports CONNECTED.
          State = ServiceStates.CONNECTED;
          break;
      }
    }

    private void Discoverer_ConnectionEstablished(object sender, Connection.Connection connection)
    {
      Log.Info(TAG, "Connection established");

      lock(connectionLock)
      {
        // The thread is created and wired inside the lock so the lost-connection handler never
        // sees half-registered handlers.
        connectedThread = new ConnectedThread(connection) { Name = "WifiService.ConnectedThread" };
        connectedThread.MessageReceived += ConnectedThread_MessageReceived;
        connectedThread.ConnectionLost += ConnectedThread_ConnectionLost;
        connectedThread.Start();
      }
    }

    private void StopConnection()
    {
      // The disabling message is written before Disconnect so the peer learns of it while the link
      // is still open.
      connectedThread?.Write(new DisablingReaderMessage().ToBytes());
      connectedThread?.Disconnect();
    }

    private void StopDiscovery()
    {
      if (discoverer != null)
      {
        // Unsubscribing first keeps a late connection from starting a thread after deactivation.
        discoverer.ConnectionEstablished -= Discoverer_ConnectionEstablished;
        discoverer.StopDiscovery();
        Log.Info(discoverer.TAG, "Interrupted");
        discoverer = null;
      }
    }
  }
}
