/*
 * Callback signature for a successful release; it receives only the device.
 */
namespace Cyvatec.Communication.NFC.Reader.Core
{
    public delegate void ReleaseSuccessEventHandler(INFCDevice sender);
}
