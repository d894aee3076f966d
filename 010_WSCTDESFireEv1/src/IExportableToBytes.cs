/*
 * A contract for objects that can turn themselves into a byte array.
 */
namespace WSCT.DESFireEv1
{
    public interface IExportableToBytes
    {
        byte[] ToBytes();
    }
}
