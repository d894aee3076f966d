/*
 * XAML markup extension that looks up the Text key in the app's resource strings. iOS and Android
 * use the culture reported by the platform localization service. Other platforms pass null, which
 * makes ResourceManager use the current UI culture.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

using Vallavex.Mobile.Infrastructure.Resx;
using Vallavex.Mobile.Infrastructure.Services.Common;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Vallavex.Mobile.Pages
{
    /// <summary>
    /// Lets XAML give the key as the extension's content without naming Text.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        private const string ResourceId = "Vallavex.Mobile.Infrastructure.Resx.AppResources";
        private readonly CultureInfo ci;

        public TranslateExtension()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                case Device.Android:
                    ci = DependencyService.Get<ILocalizationService>().GetCurrentCultureInfo();
                    break;
                default:
                    ci = null;
                    break;
            }
        }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
            {
                // An unset Text gives an empty string; an unknown key throws below.
                return "";
            }

            var rm = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);
            var translation = rm.GetString(Text, ci);

            if (translation == null)
            {
                // Thrown with parameter name "Text", and the message names the failing key and
                // culture.
                throw new ArgumentException(string.Format("Key '{0}' was not found in resources '{1}' for culture '{2}'.",
                                            Text, ResourceId, ci?.Name), "Text");
            }

            return translation;
        }
    }
}
