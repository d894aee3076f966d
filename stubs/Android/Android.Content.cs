// Stand-in for Mono.Android's Android.Content and Android.Content.PM: contexts, intents with their
// extras, intent filters, receivers, and a package manager that reads the app's AndroidManifest.xml
// beside the program. Not the real binding.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Android.Bluetooth;
using Android.Content.PM;
using Android.Net.Wifi;
using Android.Nfc;
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        SingleTop = 0x20000000,
    }

    /// <summary>
    /// The device's system services are one set, shared by every context.
    /// </summary>
    public class Context : Java.Lang.Object
    {
        public const string NfcService = "nfc";
        public const string WifiService = "wifi";
        public const string PowerService = "power";

        static readonly Dictionary<string, object> services = new Dictionary<string, object>
        {
            { NfcService, new NfcManager() },
            { WifiService, new WifiManager() },
            { PowerService, new PowerManager() },
            { "bluetooth", new BluetoothManager() },
        };

        static readonly PackageManager packageManager = new PackageManager();

        public PackageManager PackageManager => packageManager;

        public string PackageName => packageManager.Manifest.Attribute("package").Value;

        public object GetSystemService(string name)
        {
            return services.TryGetValue(name, out var service) ? service : null;
        }

        /// <summary>
        /// Nothing on this device broadcasts adapter changes, as its radios stay on.
        /// </summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            return null;
        }
    }

    public class Intent : Java.Lang.Object
    {
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent(string action)
        {
            Action = action;
        }

        ActivityFlags flags;

        public Intent(Context packageContext, Type type)
        {
        }

        public string Action { get; set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            this.flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, Java.Lang.Object value)
        {
            extras[name] = value;
            return this;
        }

        public bool GetBooleanExtra(string name, bool defaultValue)
        {
            return extras.TryGetValue(name, out var value) ? (bool)value : defaultValue;
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return extras.TryGetValue(name, out var value) ? (int)value : defaultValue;
        }

        public Java.Lang.Object GetParcelableExtra(string name)
        {
            return extras.TryGetValue(name, out var value) ? value as Java.Lang.Object : null;
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        internal readonly List<string> Actions = new List<string>();

        public IntentFilter(string action)
        {
            AddAction(action);
        }

        public void AddAction(string action)
        {
            Actions.Add(action);
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    public enum LaunchMode
    {
        SingleTask = 2,
    }

    [Flags]
    public enum PackageInfoFlags
    {
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
        public int VersionCode { get; internal set; }
    }

    /// <summary>
    /// Knows the one installed package, described by the AndroidManifest.xml beside the program,
    /// and the features of this device: NFC, Bluetooth (with LE) and Wi-Fi.
    /// </summary>
    public class PackageManager : Java.Lang.Object
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static readonly string[] features = { "android.hardware.nfc", "android.hardware.bluetooth", "android.hardware.bluetooth_le", "android.hardware.wifi" };

        internal XElement Manifest => XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var manifest = Manifest;
            if (manifest.Attribute("package").Value != packageName)
                throw new Java.Lang.Exception("NameNotFoundException: " + packageName);

            return new PackageInfo
            {
                VersionName = manifest.Attribute(android + "versionName").Value,
                VersionCode = int.Parse(manifest.Attribute(android + "versionCode").Value)
            };
        }

        public bool HasSystemFeature(string name)
        {
            return Array.IndexOf(features, name) >= 0;
        }
    }
}
