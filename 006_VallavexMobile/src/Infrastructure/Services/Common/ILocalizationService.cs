using System.Globalization;

namespace Vallavex.Mobile.Infrastructure.Services.Common
{
    /// <summary>
    /// AppResources.Culture, when non-null, overrides the thread UI culture for lookups; null
    /// follows CurrentUICulture.
    /// </summary>
    public interface ILocalizationService
    {
        /// <summary>
        /// Method is responsible for returning culture info for UI elements.
        /// </summary>
        CultureInfo GetCurrentCultureInfo();

        /// <summary>
        /// Method is responsible for changing culture info for UI elements, strings in XLIFF files and strings resources respectivly.
        /// </summary>
        void SetLocale(CultureInfo ci);
    }
}
