using System;
using System.Globalization;
using System.Threading;
using Java.Util;
using Vallavex.Mobile.Infrastructure.Services.Common;


[assembly: Xamarin.Forms.Dependency(typeof(Vallavex.Mobile.Droid.Services.Common.LocalizationService))]
namespace Vallavex.Mobile.Droid.Services.Common
{
    public class LocalizationService : ILocalizationService
    {
        /// <summary>
        /// Never returns null; falls back step by step from the full locale to its language and
        /// then to "en".
        /// </summary>
        public CultureInfo GetCurrentCultureInfo()
        {
            string androidLocale = "en";

            //try to get a net standard culture
            Locale l = Locale.Default;

            // Android writes locales as "en_US"; .NET needs "en-US".
            androidLocale = l.ToString().Replace("_", "-");

            androidLocale = AndroidToDotnetLanguage(androidLocale);
            CultureInfo ci = null;
            try
            {
                ci = new CultureInfo(androidLocale);
            }
            catch (CultureNotFoundException e)
            {
                // Android locale not valid .NET culture (eg. "en-ES" : English in Spain)
                // fallback to first characters, in this case "en"
                try
                {
                    var fallback = ToDotnetFallbackLanguage(new PlatformCulture(androidLocale));
                    Console.WriteLine(androidLocale + " failed, trying " + fallback + " (" + e.Message + ")");
                    ci = new CultureInfo(fallback);
                }
                catch (CultureNotFoundException e2)
                {
                    // Android language not valid .NET culture, falling back to English
                    Console.WriteLine(androidLocale + " couldn't be set, using 'en' (" + e2.Message + ")");
                    ci = new CultureInfo("en");
                }
            }
            return ci;
        }

        /// <summary>
        /// Sets both formatting and UI culture, but only on the calling thread.
        /// </summary>
        public void SetLocale(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            Console.WriteLine("CurrentCulture set: " + ci.Name);
        }

        /// <summary>
        /// Maps Android tags that .NET does not accept to a supported code; any other tag is
        /// returned unchanged.
        /// </summary>
        string AndroidToDotnetLanguage(string androidLanguage)
        {
            Console.WriteLine("Android Language:" + androidLanguage);

            var netLanguage = androidLanguage; //use code unchanged as default

            //specific cases where androidLanguage does not match .NET
            switch (androidLanguage)
            {
                case "ms-BN":   // "Malaysian (Brunei)" not supported .NET culture
                case "ms-MY":   // "Malaysian (Malaysia)" not supported .NET culture
                case "ms-SG":   // "Malaysian (Singapore)" not supported .NET culture
                    netLanguage = "ms"; // closest supported
                    break;
                case "in-ID":  // "Indonesian (Indonesia)" has different code in .NET
                    netLanguage = "id-ID"; // correct code for .NET
                    break;
                case "gsw-CH":  // "Schwiizertüütsch (Swiss German)" not supported .NET culture
                    netLanguage = "de-CH"; // closest supported
                    break;
            }
            Console.WriteLine(".NET Language/Locale:" + netLanguage);
            return netLanguage;
        }

        /// <summary>
        /// Used only after the full tag has failed; maps the language part alone.
        /// </summary>
        string ToDotnetFallbackLanguage(PlatformCulture platCulture)
        {
            Console.WriteLine(".NET Fallback Language:" + platCulture.LanguageCode);

            var netLanguage = platCulture.LanguageCode; //use code unchanged as default

            //specific cases where Language does not match .NET
            switch (platCulture.LanguageCode)
            {
                case "gsw":  // "Schwiizertüütsch (Swiss German)" not supported .NET culture
                    netLanguage = "de-CH"; // closest supported
                    break;
            }
            Console.WriteLine(".NET Fallback Language/Locale:" + netLanguage + " (application-specific)");
            return netLanguage;
        }
    }
}
