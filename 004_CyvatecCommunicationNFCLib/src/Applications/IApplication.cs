/*
 * Exposes an application's identifier as a byte array named AID.
 */
namespace Cyvatec.Communication.NFC.Lib.Applications
{
    public interface IApplication
    {
        byte[] AID { get; }
    }
}
