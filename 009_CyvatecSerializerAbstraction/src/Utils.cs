/*
 * Bit helpers for rounding a bit count up to whole bytes and for mirroring bit order inside bytes.
 */
using System;
using System.Collections;

namespace Cyvatec.Serializer.Abstraction {
  public class Utils {
    /// <summary>
    /// Bytes needed to hold size bits: 13 gives 2, and 0 gives 0.
    /// </summary>
    public static byte Padding8 (byte size) {
      return (byte)Math.Ceiling(size / 8.0);
    }

    public static byte[] Reverse (byte[] bytes) {
      byte[] result = new byte[bytes.Length];

      for (int i = 0; i < bytes.Length; i++) {
        result[i] = Reverse(bytes[i]);
      }

      return result;
    }

    /// <summary>
    /// BitArray puts the lowest bit at index 0, so mirroring turns 0x01 into 0x80 and 0x06 into
    /// 0x60.
    /// </summary>
    public static byte Reverse (byte _byte) {
      var bitArray = new BitArray(new byte[] { _byte });
      ReverseArray(bitArray, 0, bitArray.Length);

      byte[] bytes = new byte[1];
      bitArray.CopyTo(bytes, 0);

      return bytes[0];
    }

    /// <summary>
    /// Mirrors the half-open range from start to end; an empty range is left untouched.
    /// </summary>
    public static void ReverseArray(BitArray arr, int start, int end) {
      int l = (end - start);
      if (l <= 0) return;
      var h = l >> 1;
      bool tmp;
      for (int i = 0; i < h; i++) {
        tmp = arr[start + i];
        arr[start + i] = arr[end - i - 1];
        arr[end - i - 1] = tmp;
      }
    }
  }
}
