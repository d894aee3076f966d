/*
 * Drives the app's Bluetooth and Wi-Fi reader modes end to end. Each test starts an AndroidPhone,
 * picks the mode through the options action sheet with Choose, and has a loopback Game accept the
 * app's connection. Connect then plays the game's side of the handshake in order, waiting after
 * each step for the reader service to reach the matching state. Later tests therefore start from a
 * WORKING link and check tag messages, mode switching, a dropped link, and the screen and toolbar
 * effects of a link mode.
 */
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

using Vallavex.Mobile.Droid.Services.Common;
using Vallavex.Mobile.Infrastructure.Services.Common;
using Vallavex.Mobile.Infrastructure.Services.RemoteNfc;
using Vallavex.Tests.Android;
using Vallavex.Tests.Link;
using Vallavex.Tests.Support;

using Xamarin.Forms;
using Xunit;

namespace Vallavex.Tests
{
    /// <summary>
    /// The Bluetooth and Wi-Fi reader modes through MainActivity and the real services, against a
    /// game on loopback. mode: bt or wifi.
    /// </summary>
    [Collection("Forms")]
    public class LinkModeTests
    {
        private static INfcService Nfc => DependencyService.Get<INfcService>();

        /// <summary>
        /// The reader page of every phone started in this run still asks; only one answer is given.
        /// </summary>
        private static void Choose(AndroidPhone phone, string mode)
        {
            // The handler gives out the chosen button only once and Cancel after that, so sheets
            // raised by the other live phones are dismissed instead of switching their mode too.
            var answer = AndroidPhone.Text(mode == "bt" ? "Bluetooth" : "Wifi");
            FormsPlatform.ChooseInActionSheet = sheet =>
            {
                var chosen = answer ?? sheet.Cancel;
                answer = null;
                return chosen;
            };
            try
            {
                // Toolbar item 3 is the options button that raises the mode sheet; the screen test
                // reads the same item's command.
                phone.Tap(3);
            }
            finally
            {
                // Restored even if the tap throws, so any later sheet in the run is cancelled.
                FormsPlatform.ChooseInActionSheet = sheet => sheet.Cancel;
            }
        }

        /// <summary>
        /// Options then the mode; the game connects, asks for the info (01), says it is initialized
        /// (04), then listening (02).
        /// </summary>
        private static async Task<Game> Connect(AndroidPhone phone, string mode)
        {
            var game = new Game(mode);
            Choose(phone, mode);
            // The Game is built before the choice because, in Bluetooth mode, its constructor
            // publishes the bonded endpoint that the app reads; Accept then waits, announcing the
            // port in Wi-Fi mode.
            await game.Accept();

            game.Send(0x01);
            var release = global::Android.OS.Build.VERSION.Release;
            // The info reply is byte 01 followed by semicolon-separated fields: a mode tag, a
            // version, the platform and the device's Android release.
            Assert.Equal($"\u0001{(mode == "bt" ? "SBT" : "SLAN")};1.0.1;Android;{release}", Encoding.UTF8.GetString(game.Read()));
            game.Send(0x04);
            // 04 must bring both the CONNECTED state and an activated NFC service before 02 is
            // sent.
            await AndroidPhone.Until(() => phone.Reader.Reader.State == ServiceStates.CONNECTED && Nfc.IsActivated);
            game.Send(0x02);
            await AndroidPhone.Until(() => phone.Reader.Reader.State == ServiceStates.WORKING);
            return game;
        }

        [Theory]
        [InlineData("bt")]
        [InlineData("wifi")]
        public async Task The_chosen_mode_connects_to_the_game_answers_its_info_and_follows_it_to_CONNECTED_then_WORKING(string mode)
        {
            using var phone = new AndroidPhone();

            using var game = await Connect(phone, mode);

            Assert.Equal(AndroidPhone.Text("ReaderWorking"), phone.Reader.Reader.StateText);
        }

        [Theory]
        [InlineData("bt", "desfire", 2)]
        [InlineData("wifi", "ultralight", 1)]
        public async Task A_tag_reaches_the_game_as_02_tech_uid_and_its_removal_as_03(string mode, string kind, byte tech)
        {
            using var phone = new AndroidPhone();
            using var game = await Connect(phone, mode);

            var tag = phone.Tag(kind, "04A1B2C3D4E5F6");
            // 02, then the tech byte from the InlineData (2 for the DESFire tag, 1 for the
            // Ultralight one), then the seven UID bytes exactly as presented.
            Assert.Equal(new byte[] { 0x02, tech, 0x04, 0xA1, 0xB2, 0xC3, 0xD4, 0xE5, 0xF6 }, game.Read());

            tag.Remove();
            Assert.Equal(new byte[] { 0x03 }, game.Read());
        }

        [Theory]
        [InlineData("bt")]
        [InlineData("wifi")]
        public async Task Switching_mode_tells_the_game_04_and_disconnects(string mode)
        {
            using var phone = new AndroidPhone();
            using var game = await Connect(phone, mode);

            phone.Tap(0);

            Assert.Equal(new byte[] { 0x04 }, game.Read());
            // An empty read means the app closed the link after sending 04.
            Assert.Empty(game.Read());
        }

        [Theory]
        [InlineData("bt")]
        [InlineData("wifi")]
        public async Task A_lost_connection_while_the_mode_is_on_starts_discovery_again(string mode)
        {
            using var phone = new AndroidPhone();
            using var game = await Connect(phone, mode);

            game.Drop();

            // The app falls back to ENABLED and searches again, so a second Accept on the same
            // listener has to succeed.
            await AndroidPhone.Until(() => phone.Reader.Reader.State == ServiceStates.ENABLED);
            await game.Accept();
        }

        [Fact]
        public void A_link_mode_keeps_the_screen_awake_and_a_near_reading_dims_it_and_disables_the_toolbar_until_far()
        {
            using var phone = new AndroidPhone();
            // Read by reflection: a non-null private wakeLock is the evidence that the screen is
            // held awake.
            var wakeLock = typeof(AwakeScreenService).GetField("wakeLock", BindingFlags.NonPublic | BindingFlags.Instance);
            var options = phone.Tabs.CurrentPage.ToolbarItems[3].Command;

            Choose(phone, "wifi");
            Assert.NotNull(wakeLock.GetValue(DependencyService.Get<IAwakeScreenService>()));

            Plugin.Sensors.CrossSensors.Proximity.OnReadingTaken(true);
            // A near reading sets window brightness to 0.01 and disables the options command.
            Assert.Equal((0.01F, false), (phone.Activity.Window.Attributes.ScreenBrightness, options.CanExecute(null)));

            Plugin.Sensors.CrossSensors.Proximity.OnReadingTaken(false);
            // -1 is Android's no-override brightness, so the far reading hands brightness back to
            // the system and re-enables options.
            Assert.Equal((-1F, true), (phone.Activity.Window.Attributes.ScreenBrightness, options.CanExecute(null)));
        }
    }
}
