/*
 * Builds an ISO 7816-4 SELECT (class 0x00, instruction 0xA4, P2 0x0C) that carries a fixed
 * two-byte file identifier.
 */
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class SelectCapabilityContainerCommand : CommandAPDU
    {
        public SelectCapabilityContainerCommand() : base(0x00, 0xA4, 0x00, 0x0C)
        {
            Udc = new byte[] {0xE1, 0x03};
        }
    }
}
