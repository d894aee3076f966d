/*
 * Shows short or long toast messages and is registered with the Xamarin.Forms dependency service.
 * Each call posts the toast to the main looper, so callers on any thread can use it, and it uses
 * the application context rather than an activity.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Vallavex.Mobile.Infrastructure.Services.Common;

[assembly: Xamarin.Forms.Dependency(typeof(Vallavex.Mobile.Droid.Services.Common.AlertService))]
namespace Vallavex.Mobile.Droid.Services.Common
{
    public class AlertService : IAlertService
    {
        public void LongAlert(string text)
        {
            Handler handler = new Handler(Looper.MainLooper);
            handler.Post(() => { Toast.MakeText(Application.Context, text, ToastLength.Long).Show(); });
        }

        public void ShortAlert(string text)
        {
            Handler handler = new Handler(Looper.MainLooper);
            handler.Post(() => { Toast.MakeText(Application.Context, text, ToastLength.Short).Show(); });
        }
    }
}
