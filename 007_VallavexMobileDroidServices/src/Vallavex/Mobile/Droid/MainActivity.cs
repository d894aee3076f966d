/*
 * Hosts the Xamarin.Forms app as its Android activity and connects the shared NFC and Bluetooth
 * services to Android APIs. OnCreate resolves both services through DependencyService, subscribes
 * to their events and registers broadcast receivers for adapter state and Bluetooth discovery.
 * When a service raises SettingsNeeded, the activity opens a system screen for a result, and
 * OnActivityResult then asks that service to recheck its enabled state. NFC polling events turn
 * foreground dispatch on or off, and tag intents come back through OnNewIntent.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Nfc;
using Android.OS;
using Android.Runtime;
using GalaSoft.MvvmLight.Ioc;
using Vallavex.Mobile.Droid.Services.Bluetooth;
using Vallavex.Mobile.Droid.Services.Nfc;
using Vallavex.Mobile.Infrastructure.Enums;
using Vallavex.Mobile.Infrastructure.Services.Common;
using Vallavex.Mobile.Infrastructure.Services.RemoteNfc;
using System;
using Plugin.CurrentActivity;
using Android.Util;
using Xamarin.Forms;
using NativeBroadcastReceiver = Android.Content.BroadcastReceiver;

namespace Vallavex.Mobile.Droid
{
    /// <summary>
    /// SingleTask keeps one instance, so later launch intents reach OnNewIntent instead of creating
    /// a second activity.
    /// </summary>
    [Activity(Theme = "@style/MainTheme", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTask, MainLauncher = true)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        /// <summary>
        /// The two request codes must differ so OnActivityResult can tell which settings screen
        /// returned.
        /// </summary>
        const int ENABLE_BLUETOOTH_REQUEST = 0;
        const int ENABLE_NFC_REQUEST = 1;
        BluetoothService bluetoothService;
        NfcAdapter nfcAdapter;
        NfcService nfcService;
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // resultCode is not checked: the service rechecks the radio state whether the user
            // enabled it or backed out.
            switch (requestCode)
            {
                case ENABLE_BLUETOOTH_REQUEST:
                    bluetoothService.OnEnablingChanged();
                    break;

                case ENABLE_NFC_REQUEST:
                    nfcService.OnEnablingChanged();
                    break;

                default:
                    break;
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;
            base.OnCreate(bundle);

            global::Xamarin.Forms.Forms.Init(this, bundle);

            CrossCurrentActivity.Current.Init(this, bundle);

            // DefaultAdapter is null on devices without NFC, which is why the dispatch handlers
            // test nfcAdapter before use.
            var nfcManager = (NfcManager)global::Android.App.Application.Context.GetSystemService(Context.NfcService);
            nfcAdapter = nfcManager.DefaultAdapter;

            nfcService = DependencyService.Get<INfcService>() as NfcService;
            nfcService.SettingsNeeded += NfcService_SettingsNeeded;
            nfcService.PollingStarting += NfcService_PollingStarting;
            nfcService.PollingStopping += NfcService_PollingStopping;

            // The receiver hands adapter on/off broadcasts to the NFC service, so state changes
            // made outside the app are seen too.
            NfcAdapterBroadcastReceiver nfcBroadcastReceiver = new NfcAdapterBroadcastReceiver(nfcService);
            IntentFilter nfcIntentFilter = new IntentFilter(NfcAdapter.ActionAdapterStateChanged);
            // The receivers are registered for the activity's lifetime and are never unregistered.
            RegisterReceiver(nfcBroadcastReceiver, nfcIntentFilter);

            bluetoothService = DependencyService.Get<IBluetoothService>() as BluetoothService;
            bluetoothService.SettingsNeeded += BluetoothService_SettingsNeeded;

            NativeBroadcastReceiver bluetoothBroadcastReceiver = new BluetoothAdapterBroadcastReceiver(bluetoothService);
            // One receiver takes discovery-finished, adapter-state and device-found broadcasts for
            // the Bluetooth service.
            IntentFilter bluetoothIntentFilter = new IntentFilter(Android.Bluetooth.BluetoothAdapter.ActionDiscoveryFinished);
            bluetoothIntentFilter.AddAction(Android.Bluetooth.BluetoothAdapter.ActionStateChanged);
            bluetoothIntentFilter.AddAction(Android.Bluetooth.BluetoothDevice.ActionFound);
            RegisterReceiver(bluetoothBroadcastReceiver, bluetoothIntentFilter);

            bluetoothService.HasBluetoothLe = PackageManager.HasSystemFeature("android.hardware.bluetooth_le");

            Rg.Plugins.Popup.Popup.Init(this, bundle);

            LoadApplication(new App());
            // Read after LoadApplication from the launching intent; a missing extra gives false.
            App.IsShopChest = Intent.GetBooleanExtra("isShopChest", false);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // New intents are acted on only while the current page key parses to RemoteNfcPage; on
            // any other page they are ignored.
            if (Enum.TryParse(SimpleIoc.Default.GetInstance<INavigationService>().CurrentPageKey, out AppPages currentPage) && currentPage == AppPages.RemoteNfcPage)
            {
                bool isShopChest = intent.GetBooleanExtra("isShopChest", false);
                if (isShopChest)
                    App.Locator.RemoteNfcViewModel.SetupReader(Connectivities.ShopChest);

                // Only a tag dispatch intent carries a tag for the service to read.
                if (nfcService.IsActivated && intent.GetParcelableExtra(NfcAdapter.ExtraTag) != null)
                {
                    nfcService.OnNewIntent(intent);
                }
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Android allows foreground dispatch only for a resumed activity, so polling stops
            // here and restarts in OnResume while the service stays activated.
            if (nfcService != null && nfcService.IsActivated)
                nfcService.StopPolling();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (nfcService != null && nfcService.IsActivated)
                nfcService.StartPolling();
        }

        protected override void OnStop()
        {
            base.OnStop();
            // Leaving the foreground deactivates Bluetooth use, but only when the adapter is
            // enabled.
            if (bluetoothService != null && bluetoothService.IsEnabled)
                bluetoothService.IsActivated = false;
        }

        private void BluetoothService_SettingsNeeded(object sender, EventArgs e)
        {
            // Shows the system enable prompt; its result comes back under
            // ENABLE_BLUETOOTH_REQUEST.
            StartActivityForResult(new Intent(Android.Bluetooth.BluetoothAdapter.ActionRequestEnable), ENABLE_BLUETOOTH_REQUEST);
        }

        private void NfcService_PollingStarting(object sender, EventArgs e)
        {
            if (nfcAdapter != null && nfcAdapter.IsEnabled)
            {
                // SingleTop makes the dispatched tag intent go to this running instance through
                // OnNewIntent rather than start a new activity.
                Intent newIntent = new Intent(this, GetType()).AddFlags(ActivityFlags.SingleTop);
                // Each inner tech array is one alternative, so a tag exposing either NfcA or
                // MifareUltralight is dispatched here.
                try
                {
                    // Enable foreground dispatch to catch NFC events when app is running
                    nfcAdapter.EnableForegroundDispatch(this,
                    PendingIntent.GetActivity(this, 0, newIntent, 0),
                    new[] { new IntentFilter(NfcAdapter.ActionTechDiscovered) },
                    new[]
                    {
                    new[] { Java.Lang.Class.FromType(typeof(Android.Nfc.Tech.NfcA)).Name },
                    new[] { Java.Lang.Class.FromType(typeof(Android.Nfc.Tech.MifareUltralight)).Name }
                    });
                }
                catch (Java.Lang.IllegalStateException ex)
                {
                    // Thrown when the activity is not in the foreground; foreground dispatch then
                    // stays off and only a warning is logged.
                    Android.Util.Log.Warn("VallavexNfcService", ex.Message);
                }
            }
        }

        private void NfcService_PollingStopping(object sender, EventArgs e)
        {
            if (nfcAdapter != null && nfcAdapter.IsEnabled)
            {
                try
                {
                    // Matches EnableForegroundDispatch in NfcService_PollingStarting.
                    nfcAdapter.DisableForegroundDispatch(this);
                }

                // catch to avoid exception if nfc foreground dispatch isnt registered
                catch (Java.Lang.IllegalStateException) { }

                catch (Java.Lang.Exception ex) { if (ex.Message != null) Android.Util.Log.Error("VallavexNfcService", ex.Message); else Android.Util.Log.Error("VallavexNfcService", ex.ToString()); }


            }
        }

        private void NfcService_SettingsNeeded(object sender, EventArgs e)
        {
            // ActionNfcSettings exists from API level 16; older versions fall back to the general
            // wireless settings screen.
            if ((int)Build.VERSION.SdkInt >= 16)
                StartActivityForResult(new Intent(Android.Provider.Settings.ActionNfcSettings), ENABLE_NFC_REQUEST);
            else
                StartActivityForResult(new Intent(Android.Provider.Settings.ActionWirelessSettings), ENABLE_NFC_REQUEST);
        }
    }
}
