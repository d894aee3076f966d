/*
 * Builds the get-value command, whose only data is the value file number.
 */
using WSCT.Helpers;
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class GetValueCommand : CommandAPDU
    {
        public GetValueCommand(byte fileId)
            : base(0x90, 0x6C, 0x00, 0x00, 0x00)
        {
            Udc = fileId.ToByteArray();
        }
    }
}
