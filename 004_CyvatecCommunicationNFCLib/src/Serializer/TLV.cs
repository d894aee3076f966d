using Cyvatec.DataCore;

namespace Cyvatec.Serializer.TLV
{
    /// <summary>
    /// Payload read from a card, handed to the caller as it was read.
    /// </summary>
    public class TLV : ISerializable
    {
        public TLV(byte[] payload)
        {
            Data = payload;
        }

        public object Data { get; private set; }
    }
}
