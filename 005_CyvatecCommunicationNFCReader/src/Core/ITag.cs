/*
 * Holds a card's UID bytes, its settable payload bytes and its tag type.
 */
using Cyvatec.Communication.NFC.Reader.Model;

namespace Cyvatec.Communication.NFC.Reader.Core
{
    public interface ITag
    {
        byte[] Uid { get; }

        byte[] Payload { get; set; }

        ETagTypes TagType { get; }
    }
}
