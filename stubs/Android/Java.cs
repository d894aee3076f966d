// Stand-in for the Java side of Mono.Android (Java.Lang, Java.IO, Java.Util, Android.Runtime) that
// the 007 code calls: plain .NET types with the members it uses. Not the real binding.
using System.Globalization;
using System.Linq;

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
        readonly string script;

        Locale(string language, string country, string script)
        {
            this.language = language;
            this.country = country;
            this.script = script;
        }

        public static Locale Default { get; set; } = FromSetting(System.Environment.GetEnvironmentVariable("LANG"));

        static Locale FromSetting(string lang)
        {
            var name = lang?.Split('.')[0];
            if (string.IsNullOrEmpty(name) || name == "C" || name == "POSIX")
                name = CultureInfo.CurrentCulture.Name;
            return ForLanguageTag(name.Replace('_', '-'));
        }

        /// <summary>
        /// A BCP 47 tag such as "en-ES" or "zh-Hans-CN".
        /// </summary>
        public static Locale ForLanguageTag(string languageTag)
        {
            var subtags = languageTag.Split('-');
            return new Locale(subtags[0],
                subtags.Skip(1).FirstOrDefault(t => t.Length == 2 || t.Length == 3 && char.IsDigit(t[0])) ?? "",
                subtags.Skip(1).FirstOrDefault(t => t.Length == 4) ?? "");
        }

        /// <summary>
        /// Java's form: "en_ES", or "zh_CN_#Hans" with a script.
        /// </summary>
        public override string ToString() => language + (country != "" || script != "" ? "_" + country : "") + (script != "" ? "_#" + script : "");
    }
}
