/*
 * Exercises the Forms app against a local ApiServer and the stored credentials. Library tests
 * build a full App and drive its LibraryPage through the filter action sheet and list selection.
 * REST tests call RestService directly, credential tests round-trip CredentialsService, and the
 * app test checks the startup tabs and IoC registrations. Classes that touch Forms share the Forms
 * collection, so xunit runs them one after another, since they set the static
 * FormsPlatform.ChooseInActionSheet hook or the shared credential store.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using GalaSoft.MvvmLight.Ioc;

using Rg.Plugins.Popup.Services;

using Vallavex.Mobile;
using Vallavex.Mobile.Infrastructure.Services.Common;
using Vallavex.Mobile.Pages;
using Vallavex.Mobile.ViewModel;
using Vallavex.Tests.Support;

using Xamarin.Forms;
using Xunit;

namespace Vallavex.Tests
{
    [Collection("Forms")]
    public class MobileLibraryTests
    {
        private readonly LibraryPage page;
        private readonly LibraryViewModel viewModel;

        public MobileLibraryTests()
        {
            // Forms must be initialised before App is built, and the server must be running before
            // appearing starts the card load.
            FormsPlatform.Init();
            ApiServer.Start();
            var tabs = (TabbedPage)((NavigationPage)new App().MainPage).RootPage;
            // The library tab is found by type, not by position; Single throws if there is none or
            // more than one.
            page = tabs.Children.OfType<LibraryPage>().Single();
            viewModel = (LibraryViewModel)page.BindingContext;
        }

        private async Task ShowAsync()
        {
            FormsPlatform.Show(page);
            // Polls at most 100 times at 50 ms, about five seconds, for the load to finish; a
            // slower load leaves IsProgressVisible true and the assertions that follow fail.
            for (int i = 0; i < 100 && viewModel.IsProgressVisible; i++)
                await Task.Delay(50);
        }

        /// <summary>button: 0 all editions, 1 to 3 editions 0 to 2, -1 Cancel, -2 a dismissed sheet.</summary>
        private void Filter(int button)
        {
            // A non-negative value picks that sheet button; -1 returns Cancel and -2 returns null,
            // which the page treats as a sheet closed without a choice.
            FormsPlatform.ChooseInActionSheet = sheet => button >= 0 ? sheet.Buttons.ElementAt(button) : button == -1 ? sheet.Cancel : null;
            page.ToolbarItems[0].Command.Execute(null);
        }

        [Fact]
        public async Task Appearing_loads_the_cards_in_one_group_per_edition()
        {
            await ShowAsync();

            Assert.False(viewModel.IsProgressVisible);
            Assert.Equal(new[] { 0, 1 }, viewModel.EditionGroups.Select(g => g.Number));
            Assert.Equal(new[] { "Orsk the Warden", "Fire Lance" }, viewModel.EditionGroups[0].Select(c => c.Name));
            // Within edition 1 the ids come out as 5, 2, 7, so the order the server returns is
            // kept rather than sorted by id.
            Assert.Equal(new[] { 5, 2, 7 }, viewModel.EditionGroups[1].Select(c => c.Id));
        }

        [Theory]
        [InlineData(0, new[] { 0, 1 })]
        [InlineData(1, new[] { 0 })]
        [InlineData(2, new[] { 1 })]
        [InlineData(3, new int[0])]
        [InlineData(-1, new[] { 1 })]
        [InlineData(-2, new[] { 1 })]
        public async Task Each_filter_choice_shows_its_editions_from_edition_1(int button, int[] editions)
        {
            await ShowAsync();
            // Filtering to edition 1 first lets the Cancel and dismissed cases show that they keep
            // the current filter, [1], instead of resetting it; button 3 is edition 2, which has
            // no cards, so no group remains.
            Filter(2);

            Filter(button);

            Assert.Equal(editions, viewModel.EditionGroups.Select(g => g.Number));
        }

        [Fact]
        public async Task Selecting_a_card_opens_its_details_in_a_popup()
        {
            await ShowAsync();
            var card = viewModel.EditionGroups[1][0];

            page.FindByName<ListView>("CardsListView").SelectedItem = card;

            // The details page opens as a popup, so it is the last page on the modal stack; it
            // must hold the selected card itself and have finished loading.
            var popup = Assert.IsType<CardDetailsPage>(Application.Current.MainPage.Navigation.ModalStack.Last());
            Assert.Same(card, ((CardDetailsViewModel)popup.BindingContext).Card);
            Assert.False(((CardDetailsViewModel)popup.BindingContext).IsProgressVisible);
            // Popped so the popup does not stay on the shared modal stack for the next test.
            await PopupNavigation.Instance.PopAsync();
        }
    }

    public class MobileRestTests
    {
        public MobileRestTests()
        {
            ApiServer.Start();
        }

        [Theory]
        [InlineData("emberfall", true)]
        [InlineData("wrong", false)]
        public async Task TryToAuthentify_takes_a_token_only_for_the_right_password(string password, bool accepted)
        {
            var rest = new RestService();

            // The token is set only on success; a wrong password leaves it null.
            Assert.Equal(accepted, await rest.TryToAuthentify("ash", password));
            Assert.Equal(accepted, rest.Token != null);
        }

        [Fact]
        public async Task TryToSignup_signs_a_new_name_in_and_GetUser_names_it()
        {
            var rest = new RestService();
            // A Guid suffix makes this signup's name unique, unlike the later attempt with ash.
            var name = "mobile" + Guid.NewGuid().ToString("N");

            Assert.True(await rest.TryToSignup(name, "secret", name + "@localhost"));
            Assert.Equal(name, (await rest.GetUser()).Username);
            // ash already exists on the server, so signing up again under that name is refused.
            Assert.False(await new RestService().TryToSignup("ash", "secret", "ash@localhost"));
        }

        [Fact]
        public async Task GetCards_reads_the_flat_and_nested_fields()
        {
            var cards = await new RestService().GetCards();

            Assert.Equal(5, cards.Count);
            // The second card's code, edition, id and name together cover the flat and nested
            // parts of the response.
            Assert.Equal(("CH-1-05", 1, 5, "Velya"), (cards[1].Code, cards[1].Edition, cards[1].Id, cards[1].Name));
        }

        [Theory]
        [InlineData(0, 1, true, "Orsk the Warden")]
        [InlineData(0, 3, false, "Fire Lance")]
        [InlineData(0, 3, true, null)]
        public async Task GetCard_asks_for_a_champion_or_an_active_card(byte edition, byte id, bool isChampion, string name)
        {
            var card = await new RestService().GetCard(edition, id, isChampion);

            // Id 3 exists as an active card but not as a champion, so the champion request gives
            // null.
            Assert.Equal(name, card?.Name);
        }
    }

    [Collection("Forms")]
    public class MobileCredentialsTests
    {
        [Fact]
        public void Saved_credentials_are_read_back_until_deleted()
        {
            var credentials = new CredentialsService();

            credentials.SaveCredentials("ash", "token-1");
            Assert.True(credentials.DoCredentialsExist());
            Assert.Equal(("ash", "token-1"), (credentials.UserName, credentials.Token));

            credentials.DeleteCredentials();
            Assert.False(credentials.DoCredentialsExist());
            Assert.Null(credentials.Token);
        }

        [Fact]
        public void A_blank_user_name_is_ignored()
        {
            var credentials = new CredentialsService();

            // A whitespace-only name counts as blank, so nothing is stored.
            credentials.SaveCredentials(" ", "token-1");

            Assert.False(credentials.DoCredentialsExist());
        }
    }

    [Collection("Forms")]
    public class MobileAppTests
    {
        [Fact]
        public void App_starts_on_the_reader_and_library_tabs_with_its_services()
        {
            FormsPlatform.Init();
            var credentials = new CredentialsService();
            // Saved before App is built so that startup puts this token into the registered
            // RestService.
            credentials.SaveCredentials("ash", "token-2");
            try
            {
                var tabs = Assert.IsType<TabbedPage>(((NavigationPage)new App().MainPage).RootPage);

                Assert.Equal(new[] { typeof(RemoteNfcPage), typeof(LibraryPage) }, tabs.Children.Select(p => p.GetType()));
                Assert.Equal(new[] { "Lecteur", "Bibliothèque" }, tabs.Children.Select(p => p.Title));
                Assert.Equal("RemoteNfcPage", SimpleIoc.Default.GetInstance<INavigationService>().CurrentPageKey);
                Assert.Equal("token-2", SimpleIoc.Default.GetInstance<IRestService>().Token);
                Assert.Same(App.Locator.RemoteNfcViewModel, tabs.Children[0].BindingContext);
            }
            finally
            {
                // Deleted in finally because the credential store outlives the test and would
                // otherwise leak into other tests.
                credentials.DeleteCredentials();
            }
        }
    }
}
