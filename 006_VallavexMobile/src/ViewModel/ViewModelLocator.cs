using GalaSoft.MvvmLight.Ioc;

namespace Vallavex.Mobile.ViewModel
{
    /// <summary>
    /// Each view model is created once, on first use, and shared by every page that asks.
    /// </summary>
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
            SimpleIoc.Default.Register<RemoteNfcViewModel>();
            SimpleIoc.Default.Register<LibraryViewModel>();
            SimpleIoc.Default.Register<CardDetailsViewModel>();
        }

        public RemoteNfcViewModel RemoteNfcViewModel => SimpleIoc.Default.GetInstance<RemoteNfcViewModel>();
        public LibraryViewModel LibraryViewModel => SimpleIoc.Default.GetInstance<LibraryViewModel>();
        public CardDetailsViewModel CardDetailsViewModel => SimpleIoc.Default.GetInstance<CardDetailsViewModel>();
    }
}
