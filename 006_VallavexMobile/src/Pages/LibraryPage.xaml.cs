/*
 * Binds to the shared LibraryViewModel and, when that view model sends itself as a message, shows
 * an edition action sheet and returns the choice.
 */
using GalaSoft.MvvmLight.Messaging;
using Vallavex.Mobile.Infrastructure.Resx;
using Vallavex.Mobile.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Vallavex.Mobile.Pages
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LibraryPage : ContentPage
	{
		public LibraryPage ()
		{
			InitializeComponent ();
            BindingContext = App.Locator.LibraryViewModel;
			// Registered with this page as recipient, so each message opens the sheet.
			Messenger.Default.Register<LibraryViewModel>(this, async (sender) =>
			{
                var filter = await DisplayActionSheet(AppResources.Edition,
                                                      AppResources.Cancel,
                                                      null,
                                                      AppResources.EditionAll,
                                                      AppResources.Edition0,
                                                      AppResources.Edition1,
                                                      AppResources.Edition2);
				// Sends the tapped button text, the Cancel text, or null if dismissed, to
				// recipients of type LibraryViewModel.
				Messenger.Default.Send<string, LibraryViewModel>(filter);
			});
		}
	}
}
