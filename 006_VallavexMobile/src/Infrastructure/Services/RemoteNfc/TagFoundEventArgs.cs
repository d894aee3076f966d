/*
 * Carries a found tag's NFC technology and UID to event handlers; the UID array is stored as
 * given, without copying.
 */
namespace Vallavex.Mobile.Infrastructure.Services.RemoteNfc
{
    public class TagFoundEventArgs
    {
        public TagFoundEventArgs(NfcTechs nfcTech, byte[] uid)
        {
            Uid = uid;
            NfcTech = nfcTech;
        }

        public NfcTechs NfcTech { get; private set; }
        public byte[] Uid { get; private set; }
    }
}
