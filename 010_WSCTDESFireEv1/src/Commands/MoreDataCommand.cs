/*
 * A command with no data that carries only instruction 0xAF under class 0x90.
 */
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class MoreDataCommand : CommandAPDU
    {
        public MoreDataCommand() : base(0x90, 0xAF, 0x00, 0x00, 0x00)
        {
        }
    }
}
