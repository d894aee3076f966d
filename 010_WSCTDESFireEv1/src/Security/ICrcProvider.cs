/*
 * A contract for a checksum calculator that returns a uint from a byte array and declares its
 * CrcSize.
 */
namespace WSCT.DESFireEv1.Security
{
    public interface ICrcProvider
    {
        byte CrcSize { get; }
        uint Compute(byte[] data);
    }

}
