/*
 * A command with instruction 0xFC and no data bytes.
 */
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class FormatCardCommand : CommandAPDU
    {
        public FormatCardCommand()
            : base(0x90, 0xFC, 0x00, 0x00, 0x00)
        {
        }
    }
}
