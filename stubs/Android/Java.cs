// Stand-in for the Java side of Mono.Android (Java.Lang, Java.IO, Java.Util, Android.Runtime) that
// the 007 code calls: plain .NET types with the members it uses. Not the real binding.
using System.Globalization;

namespace Android.Runtime
{
    public interface IJavaObject
    {
    }
}

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
    }

    public class Class : Object
    {
        Class(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The Java name of a bound type: its namespace in lower case and its name, e.g.
        /// android.nfc.tech.IsoDep.
        /// </summary>
        public string Name { get; }

        public static Class FromType(System.Type type)
        {
            return new Class(type.Namespace.ToLowerInvariant() + "." + type.Name);
        }
    }

    public class Exception : System.Exception
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class IllegalStateException : Exception
    {
        public IllegalStateException(string message) : base(message) { }
    }

    /// <summary>
    /// A background thread running Run(); it can be started once.
    /// </summary>
    public class Thread : Object
    {
        readonly System.Threading.Thread thread;

        public Thread()
        {
            thread = new System.Threading.Thread(Run) { IsBackground = true };
        }

        public string Name
        {
            get => thread.Name;
            set => thread.Name = value;
        }

        public bool IsAlive => thread.IsAlive;

        public virtual void Run()
        {
        }

        public void Start()
        {
            thread.Start();
        }

        public static void Sleep(long millis)
        {
            System.Threading.Thread.Sleep((int)millis);
        }
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message) { }
    }
}

namespace Java.Util
{
    public class UUID : Java.Lang.Object
    {
        readonly System.Guid guid;

        UUID(System.Guid guid)
        {
            this.guid = guid;
        }

        public static UUID FromString(string name)
        {
            return new UUID(System.Guid.Parse(name));
        }

        public override string ToString() => guid.ToString();
    }

    /// <summary>
    /// Default starts as the machine's language and region (LANG, e.g. en_US.UTF-8 gives en_US)
    /// and can be set like Locale.setDefault.
    /// </summary>
    public class Locale : Java.Lang.Object
    {
        readonly string language;
        readonly string country;

        public Locale(string language, string country)
        {
            this.language = language;
            this.country = country;
        }

        public static Locale Default { get; set; } = FromSetting(System.Environment.GetEnvironmentVariable("LANG"));

        static Locale FromSetting(string lang)
        {
            var name = lang?.Split('.')[0];
            if (string.IsNullOrEmpty(name) || name == "C" || name == "POSIX")
                name = CultureInfo.CurrentCulture.Name.Replace('-', '_');
            var parts = name.Split('_');
            return new Locale(parts[0], parts.Length > 1 ? parts[1] : "");
        }

        public override string ToString() => country == "" ? language : language + "_" + country;
    }
}
