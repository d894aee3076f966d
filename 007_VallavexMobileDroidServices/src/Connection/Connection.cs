using System;
using System.IO;

namespace Vallavex.Mobile.Droid.Services.Connection
{
    /// <summary>
    /// One open link: the streams ConnectedThread reads and writes, and what is disposed to close it
    /// (a BluetoothSocket or a TcpClient).
    /// </summary>
    internal class Connection
    {
        public Connection(IDisposable disposable, Stream inputStream, Stream outputStream)
        {
            Disposable = disposable;
            InputStream = inputStream;
            OutputStream = outputStream;
        }

        public IDisposable Disposable { get; }
        public Stream InputStream { get; }
        public Stream OutputStream { get; }
    }
}
