// Stand-in for Mono.Android's Android.App: the activity, its attribute, the application context,
// pending intents, and Instrumentation, through which the host plays the system that drives an
// activity's life cycle. Not the real binding.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public bool MainLauncher { get; set; }
    }

    public enum Result
    {
        Ok = -1,
    }

    public enum PendingIntentFlags
    {
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        internal bool IsResumed { get; private set; }

        public Intent Intent { get; set; }

        public Android.Views.Window Window { get; } = new Android.Views.Window();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnPause()
        {
            IsResumed = false;
        }

        protected virtual void OnResume()
        {
            IsResumed = true;
        }

        protected virtual void OnStop()
        {
        }

        /// <summary>
        /// Nothing here answers a request: the radios of this device are always on, so the asked
        /// activity returns at once.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            OnActivityResult(requestCode, Result.Ok, null);
        }

        internal void CallOnCreate(Bundle bundle) => OnCreate(bundle);
        internal void CallOnNewIntent(Intent intent) => OnNewIntent(intent);
        internal void CallOnPause() => OnPause();
        internal void CallOnResume() => OnResume();
        internal void CallOnStop() => OnStop();
    }

    /// <summary>
    /// The system's calls into an activity's life cycle, for a host to make. Each runs on the main
    /// looper, as on Android, and returns once done.
    /// </summary>
    public class Instrumentation
    {
        public void CallActivityOnCreate(Activity activity, Bundle icicle) => Looper.MainLooper.Run(() => activity.CallOnCreate(icicle));
        public void CallActivityOnNewIntent(Activity activity, Intent intent) => Looper.MainLooper.Run(() => activity.CallOnNewIntent(intent));
        public void CallActivityOnPause(Activity activity) => Looper.MainLooper.Run(() => activity.CallOnPause());
        public void CallActivityOnResume(Activity activity) => Looper.MainLooper.Run(() => activity.CallOnResume());
        public void CallActivityOnStop(Activity activity) => Looper.MainLooper.Run(() => activity.CallOnStop());
        public void RunOnMainSync(Action runner) => Looper.MainLooper.Run(runner);
    }

    public class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Context context, Intent intent)
        {
            Context = context;
            Intent = intent;
        }

        internal Context Context { get; }
        internal Intent Intent { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(context, intent);
        }
    }
}
