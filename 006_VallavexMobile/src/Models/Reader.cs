/*
 * Observable view model of a card reader's status for display. The connectivity chosen at
 * construction fixes the reader image and shapes the status text. Each State assignment recomputes
 * the gems image and the status text together. Those two stay null until State is first assigned,
 * because the DISABLED field initializer bypasses the setter.
 */
using GalaSoft.MvvmLight;

using Vallavex.Mobile.Infrastructure.Enums;
using Vallavex.Mobile.Infrastructure.Helpers;
using Vallavex.Mobile.Infrastructure.Resx;
using Vallavex.Mobile.Infrastructure.Services.RemoteNfc;

using Xamarin.Forms;

namespace Vallavex.Mobile.Models
{
    public class Reader : ObservableObject
    {
        /// <summary>
        /// Read-only after construction; GetStateText reads it to pick wording specific to the
        /// connectivity.
        /// </summary>
        private readonly Connectivities connectivity;
        private ImageSource gemsImage;
        private ImageSource image;
        /// <summary>
        /// Starts as DISABLED without producing the image or text that a DISABLED assignment would
        /// set.
        /// </summary>
        private ServiceStates state = ServiceStates.DISABLED;
        private string stateText;

        public Reader(Connectivities connectivity)
        {
            // A connectivity value not listed here leaves Image null.
            switch (connectivity)
            {
                case Connectivities.Bluetooth:
                    Image = ImageSourceHelper.GetImageSource("reader_bluetooth");
                    break;
                case Connectivities.None:
                    Image = ImageSourceHelper.GetImageSource("reader_none");
                    break;
                case Connectivities.ShopChest:
                    Image = ImageSourceHelper.GetImageSource("reader_chest");
                    break;
                case Connectivities.Wifi:
                    Image = ImageSourceHelper.GetImageSource("reader_wifi");
                    break;
            }
            this.connectivity = connectivity;
        }
        public ImageSource GemsImage
        {
            get
            {
                return gemsImage;
            }

            private set
            {
                gemsImage = value;
                RaisePropertyChanged("GemsImage");
            }
        }
        public ImageSource Image
        {
            get
            {
                return image;
            }

            private set
            {
                image = value;
                RaisePropertyChanged("Image");
            }
        }
        public ServiceStates State
        {
            get
            {
                return state;
            }

            // Raises change notifications for GemsImage and StateText through their setters but
            // none for State itself, and does so even when the value is unchanged.
            set
            {
                state = value;
                // The gems image is set first, then the text; both derive only from the new value
                // and the fixed connectivity.
                GemsImage = GetGemsImage(value);
                StateText = GetStateText(value);
            }
        }
        public string StateText
        {
            get
            {
                return stateText;
            }

            private set
            {
                stateText = value;
                RaisePropertyChanged("StateText");
            }
        }

        /// <summary>
        /// Maps each state to a one-letter suffix, so CONNECTED loads reader_gems_c and READING
        /// loads reader_gems_r.
        /// </summary>
        private ImageSource GetGemsImage(ServiceStates state)
        {
            var suffix = string.Empty;
            switch (state)
            {
                case ServiceStates.CONNECTED:
                    suffix = "_c";
                    break;
                // DISABLED shares its branch with default, so any state not listed also shows the
                // disabled gems image.
                case ServiceStates.DISABLED:
                default:
                    suffix = "_d";
                    break;
                case ServiceStates.ENABLED:
                    suffix = "_e";
                    break;
                case ServiceStates.WORKING:
                    suffix = "_w";
                    break;
                case ServiceStates.INTERRUPTED:
                    suffix = "_i";
                    break;
                case ServiceStates.READING:
                    suffix = "_r";
                    break;
            }
            return ImageSourceHelper.GetImageSource("reader_gems" + suffix);
        }
        /// <summary>
        /// Picks localized text for the state, refined by connectivity for three of the states.
        /// </summary>
        private string GetStateText(ServiceStates state)
        {
            switch (state)
            {
                case ServiceStates.DISABLED: return AppResources.ReaderDisabled;
                case ServiceStates.ENABLED:
                    // For example, ENABLED over Wifi shows the Wifi waiting text, while ShopChest
                    // or None falls to the generic enabled text.
                    switch (connectivity)
                    {
                        case Connectivities.Bluetooth:
                            return AppResources.WaitingBluetooth;
                        case Connectivities.Wifi:
                            return AppResources.WaitingWifi;
                        default:
                            return AppResources.ReaderEnabled;
                    }
                case ServiceStates.CONNECTED: return AppResources.ReaderConnected;
                case ServiceStates.INTERRUPTED: return AppResources.ReaderInterrupted;
                // ShopChest has its own working and reading texts; every other connectivity shares
                // the generic reader ones.
                case ServiceStates.WORKING:
                    switch (connectivity)
                    {
                        case Connectivities.ShopChest:
                            return AppResources.ShopChestWorking;
                        default:
                            return AppResources.ReaderWorking;
                    }
                case ServiceStates.READING:
                    switch (connectivity)
                    {
                        case Connectivities.ShopChest:
                            return AppResources.ShopChestReading;
                        default:
                            return AppResources.ReaderReading;
                    }
            }
            // Reached only by states without a case above, which therefore read as disabled.
            return AppResources.ReaderDisabled;
        }
    }
}
