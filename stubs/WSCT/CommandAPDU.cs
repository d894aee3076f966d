// Replacement for the WSCT core library (not served on NuGet): only the members WSCT.DESFireEv1 calls.
// It encodes real ISO 7816-4 short command APDUs.
using System.Collections.Generic;

namespace WSCT.ISO7816
{
    public class CommandAPDU
    {
        private readonly bool hasLe;

        public CommandAPDU(byte cla, byte ins, byte p1, byte p2)
        {
            Cla = cla;
            Ins = ins;
            P1 = p1;
            P2 = p2;
        }

        public CommandAPDU(byte cla, byte ins, byte p1, byte p2, uint le)
            : this(cla, ins, p1, p2)
        {
            Le = le;
            hasLe = true;
        }

        public byte Cla { get; set; }

        public byte Ins { get; set; }

        public byte P1 { get; set; }

        public byte P2 { get; set; }

        public uint Le { get; set; }

        public byte[] Udc { get; set; }

        /// <summary>
        /// CLA INS P1 P2 [Lc Udc] [Le]; an Le of 256 is written as 00.
        /// </summary>
        public byte[] BinaryCommand
        {
            get
            {
                var bytes = new List<byte> { Cla, Ins, P1, P2 };
                if (Udc != null && Udc.Length > 0)
                {
                    bytes.Add((byte)Udc.Length);
                    bytes.AddRange(Udc);
                }
                if (hasLe)
                {
                    bytes.Add((byte)Le);
                }
                return bytes.ToArray();
            }
        }
    }
}
