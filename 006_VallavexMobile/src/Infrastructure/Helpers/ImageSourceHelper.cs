/*
 * Builds a platform-specific image source from a bare image name by appending .png, and on iOS and
 * UWP by prefixing the Images folder. For "logo", Android loads logo.png while iOS loads
 * Images/logo.png.
 */
using Xamarin.Forms;

namespace Vallavex.Mobile.Infrastructure.Helpers
{
    static class ImageSourceHelper
    {
        internal static ImageSource GetImageSource(string image)
        {
            ImageSource source = null;

            switch(Device.RuntimePlatform)
            {
                case Device.iOS:
                    source = ImageSource.FromFile("Images/" + image + ".png");
                    break;
                case Device.Android:
                    source = ImageSource.FromFile(image + ".png");
                    break;
                case Device.UWP:
                    source = ImageSource.FromFile("Images/" + image + ".png");
                    break;
            }

            // On any other runtime platform no case matches, so this returns null.
            return source;
        }
    }
}
