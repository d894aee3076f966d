/*
 * Exposes a fixed three-byte AID; each read returns this object's same array instance.
 */
namespace Cyvatec.Communication.NFC.Lib.Applications
{
    public class GameApplication : IApplication
    {
        public byte[] AID { get; } = { 0x61, 0x6F, 0x65 };
    }
}
