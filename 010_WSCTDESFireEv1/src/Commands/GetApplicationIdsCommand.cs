/*
 * A command with instruction 0x6A, carrying no data bytes.
 */
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class GetApplicationIdsCommand : CommandAPDU
    {
        public GetApplicationIdsCommand()
            : base(0x90, 0x6A, 0x00, 0x00, 0x00)
        {
        }
    }
}
