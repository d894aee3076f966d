/*
 * Builds a version string from the package's VersionName and VersionCode joined by a dot; for
 * example, name 1.4 and code 27 give "1.4.27". Registered with the Xamarin.Forms dependency
 * service.
 */
using Android.App;
using Android.Content.PM;
using Vallavex.Mobile.Infrastructure.Services.Common;

[assembly: Xamarin.Forms.Dependency(typeof(Vallavex.Mobile.Droid.Services.Common.AppVersionProvider))]
namespace Vallavex.Mobile.Droid.Services.Common
{
    class AppVersionProvider : IAppVersionProvider
    {
        public string AppVersion
        {
            get
            {
                var context = Application.Context;
                // Passing default flags requests only the basic package info, which already
                // includes both version fields.
                var packageInfo = context.PackageManager.GetPackageInfo(context.PackageName, default(PackageInfoFlags));
                return $"{packageInfo.VersionName}.{packageInfo.VersionCode.ToString()}";
            }
        }
    }
}
