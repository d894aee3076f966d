/*
 * Callback signature for a failed stop of listening; it receives only the device.
 */
namespace Cyvatec.Communication.NFC.Reader.Core
{
    public delegate void StopListeningFailedEventHandler(INFCDevice sender);
}
