using Vallavex.Mobile.Infrastructure.Enums;
using System;
using Xamarin.Forms;

namespace Vallavex.Mobile.Infrastructure.Services.Common
{
    /// <summary>
    /// Keys are AppPages members, yet CurrentPageKey is exposed as a string. Call Initialize with
    /// the first NavigationPage and Configure every key before any NavigateTo. The parameter
    /// overload hands one object to the target view model; replaceRoot defaults to false on both
    /// overloads.
    /// </summary>
    public interface INavigationService
    {
        /// <summary>
        /// The current page displayed.
        /// </summary>
        Page CurrentPage { get; }

        /// <summary>
        /// Its key in the pages list.
        /// </summary>
        string CurrentPageKey { get; }

        /// <summary>
        /// Allow us to assign a type to a key (in the enum) to navigate to.
        /// </summary>
        void Configure(AppPages pageKey, Type type);
        
        /// <summary>
        /// Allow us to go back to the previous view model binded to the previous page.
        /// </summary>
        void GoBack();
        
        /// <summary>
        /// Called to start the navigation service if we aren't using the proposed configuration
        /// with the button.
        /// </summary>
        void Initialize(NavigationPage firstPage);

        /// <summary>
        /// Allow us to navigate to a specific dedinated view model binded to its page.
        /// Used by the menu buttons. 
        /// </summary>
        void NavigateTo(AppPages pageKey, bool replaceRoot = false);

        /// <summary>
        /// Used to send a parameter to the dedicated view model.
        /// </summary>
        void NavigateTo(AppPages pageKey, object parameter, bool replaceRoot = false);
    }
}
