/*
 * Builds a command carrying the KeySettings flags as one byte, such as 0x09 for
 * MasterKeyChangeable combined with ConfigurationNotFrozen.
 */
using WSCT.Helpers;
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class ChangeKeySettingsCommand : CommandAPDU
    {
        public ChangeKeySettingsCommand(KeySettings keySettings)
            : base(0x90, 0x54, 0x00, 0x00, 0x00)
        {
            Udc = ((byte) keySettings).ToByteArray();
        }
    }
}
