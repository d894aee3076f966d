/*
 * Callback signature for a successful stop of listening; it receives only the device.
 */
namespace Cyvatec.Communication.NFC.Reader.Core
{
    public delegate void StopListeningSuccessEventHandler(INFCDevice sender);
}
