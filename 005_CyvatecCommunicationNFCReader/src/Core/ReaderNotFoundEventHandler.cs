/*
 * Callback signature for a failed reader search; it receives only the device.
 */
namespace Cyvatec.Communication.NFC.Reader.Core
{
    public delegate void ReaderNotFoundEventHandler(INFCDevice sender);
}
