using GalaSoft.MvvmLight;

using Vallavex.Mobile.Models;

namespace Vallavex.Mobile.ViewModel
{
    /// <summary>
    /// The card shown in the details popup. The progress spinner runs until a card is set.
    /// </summary>
    public class CardDetailsViewModel : ViewModelBase
    {
        private Card card;
        private bool isProgressVisible;

        public Card Card
        {
            get
            {
                return card;
            }

            set
            {
                card = value;
                RaisePropertyChanged("Card");
                IsProgressVisible = false;
            }
        }

        public bool IsProgressVisible
        {
            get
            {
                return isProgressVisible;
            }

            set
            {
                isProgressVisible = value;
                RaisePropertyChanged("IsProgressVisible");
            }
        }
    }
}
