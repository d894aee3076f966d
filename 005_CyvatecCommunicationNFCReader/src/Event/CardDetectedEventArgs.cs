/*
 * Event data for a detected card: the raw UID bytes and the tag type, both set in the constructor
 * and read-only from outside.
 */
using Cyvatec.Communication.NFC.Reader.Model;
using System;

namespace Cyvatec.Communication.NFC.Reader.Event
{
    public class CardDetectedEventArgs : EventArgs
    {
        public byte[] Uid { get; private set; }

        public ETagTypes TagType { get; private set; }

        public CardDetectedEventArgs(byte[] uid, ETagTypes tagType)
        {
            Uid = uid;
            TagType = tagType;
        }
    }
}
