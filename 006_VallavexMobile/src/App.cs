/*
 * Startup wiring. The constructor registers the dialog, navigation and REST services in SimpleIoc
 * and copies a saved token into the REST service when credentials exist. It then builds the view
 * model locator, gives the navigation root to the navigation service and gives the tabbed page to
 * the dialog service. OnStart then sets up the reader with the connectivity chosen by IsShopChest.
 */
using GalaSoft.MvvmLight.Ioc;

using Vallavex.Mobile.Infrastructure.Enums;
using Vallavex.Mobile.Infrastructure.Resx;
using Vallavex.Mobile.Infrastructure.Services.Common;
using Vallavex.Mobile.Pages;
using Vallavex.Mobile.ViewModel;

using Xamarin.Forms;

namespace Vallavex.Mobile
{
    /// <summary>
    /// Registers the services, then shows the reader and the library as two tabs under one
    /// NavigationPage.
    /// </summary>
    public class App : Application
    {
        public static ViewModelLocator Locator { get; private set; }
        public static string AppName => "Vallavex";
        /// <summary>
        /// Read only in OnStart, so it has to be set before the app starts for the shop-chest
        /// connectivity to be used.
        /// </summary>
        public static bool IsShopChest { get; set; }

        public App()
        {
            SimpleIoc.Default.Register<IDialogService, DialogService>();
            SimpleIoc.Default.Register<INavigationService, NavigationService>();
            SimpleIoc.Default.Register<IRestService, RestService>();

            var credentialsService = new CredentialsService();
            if (credentialsService.DoCredentialsExist())
                SimpleIoc.Default.GetInstance<IRestService>().Token = credentialsService.Token;

            Locator = new ViewModelLocator();

            var tabbedPage = new TabbedPage();
            tabbedPage.Children.Add(new RemoteNfcPage { Title = AppResources.Reader });
            tabbedPage.Children.Add(new LibraryPage { Title = AppResources.Library });

            var navigationService = SimpleIoc.Default.GetInstance<INavigationService>();
            navigationService.Configure(AppPages.MainPage, typeof(TabbedPage));
            navigationService.Configure(AppPages.RemoteNfcPage, typeof(RemoteNfcPage));
            navigationService.Configure(AppPages.LibraryPage, typeof(LibraryPage));
            navigationService.Configure(AppPages.CardDetailsPage, typeof(CardDetailsPage));
            // The tabbed page is the navigation root, so pushed pages cover both tabs, and a
            // replaceRoot navigation takes its place.
            var navigationPage = new NavigationPage(tabbedPage);
            navigationService.Initialize(navigationPage);

            SimpleIoc.Default.GetInstance<IDialogService>().Initialize(tabbedPage);

            MainPage = navigationPage;
        }

        protected override void OnStart()
        {
            Locator.RemoteNfcViewModel.SetupReader(IsShopChest ? Connectivities.ShopChest : Connectivities.None);
        }
    }
}
