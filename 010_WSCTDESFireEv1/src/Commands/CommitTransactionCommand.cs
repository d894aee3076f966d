/*
 * A command with instruction 0xC7 and no data bytes.
 */
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class CommitTransactionCommand : CommandAPDU
    {
        public CommitTransactionCommand()
            : base(0x90, 0xC7, 0x00, 0x00, 0x00)
        {
        }
    }
}
