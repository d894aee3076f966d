/*
 * Callback signature for a failed release; it receives only the device.
 */
namespace Cyvatec.Communication.NFC.Reader.Core
{
    public delegate void ReleaseFailedEventHandler(INFCDevice sender);
}
