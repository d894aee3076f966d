// Replacement for the WSCT core library: the one WSCT.Helpers extension WSCT.DESFireEv1 calls.
namespace WSCT.Helpers
{
    public static class ByteExtensions
    {
        public static byte[] ToByteArray(this byte value)
        {
            return new[] { value };
        }
    }
}
