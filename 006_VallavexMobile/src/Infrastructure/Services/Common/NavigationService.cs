/*
 * Maps page keys to page types and opens a page by creating it with Activator and pushing it on
 * the NavigationPage given to Initialize. Initialize must run before any navigation or CurrentPage
 * use, since the navigation field starts null. A key that Configure never saw makes NavigateTo
 * throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Vallavex.Mobile.Infrastructure.Enums;

using Xamarin.Forms;

namespace Vallavex.Mobile.Infrastructure.Services.Common
{
    /// <summary>
    /// Pages are pushed on the NavigationPage given to Initialize. A TabbedPage on top counts as
    /// its selected tab.
    /// </summary>
    public class NavigationService : INavigationService
    {
        private readonly Dictionary<AppPages, Type> pagesByKey = new Dictionary<AppPages, Type>();
        private NavigationPage navigation;

        public Page CurrentPage => navigation.CurrentPage;

        public string CurrentPageKey
        {
            get
            {
                var page = navigation.CurrentPage is TabbedPage tabbedPage ? tabbedPage.CurrentPage : navigation.CurrentPage;
                // Null when no configured key maps to the page's type, or when there is no current
                // page.
                return pagesByKey.Where(p => p.Value == page?.GetType()).Select(p => p.Key.ToString()).FirstOrDefault();
            }
        }

        public void Configure(AppPages pageKey, Type type)
        {
            // Calling again with the same key replaces the earlier type.
            pagesByKey[pageKey] = type;
        }

        public void GoBack()
        {
            navigation.PopAsync();
        }

        public void Initialize(NavigationPage firstPage)
        {
            navigation = firstPage;
        }

        public void NavigateTo(AppPages pageKey, bool replaceRoot = false)
        {
            NavigateTo(pageKey, null, replaceRoot);
        }

        /// <summary>
        /// The parameter goes to the page's constructor, which hands it to its view model.
        /// </summary>
        public void NavigateTo(AppPages pageKey, object parameter, bool replaceRoot = false)
        {
            var page = (Page)(parameter == null ? Activator.CreateInstance(pagesByKey[pageKey]) : Activator.CreateInstance(pagesByKey[pageKey], parameter));
            if (replaceRoot)
            {
                // The new page becomes the root, and PopToRootAsync then removes the old root and
                // every page above it, leaving the new page alone on the stack.
                navigation.Navigation.InsertPageBefore(page, navigation.RootPage);
                navigation.PopToRootAsync();
            }
            else
            {
                navigation.PushAsync(page);
            }
        }
    }
}
