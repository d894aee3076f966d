using Android.Content;

namespace Vallavex.Mobile.Droid.Services.Nfc
{
    /// <summary>
    /// Tells the NFC service when the adapter is switched on or off.
    /// </summary>
    internal class NfcAdapterBroadcastReceiver : BroadcastReceiver
    {
        private readonly NfcService nfcService;

        public NfcAdapterBroadcastReceiver(NfcService nfcService)
        {
            this.nfcService = nfcService;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            nfcService.OnEnablingChanged();
        }
    }
}
