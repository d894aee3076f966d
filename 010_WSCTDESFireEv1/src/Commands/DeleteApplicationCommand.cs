/*
 * Builds the delete-application command, sending the aid in reverse byte order; a null aid throws
 * from Reverse.
 */
using System.Linq;
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class DeleteApplicationCommand : CommandAPDU
    {
        public DeleteApplicationCommand(byte[] aid)
            : base(0x90, 0xDA, 0x00, 0x00, 0x00)
        {
            Udc = aid.Reverse().ToArray();
        }
    }
}
