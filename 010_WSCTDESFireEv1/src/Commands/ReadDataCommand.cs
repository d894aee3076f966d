/*
 * Builds the read-data command from the file number, then the offset and length as three bytes
 * each, least significant first. For example, offset 0x10 and length 32 give 10 00 00 20 00 00.
 */
using System.Linq;
using WSCT.DESFireEv1.Helpers;
using WSCT.Helpers;
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class ReadDataCommand : CommandAPDU
    {
        public ReadDataCommand(byte fileId, int offset, int length)
            : base(0x90, 0xBD, 0x00, 0x00, 0x00)
        {
            Udc = fileId.ToByteArray()
                .Concat(offset.ToBytes(3).Reverse())
                .Concat(length.ToBytes(3).Reverse())
                .ToArray();
        }
    }
}
