/*
 * Builds the authentication command for a key number and picks the instruction byte from the key
 * type: Aes uses 0xAA, Tk3Des uses 0x1A, and Des and ThreeDes share 0x0A.
 */
using WSCT.Helpers;
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class AuthenticateCommand : CommandAPDU
    {
        public AuthenticateCommand(KeyType keyType, byte key)
            : base(0x90, 0x0A, 0x00, 0x00, 0x00)
        {
            // A KeyType value outside the listed cases matches nothing, so Ins keeps the 0x0A
            // given to the base constructor.
            switch (keyType)
            {
                case KeyType.Aes:
                    Ins = 0xAA;
                    break;
                case KeyType.Des:
                case KeyType.ThreeDes:
                    Ins = 0x0A;
                    break;
                case KeyType.Tk3Des:
                    Ins = 0x1A;
                    break;
            }

            Udc = key.ToByteArray();
        }
    }
}
