/*
 * Event data for a lost card, holding its UID bytes, which only the constructor sets.
 */
using System;

namespace Cyvatec.Communication.NFC.Reader.Event
{
    public class CardLostEventArgs : EventArgs
    {
        public byte[] Uid { get; private set; }

        public CardLostEventArgs(byte[] uid)
        {
            Uid = uid;
        }
    }
}
