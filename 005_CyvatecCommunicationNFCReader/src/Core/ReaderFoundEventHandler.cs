/*
 * Callback signature that receives the device and the COM ports where a reader was found.
 */
using Cyvatec.Communication.NFC.Reader.Event;

namespace Cyvatec.Communication.NFC.Reader.Core
{
    public delegate void ReaderFoundEventHandler(INFCDevice sender, ReaderFoundEventArgs args);
}
