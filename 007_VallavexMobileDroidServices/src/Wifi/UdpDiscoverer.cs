using Android.Util;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Vallavex.Mobile.Droid.Services.Wifi
{
  /// <summary>
  /// Finds the game by listening on PORT for its UDP announcement, whose body is the game's TCP port
  /// in decimal text, and connects to the announcing address over TCP. It only listens: it never
  /// sends a datagram. It goes on listening after a connection, since WifiService rediscovers only
  /// through it.
  /// </summary>
  internal class UdpDiscoverer : Connection.IDiscoverer
  {
    public const int PORT = 47810;

    private UdpClient udpClient;

    public event EventHandler<Connection.Connection> ConnectionEstablished;

    public bool IsScanning { get; private set; }
    public string TAG => "UdpDiscoverer";

    public void StartDiscovery()
    {
      udpClient = new UdpClient(new IPEndPoint(IPAddress.Loopback, PORT));
      IsScanning = true;
      new System.Threading.Thread(Listen) { Name = "WifiService.UdpDiscoverer", IsBackground = true }.Start();
    }

    public void StopDiscovery()
    {
      IsScanning = false;
      // Closing the socket ends the Receive the listening thread is blocked in.
      udpClient?.Close();
    }

    /// <summary>
    /// connectionInfo must be an IPEndPoint, or the cast throws. Returns false when the connection fails.
    /// </summary>
    public bool TryConnect(object connectionInfo)
    {
      var endPoint = (IPEndPoint)connectionInfo;
      var tcpClient = new TcpClient();

      try
      {
        Log.Info(TAG, "Try to connect to: " + endPoint);
        tcpClient.Connect(endPoint);
      }
      catch (SocketException ex)
      {
        Log.Error(TAG, ex.Message);
        tcpClient.Dispose();
        return false;
      }

      var stream = tcpClient.GetStream();
      ConnectionEstablished?.Invoke(this, new Connection.Connection(tcpClient, stream, stream));
      return true;
    }

    private void Listen()
    {
      Log.Info(TAG, "Listening on UDP port " + PORT);

      while (IsScanning)
      {
        try
        {
          var announcer = new IPEndPoint(IPAddress.Any, 0);
          var announcement = udpClient.Receive(ref announcer);

          if (int.TryParse(Encoding.ASCII.GetString(announcement), out var gamePort))
            TryConnect(new IPEndPoint(announcer.Address, gamePort));
        }
        catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
        {
          // StopDiscovery closed the socket.
          if (IsScanning)
            Log.Error(TAG, $"Error while listening: {ex}");
        }
      }

      Log.Info(TAG, "Stopped");
    }
  }
}
