/*
 * Keeps the screen on through one screen-dim wake lock. KeepScreenAwake creates and acquires the
 * lock, and ReleaseScreen releases it and clears the field. Both methods run under the same lock
 * object, so they never interleave.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Vallavex.Mobile.Infrastructure.Services.Common;

[assembly: Xamarin.Forms.Dependency(typeof(Vallavex.Mobile.Droid.Services.Common.AwakeScreenService))]
namespace Vallavex.Mobile.Droid.Services.Common
{
    public class AwakeScreenService : IAwakeScreenService
    {
        /// <summary>
        /// Guards every read and write of wakeLock in both methods.
        /// </summary>
        object wakeLockLock = new object();

        /// <summary>
        /// Null means no lock is currently held by this service.
        /// </summary>
        private global::Android.OS.PowerManager.WakeLock wakeLock;

        /// <summary>
        /// Returns false if the wake lock cannot be created or acquired. While a lock is held, a
        /// call keeps it and makes no other.
        /// </summary>
        public bool KeepScreenAwake()
        {
            lock (wakeLockLock)
            {
                if (this.wakeLock != null)
                    return true;

                try
                {
                    PowerManager pm = (PowerManager)Application.Context.GetSystemService(Context.PowerService);
                    // ScreenDim keeps the screen on but allows it to dim.
                    this.wakeLock = pm.NewWakeLock(
                WakeLockFlags.ScreenDim, "Vallavex.Reader");
                    wakeLock.Acquire();
                }
                catch
                {
                    return false;
                }

                return true;
            }
        }

        public void ReleaseScreen()
        {
            lock (wakeLockLock)
            {
				if (this.wakeLock != null)
                {
                    try
                    {
						this.wakeLock.Release();
						// Cleared only after Release succeeds; if Release throws, the field stays
						// set so a later ReleaseScreen can try again.
						this.wakeLock = null;
                    }
                    catch
                    {
                        // ignoring
                    }
                }
                else
                {
                    // Reached when ReleaseScreen is called with no lock held; it is logged and
                    // otherwise ignored.
                    Android.Util.Log.Error("WackLock", "Wakelock reference is null");
                }
            }
        }
    }
}
