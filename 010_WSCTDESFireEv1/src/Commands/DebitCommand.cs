/*
 * Uses the same layout as the credit command but with instruction 0xDC: the file number, then the
 * amount as four little-endian bytes.
 */
using System.Linq;
using WSCT.DESFireEv1.Helpers;
using WSCT.Helpers;
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class DebitCommand : CommandAPDU
    {
        public DebitCommand(byte fileId, int data)
            : base(0x90, 0xDC, 0x00, 0x00, 0x00)
        {
            Udc = fileId.ToByteArray().Concat(data.ToBytes().Reverse()).ToArray();
        }
    }
}
