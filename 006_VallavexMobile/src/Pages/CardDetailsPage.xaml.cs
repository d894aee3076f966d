/*
 * Popup page showing card details, whose XAML bindings read from the card details view model
 * supplied by App.Locator.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Vallavex.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardDetailsPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public CardDetailsPage()
        {
            InitializeComponent();
            BindingContext = App.Locator.CardDetailsViewModel;
        }
    }
}
