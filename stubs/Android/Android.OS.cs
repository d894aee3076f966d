// Stand-in for Mono.Android's Android.OS: the device's build (Lollipop; its release from the
// setting ANDROID_VERSION_RELEASE, else 5.0), the main looper, a thread running what is posted to it
// in turn (awaits started there resume there, as on Android), handlers on it, and wake locks. Not the real binding.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;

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
            /// <summary>
            /// Always Lollipop in this stub; on a device it is the API level the device runs.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Lollipop;

            public static string Release => Environment.GetEnvironmentVariable("ANDROID_VERSION_RELEASE") ?? "5.0";
        }
    }

    public class Looper : Java.Lang.Object
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly System.Threading.Thread thread;

        Looper()
        {
            thread = new System.Threading.Thread(Loop) { Name = "main", IsBackground = true };
            thread.Start();
        }

        public static Looper MainLooper { get; } = new Looper();

        internal bool IsCurrentThread => System.Threading.Thread.CurrentThread == thread;

        internal void Post(Action action) => queue.Add(action);

        /// <summary>
        /// Runs the action on this looper's thread and waits for it, passing on what it throws.
        /// </summary>
        internal void Run(Action action)
        {
            if (IsCurrentThread)
            {
                action();
                return;
            }

            ExceptionDispatchInfo failure = null;
            using (var done = new System.Threading.ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { action(); }
                    catch (Exception ex) { failure = ExceptionDispatchInfo.Capture(ex); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            failure?.Throw();
        }

        void Loop()
        {
            System.Threading.SynchronizationContext.SetSynchronizationContext(new LooperContext(this));
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    // Here an exception is logged and the loop goes on, whereas on Android an
                    // uncaught exception on the main thread ends the app.
                    Android.Util.Log.Error("AndroidRuntime", "Exception on main: " + ex);
                }
            }
        }
    }

    class LooperContext : System.Threading.SynchronizationContext
    {
        readonly Looper looper;

        public LooperContext(Looper looper)
        {
            this.looper = looper;
        }

        public override void Post(System.Threading.SendOrPostCallback d, object state) => looper.Post(() => d(state));

        public override void Send(System.Threading.SendOrPostCallback d, object state) => looper.Run(() => d(state));
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;

        public Handler(Looper looper)
        {
            this.looper = looper;
        }

        public bool Post(Action action)
        {
            looper.Post(action);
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
