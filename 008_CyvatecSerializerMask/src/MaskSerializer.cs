/*
 * Converts between a Header and a byte-array Mask: Serialize wraps the header's bytes in a Mask,
 * whose constructor parses them back into a Header plus an evolutivity mask, and Deserialize
 * parses a fresh Header from a Mask's raw bytes.
 */
using Cyvatec.DataCore;
using Cyvatec.Serializer.Abstraction;
using Cyvatec.Serializer.Abstraction.Core;
using Cyvatec.Serializer.Abstraction.Model;

namespace Cyvatec.Serializer.Mask
{
    public class MaskSerializer : ICardDeserializer, ICardSerializer
    {
        public Header Deserialize(ISerializable serializable)
        {
            // Any other ISerializable is rejected with IncompatibleSerializableException.
            if (serializable is Mask)
            {
                Header header = new Header();
                byte[] data = (byte[])serializable.Data;
                header.ParseHeader(ref data);
                return header;
            }
            else throw new IncompatibleSerializableException();
        }

        public ISerializable Serialize(Header header)
        {
            return new Mask(header.ToBytes());
        }
    }

    public class Mask : ISerializable
    {
        //Mask constructor.
        public Mask(byte[] data)
        {
            Data = data;
            Header = new Header();
            // Parsing works on a copy so Data keeps the full bytes that GetBytes returns.
            byte[] maskData = (byte[])data.Clone();
            Header.ParseHeader(ref maskData);

            // Whatever array ParseHeader leaves in maskData after parsing becomes the evolutivity
            // mask.
            EvolutivityMask = maskData;
        }

        public object Data { get; private set; }

        public byte[] EvolutivityMask { get; private set; }

        public Header Header { get; private set; }

        //This method returns the serialized data of a mask.
        public byte[] GetBytes()
        {
            return (byte[])this.Data;
        }
    }
}
