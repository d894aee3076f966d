using Android.Content;

namespace Vallavex.Mobile.Droid.Services.Nfc
{
    /// <summary>
    /// Tells the NFC service when the adapter is switched on or off.
    /// </summary>
    internal class NfcAdpaterBroadcastReceiver : BroadcastReceiver
    {
        private readonly NfcService nfcService;

        public NfcAdpaterBroadcastReceiver(NfcService nfcService)
        {
            this.nfcService = nfcService;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            nfcService.OnEnablingChanged();
        }
    }
}
