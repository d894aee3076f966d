/*
 * Drives MainActivity end to end through AndroidPhone, with ApiServer answering the card reads.
 * Each test builds a fresh phone, holds tags to the NFC adapter or taps toolbar items, then polls
 * with Until for the popup, toast or alert it expects. Tests that change shared state, such as the
 * action sheet answer or the Java default locale, put it back in finally so later tests see the
 * usual values.
 */
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using Java.Util;

using Vallavex.Mobile.Infrastructure.Services.Common;
using Vallavex.Mobile.Infrastructure.Services.RemoteNfc;
using Vallavex.Mobile.Pages;
using Vallavex.Tests.Android;
using Vallavex.Tests.Support;

using Xamarin.Forms;
using Xunit;

namespace Vallavex.Tests
{
    /// <summary>
    /// Sharing the Forms collection keeps these tests from running in parallel with each other and
    /// with the other Forms tests, since they share Application.Current, DependencyService and the
    /// static toast and alert queues.
    /// </summary>
    [Collection("Forms")]
    public class AndroidMainActivityTests
    {
        /// <summary>
        /// The popup library pushes its pages as modal pages, so the card popup is shown exactly
        /// when it is the last page on the modal stack.
        /// </summary>
        private static bool PopupShown => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is CardDetailsPage;

        [Fact]
        public void Start_shows_the_two_tabs_and_the_reader_in_None_mode_working()
        {
            using var phone = new AndroidPhone();

            Assert.Equal(new[] { typeof(RemoteNfcPage), typeof(LibraryPage) }, phone.Tabs.Children.Select(p => p.GetType()));
            Assert.Equal(ServiceStates.WORKING, phone.Reader.Reader.State);
            Assert.Equal(AndroidPhone.Text("ReaderWorking"), phone.Reader.Reader.StateText);
        }

        [Fact]
        public async Task A_champion_card_shows_in_the_popup_until_its_tag_is_removed()
        {
            using var phone = new AndroidPhone();

            var tag = phone.Tag("desfire", "04A1B2C3D4E5F6");
            // The wait names every field asserted below, so the asserts do not race the card being
            // filled in.
            await AndroidPhone.Until(() => PopupShown && phone.Details.Card?.Level == 5 && phone.Details.Card.Traits.Count == 1 && phone.Details.Card.Relics.Count == 2 && phone.Details.Card.PersonalName != null);

            var card = phone.Details.Card;
            Assert.Equal(("Velya", "Aria", false), (card.Name, card.PersonalName, card.IsSealed));
            // Only two relics are expected although the GetRelics payload in ApiTests has ten
            // slots; the empty FF FF FF FF slots do not reach the card.
            Assert.Equal(new[] { (1, 7), (0, 2) }, card.Relics.Select(r => (r.Edition, r.Id)));
            Assert.Equal((1, 4), (card.Traits[0].Edition, card.Traits[0].Id));

            await phone.Remove(tag);
            // Remove returns once the reader works again, and by then the popup must be closed.
            Assert.False(PopupShown);
        }

        [Fact]
        public async Task An_action_card_shows_its_faction_and_level()
        {
            using var phone = new AndroidPhone();

            var tag = phone.Tag("ultralight", "04112233445566");
            await AndroidPhone.Until(() => PopupShown && phone.Details.Card?.Faction == 2 && phone.Details.Card.Level == 1);

            Assert.Equal("Fire Lance", phone.Details.Card.Name);
            await phone.Remove(tag);
        }

        [Fact]
        public async Task A_card_of_another_family_gives_UnrecognizedCard()
        {
            using var phone = new AndroidPhone();

            var tag = phone.Tag("desfire", "04C1C2C3C4C5C6");
            // This UID is the chest in the shop chest tests; outside that mode the reader refuses
            // it with the same toast as an unknown tech.
            await AndroidPhone.Until(() => AndroidPhone.Toasts.Contains(AndroidPhone.Text("UnrecognizedCard")));

            Assert.False(PopupShown);
            await phone.Remove(tag);
        }

        [Fact]
        public async Task A_tag_of_another_tech_gives_UnrecognizedCard()
        {
            using var phone = new AndroidPhone();

            phone.Tag("classic", "04E1E2E3E4E5E6").Remove();

            await AndroidPhone.Until(() => AndroidPhone.Toasts.Contains(AndroidPhone.Text("UnrecognizedCard")));
            // No thread watches such a tag, so no TagLost brings tag detection back: a watched
            // tag, once removed, does.
            await phone.Remove(phone.Tag("desfire", "04C1C2C3C4C5C6"));
        }

        [Theory]
        [InlineData("launch")]
        [InlineData("toolbar")]
        [InlineData("launch while running")]
        public async Task In_shop_chest_mode_a_chest_shows_and_its_removal_gives_the_reward(string start)
        {
            // Only the launch case starts the activity with the shop chest extra; the other two
            // switch mode after start, by toolbar item 0 or by a new intent to the running
            // activity.
            using var phone = new AndroidPhone(start == "launch");
            if (start == "toolbar")
                phone.Tap(0);
            else if (start == "launch while running")
                new global::Android.App.Instrumentation().CallActivityOnNewIntent(phone.Activity,
                    new global::Android.Content.Intent(global::Android.App.Application.Context, typeof(Vallavex.Mobile.Droid.MainActivity)).PutExtra("isShopChest", true));

            var tag = phone.Tag("desfire", "04C1C2C3C4C5C6");
            await AndroidPhone.Until(() => PopupShown && phone.Details.Card?.Id == 2);
            Assert.Equal(1, phone.Details.Card.Edition);

            await phone.Remove(tag);
            // The reward alert comes only after the chest leaves the field, and it is the two
            // reward texts joined by one space.
            await AndroidPhone.Until(() => AndroidPhone.Alerts.Contains(AndroidPhone.Text("ShopChestReward1") + " " + AndroidPhone.Text("ShopChestReward2")));
        }

        [Theory]
        [InlineData("04D1D2D3D4D5D6", "ShopChestLocked")]
        [InlineData("04A1B2C3D4E5F6", "UnrecognizedChest")]
        public async Task In_shop_chest_mode_a_locked_chest_or_another_card_is_refused(string uid, string toast)
        {
            using var phone = new AndroidPhone(shopChest: true);

            var tag = phone.Tag("desfire", uid);
            await AndroidPhone.Until(() => AndroidPhone.Toasts.Contains(AndroidPhone.Text(toast)));

            await phone.Remove(tag);
        }

        [Fact]
        public void Help_shows_the_version_and_the_help_of_the_current_mode()
        {
            using var phone = new AndroidPhone();

            phone.Tap(2);

            // The whole queue is compared, so help must raise exactly one alert; the constructor
            // emptied the queue.
            Assert.Equal(new[] { AndroidPhone.Text("Version") + " 1.0.1\n\n" + AndroidPhone.Text("NoneHelp") }, AndroidPhone.Alerts);
        }

        [Fact]
        public void Options_offer_Bluetooth_and_WiFi_and_the_answer_switches_the_mode()
        {
            using var phone = new AndroidPhone();
            string[] offered = null;
            // The handler records the offered buttons and answers with the first, Bluetooth;
            // finally puts back the cancelling answer that other tests expect.
            FormsPlatform.ChooseInActionSheet = sheet => (offered = sheet.Buttons.ToArray())[0];
            try
            {
                phone.Tap(3);
            }
            finally
            {
                FormsPlatform.ChooseInActionSheet = sheet => sheet.Cancel;
            }

            Assert.Equal(new[] { AndroidPhone.Text("Bluetooth"), AndroidPhone.Text("Wifi") }, offered);
            Assert.Equal(AndroidPhone.Text("WaitingBluetooth"), phone.Reader.Reader.StateText);
        }

        [Theory]
        [InlineData("en-ES", "en-ES")]
        [InlineData("ms-MY", "ms")]
        [InlineData("zh-Hans-CN", "zh")]
        public void LocalizationService_turns_the_Android_locale_into_a_NET_culture(string locale, string culture)
        {
            using var phone = new AndroidPhone();
            var before = Locale.Default;
            Locale.Default = Locale.ForLanguageTag(locale);
            try
            {
                // The cases show the region is kept for en-ES but dropped for ms-MY and
                // zh-Hans-CN, which come back as bare languages.
                Assert.Equal(culture, DependencyService.Get<ILocalizationService>().GetCurrentCultureInfo().Name);
            }
            finally
            {
                Locale.Default = before;
            }
        }
    }
}
