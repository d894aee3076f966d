/*
 * Handler signature for a connector's ReaderLost event and its ReaderLostEventArgs.
 */
using Cyvatec.Communication.NFC.Lib.Event;

namespace Cyvatec.Communication.NFC.Lib.Core
{
    public delegate void ReadersLostEventHandler(IDeviceConnector sender, ReaderLostEventArgs e);
}
