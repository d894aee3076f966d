/*
 * Builds the write-data command from the file number, then the offset and length as three
 * little-endian bytes each, then the data itself.
 */
using System;
using System.Linq;
using WSCT.DESFireEv1.Helpers;
using WSCT.Helpers;
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class WriteDataCommand : CommandAPDU
    {
        /// <summary>
        /// The length comes from value.Length, so 3 bytes written at offset 0x10 give 10 00 00 03
        /// 00 00 followed by the data.
        /// </summary>
        public WriteDataCommand(byte fileId, int offset, byte[] value)
            : base(0x90, 0x3D, 0x00, 0x00, 0x00)
        {
            Udc = fileId.ToByteArray()
                .Concat(offset.ToBytes(3).Reverse())
                .Concat(value.Length.ToBytes(3).Reverse())
                .Concat(value)
                .ToArray();
        }

        /// <summary>
        /// The explicit length is sent as given and is never compared with value.Length.
        /// </summary>
        public WriteDataCommand(byte fileId, int offset, int length, byte[] value)
            : base(0x90, 0x3D, 0x00, 0x00, 0x00)
        {
            Udc = fileId.ToByteArray()
                .Concat(offset.ToBytes(3).Reverse())
                .Concat(length.ToBytes(3).Reverse())
                .Concat(value)
                .ToArray();
        }

    }
}
