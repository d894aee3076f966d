// Stand-in for Mono.Android's Android.Net.Wifi, Android.Widget, Android.Views, Android.Provider and
// Android.Util. Wi-Fi is reported on; a shown toast goes to Toast.Shown, which the host displays
// (the console by default); log lines go to standard error, as logcat. Not the real binding.
using System;

namespace Android.Net.Wifi
{
    public class WifiManager : Java.Lang.Object
    {
        public bool IsWifiEnabled => true;
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// The screen a toast shows on.
        /// </summary>
        public static event Action<string> Shown = text => Console.WriteLine("toast: " + text);

        public static Toast MakeText(Android.Content.Context context, string text, ToastLength duration) => new Toast(text);

        public void Show()
        {
            Shown?.Invoke(text);
        }
    }
}

namespace Android.Views
{
    public class WindowManagerLayoutParams : Java.Lang.Object
    {
        /// <summary>
        /// Below zero, the window follows the system brightness.
        /// </summary>
        public float ScreenBrightness { get; set; } = -1F;

        public void CopyFrom(WindowManagerLayoutParams o)
        {
            ScreenBrightness = o.ScreenBrightness;
        }
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionNfcSettings = "android.settings.NFC_SETTINGS";
        public const string ActionWirelessSettings = "android.settings.WIRELESS_SETTINGS";
    }
}

namespace Android.Util
{
    public static class Log
    {
        static int Write(string level, string tag, string msg)
        {
            Console.Error.WriteLine(level + "/" + tag + ": " + msg);
            return 0;
        }

        public static int Error(string tag, string msg) => Write("E", tag, msg);
        public static int Error(string tag, string format, params object[] args) => Write("E", tag, string.Format(format, args));
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Verbose(string tag, string msg) => Write("V", tag, msg);
    }
}
