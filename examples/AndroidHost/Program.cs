// Host example: plays Android and the user around the phone app. It starts MainActivity on the
// Android stand-in (stubs/Android), prints what the app shows and turns stdin lines into what a
// user does: tags on the NFC reader, taps, tabs, answers and proximity readings.
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Nfc;
using Android.Nfc.Tech;
using Vallavex.Mobile;
using Vallavex.Mobile.Droid;
using Vallavex.Mobile.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AndroidHost
{
    /// <summary>
    /// Drives the app from the console. Main creates MainActivity and subscribes to alerts and
    /// action sheets so they can be printed and answered later. It hooks the view models so reader
    /// states, library groups and the shown card get printed, then takes the activity through
    /// create and resume. Each stdin line becomes a command and an argument, run on the main thread
    /// until input ends or quit arrives, after which the activity is paused and stopped. Group and
    /// card printing wait for changes to settle.
    /// </summary>
    public static class Program
    {
        const string Usage = "commands: tag ultralight|desfire|classic <uidhex>, untag, tap chest|help|options|filter, tab reader|library, select <code>, answer <text>, proximity near|far, quit";
        static readonly string[] ToolbarItems = { "chest", "connectivity", "help", "options" };
        static readonly string[] LibraryToolbarItems = { "filter" };
        /// <summary>
        /// Subscriber key for MessagingCenter; only its identity matters.
        /// </summary>
        static readonly object screen = new object();
        /// <summary>
        /// The most recent open alert, kept until an answer resolves it; a newer alert replaces it,
        /// and the older one can no longer be answered.
        /// </summary>
        static AlertArguments alert;
        static ActionSheetArguments actionSheet;
        static Card shownCard;
        /// <summary>
        /// Both timers are one-shot and restarted with a 300 ms due time on every change, so a
        /// burst of changes prints once, 300 ms after the last change.
        /// </summary>
        static Timer cardPrinter;
        static Timer groupsPrinter;

        public static void Main(string[] args)
        {
            var activity = new MainActivity { Intent = new Intent(Android.App.Application.Context, typeof(MainActivity)) };
            // The extra goes into the Intent before OnCreate runs.
            if (args.Contains("--shop-chest"))
                activity.Intent.PutExtra("isShopChest", true);

            // Subscribed before OnCreate so alerts raised while the app starts are caught too.
            MessagingCenter.Subscribe<Page, AlertArguments>(screen, Page.AlertSignalName, (page, a) =>
            {
                alert = a;
                // Only non-null buttons print, so an alert whose Accept is null and whose Cancel
                // is OK prints [OK].
                Console.WriteLine($"alert: {a.Title} | {a.Message} [{string.Join(" / ", new[] { a.Accept, a.Cancel }.Where(b => b != null))}]");
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(screen, Page.ActionSheetSignalName, (page, a) =>
            {
                actionSheet = a;
                Console.WriteLine($"action sheet: {a.Title} [{string.Join(" / ", a.Buttons)}{(a.Cancel == null ? "" : " / " + a.Cancel)}]");
            });
            cardPrinter = new Timer(_ => PrintCard());
            groupsPrinter = new Timer(_ => PrintGroups());

            var system = new Instrumentation();
            system.CallActivityOnCreate(activity, null);
            // These hooks come after OnCreate, because they use Application.Current and
            // App.Locator.
            Xamarin.Forms.Application.Current.ModalPushed += (s, e) => Console.WriteLine("popup: " + e.Modal.GetType().Name);
            Xamarin.Forms.Application.Current.ModalPopped += (s, e) => Console.WriteLine("popup closed: " + e.Modal.GetType().Name);
            App.Locator.CardDetailsViewModel.PropertyChanged += CardDetails_PropertyChanged;
            var library = App.Locator.LibraryViewModel;
            // Every Clear and Add in ShowGroups restarts the timer, so one reload or filter prints
            // the list once.
            library.EditionGroups.CollectionChanged += (s, e) => groupsPrinter.Change(300, Timeout.Infinite);
            var viewModel = App.Locator.RemoteNfcViewModel;
            // The view model can replace its Reader, so each new one is watched as well.
            viewModel.PropertyChanged += (s, e) => { if (e.PropertyName == "Reader") WatchReader(viewModel.Reader); };
            WatchReader(viewModel.Reader);
            system.CallActivityOnResume(activity);

            // The NavigationPage root is the TabbedPage built by App; child 0 is the reader tab
            // and child 1 is the library tab.
            var tabs = (TabbedPage)((NavigationPage)Xamarin.Forms.Application.Current.MainPage).RootPage;
            Console.WriteLine("page: " + tabs.CurrentPage.GetType().Name);
            Console.WriteLine(Usage);

            var nfc = ((NfcManager)Android.App.Application.Context.GetSystemService(Context.NfcService)).DefaultAdapter;
            Tag tag = null;
            string line;
            while ((line = Console.ReadLine()) != null && line != "quit")
            {
                // Splits into at most two parts, the command and the rest of the line: "tag
                // desfire 0102" gives "tag" and "desfire 0102".
                var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                var arg = words.Length > 1 ? words[1].Trim() : "";
                // What the user does reaches the app on its main thread.
                system.RunOnMainSync(() =>
                {
                    switch (words.FirstOrDefault())
                    {
                        case "tag":
                            // Expects the tag kind, then the UID in hex, as in "tag desfire 0102".
                            var parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                            // The previous tag is removed first, so only one tag is in the field
                            // at a time.
                            tag?.Remove();
                            tag = new Tag(Convert.FromHexString(parts[1]), Techs(parts[0]));
                            if (!nfc.Discover(tag))
                                Console.WriteLine("the app does not take tags now");
                            break;

                        case "untag":
                            tag?.Remove();
                            tag = null;
                            break;

                        case "tap":
                            // Items are found by position: the name's index in the current tab's
                            // list picks the item, and an unknown name gives -1 and so no item.
                            var names = tabs.CurrentPage == tabs.Children[1] ? LibraryToolbarItems : ToolbarItems;
                            var item = tabs.CurrentPage.ToolbarItems.ElementAtOrDefault(Array.IndexOf(names, arg));
                            if (item?.Command != null && item.Command.CanExecute(null))
                                item.Command.Execute(null);
                            else
                                Console.WriteLine("nothing to tap");
                            break;

                        case "tab":
                            // Any argument other than library selects the reader tab.
                            var next = tabs.Children[arg == "library" ? 1 : 0];
                            if (next != tabs.CurrentPage)
                        {
                                // Disappearing and Appearing are sent around the switch, so each
                                // page gets the events of a real tab change.
                                tabs.CurrentPage.SendDisappearing();
                                tabs.CurrentPage = next;
                                next.SendAppearing();
                            }
                            Console.WriteLine("page: " + next.GetType().Name);
                            break;

                        case "select":
                            // As a tap on the row: the list's ItemSelected runs the page's CardSelectedCommand.
                            var card = library.EditionGroups.SelectMany(group => group).FirstOrDefault(c => c.Code == arg);
                            if (card == null)
                                Console.WriteLine("nothing in the list has the code " + arg);
                            else
                                tabs.Children[1].FindByName<ListView>("CardsListView").SelectedItem = card;
                            break;

                        case "answer":
                            // An open action sheet takes the answer before an alert does.
                            if (actionSheet != null)
                        {
                                // The field is cleared before SetResult, so a sheet raised while
                                // the answer is handled is stored and not wiped.
                                var sheet = actionSheet;
                                actionSheet = null;
                                sheet.SetResult(arg);
                            }
                            else if (alert != null)
                        {
                                var open = alert;
                                alert = null;
                                // The alert gets true only when the text equals its Accept button
                                // exactly; any other text counts as cancel.
                                open.SetResult(arg == open.Accept);
                            }
                            break;

                        case "proximity":
                            // Prints the window brightness once the reading has been handled.
                            Plugin.Sensors.CrossSensors.Proximity.OnReadingTaken(arg == "near");
                            Console.WriteLine("brightness: " + activity.Window.Attributes.ScreenBrightness);
                            break;

                        default:
                            Console.WriteLine(Usage);
                            break;
                    }
                });
            }

            // Pause, then stop, once input has ended.
            system.CallActivityOnPause(activity);
            system.CallActivityOnStop(activity);
        }

        /// <summary>
        /// The tech lists Android reports for these tags.
        /// </summary>
        static string[] Techs(string kind)
        {
            switch (kind)
            {
                case "ultralight": return new[] { Name<NfcA>(), Name<MifareUltralight>() };
                case "desfire": return new[] { Name<NfcA>(), Name<IsoDep>() };
                // Any other kind, classic included, reports MifareClassic by its class name as
                // text.
                default: return new[] { Name<NfcA>(), "android.nfc.tech.MifareClassic" };
            }
        }

        /// <summary>
        /// The Java class name of a binding type, as it appears in a tag's tech list.
        /// </summary>
        static string Name<T>() => Java.Lang.Class.FromType(typeof(T)).Name;

        static void WatchReader(Reader reader)
        {
            if (reader == null)
                return;
            reader.PropertyChanged += (s, e) =>
            {
                // Handlers stay on replaced readers, so only the current reader's changes are
                // printed.
                if (e.PropertyName == "StateText" && reader == App.Locator.RemoteNfcViewModel.Reader)
                    Console.WriteLine("reader: " + reader.StateText);
            };
            // Prints a state that was set before the handler was attached, since no change event
            // will come for it.
            if (reader.StateText != null)
                Console.WriteLine("reader: " + reader.StateText);
        }

        static void CardDetails_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Card")
                return;
            var card = App.Locator.CardDetailsViewModel.Card;
            // Handlers are added whenever the card differs from the last one shown, so a card
            // shown again after another gets a second set, which restarts the same timer.
            if (card != null && card != shownCard)
            {
                card.PropertyChanged += (s, a) => cardPrinter.Change(300, Timeout.Infinite);
                card.Relics.CollectionChanged += (s, a) => cardPrinter.Change(300, Timeout.Infinite);
                card.Traits.CollectionChanged += (s, a) => cardPrinter.Change(300, Timeout.Infinite);
            }
            shownCard = card;
            // Also runs when the card is cleared; PrintCard then prints nothing.
            cardPrinter.Change(300, Timeout.Infinite);
        }

        /// <summary>
        /// The library's list, once its groups have settled.
        /// </summary>
        static void PrintGroups()
        {
            // The timer fires on a pool thread, so the collection is copied before it is walked.
            foreach (var group in App.Locator.LibraryViewModel.EditionGroups.ToList())
            {
                Console.WriteLine("edition: " + group.Title);
                foreach (var card in group.ToList())
                    Console.WriteLine($"  {card.Name} ({card.Code}) edition {card.Edition} id {card.Id}");
            }
        }

        /// <summary>
        /// The card in the details popup, once its reads have settled.
        /// </summary>
        static void PrintCard()
        {
            var card = shownCard;
            if (card == null)
                return;
            // Lists cards as edition/id, for example "1/7, 2/3".
            string list(System.Collections.Generic.IEnumerable<Card> cards) => string.Join(", ", cards.Select(c => c.Edition + "/" + c.Id));
            Console.WriteLine($"card: {card.Name} ({card.Code}) edition {card.Edition} id {card.Id}, name \"{card.PersonalName}\", level {card.Level}, "
                + $"faction {card.Faction}, relics [{list(card.Relics)}], traits [{list(card.Traits)}], sealed {card.IsSealed}");
        }
    }
}
