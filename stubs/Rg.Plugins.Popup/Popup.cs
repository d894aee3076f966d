// Stand-in for the Rg.Plugins.Popup package (not served): the members the app calls, on top of
// Xamarin.Forms. Popup pages are kept as a stack of modal pages of the running Application.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Rg.Plugins.Popup.Pages;

using Xamarin.Forms;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        // The platform's Context and Bundle; nothing needs setting up on top of Xamarin.Forms.
        public static void Init(object context, object bundle)
        {
        }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool CloseWhenBackgroundIsClicked
        {
            get { return (bool)GetValue(CloseWhenBackgroundIsClickedProperty); }
            set { SetValue(CloseWhenBackgroundIsClickedProperty, value); }
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();

        private class PopupNavigationImpl : IPopupNavigation
        {
            private readonly List<PopupPage> popupStack = new List<PopupPage>();

            public Task PushAsync(PopupPage page, bool animate = true)
            {
                popupStack.Add(page);
                return Application.Current.MainPage.Navigation.PushModalAsync(page, animate);
            }

            public Task PopAsync(bool animate = true)
            {
                if (popupStack.Count == 0)
                    throw new IndexOutOfRangeException("No Page in PopupStack");
                popupStack.RemoveAt(popupStack.Count - 1);
                return Application.Current.MainPage.Navigation.PopModalAsync(animate);
            }
        }
    }
}
