/*
 * Builds the create-application command from an application id, its key settings, a key type and a
 * key count.
 */
using System;
using System.Linq;
using WSCT.DESFireEv1.Helpers;
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class CreateApplicationCommand : CommandAPDU
    {
        public CreateApplicationCommand(byte[] aid, ApplicationKeySettings keySettings, KeyType keyType, byte keyCount)
            : base(0x90, 0xCA, 0x00, 0x00, 0x00)
        {
            // A null aid or keySettings throws before any bytes are built, but the aid length is
            // never checked.
            if (aid == null)
            {
                throw new ArgumentException("aid");
            }

            if (keySettings == null)
            {
                throw new ArgumentException("keySettings");
            }

            // The aid is sent in reverse byte order, so { 0x01, 0x02, 0x03 } goes out as 03 02 01.
            // The last byte packs the key type into the high nibble and the count into the low
            // nibble: Aes (0x08 << 4 = 0x80) with 2 keys gives 0x82. keyCount is added, not
            // masked, so a count of 16 or more carries into the type bits.
            Udc = aid
                .Reverse()
                .Concat(keySettings.ToBytes())
                .Concat(new byte[] {(byte) (((byte) keyType << 4) + keyCount)})
                .ToArray();
        }
    }
}
