/*
 * NFC tag technologies; Unknown is first and so the default value.
 */
namespace Vallavex.Mobile.Infrastructure.Services.RemoteNfc
{
    public enum NfcTechs
    {
        Unknown,
        MifareUltralight,
        DESFire, 
    }
}
