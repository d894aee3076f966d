/*
 * Empty family data for headers that are neither champion nor action: it adds no bytes, and Equals
 * returns true for any object.
 */
namespace Cyvatec.Serializer.Abstraction.Model
{
    public class MetaData : ISpecialData
    {
        public int Size => 0;

        public byte[] ToBytes()
        {
            return new byte[0];
        }

        public override bool Equals(object obj)
        {
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
