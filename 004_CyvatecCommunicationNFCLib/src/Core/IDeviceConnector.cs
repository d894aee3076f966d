/*
 * Reader connector contract that raises ReadersFound and ReaderLost, reports readiness and a name,
 * and initializes a reader on a port with success and failure callbacks.
 */
using Cyvatec.Communication.NFC.Lib.Event;
using Cyvatec.Communication.NFC.Reader.Core;

namespace Cyvatec.Communication.NFC.Lib.Core
{
    public interface IDeviceConnector
    {
        event ReadersFoundEventHandler ReadersFound;

        event ReadersLostEventHandler ReaderLost;

        bool IsConnectorReady { get; }

        string ConnectorName { get; }

        void CheckAllDevicesPresence();

        bool InitializeReader(string port, InitializeSuccessEventHandler succes, InitializeFailedEventHandler failed);
    }
}
