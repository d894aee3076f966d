/*
 * Builds the create-file command in two forms, with or without a two-byte ISO file id. Both send
 * the file number, the communication byte, the access-rights bytes and a three-byte size.
 */
using System.Linq;
using WSCT.DESFireEv1.Helpers;
using WSCT.Helpers;
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class CreateFileCommand : CommandAPDU
    {
        public CreateFileCommand(byte id, CommunicationSettings communicationSettings,
            AccessRights accessRights, int fileSize)
            : base(0x90, 0xCD, 0x00, 0x00, 0x00)
        {
            // The size is written least significant byte first: 0x000120 gives 00 01 20 from
            // ToBytes(3), which is reversed to 20 01 00. Bits above 24 are dropped.
            Udc = id.ToByteArray()
                .Concat(((byte) communicationSettings).ToByteArray())
                .Concat(accessRights.ToBytes())
                .Concat(fileSize.ToBytes(3).Reverse())
                .ToArray();
        }

        public CreateFileCommand(byte id, ushort isoId, CommunicationSettings communicationSettings,
            AccessRights accessRights, int fileSize)
            : base(0x90, 0xCD, 0x00, 0x00, 0x00)
        {
            // The ISO id is not reversed, so 0x1234 is sent high byte first as 12 34, unlike the
            // size that follows it.
            Udc = id.ToByteArray()
                .Concat(isoId.ToBytes())
                .Concat(((byte)communicationSettings).ToByteArray())
                .Concat(accessRights.ToBytes())
                .Concat(fileSize.ToBytes(3).Reverse())
                .ToArray();
        }
    }
}
