/*
 * Callback signature that receives the device and the detected card's UID and tag type.
 */
using Cyvatec.Communication.NFC.Reader.Event;

namespace Cyvatec.Communication.NFC.Reader.Core
{
    public delegate void CardDetectedEventHandler(INFCDevice sender, CardDetectedEventArgs args);
}
