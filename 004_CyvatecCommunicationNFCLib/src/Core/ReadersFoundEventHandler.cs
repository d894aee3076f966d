/*
 * Handler signature for a connector's ReadersFound event and its ReadersFoundEventArgs.
 */
using Cyvatec.Communication.NFC.Lib.Event;

namespace Cyvatec.Communication.NFC.Lib.Core
{
    public delegate void ReadersFoundEventHandler(IDeviceConnector sender, ReadersFoundEventArgs e);
}
