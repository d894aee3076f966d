/*
 * Callback signature for a successful start of listening; it receives only the device.
 */
namespace Cyvatec.Communication.NFC.Reader.Core
{
    public delegate void StartListeningSuccessEventHandler(INFCDevice sender);
}
