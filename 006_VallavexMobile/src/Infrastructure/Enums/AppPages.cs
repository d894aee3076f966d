namespace Vallavex.Mobile.Infrastructure.Enums
{
    /// <summary>
    /// __Très important :__ c'est cette valeur qui sera utilisée lors des appels de la méthode `NavigateTo(AppPages pageKey, bool replaceRoot = false)` de votre service de navigation mais également sur les `Behavior`.
    /// </summary>
    public enum AppPages
    {
        /// <summary>
        /// Each member needs a page type registered through INavigationService.Configure before
        /// navigating to it.
        /// </summary>
        MainPage,
        RemoteNfcPage,
        LibraryPage,
        AccountPage,
        LoginPage,
        CardDetailsPage,
    }
}
