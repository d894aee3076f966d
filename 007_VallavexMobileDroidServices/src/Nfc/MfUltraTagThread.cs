using Android.Nfc.Tech;

namespace Vallavex.Mobile.Droid.Services.Nfc
{
    /// <summary>
    /// Watches a connected Ultralight tag and raises TagLost once it has left the field.
    /// </summary>
    internal class MfUltraTagThread : global::Java.Lang.Thread, ITagThread
    {
        private readonly MifareUltralight mifareUltralight;

        public MfUltraTagThread(MifareUltralight mifareUltralight)
        {
            this.mifareUltralight = mifareUltralight;
        }

        public event TagLostEventHandler TagLost;

        public override void Run()
        {
            while (mifareUltralight.IsConnected)
                Sleep(100);

            TagLost?.Invoke(this);
        }
    }
}
