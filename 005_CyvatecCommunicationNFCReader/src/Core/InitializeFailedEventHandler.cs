/*
 * Callback signature for an initialization failure, receiving the device and arguments that carry
 * no data.
 */
using Cyvatec.Communication.NFC.Reader.Event;

namespace Cyvatec.Communication.NFC.Reader.Core
{
    public delegate void InitializeFailedEventHandler(INFCDevice sender, InitializeFailedEventArgs args);
}
