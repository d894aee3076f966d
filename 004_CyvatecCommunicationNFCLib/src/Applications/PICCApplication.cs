/*
 * Builds a new three-byte AID on every read, so changing a returned array never affects later
 * reads.
 */
namespace Cyvatec.Communication.NFC.Lib.Applications
{
    public class PICCApplication : IApplication
    {
        public byte[] AID { get { return new byte[] { 0x00, 0x00, 0x00 }; } }
    }
}
