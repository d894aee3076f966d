// Stand-in for Mono.Android's Android.Nfc and Android.Nfc.Tech. The radio is the host: a tag is
// what the host hands to the adapter (its id and tech list), and it stays in the field until the
// host removes it. Not the real binding.
using System.Linq;
using Android.App;
using Android.Content;

namespace Android.Nfc
{
    public class NfcManager : Java.Lang.Object
    {
        public NfcAdapter DefaultAdapter { get; } = new NfcAdapter();
    }

    public class NfcAdapter : Java.Lang.Object
    {
        public const string ActionAdapterStateChanged = "android.nfc.action.ADAPTER_STATE_CHANGED";
        public const string ActionTechDiscovered = "android.nfc.action.TECH_DISCOVERED";
        public const string ExtraTag = "android.nfc.extra.TAG";

        Activity activity;
        PendingIntent intent;
        IntentFilter[] filters;
        string[][] techLists;

        public bool IsEnabled => true;

        public void EnableForegroundDispatch(Activity activity, PendingIntent intent, IntentFilter[] filters, string[][] techLists)
        {
            if (!activity.IsResumed)
                throw new Java.Lang.IllegalStateException("Foreground dispatch can only be enabled when your activity is resumed");

            this.activity = activity;
            this.intent = intent;
            this.filters = filters;
            this.techLists = techLists;
        }

        public void DisableForegroundDispatch(Activity activity)
        {
            if (!activity.IsResumed)
                throw new Java.Lang.IllegalStateException("You must disable foreground dispatching while your activity is still resumed");

            this.activity = null;
        }

        /// <summary>
        /// A tag enters the field (the host hands it in). With foreground dispatch on and the tag
        /// matching one of its tech lists, the activity gets the dispatch intent, carrying the tag,
        /// through OnNewIntent. Returns whether it was delivered.
        /// </summary>
        public bool Discover(Tag tag)
        {
            var target = activity;
            if (target == null
                || !filters.Any(f => f.Actions.Contains(ActionTechDiscovered))
                || !techLists.Any(list => list.All(tech => tag.GetTechList().Contains(tech))))
                return false;

            var dispatched = new Intent(target, target.GetType()) { Action = ActionTechDiscovered };
            dispatched.PutExtra(ExtraTag, tag);
            new Instrumentation().CallActivityOnNewIntent(target, dispatched);
            return true;
        }
    }

    public class Tag : Java.Lang.Object
    {
        readonly byte[] id;
        readonly string[] techList;

        public Tag(byte[] id, params string[] techList)
        {
            this.id = id;
            this.techList = techList;
        }

        internal bool IsPresent { get; private set; } = true;

        public byte[] GetId() => id;

        public string[] GetTechList() => techList;

        /// <summary>
        /// The tag leaves the field.
        /// </summary>
        public void Remove()
        {
            IsPresent = false;
        }
    }
}

namespace Android.Nfc.Tech
{
    public abstract class BasicTagTechnology : Java.Lang.Object
    {
        readonly Tag tag;
        bool connected;

        protected BasicTagTechnology(Tag tag)
        {
            this.tag = tag;
        }

        /// <summary>
        /// True from Connect until the tag leaves the field.
        /// </summary>
        public bool IsConnected => connected && tag.IsPresent;

        public void Connect()
        {
            if (!tag.IsPresent)
                throw new Java.IO.IOException("Tag was lost");
            connected = true;
        }

        protected static bool Has<T>(Tag tag) => tag.GetTechList().Contains(Java.Lang.Class.FromType(typeof(T)).Name);
    }

    public class NfcA : BasicTagTechnology
    {
        NfcA(Tag tag) : base(tag) { }
    }

    public class MifareUltralight : BasicTagTechnology
    {
        MifareUltralight(Tag tag) : base(tag) { }

        public static MifareUltralight Get(Tag tag) => Has<MifareUltralight>(tag) ? new MifareUltralight(tag) : null;
    }

    public class IsoDep : BasicTagTechnology
    {
        IsoDep(Tag tag) : base(tag) { }

        public static IsoDep Get(Tag tag) => Has<IsoDep>(tag) ? new IsoDep(tag) : null;
    }
}
