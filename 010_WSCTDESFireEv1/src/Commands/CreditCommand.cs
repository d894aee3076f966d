/*
 * Builds the credit command from the file number and the amount as four bytes, least significant
 * first, so 300 is sent as 2C 01 00 00.
 */
using System.Linq;
using WSCT.DESFireEv1.Helpers;
using WSCT.Helpers;
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class CreditCommand : CommandAPDU
    {
        public CreditCommand(byte fileId, int value)
            : base(0x90, 0x0C, 0x00, 0x00, 0x00)
        {
            Udc = fileId.ToByteArray().Concat(value.ToBytes().Reverse()).ToArray();
        }
    }
}
