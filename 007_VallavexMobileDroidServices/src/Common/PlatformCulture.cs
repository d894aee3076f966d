namespace Vallavex.Mobile.Droid.Services.Common
{
    /// <summary>
    /// The parts of a platform locale such as "en-ES" or "en_ES": its language is "en".
    /// </summary>
    internal class PlatformCulture
    {
        public PlatformCulture(string platformCultureString)
        {
            LanguageCode = platformCultureString.Replace("_", "-").Split('-')[0];
        }

        public string LanguageCode { get; }
    }
}
