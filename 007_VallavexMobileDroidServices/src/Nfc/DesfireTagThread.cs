using Android.Nfc.Tech;

namespace Vallavex.Mobile.Droid.Services.Nfc
{
    /// <summary>
    /// Watches a connected DESFire (IsoDep) tag and raises TagLost once it has left the field.
    /// </summary>
    internal class DesfireTagThread : global::Java.Lang.Thread, ITagThread
    {
        private readonly IsoDep isoDep;

        public DesfireTagThread(IsoDep isoDep)
        {
            this.isoDep = isoDep;
        }

        public event TagLostEventHandler TagLost;

        public override void Run()
        {
            while (isoDep.IsConnected)
                Sleep(100);

            TagLost?.Invoke(this);
        }
    }
}
