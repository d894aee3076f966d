/*
 * Callback signature that receives the device and the UID of the card that was lost.
 */
using Cyvatec.Communication.NFC.Reader.Event;

namespace Cyvatec.Communication.NFC.Reader.Core
{
    public delegate void CardLostEventHandler(INFCDevice sender, CardLostEventArgs args);
}
