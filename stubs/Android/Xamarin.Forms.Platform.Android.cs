// Stand-in for Xamarin.Forms.Platform.Android (FormsAppCompatActivity, Forms.Init) and for
// Plugin.CurrentActivity. Forms.Init makes Xamarin.Forms usable here: platform services with
// RuntimePlatform "Android", work for the main thread run on the main looper, timers and the
// animation ticker on .NET timers signalling through it, and a system resources provider. The activity shows the
// application's main page (rendered, so alerts show) when it first resumes. Not the real library.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Application application;
        bool shown;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            this.application = application;
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (application == null)
                return;

            if (!shown)
            {
                shown = true;
                // The pages get their renderers: from now on they show their alerts at once.
                foreach (var page in new[] { application.MainPage }.Concat(application.MainPage.Descendants().OfType<Page>()))
                    page.IsPlatformEnabled = true;
                application.SendStart();
                application.MainPage.SendAppearing();
            }
            else
                application.SendResume();
        }

        protected override void OnPause()
        {
            base.OnPause();
            application?.SendSleep();
        }
    }
}

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            // Both arguments are ignored here, unlike the real Forms.Init, which sets itself up
            // from the activity.
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// Always an empty dictionary, so the Device.Styles keys the real Android provider
            /// fills in are not present.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class TimerTicker : Ticker
        {
            Timer timer;

            protected override void EnableTimer() => timer = new Timer(_ => Looper.MainLooper.Post(() => SendSignals(16)), null, 0, 16);

            protected override void DisableTimer() => timer?.Dispose();
        }

        class AndroidPlatformServices : IPlatformServices
        {
            static readonly HashSet<Timer> timers = new HashSet<Timer>();

            public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Fixed as Unspecified; the real Android services read light or dark from the UI mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

            public void BeginInvokeOnMainThread(Action action) => Looper.MainLooper.Post(action);

            public Ticker CreateTicker() => new TimerTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

            public Color GetNamedColor(string name) => Color.Default;

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Large: return 22;
                    default: return 14;
                }
            }

            /// <summary>
            /// An empty SizeRequest for every view, where the real platform measures it through its
            /// renderer.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                using (var client = new HttpClient())
                    return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
            }

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            public void OpenUriAction(Uri uri) => throw new NotSupportedException();

            public void QuitApplication() => throw new NotSupportedException();

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => Looper.MainLooper.Post(() =>
                {
                    if (callback())
                        return;
                    lock (timers)
                        timers.Remove(timer);
                    timer.Dispose();
                }));
                lock (timers)
                    timers.Add(timer);
                timer.Change(interval, interval);
            }
        }
    }
}

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

        public Activity Activity { get; set; }

        /// <summary>
        /// Only stores the activity; the real plugin also registers lifecycle callbacks so Activity
        /// follows whichever activity is current.
        /// </summary>
        public void Init(Activity activity, Bundle bundle)
        {
            Activity = activity;
        }
    }
}
