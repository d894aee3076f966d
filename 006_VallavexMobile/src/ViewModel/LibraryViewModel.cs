/*
 * AppearingCommand loads every card through CardManager, sorts the editions in ascending order and
 * keeps the grouped result in groups. EditionGroups holds the shown subset: Filter refills it from
 * groups without fetching again, and the page sees each clear and add. Selecting a card hands it
 * to the shared details view model and opens the details popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;

using Rg.Plugins.Popup.Services;

using Vallavex.Mobile.Infrastructure.Resx;
using Vallavex.Mobile.Infrastructure.Services.Common;
using Vallavex.Mobile.Models;
using Vallavex.Mobile.Pages;

namespace Vallavex.Mobile.ViewModel
{
    /// <summary>
    /// The cards from the web API, grouped by edition. The filter asks the page for a choice
    /// through the Messenger and gets the chosen text back.
    /// </summary>
    public class LibraryViewModel : ViewModelBase
    {
        private readonly IRestService restService;
        private List<EditionGroup> groups = new List<EditionGroup>();
        private bool isProgressVisible;

        public LibraryViewModel()
        {
            restService = SimpleIoc.Default.GetInstance<IRestService>();

            AppearingCommand = new RelayCommand(LoadCards);
            FilteringCommand = new RelayCommand(() => MessengerInstance.Send(this));
            CardSelectedCommand = new RelayCommand<Card>(DisplayCard);

            // Any string sent on this Messenger reaches Filter, not only the page's answer.
            MessengerInstance.Register<string>(this, Filter);
        }

        public ICommand AppearingCommand { get; }
        public ICommand CardSelectedCommand { get; }
        public ObservableCollection<EditionGroup> EditionGroups { get; } = new ObservableCollection<EditionGroup>();
        public ICommand FilteringCommand { get; }

        public bool IsProgressVisible
        {
            get
            {
                return isProgressVisible;
            }

            private set
            {
                isProgressVisible = value;
                RaisePropertyChanged("IsProgressVisible");
            }
        }

        /// <summary>
        /// Because LoadCards is async void, the command returns at the first await, and a second
        /// appearing can start another load whose result overwrites groups.
        /// </summary>
        private async void LoadCards()
        {
            IsProgressVisible = true;
            var cards = await new CardManager(restService).GetCardsAsync();
            // For example, cards of editions 2, 0, 2 give two groups: edition 0 with one card,
            // then edition 2 with two cards in fetched order.
            groups = cards.GroupBy(card => card.Edition).OrderBy(cardsOfEdition => cardsOfEdition.Key).Select(cardsOfEdition =>
            {
                var group = new EditionGroup(cardsOfEdition.Key);
                foreach (var card in cardsOfEdition)
                    group.Add(card);
                return group;
            }).ToList();
            ShowGroups(groups);
            IsProgressVisible = false;
        }

        /// <summary>
        /// The all-editions text shows every group, an edition's text shows that edition, and any
        /// other text (Cancel, or null for a dismissed sheet) leaves the list as it is.
        /// </summary>
        private void Filter(string filter)
        {
            // The position in this array is the edition number, so the Edition1 text gives 1 and
            // any text not in the array gives -1.
            int edition = Array.IndexOf(new[] { AppResources.Edition0, AppResources.Edition1, AppResources.Edition2 }, filter);
            if (filter == AppResources.EditionAll)
                ShowGroups(groups);
            else if (edition >= 0)
                ShowGroups(groups.Where(group => group.Number == edition));
        }

        private void ShowGroups(IEnumerable<EditionGroup> shown)
        {
            EditionGroups.Clear();
            foreach (var group in shown)
                EditionGroups.Add(group);
        }

        private void DisplayCard(Card card)
        {
            // Set before the push so the popup's view model already holds the card, and the Card
            // setter has turned its spinner off.
            App.Locator.CardDetailsViewModel.Card = card;
            PopupNavigation.Instance.PushAsync(new CardDetailsPage(), true);
        }
    }
}
