/*
 * Sets the screen brightness of the current activity's window. It copies the window attributes,
 * changes ScreenBrightness and assigns the attributes back. Any failure, such as having no current
 * activity, is logged and dropped.
 */
using Android.Util;
using Android.Views;
using Vallavex.Mobile.Infrastructure.Services.Common;
using Plugin.CurrentActivity;
using System;

[assembly: Xamarin.Forms.Dependency(typeof(Vallavex.Mobile.Droid.Services.Common.BrightnessService))]
namespace Vallavex.Mobile.Droid.Services.Common
{
    public class BrightnessService : IBrightnessService
    {
        private const string TAG = "BrightnessService";

        public void SetBrightness(float brightness)
        {
            try
            {
                Window window = CrossCurrentActivity.Current.Activity.Window;
                // Starts from a copy of the window attributes, so only brightness changes; the new
                // value takes effect when the attributes are assigned back to the window.
                WindowManagerLayoutParams lp = new WindowManagerLayoutParams();
                lp.CopyFrom(window.Attributes);
                // Android reads 0 to 1 as a brightness level, and a negative value as "use the
                // user's setting".
                lp.ScreenBrightness = brightness;
                window.Attributes = lp;
            }
            catch (Exception ex)
            {
                Log.Error(TAG, ex.Message);
            }
        }
    }
}
