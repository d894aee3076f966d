// Stand-in for the PC game at the other end of the phone's Bluetooth / Wi-Fi reader link (a plain
// stand-in). One message per write, byte 0 = code. Game -> app: 0x01 asks for info, 0x04 initialized,
// 0x02 listening, 0x03 out of time. App -> game: 0x01 info, 0x02 tag found (tech byte + uid),
// 0x03 tag lost, 0x04 reader disabling.
//   dotnet run --project stubs/GamePeer -- bt <port>   listens on TCP 127.0.0.1:<port>
//   dotnet run --project stubs/GamePeer -- wifi        listens on a free loopback TCP port and announces
//                                                      it to the app's UDP port on 127.0.0.1
// A code typed on stdin (decimal, or hex with 0x) is sent to the connected app.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GamePeer
{
    static class Program
    {
        // The app's UdpDiscoverer.PORT (007 Wifi/UdpDiscoverer.cs).
        const int AppUdpPort = 47810;
        static readonly string[] Techs = { "Unknown", "MifareUltralight", "DESFire" };
        static NetworkStream current;

        static int Main(string[] args)
        {
            TcpListener listener;
            if (args.Length == 2 && args[0] == "bt")
                listener = new TcpListener(IPAddress.Loopback, int.Parse(args[1]));
            else if (args.Length == 1 && args[0] == "wifi")
                listener = new TcpListener(IPAddress.Loopback, 0);
            else
            {
                Console.Error.WriteLine("usage: GamePeer bt <port> | GamePeer wifi");
                return 1;
            }

            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Console.WriteLine($"Game listening on 127.0.0.1:{port}");

            if (args[0] == "wifi")
                new Thread(() => Announce(port)) { IsBackground = true }.Start();
            new Thread(ReadCodes) { IsBackground = true }.Start();

            while (true)
            {
                using (var client = listener.AcceptTcpClient())
                    Serve(client);
            }
        }

        // The announcement's body is the game's TCP port in decimal text; it is repeated every second
        // while no app is connected, so the app and the game may start in either order.
        static void Announce(int port)
        {
            using (var udp = new UdpClient())
            {
                var body = Encoding.ASCII.GetBytes(port.ToString());
                var app = new IPEndPoint(IPAddress.Loopback, AppUdpPort);
                while (true)
                {
                    if (current == null)
                        udp.Send(body, body.Length, app);
                    Thread.Sleep(1000);
                }
            }
        }

        static void Serve(TcpClient client)
        {
            Console.WriteLine("App connected");
            var stream = client.GetStream();
            current = stream;
            try
            {
                Send(0x01);
                var buffer = new byte[1024];
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    Print(buffer.Take(read).ToArray());
                    // The info answer ends the handshake: initialized, then listening for tags.
                    if (buffer[0] == 0x01)
                    {
                        Send(0x04);
                        Thread.Sleep(200);
                        Send(0x02);
                    }
                }
            }
            catch (IOException) { }
            current = null;
            Console.WriteLine("App disconnected");
        }

        static void Print(byte[] message)
        {
            var body = message.Skip(1).ToArray();
            switch (message[0])
            {
                case 0x01:
                    Console.WriteLine("Info: " + Encoding.UTF8.GetString(body));
                    break;
                case 0x02:
                    var tech = body.Length > 0 && body[0] < Techs.Length ? Techs[body[0]] : "?";
                    Console.WriteLine($"Tag found: tech {(body.Length > 0 ? body[0] : 0)} ({tech}) uid {Convert.ToHexString(body.Skip(1).ToArray())}");
                    break;
                case 0x03:
                    Console.WriteLine("Tag lost");
                    break;
                case 0x04:
                    Console.WriteLine("Reader disabling");
                    break;
                default:
                    Console.WriteLine("Message " + Convert.ToHexString(message));
                    break;
            }
        }

        static void ReadCodes()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                    continue;
                var parsed = line.StartsWith("0x")
                    ? byte.TryParse(line.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out var code)
                    : byte.TryParse(line, out code);
                if (parsed)
                    Send(code);
                else
                    Console.WriteLine("Not a code: " + line);
            }
        }

        static void Send(byte code)
        {
            var stream = current;
            if (stream == null)
            {
                Console.WriteLine("No app connected");
                return;
            }
            try
            {
                stream.Write(new[] { code }, 0, 1);
                Console.WriteLine($"Sent 0x{code:X2}");
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
                Console.WriteLine("Send failed: " + ex.Message);
            }
        }
    }
}
