/*
 * Doubles a key after clearing bit 0 of each byte, so 0xFF becomes 0xFE and an 8-byte key becomes
 * 16 bytes.
 */
using System.Linq;

namespace WSCT.DESFireEv1.Helpers
{
    public static class MifareHelpers
    {
        public static byte[] ToMifareDesKey(this System.Collections.Generic.IEnumerable<byte> key)
        {
            // This selection is lazy, so the Concat below enumerates key twice.
            var parityCleared = key.Select(b => (byte)(b & 0xFE));
            return parityCleared.Concat(parityCleared).ToArray();
        }
    }
}
