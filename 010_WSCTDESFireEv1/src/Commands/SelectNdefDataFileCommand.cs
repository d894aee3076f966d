/*
 * Builds an ISO SELECT in which the caller's file id bytes and le value are passed through
 * unchanged.
 */
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class SelectNdefDataFileCommand : CommandAPDU
    {
        public SelectNdefDataFileCommand(byte[] fileId, uint le) : base(0x00, 0xA4, 0x00, 0x0C, le)
        {
            Udc = fileId;
        }
    }
}
