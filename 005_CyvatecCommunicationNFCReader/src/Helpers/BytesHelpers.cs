/*
 * Extension method that parses a hex string into bytes, two characters per byte.
 */
using System.Linq;

namespace Cyvatec.Communication.NFC.Reader.Helpers
{
    public static class BytesHelpers
    {
        public static byte[] ToBytes(this string hex)
        {
            // Takes each even index and parses the two characters starting there as base 16, so
            // "A1ff" gives 0xA1, 0xFF. An odd-length string makes the last Substring throw.
            return Enumerable.Range(0, hex.Length)
                .Where(x => x % 2 == 0)
                .Select(x => System.Convert.ToByte(hex.Substring(x, 2), 16))
                .ToArray();
        }
    }
}
