/*
 * A command with instruction 0x6E and no data bytes.
 */
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class GetFreeMemoryCommand : CommandAPDU
    {
        public GetFreeMemoryCommand()
            : base(0x90, 0x6E, 0x00, 0x00, 0x00)
        {
        }
    }
}
