/*
 * A command with instruction 0x60 and no data bytes.
 */
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class GetVersionCommand : CommandAPDU
    {
        public GetVersionCommand()
            : base(0x90, 0x60, 0x00, 0x00, 0x00)
        {
        }
    }
}
