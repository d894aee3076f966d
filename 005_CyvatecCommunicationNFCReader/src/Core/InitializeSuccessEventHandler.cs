/*
 * Callback signature for a successful initialization, receiving the device and the port name.
 */
using Cyvatec.Communication.NFC.Reader.Event;

namespace Cyvatec.Communication.NFC.Reader.Core
{
    public delegate void InitializeSuccessEventHandler(INFCDevice sender, InitializeSuccessEventArgs args);
}
