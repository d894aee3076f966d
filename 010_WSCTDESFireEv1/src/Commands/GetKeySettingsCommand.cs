/*
 * A command with instruction 0x45, carrying no data bytes.
 */
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class GetKeySettingsCommand : CommandAPDU
    {
        public GetKeySettingsCommand()
            : base(0x90, 0x45, 0x00, 0x00, 0x00)
        {
        }
    }
}
