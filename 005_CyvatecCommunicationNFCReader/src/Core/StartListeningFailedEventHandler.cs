/*
 * Callback signature for a failed start of listening; it receives only the device.
 */
namespace Cyvatec.Communication.NFC.Reader.Core
{
    public delegate void StartListeningFailedEventHandler(INFCDevice sender);
}
