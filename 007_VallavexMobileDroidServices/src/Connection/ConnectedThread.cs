/*
 * A Java thread that reads from a Connection's input stream and raises MessageReceived with each
 * chunk received. Write sends bytes on the output stream under a lock. In Run, two zero-byte reads
 * in a row, or any IO exception, count as a lost connection and raise ConnectionLost before the
 * thread ends. Disconnect disposes the connection's Disposable.
 */
using Android.Util;
using System;
using System.IO;
using System.Linq;
using Java.Lang;

namespace Vallavex.Mobile.Droid.Services.Connection
{
    internal class ConnectedThread : global::Java.Lang.Thread
    {
        public event EventHandler ConnectionLost;
        public event EventHandler<byte[]> MessageReceived;

        private readonly string TAG = "ConnectedThread";
        private readonly Connection connection;
        /// <summary>
        /// Reused for every read; handlers get a copy, never this array.
        /// </summary>
        private byte[] buffer;
        readonly object writingLock = new object();

        public ConnectedThread(Connection connection)
        {
            this.connection = connection;
        }

        public override void Run()
        {
            buffer = new byte[1024];
            int bytesRead;
            // Records whether the previous read returned zero bytes.
            var zeroByteAttempts = false;

            while (true)
            {
                try
                {
                    bytesRead = connection.InputStream.Read(buffer, 0, buffer.Length);

                    // Example: a read returns 0, so the flag is set and the thread sleeps 200 ms;
                    // if the next read also returns 0, the thrown IOException raises
                    // ConnectionLost. Any positive read resets the flag.
                    if (bytesRead == 0)
                    {
                        if (zeroByteAttempts)
                            throw new IOException("Stream.Read returned 0, Socket must be disconnected");

                        zeroByteAttempts = true;
                        Sleep(200);
                        continue;
                    }

                    zeroByteAttempts = false;
                    // Take copies the bytes read, so handlers keep their data after the next read
                    // overwrites the buffer.
                    MessageReceived?.Invoke(this, buffer.Take(bytesRead).ToArray());
                }
                catch (IOException ex)
                {
                    Log.Error(TAG, $"Connection lost with exception: {ex}");
                    ConnectionLost?.Invoke(this, EventArgs.Empty);
                    return;
                }
                catch (Java.IO.IOException ex)
                {
                    Log.Error(TAG, $"Connection lost with exception: {ex}");
                    ConnectionLost?.Invoke(this, EventArgs.Empty);
                    return;
                }
                catch (System.Exception ex)
                {
                    // Other exceptions end the thread without raising ConnectionLost.
                    Log.Error(TAG, $"Exception at running: {ex}");
                    return;
                }
            }
        }

        /// <param name="bytes"> Bytes to write</param>
        public void Write(byte[] bytes)
        {
            try
            {
                // Serializes writers so the bytes of two calls never interleave on the stream.
                lock (writingLock)
                {
                    connection.OutputStream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Java.IO.IOException ex)
            {
                Log.Error(TAG, $"Connection lost with exception: {ex}");
                // ConnectionLost can therefore come from the writer's thread as well as from Run.
                ConnectionLost?.Invoke(this, EventArgs.Empty);
            }
            catch (System.Exception ex)
            {
                Log.Error(TAG, $"Exception at writing: {ex}");
            }
        }

        public void Disconnect()
        {
            connection.Disposable.Dispose();
        }
    }
}
