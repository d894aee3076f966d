// Test helper: plays Android and the user around MainActivity, as examples/AndroidHost does. It
// starts the activity (OnCreate, OnResume) against the API stand-in, hands tags to the NFC adapter,
// taps toolbar items and keeps the toasts and alerts shown. Action sheets are answered through
// FormsPlatform.ChooseInActionSheet. Dispose leaves the activity (OnPause, OnStop) and gives the
// other Forms tests their platform back.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Nfc;
using Android.Nfc.Tech;
using Android.Widget;

using Vallavex.Mobile;
using Vallavex.Mobile.Droid;
using Vallavex.Mobile.Infrastructure.Services.RemoteNfc;
using Vallavex.Mobile.ViewModel;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace Vallavex.Tests.Android
{
    public sealed class AndroidPhone : IDisposable
    {
        public static readonly ConcurrentQueue<string> Toasts = new ConcurrentQueue<string>();
        public static readonly ConcurrentQueue<string> Alerts = new ConcurrentQueue<string>();
        private static readonly Instrumentation System = new Instrumentation();
        private static readonly ResourceManager Resources = new ResourceManager("Vallavex.Mobile.Infrastructure.Resx.AppResources", typeof(App).Assembly);

        /// <summary>
        /// Loads the Android part before any test asks DependencyService, which looks for
        /// implementations once, in the assemblies loaded then.
        /// </summary>
        [ModuleInitializer]
        internal static void LoadAndroidPart() => RuntimeHelpers.RunClassConstructor(typeof(MainActivity).TypeHandle);

        static AndroidPhone()
        {
            Support.FormsPlatform.Init();
            Support.ApiServer.Start();
            Toast.Shown += Toasts.Enqueue;
            MessagingCenter.Subscribe<Page, AlertArguments>(Toasts, Page.AlertSignalName, (page, alert) => Alerts.Enqueue(alert.Message));
        }

        private readonly IPlatformServices formsPlatform = Device.PlatformServices;
        private readonly ConcurrentBag<Tag> tags = new ConcurrentBag<Tag>();

        public AndroidPhone(bool shopChest = false)
        {
            Toasts.Clear();
            Alerts.Clear();
            Activity = new MainActivity { Intent = new Intent(global::Android.App.Application.Context, typeof(MainActivity)) };
            if (shopChest)
                Activity.Intent.PutExtra("isShopChest", true);
            System.CallActivityOnCreate(Activity, null);
            System.CallActivityOnResume(Activity);
        }

        public MainActivity Activity { get; }
        public TabbedPage Tabs => (TabbedPage)((NavigationPage)Xamarin.Forms.Application.Current.MainPage).RootPage;
        public RemoteNfcViewModel Reader => App.Locator.RemoteNfcViewModel;
        public CardDetailsViewModel Details => App.Locator.CardDetailsViewModel;

        /// <summary>
        /// kind: ultralight, desfire, or classic (a tag of another tech).
        /// </summary>
        public Tag Tag(string kind, string uid)
        {
            var nfcA = Java.Lang.Class.FromType(typeof(NfcA)).Name;
            var tech = kind == "ultralight" ? typeof(MifareUltralight) : kind == "desfire" ? typeof(IsoDep) : null;
            var tag = new Tag(Convert.FromHexString(uid), nfcA, tech == null ? "android.nfc.tech.MifareClassic" : Java.Lang.Class.FromType(tech).Name);
            var adapter = ((NfcManager)global::Android.App.Application.Context.GetSystemService(Context.NfcService)).DefaultAdapter;
            Assert.True(adapter.Discover(tag));
            tags.Add(tag);
            return tag;
        }

        /// <summary>
        /// item: 0 shop chest, 1 connectivity, 2 help, 3 options.
        /// </summary>
        public void Tap(int item) => System.RunOnMainSync(() => Tabs.CurrentPage.ToolbarItems[item].Command.Execute(null));

        /// <summary>
        /// Takes the tag away and waits until the reader works again.
        /// </summary>
        public async Task Remove(Tag tag)
        {
            tag.Remove();
            await Until(() => Reader.Reader.State == ServiceStates.WORKING);
        }

        public static string Text(string key) => Resources.GetString(key);

        public static async Task Until(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        public void Dispose()
        {
            // A tag a failed test left in the field is taken away, so the next test finds the
            // reader taking tags again once its tag thread has seen it go.
            foreach (var tag in tags)
                tag.Remove();
            global::System.Threading.Thread.Sleep(200);
            System.CallActivityOnPause(Activity);
            System.CallActivityOnStop(Activity);
            Device.PlatformServices = formsPlatform;
        }
    }
}
