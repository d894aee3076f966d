/*
 * Converts integers to fixed-width big-endian byte sequences, which the commands reverse where
 * they need little-endian order. Also XORs two arrays of equal length.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WSCT.DESFireEv1.Helpers
{
    public static class NumericExtensions
    {
        /// <summary>
        /// Emits outputSize bytes, most significant first. 0x12345678 with size 3 gives 34 56 78
        /// and drops 0x12, while size 6 gives 00 00 12 34 56 78. A size of zero or less yields
        /// nothing.
        /// </summary>
        public static IEnumerable<byte> ToBytes(this uint value, int outputSize = 4)
        {
            for (var i = outputSize - 1; i >= 0; i--)
            {
                yield return i < 4 ? (byte) ((value >> (i*8))%256) : (byte) 0;
            }
        }

        /// <summary>
        /// Negative values keep their two's-complement bits, so -1 gives FF FF FF FF.
        /// </summary>
        public static IEnumerable<byte> ToBytes(this int value, int outputSize = 4)
        {
            return ((uint) value).ToBytes(outputSize);
        }

        /// <summary>
        /// Uses the same scheme with two value bytes, so 0x1234 with size 3 gives 00 12 34.
        /// </summary>
        public static IEnumerable<byte> ToBytes(this ushort value, int outputSize = 2)
        {
            for (var i = outputSize - 1; i >= 0; i--)
            {
                yield return i < 2 ? (byte)((value >> (i * 8)) % 256) : (byte) 0;
            }
        }

        public static IEnumerable<byte> ToBytes(this short value, int outputSize = 2)
        {
            return ((ushort) value).ToBytes(outputSize);
        }

        /// <summary>
        /// Both arrays must have the same length, or ArgumentOutOfRangeException is thrown at the
        /// call. The XOR itself is lazy and reads right only when enumerated; for example, 0x0F ^
        /// 0xFF = 0xF0.
        /// </summary>
        public static IEnumerable<byte> Xor(this byte[] left, byte[] right)
        {
            if (left.Length != right.Length)
            {
                throw new ArgumentOutOfRangeException("right",
                    string.Format("{0} and {1} lengths are not equal.", "left", "right"));
            }

            return left.Select((l, i) => (byte)(l ^ right[i]));
        }
    }
}
