/*
 * A command with no data that uses class 0xFF and instruction 0xCA rather than class 0x90.
 */
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class GetUidCommand : CommandAPDU
    {
        public GetUidCommand()
            : base(0xFF, 0xCA, 0x00, 0x00, 0x00)
        {
        }
    }
}
