/*
 * Animates an NFC reader page bound to the view model from App.Locator, and relays the user's
 * connectivity choice back to that view model. The view model sends a message, the page shows a
 * Bluetooth/Wi‑Fi action sheet, and the chosen button text is sent back. The gem images fade in
 * whenever their Source changes. The reader image fades in after it becomes visible. The
 * isEnabling flag, shared by all four handlers, adds a 500 ms delay to the gem fades until the
 * reader image has finished fading in.
 */
using Vallavex.Mobile.Infrastructure.Converters;
using Vallavex.Mobile.Infrastructure.Resx;
using Vallavex.Mobile.ViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Vallavex.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemoteNfcPage : ContentPage
    {
        /// <summary>
        /// Starts true. It becomes false once the reader image finishes fading in, and true again
        /// when that image is hidden.
        /// </summary>
        bool isEnabling = true;

        public RemoteNfcPage()
        {
            InitializeComponent();

            BindingContext = App.Locator.RemoteNfcViewModel;

            ReaderGemsImage.PropertyChanged += ReaderGemsImage_PropertyChanged;
            ReaderGemsImageOverlay.PropertyChanged += ReaderGemsImageOverlay_PropertyChanged;

            ReaderImage.PropertyChanging += ReaderImage_PropertyChanging;
            ReaderImage.PropertyChanged += ReaderImage_PropertyChanged;

            // Any RemoteNfcViewModel message opens the sheet. The reply may be the Cancel text
            // rather than an option.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<RemoteNfcViewModel>(this, async (sender) =>
            {
                var connectivity = await DisplayActionSheet(AppResources.ConnectivityOptions, AppResources.Cancel, null, AppResources.Bluetooth, AppResources.Wifi);
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string, RemoteNfcViewModel>(connectivity);
            });
        }

        #region Spinning readers animations

        async void ReaderGemsImage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Xamarin.Forms.Image.Source)) // Animate reader gems when enabling / disabling NFC
            {
                // Resetting opacity first makes every fade start from fully transparent.
                ReaderGemsImage.Opacity = 0;

                if(isEnabling)
                    await Task.Delay(500); // Delay to show a bit of gems rotation
                
                await ReaderGemsImage.FadeTo(1, 250);
            }
        }

        async void ReaderGemsImageOverlay_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Xamarin.Forms.Image.Source)) // Animate reader gems when enabling / disabling NFC
            {
                ReaderGemsImageOverlay.Opacity = 0;

                if (isEnabling)
                    await Task.Delay(500); // Delay to show a bit of gems rotation

                // The overlay stops at 0.7, so the gems beneath stay partly visible.
                await ReaderGemsImageOverlay.FadeTo(0.7, 250);
            }
        }
        

        async void ReaderImage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Xamarin.Forms.VisualElement.IsVisible)) // Animate reader image when enabling / disabling NFC
            {
                if (ReaderImage.IsVisible)
                {
                    await ReaderImage.FadeTo(1, 500);
                    // The flag clears only after the 500 ms fade completes, so gem changes during
                    // the fade are still delayed.
                    isEnabling = false;
                }
                else
                {
                    isEnabling = true;
                }
            }
        }

        void ReaderImage_PropertyChanging(object sender, Xamarin.Forms.PropertyChangingEventArgs e)
        {
            // This runs before IsVisible changes, so the image appears transparent and is then
            // faded in.
            if(e.PropertyName == nameof(Xamarin.Forms.VisualElement.IsVisible))
                ReaderImage.Opacity = 0;
        }

        #endregion
    }
}
