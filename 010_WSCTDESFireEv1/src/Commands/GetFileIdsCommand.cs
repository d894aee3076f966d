/*
 * A command with instruction 0x6F and no data bytes.
 */
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class GetFileIdsCommand : CommandAPDU
    {
        public GetFileIdsCommand()
            : base(0x90, 0x6F, 0x00, 0x00, 0x00)
        {
        }
    }
}
