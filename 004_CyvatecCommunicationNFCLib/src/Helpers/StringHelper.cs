using System;
using System.Linq;

namespace Cyvatec.Communication.NFC.Lib.Helpers
{
    public static class StringHelper
    {
        /// <summary>
        /// Joins with ", ", so {"COM1","COM3"} gives "COM1, COM3" and an empty array gives "". A
        /// null array throws.
        /// </summary>
        public static string StringArrayToString(this string[] str)
        {
            string s = "";
            if (str.Count() > 0)
            {
                foreach (string x in str)
                    s += x + ", ";
                return s.Remove(s.Count() - 2);
            }
            else
                return s;
        }

		/// <summary>
		/// Convert a string to his byte array representation
		/// </summary>
		/// <param name="hex">String to convert</param>
		/// <returns>the byte array representation of the string</returns>
		public static byte[] StringToByteArray(this string hex)
		{
			// Reads two hex digits per byte from even offsets, so "0A1F" gives {0x0A, 0x1F}. An
			// odd-length string throws on the last Substring.
			return Enumerable.Range(0, hex.Length)
							 .Where(x => x % 2 == 0)
							 .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
							 .ToArray();
		}
    }
}
