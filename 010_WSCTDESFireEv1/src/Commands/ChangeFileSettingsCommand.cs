/*
 * Builds the change-file-settings command. Its data is the file number, then the
 * communication-settings byte, then whatever bytes the access-rights object exports, in that
 * order.
 */
using System.Linq;
using WSCT.Helpers;
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class ChangeFileSettingsCommand : CommandAPDU
    {
        public ChangeFileSettingsCommand(byte id, CommunicationSettings communicationSettings,
            AccessRights accessRights)
            : base(0x90, 0x5F, 0x00, 0x00, 0x00)
        {
            Udc = id.ToByteArray()
                .Concat(((byte) communicationSettings).ToByteArray())
                .Concat(accessRights.ToBytes())
                .ToArray();
        }
    }
}
