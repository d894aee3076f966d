// Test helper: the PC game's side of the reader link. A TCP listener on loopback that the app
// reaches as the bonded Bluetooth device (the Android stand-in's ANDROID_BLUETOOTH_BONDED setting),
// or, in Wi-Fi mode, through the announcement of its port sent to UdpDiscoverer's UDP port.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

using Xunit;

namespace Vallavex.Tests.Link
{
    public sealed class Game : IDisposable
    {
        private const int AppUdpPort = 47810; // UdpDiscoverer.PORT
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly bool wifi;
        private TcpClient client;

        public Game(string mode)
        {
            wifi = mode == "wifi";
            listener.Start();
            if (!wifi)
                Environment.SetEnvironmentVariable("ANDROID_BLUETOOTH_BONDED", listener.LocalEndpoint.ToString());
        }

        /// <summary>
        /// Waits for the app to connect; in Wi-Fi mode announces the game's port until it does.
        /// </summary>
        public async Task Accept()
        {
            var accepting = listener.AcceptTcpClientAsync();
            using (var udp = new UdpClient())
            {
                var announcement = Encoding.ASCII.GetBytes(((IPEndPoint)listener.LocalEndpoint).Port.ToString());
                for (int i = 0; i < 50 && !accepting.IsCompleted; i++)
                {
                    if (wifi)
                        udp.Send(announcement, announcement.Length, new IPEndPoint(IPAddress.Loopback, AppUdpPort));
                    await Task.WhenAny(accepting, Task.Delay(200));
                }
            }
            Assert.True(accepting.IsCompleted, "the app did not connect");
            client = await accepting;
            client.GetStream().ReadTimeout = 5000;
        }

        public void Send(byte code) => client.GetStream().Write(new[] { code }, 0, 1);

        /// <summary>
        /// One message from the app; empty once the app has closed the link.
        /// </summary>
        public byte[] Read()
        {
            var buffer = new byte[1024];
            return buffer.Take(client.GetStream().Read(buffer, 0, buffer.Length)).ToArray();
        }

        /// <summary>
        /// The game drops the link.
        /// </summary>
        public void Drop() => client.Dispose();

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ANDROID_BLUETOOTH_BONDED", null);
            client?.Dispose();
            listener.Stop();
        }
    }
}
