// Stand-in for Mono.Android's Android.OS: the device's build (Lollipop; its release from the
// setting ANDROID_VERSION_RELEASE, else 5.0), handlers on the main looper, which run what is posted
// at once on the posting thread, and wake locks. Not the real binding.
using System;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Lollipop;

            public static string Release => Environment.GetEnvironmentVariable("ANDROID_VERSION_RELEASE") ?? "5.0";
        }
    }

    public class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
    }

    public class Handler : Java.Lang.Object
    {
        public Handler(Looper looper)
        {
        }

        public bool Post(Action action)
        {
            action();
            return true;
        }
    }

    public enum WakeLockFlags
    {
        ScreenDim = 6,
    }

    public class PowerManager : Java.Lang.Object
    {
        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock();

        public class WakeLock : Java.Lang.Object
        {
            int count;

            public void Acquire()
            {
                count++;
            }

            public void Release()
            {
                if (count == 0)
                    throw new Java.Lang.Exception("WakeLock under-locked");
                count--;
            }
        }
    }

    public class ParcelUuid : Java.Lang.Object
    {
        public static ParcelUuid FromString(string uuid) => new ParcelUuid();
    }
}
