/*
 * Builds the create-value-file command from the file number, the communication byte and the
 * access-rights bytes. It then appends the lower limit, upper limit and initial value as four
 * bytes each, and a final byte.
 */
using System.Linq;
using WSCT.DESFireEv1.Helpers;
using WSCT.Helpers;
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class CreateValueFileCommand : CommandAPDU
    {
        public CreateValueFileCommand(byte id, CommunicationSettings communicationSettings,
            AccessRights accessRights, int lowerLimit, int upperLimit, int value, byte limitedCreditEnabled)
            : base(0x90, 0xCC, 0x00, 0x00, 0x00)
        {
            // Each int is sent least significant byte first, so 100 becomes 64 00 00 00. A
            // negative value such as -1 is cast to uint inside ToBytes and becomes FF FF FF FF.
            Udc = id.ToByteArray()
                .Concat(((byte) communicationSettings).ToByteArray())
                .Concat(accessRights.ToBytes())
                .Concat(lowerLimit.ToBytes().Reverse())
                .Concat(upperLimit.ToBytes().Reverse())
                .Concat(value.ToBytes().Reverse())
                .Concat(limitedCreditEnabled.ToByteArray())
                .ToArray();
        }
    }
}
