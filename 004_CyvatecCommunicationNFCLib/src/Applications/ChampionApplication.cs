/*
 * Exposes a fixed three-byte AID; each read returns this object's same array instance.
 */
namespace Cyvatec.Communication.NFC.Lib.Applications
{
    public class ChampionApplication : IApplication
    {
        public byte[] AID { get; } = { 0x63, 0x68, 0x61 };
    }
}
