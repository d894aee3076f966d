/*
 * Runs an NFC card reader screen in one of four modes: None and ShopChest read tags on the phone,
 * while Bluetooth and Wifi relay tag-found and tag-lost events over a link. SetConnectivity tears
 * down the previous link and builds a fresh Reader, and SetupReader follows it with ActivateNfc,
 * whose ENABLED state attaches the tag-found handler. In the local modes a found tag is wrapped in
 * a tag object, the details popup opens and the app object reads the card; its success events for
 * that same tag build pendingCard step by step, while a failure or a lost tag closes the popup. In
 * the link modes the link's state setter turns NFC listening on only when CONNECTED and routes
 * incoming messages to Reader.State. When a link becomes enabled through SetConnectivity,
 * proximity readings dim the screen and disable the toolbar commands.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Serializer.Abstraction;
using Cyvatec.Serializer.Abstraction.Model;
using Cyvatec.Serializer.Mask;
using Vallavex.Mobile.Infrastructure.Enums;
using Vallavex.Mobile.Infrastructure.Resx;
using Vallavex.Mobile.Infrastructure.Services.Common;
using Vallavex.Mobile.Infrastructure.Services.RemoteNfc;
using Vallavex.Mobile.Infrastructure.Services.RemoteNfc.Protocol.App;
using Vallavex.Mobile.Models;
using Vallavex.Mobile.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Vallavex.Mobile.ViewModel
{
    public class RemoteNfcViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the proximity-sensor subscription made by StartReduceBatteryDraining;
        /// StopReducingBatteryDraining disposes it, and SetConnectivity always calls the stop
        /// before any new start.
        /// </summary>
        private IDisposable batteryDrainingReducer;
        /// <summary>
        /// Current mode; read by the tag, message and action handlers to choose between relaying
        /// and local reading, and by SetConnectivity to know which link to tear down.
        /// </summary>
        private Connectivities connectivity;
        private ImageSource connectivityStateIcon;
        private bool isInit = true;
        private bool isSavingBattery;
        private bool setupRunning;
        private readonly IAlertService alertService;
        private readonly IAwakeScreenService awakeScreenService;
        private readonly IBluetoothService bluetoothService;
        private readonly IBrightnessService brightnessService;
        private readonly IDialogService dialogService;
        private readonly INavigationService navigationService;
        private readonly INfcService nfcService;
        private readonly IRestService restService;
        private readonly IWifiService wifiService;
        private ServiceStates bluetoothState;
        private ServiceStates wifiState;
        /// <summary>
        /// Runs card commands against a tag and reports each outcome through ActionSucceeded or
        /// ActionFailed, which the constructor wires to this class.
        /// </summary>
        private Cyvatec.Communication.NFC.Lib.AppManager.APIApp.APIPublicApp app;
        private CardDetailsPage cardDetailsPage;
        private ServiceStates nfcState;
        /// <summary>
        /// Card assembled from one READ_CARD result and the follow-up reads it triggers; this class
        /// only replaces it and never resets it to null.
        /// </summary>
        private Card pendingCard;
        /// <summary>
        /// Set when a container is read in ShopChest mode; StopDisplayingCard shows the reward
        /// message once and clears it.
        /// </summary>
        private bool needsChestDialog;
        private Reader reader;
        /// <summary>
        /// Tag currently being read locally; App_ActionSucceeded drops results whose tag is a
        /// different instance.
        /// </summary>
        private ITag tag;

        public RemoteNfcViewModel()
        {
            // Services come from two lookups, MVVM Light's SimpleIoc and Xamarin.Forms
            // DependencyService, resolved once here; several later uses null-check the
            // DependencyService results.
            dialogService = SimpleIoc.Default.GetInstance<IDialogService>();
            navigationService = SimpleIoc.Default.GetInstance<INavigationService>();
            restService = SimpleIoc.Default.GetInstance<IRestService>();

            bluetoothService = DependencyService.Get<IBluetoothService>();
            alertService = DependencyService.Get<IAlertService>();
            nfcService = DependencyService.Get<INfcService>();
            awakeScreenService = DependencyService.Get<IAwakeScreenService>();
            wifiService = DependencyService.Get<IWifiService>();
            brightnessService = DependencyService.Get<IBrightnessService>();

            // Initial states go straight into the fields so that none of the property setters,
            // which write Reader.State and call the services, run before a Reader exists.
            bluetoothState = ServiceStates.DISABLED;
            wifiState = ServiceStates.DISABLED;
            nfcState = ServiceStates.DISABLED;

            // Toolbar commands share CanExecuteToolbarCommand, so they are disabled while the
            // screen is dimmed. ShopChest switches mode directly, bypassing SetupReader's
            // setupRunning guard and ActivateNfc.
            ShopChestCommand = new RelayCommand(() => SetConnectivity(Connectivities.ShopChest), CanExecuteToolbarCommand);
            // CanExecute is fixed to false, so this command never runs DisplayConnectivity.
            ConnectivityCommand = new RelayCommand(DisplayConnectivity, () => false);
            HelpCommand = new RelayCommand(DisplayHelp, CanExecuteToolbarCommand);
            OptionsCommand = new RelayCommand(DisplayOptions, CanExecuteToolbarCommand);
            // Page lifecycle: appearing runs the full setup for the stored mode, and disappearing
            // turns off both links.
            AppearingCommand = new RelayCommand(SetupReader);
            DisappearingCommand = new RelayCommand(DisableReader);

            // Built once per view model with the REST service's token and the API URL.
            app = new Cyvatec.Communication.NFC.Lib.AppManager.APIApp.APIPublicApp(restService.Token)
            {
                APIUrl = Constants.ApiUrl
            };
            app.ActionSucceeded += App_ActionSucceeded;
            app.ActionFailed += App_ActionFailed;

            // Any string sent to this view model through the messenger is treated as a mode label;
            // see SetConnectivity(string).
            MessengerInstance.Register<string>(this, SetConnectivity);
        }

        public ICommand AppearingCommand { get; }

        public ICommand ConnectivityCommand { get; }

        public ICommand DisappearingCommand { get; }
        public ICommand HelpCommand { get; }

        public ICommand OptionsCommand { get; }

        public ICommand ShopChestCommand { get; }

        public ImageSource ConnectivityStateIcon
        {
            get
            {
                return connectivityStateIcon;
            }
            set
            {
                connectivityStateIcon = value;
                RaisePropertyChanged("ConnectivityStateIcon");
            }
        }


        /// <summary>
        /// Driven by the proximity sensor. Setting it pushes a brightness level to the brightness
        /// service and re-evaluates the toolbar commands, which stay disabled while it is true.
        /// </summary>
        public bool IsSavingBattery
        {
            get
            {
                return isSavingBattery;
            }

            private set
            {
                if (value)
                {
                    if (brightnessService != null)
                        brightnessService.SetBrightness(0.01F);
                }
                else
                {
                    if (brightnessService != null)
                        brightnessService.SetBrightness(-1F);
                }

                isSavingBattery = value;
                RaisePropertyChanged("IsSavingBattery");

                // Tells bound controls to query CanExecuteToolbarCommand again now that the flag
                // has changed.
                RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Replaced by SetConnectivity on every mode change; the link and NFC state setters write
        /// its State.
        /// </summary>
        public Reader Reader
        {
            get
            {
                return reader;
            }

            private set
            {
                reader = value; RaisePropertyChanged("Reader");
            }
        }

        /// <summary>
        /// The casts hold because the constructor creates each of these commands as a RelayCommand.
        /// </summary>
        private void RaiseCanExecuteChanged()
        {
            ((RelayCommand)ShopChestCommand).RaiseCanExecuteChanged();
            ((RelayCommand)ConnectivityCommand).RaiseCanExecuteChanged();
            ((RelayCommand)HelpCommand).RaiseCanExecuteChanged();
            ((RelayCommand)OptionsCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Setting the state also drives the link: the Reader state, the icon, the message handler
        /// and whether the phone's NFC service listens. Every branch writes Reader.State, so a
        /// Reader must already be assigned.
        /// </summary>
        public ServiceStates BluetoothState
        {
            get
            {
                return bluetoothState;
            }

            private set
            {
                // Repeated assignments of the same state are ignored, except DISABLED, which
                // always re-runs so the handler is detached and the icon reset even when the link
                // is already disabled. The guard also stops two CONNECTED assignments in a row
                // from attaching MessageReceived twice.
                if (bluetoothState == value && value != ServiceStates.DISABLED)
                    return;

                switch (value)
                {
                    // ENABLED means the radio is on but not connected: incoming messages are
                    // ignored, local NFC listening is off, and the setup guard is released.
                    case ServiceStates.ENABLED:
                        if (!bluetoothService.IsActivated)
                            bluetoothService.IsActivated = true;
                        bluetoothService.MessageReceived -= ConnectivityService_MessageReceived;
                        ConnectivityStateIcon = GetConnectivityStateIcon(Connectivities.Bluetooth, ServiceStates.ENABLED);
                        Reader.State = ServiceStates.ENABLED;
                        nfcService.IsActivated = false;
                        setupRunning = false;
                        break;

                    // Only a connected link turns NFC listening on, so tags are relayed only while
                    // the link is connected.
                    case ServiceStates.CONNECTED:
                        bluetoothService.MessageReceived += ConnectivityService_MessageReceived;
                        ConnectivityStateIcon = GetConnectivityStateIcon(Connectivities.Bluetooth, ServiceStates.CONNECTED);
                        Reader.State = ServiceStates.CONNECTED;
                        nfcService.IsActivated = true;
                        break;

                    case ServiceStates.DISABLED:
                        if (bluetoothService != null)
                            bluetoothService.MessageReceived -= ConnectivityService_MessageReceived;
                        ConnectivityStateIcon = GetConnectivityStateIcon(Connectivities.Bluetooth, ServiceStates.DISABLED);
                        Reader.State = ServiceStates.DISABLED;
                        nfcService.IsActivated = false;
                        break;
                }

                bluetoothState = value;
            }
        }

        /// <summary>
        /// Mirrors BluetoothState for the Wi-Fi link, with the same guard and the same effects for
        /// each state.
        /// </summary>
        public ServiceStates WifiState
        {
            get
            {
                return wifiState;
            }

            private set
            {
                if (wifiState == value && value != ServiceStates.DISABLED)
                    return;

                switch (value)
                {
                    case ServiceStates.ENABLED:
                        if (!wifiService.IsActivated)
                            wifiService.IsActivated = true;
                        wifiService.MessageReceived -= ConnectivityService_MessageReceived;
                        ConnectivityStateIcon = GetConnectivityStateIcon(Connectivities.Wifi, ServiceStates.ENABLED);
                        Reader.State = ServiceStates.ENABLED;
                        nfcService.IsActivated = false;
                        setupRunning = false;
                        break;

                    case ServiceStates.CONNECTED:
                        wifiService.MessageReceived += ConnectivityService_MessageReceived;
                        ConnectivityStateIcon = GetConnectivityStateIcon(Connectivities.Wifi, ServiceStates.CONNECTED);
                        Reader.State = ServiceStates.CONNECTED;
                        nfcService.IsActivated = true;
                        break;

                    case ServiceStates.DISABLED:
                        if (wifiService != null)
                            wifiService.MessageReceived -= ConnectivityService_MessageReceived;
                        ConnectivityStateIcon = GetConnectivityStateIcon(Connectivities.Wifi, ServiceStates.DISABLED);
                        Reader.State = ServiceStates.DISABLED;
                        nfcService.IsActivated = false;
                        break;
                }

                wifiState = value;
            }
        }

        /// <summary>
        /// There is no same-value guard. ENABLED attaches TagFound, DISABLED detaches both tag
        /// handlers, and INTERRUPTED or any other unlisted state only updates the field.
        /// </summary>
        public ServiceStates NfcState
        {
            get
            {
                return nfcState;
            }

            private set
            {
                switch (value)
                {
                    case ServiceStates.ENABLED:
                        nfcService.TagFound += NfcService_TagFound;
                        break;

                    case ServiceStates.CONNECTED:
                        Reader.State = ServiceStates.READING;
                        break;

                    case ServiceStates.DISABLED:
                        nfcService.TagFound -= NfcService_TagFound;
                        nfcService.TagLost -= NfcService_TagLost;
                        Reader.State = ServiceStates.DISABLED;
                        break;
                }


                nfcState = value;
            }
        }

        /// <summary>
        /// Turns off both links whatever the mode; both calls go through the state setters, which
        /// write Reader.State. NfcState is left as it is, so on the next appearance ActivateNfc
        /// returns early and does not attach a second TagFound handler.
        /// </summary>
        public void DisableReader()
        {
            DeactivateBluetooth();
            DeactivateWifi();
        }

        /// <summary>
        /// Re-applies the stored mode, for example when the page appears again.
        /// </summary>
        public void SetupReader()
        {
            SetupReader(connectivity);
        }

        /// <summary>
        /// setupRunning stops re-entry while a link is being brought up. It is cleared when None or
        /// ShopChest is selected, when a link reaches ENABLED, or when its radio is unavailable.
        /// While a radio is being enabled, the flag is not cleared here.
        /// </summary>
        public void SetupReader(Connectivities connectivity)
        {
            if (!setupRunning)
            {
                setupRunning = true;
                // SetConnectivity runs first so that a Reader exists before ActivateNfc can drive
                // NfcState, whose setter writes Reader.State.
                SetConnectivity(connectivity);
                ActivateNfc();
            }
            else
            {
                Debug.WriteLine("Already setupping");
            }
        }

        private bool CanExecuteToolbarCommand()
        {
            return !IsSavingBattery;
        }

        private void ConnectivityService_MessageReceived(object sender, BaseMessage message)
        {
            // Only code 2 is acted on; every other code is ignored.
            switch (message.Code)
            {
                case 2:
                    Reader.State = ServiceStates.WORKING;
                    break;
            }
        }

        private void DisplayConnectivity()
        {
        }

        /// <summary>
        /// Shows the app version followed by the help text for the current mode; a mode that
        /// matches no case leaves only the version line.
        /// </summary>
        private void DisplayHelp()
        {
            IAppVersionProvider appVersion = DependencyService.Get<IAppVersionProvider>();

            string connectivityMessage = string.Empty;
            switch (connectivity)
            {
                case Connectivities.Bluetooth:
                    connectivityMessage = AppResources.BluetoothHelp;
                    break;

                case Connectivities.None:
                    connectivityMessage = AppResources.NoneHelp;
                    break;

                case Connectivities.ShopChest:
                    connectivityMessage = AppResources.ShopChestHelp;
                    break;

                case Connectivities.Wifi:
                    connectivityMessage = AppResources.WifiHelp;
                    break;
            }

            dialogService.ShowMessage(AppResources.Version + " " + appVersion.AppVersion + "\n\n" + connectivityMessage, App.AppName);
        }

        private void DisplayOptions()
        {
            // Broadcasts this view model as the message on the MVVM Light messenger, reaching any
            // recipient registered for its type.
            MessengerInstance.Send(this);
        }

        /// <summary>
        /// Tears down before building up: the old link is deactivated according to the previous
        /// mode, battery saving and the screen lock are released, and the new mode then gets a
        /// fresh Reader. None and ShopChest are ready at once, while Bluetooth and Wifi depend on
        /// ActivateBluetooth or ActivateWifi.
        /// </summary>
        private void SetConnectivity(Connectivities connectivity)
        {
            // this.connectivity still holds the previous mode here; the new mode is stored only
            // below.
            switch (this.connectivity)
            {
                case Connectivities.Bluetooth:
                    DeactivateBluetooth();
                    break;

                case Connectivities.Wifi:
                    DeactivateWifi();
                    break;
            }

            // Always stopped first, so at most one proximity subscription exists when a link below
            // starts a new one.
            StopReducingBatteryDraining();
            awakeScreenService?.ReleaseScreen();

            ConnectivityStateIcon = GetConnectivityStateIcon(Connectivities.None, ServiceStates.DISABLED);

            this.connectivity = connectivity;
            switch (connectivity)
            {
                case Connectivities.None:
                    // Local modes skip link setup: the reader is WORKING at once, NFC listening is
                    // turned on and the setup guard is released.
                    Reader = new Reader(Connectivities.None)
                    {
                        State = ServiceStates.WORKING
                    };
                    ConnectivityStateIcon = GetConnectivityStateIcon(Connectivities.None, ServiceStates.WORKING);
                    nfcService.IsActivated = true;
                    setupRunning = false;
                    break;

                case Connectivities.ShopChest:
                    Reader = new Reader(Connectivities.ShopChest)
                    {
                        State = ServiceStates.WORKING
                    };
                    ConnectivityStateIcon = GetConnectivityStateIcon(Connectivities.ShopChest, ServiceStates.WORKING);
                    nfcService.IsActivated = true;
                    setupRunning = false;
                    break;

                case Connectivities.Bluetooth:
                    // The Reader is replaced before activation because the BluetoothState setter
                    // writes Reader.State.
                    Reader = new Reader(Connectivities.Bluetooth);
                    // Dimming and keep-awake start only on Doing, which means the radio was
                    // already on and the state became ENABLED here. If Enable() had to be
                    // requested, Dont is returned and neither starts, even when the radio later
                    // reports ENABLED.
                    if (ActivateBluetooth() == ActivationState.Doing)
                    {
                        StartReduceBatteryDraining();
                        awakeScreenService?.KeepScreenAwake();
                    }
                    break;

                case Connectivities.Wifi:
                    Reader = new Reader(Connectivities.Wifi);
                    if (ActivateWifi() == ActivationState.Doing)
                    {
                        StartReduceBatteryDraining();
                        awakeScreenService?.KeepScreenAwake();
                    }
                    break;
            }
        }

        /// <summary>
        /// Maps a localized label from AppResources to a mode; a string that matches none of the
        /// four labels is ignored. This path calls SetConnectivity directly, without the
        /// setupRunning guard or ActivateNfc.
        /// </summary>
        private void SetConnectivity(string connectivity)
        {
            if (connectivity == AppResources.ShopChest)
                SetConnectivity(Connectivities.ShopChest);
            else if (connectivity == AppResources.None)
                SetConnectivity(Connectivities.None);
            else if (connectivity == AppResources.Bluetooth)
                SetConnectivity(Connectivities.Bluetooth);
            else if (connectivity == AppResources.Wifi)
                SetConnectivity(Connectivities.Wifi);
        }

        /// <summary>
        /// Each boolean proximity reading is copied into IsSavingBattery; a true reading dims the
        /// screen and disables the toolbar commands.
        /// </summary>
        private void StartReduceBatteryDraining()
        {
            batteryDrainingReducer = Plugin.Sensors.CrossSensors.Proximity.WhenReadingTaken().Subscribe(reading =>
                           {
                               IsSavingBattery = reading;
                           });
        }

        /// <summary>
        /// The flag is reset before disposing, so brightness is restored even if no further reading
        /// arrives.
        /// </summary>
        private void StopReducingBatteryDraining()
        {
            IsSavingBattery = false;
            batteryDrainingReducer?.Dispose();
        }

        /// <summary>
        /// Any failed action closes the popup, whichever tag it concerns. In None mode an
        /// unrecognized-card alert follows, and in ShopChest mode BAD_REQUEST is reported as a
        /// locked chest and every other error as an unrecognized chest. Bluetooth and Wifi show
        /// nothing.
        /// </summary>
        private void App_ActionFailed(object sender, Cyvatec.Communication.NFC.Lib.Event.ActionFailedEventArgs e)
        {
            Debug.WriteLine("Error " + e.Action + " " + e.Error);
            StopDisplayingCard();

            if (connectivity == Connectivities.None)
                alertService.LongAlert(AppResources.UnrecognizedCard);
            else if (connectivity == Connectivities.ShopChest)
            {
                if (e.Error == Cyvatec.Communication.Abstraction.Core.CardError.BAD_REQUEST)
                {
                    alertService.LongAlert(AppResources.ShopChestLocked);
                }
                else
                {
                    alertService.LongAlert(AppResources.UnrecognizedChest);
                }
            }
        }

        private void App_ActionSucceeded(object sender, Cyvatec.Communication.NFC.Lib.Event.ActionSucceedEventArgs e)
        {
            // Results for any tag other than the one read last are dropped; ITag is an interface
            // type, so the comparison is by reference.
            if (e.Tag != tag)
                return;

            switch (e.Action)
            {
                case Cyvatec.Communication.Abstraction.Core.Action.READ_CARD:
                    // The header decoded from the card's payload decides which follow-up reads are
                    // sent.
                    Header header = new Mask(e.Tag.Payload).Header;
                    if (connectivity == Connectivities.None)
                    {
                        // Besides the CHAMPION family, a card also qualifies when the top three
                        // bits of the first payload byte equal 4. For example, 0x80 >> 5 = 4.
                        if (header.Family == EFamily.CHAMPION || e.Tag.Payload[0] >> 5 == 4)
                        {
                            // GetCard's task is waited on with .Result, which blocks this handler
                            // until the lookup finishes. The five follow-up reads then report back
                            // through this same handler, each filling one field of pendingCard.
                            pendingCard = new Infrastructure.Services.Common.CardManager(restService).GetCard(header.Edition, header.Id, true).Result;
                            app.GetRelics().Execute(null, tag);
                            app.ReadName().Execute(null, tag);
                            app.IsSealed().Execute(null, tag);
                            app.GetTraits().Execute(null, tag);
                            app.GetLevel().Execute(null, tag);
                        }
                        else if (header.Family == EFamily.ACTION)
                        {
                            // Action cards add only faction and level to the looked-up card.
                            pendingCard = new Infrastructure.Services.Common.CardManager(restService).GetCard(header.Edition, header.Id, false).Result;
                            app.GetFaction().Execute(null, tag);
                            app.GetLevel().Execute(null, tag);
                        }
                        else
                        {
                            StopDisplayingCard();
                            alertService.LongAlert(AppResources.UnrecognizedCard);
                            // break skips the hand-off below, so the details view model is not
                            // given a card here; StopDisplayingCard has already queued its reset
                            // to null.
                            break;
                        }
                    }
                    else if (connectivity == Connectivities.ShopChest)
                    {
                        if (header.Family == EFamily.CONTAINER)
                        {
                            // Containers are not looked up; only the edition and id from the
                            // header are kept, and the reward message waits until the popup
                            // closes.
                            pendingCard = new Card()
                            {
                                Edition = header.Edition,
                                Id = header.Id
                            };
                            needsChestDialog = true;
                        }
                        else
                        {
                            StopDisplayingCard();
                            alertService.LongAlert(AppResources.UnrecognizedChest);
                            break;
                        }
                    }

                    // Follow-up results that arrive later write into pendingCard after this
                    // assignment.
                    if (pendingCard != null)
                    {
                        App.Locator.CardDetailsViewModel.Card = pendingCard;
                    }
                    break;

                case Cyvatec.Communication.Abstraction.Core.Action.GET_LEVEL:
                    // Level and faction are each taken from the first payload byte.
                    byte level = e.Tag.Payload[0];
                    if (pendingCard != null)
                    {
                        pendingCard.Level = level;
                    }
                    break;

                case Cyvatec.Communication.Abstraction.Core.Action.GET_FACTION:
                    byte faction = e.Tag.Payload[0];
                    if (pendingCard != null)
                        pendingCard.Faction = faction;
                    break;

                case Cyvatec.Communication.Abstraction.Core.Action.GET_RELICS:
                    byte[] relicBytes = e.Tag.Payload;
                    if (pendingCard != null)
                    {
                        // The payload is walked in four-byte records: byte 0 is the edition, byte
                        // 2 is the id, bytes 1 and 3 are not read, and a record starting with 0xFF
                        // is skipped. For example, {1, 0, 7, 0, 0xFF, 0, 0, 0} adds one relic with
                        // Edition 1 and Id 7. The length must be a multiple of four, or the i + 2
                        // access can run past the end.
                        for (int i = 0; i < relicBytes.Length; i += 4)
                        {
                            if (relicBytes[i] == 0xFF)
                                continue;
                            Card.CardFields cardFields = new Card.CardFields()
                            {
                                Edition = relicBytes[i],
                                Id = relicBytes[i + 2]
                            };
                            pendingCard.Relics.Add(new Card() { Fields = cardFields });
                        }
                    }
                    break;

                case Cyvatec.Communication.Abstraction.Core.Action.GET_TRAITS:
                    byte[] traitBytes = e.Tag.Payload;
                    if (pendingCard != null)
                    {
                        // Same four-byte record layout and 0xFF skip as the relics above.
                        for (int i = 0; i < traitBytes.Length; i += 4)
                        {
                            if (traitBytes[i] == 0xFF)
                                continue;
                            Card.CardFields cardFields = new Card.CardFields()
                            {
                                Edition = traitBytes[i],
                                Id = traitBytes[i + 2]
                            };
                            pendingCard.Traits.Add(new Card() { Fields = cardFields });
                        }
                    }
                    break;

                case Cyvatec.Communication.Abstraction.Core.Action.READ_NAME:
                    // The whole payload is decoded as UTF-8, so every byte, trailing zero bytes
                    // included, ends up in the name.
                    string name = Encoding.UTF8.GetString(e.Tag.Payload);
                    if (pendingCard != null)
                        pendingCard.PersonalName = name;
                    break;

                case Cyvatec.Communication.Abstraction.Core.Action.IS_SEALED:
                    // BitConverter.ToBoolean is true when the first byte is non-zero; later bytes
                    // are ignored.
                    bool isSealed = BitConverter.ToBoolean(e.Tag.Payload, 0);
                    if (pendingCard != null)
                        pendingCard.IsSealed = isSealed;
                    break;

                case Cyvatec.Communication.Abstraction.Core.Action.READ_EXP:
                    // Needs at least four bytes, read in the machine's byte order; on a
                    // little-endian device {0x10, 0, 0, 0} gives 16.
                    int experience = BitConverter.ToInt32(e.Tag.Payload, 0);
                    if (pendingCard != null)
                        pendingCard.Experience = experience;
                    break;
            }
        }

        /// <summary>
        /// One popup page is created lazily and reused for every tag. The progress indicator is
        /// switched on before the push, and the push is posted to the UI thread without being
        /// awaited.
        /// </summary>
        private void StartDisplayCard()
        {
            if (cardDetailsPage == null)
            {
                cardDetailsPage = new CardDetailsPage();
            }

            App.Locator.CardDetailsViewModel.IsProgressVisible = true;
            Device.BeginInvokeOnMainThread(() => PopupNavigation.Instance.PushAsync(cardDetailsPage, true));
        }

        private void StopDisplayingCard()
        {
            // Posted to the UI thread because this runs from tag and action callbacks. PopAsync is
            // not awaited, so only exceptions thrown synchronously in this block are caught;
            // IndexOutOfRangeException and FormatException are swallowed, and any other type
            // propagates.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    App.Locator.CardDetailsViewModel.Card = null;
                    PopupNavigation.Instance.PopAsync(true);
                    // The chest reward message appears only after a container read in ShopChest
                    // mode, and at most once for each such read.
                    if (connectivity == Connectivities.ShopChest && needsChestDialog)
                    {
                        needsChestDialog = false;
                        dialogService.ShowMessage(AppResources.ShopChestReward1 + " " + AppResources.ShopChestReward2, AppResources.ShopChest);
                    }
                }
                catch (IndexOutOfRangeException)
                {
                }
                catch (FormatException)
                {
                }
            });
        }

        /// <summary>
        /// Result of an activation attempt: Done means the link was already past DISABLED, Doing
        /// means it was just set to ENABLED, and Dont means it stays DISABLED for now because an
        /// enable was requested or the radio is unavailable.
        /// </summary>
        private enum ActivationState
        {
            Dont, Done, Doing
        }

        private ActivationState ActivateBluetooth()
        {
            if (BluetoothState != ServiceStates.DISABLED)
            {
                return ActivationState.Done;
            }

            // StateChanged is attached before the enabled check, so a later transition after
            // Enable() reaches BluetoothService_StateChanged and flows into BluetoothState.
            if (bluetoothService != null && bluetoothService.IsAvailable)
            {
                bluetoothService.StateChanged += BluetoothService_StateChanged;
                if (bluetoothService.IsEnabled)
                {
                    BluetoothState = ServiceStates.ENABLED;
                    return ActivationState.Doing;
                }
                // Enable() only requests the radio; control falls through to report DISABLED and
                // Dont, and setupRunning stays set until an ENABLED state arrives.
                bluetoothService.Enable();
            }
            else
            {
                // No radio will ever report ENABLED, so setup ends here.
                setupRunning = false;
            }

            // DISABLED always re-runs its branch, so the icon and the Reader show the disabled
            // state while waiting.
            BluetoothState = ServiceStates.DISABLED;
            return ActivationState.Dont;
        }

        /// <summary>
        /// Detaching StateChanged here pairs with the attach in ActivateBluetooth; the state setter
        /// then resets the icon and the Reader.
        /// </summary>
        private void DeactivateBluetooth()
        {
            if (bluetoothService != null)
            {
                bluetoothService.IsActivated = false;
                bluetoothService.StateChanged -= BluetoothService_StateChanged;
                BluetoothState = ServiceStates.DISABLED;
            }
        }

        /// <summary>
        /// Forwards every radio state into the BluetoothState setter, where its same-value guard
        /// applies.
        /// </summary>
        private void BluetoothService_StateChanged(object sender, ServiceStates state)
        {
            BluetoothState = state;
        }

        /// <summary>
        /// Same flow as ActivateBluetooth, for the Wi-Fi service, including the release of
        /// setupRunning when the radio is unavailable.
        /// </summary>
        private ActivationState ActivateWifi()
        {
            if (WifiState != ServiceStates.DISABLED)
            {
                return ActivationState.Done;
            }

            if (wifiService != null && wifiService.IsAvailable)
            {
                wifiService.StateChanged += WifiService_StateChanged;

                if (wifiService.IsEnabled)
                {
                    WifiState = ServiceStates.ENABLED;
                    return ActivationState.Doing;
                }
                else
                {
                    wifiService.Enable();
                }
            }
            else
            {
                setupRunning = false;
            }

            WifiState = ServiceStates.DISABLED;
            return ActivationState.Dont;
        }

        private void DeactivateWifi()
        {
            if (wifiService != null)
            {
                wifiService.IsActivated = false;
                wifiService.StateChanged -= WifiService_StateChanged;
                WifiState = ServiceStates.DISABLED;
            }
        }

        private void WifiService_StateChanged(object sender, ServiceStates state)
        {
            WifiState = state;
        }

        /// <summary>
        /// Brings up the phone's own NFC listener after SetConnectivity; once NfcState is past
        /// DISABLED, it is left alone. When the NFC service is missing or unavailable, the page
        /// navigates back.
        /// </summary>
        private void ActivateNfc()
        {
            if (NfcState != ServiceStates.DISABLED)
            {
                return;
            }
            else if (NfcState == ServiceStates.DISABLED && nfcService != null && nfcService.IsAvailable)
            {
                // A handler left by an earlier setup while NFC stayed off is not attached twice.
                nfcService.StateChanged -= NfcService_StateChanged;
                nfcService.StateChanged += NfcService_StateChanged;
                if (nfcService.IsEnabled)
                {
                    NfcState = ServiceStates.ENABLED;
                }
                else
                {
                    // Enable() requests NFC; NfcService_StateChanged then sets NfcState, and an
                    // ENABLED report attaches TagFound.
                    nfcService.Enable();
                }
            }
            else
            {
                navigationService.GoBack();
            }
        }

        private void NfcService_StateChanged(object sender, ServiceStates state)
        {
            NfcState = state;
        }

        /// <summary>
        /// Handles one tag at a time: TagFound is detached and TagLost attached, so further tags
        /// are ignored until NfcState is set to ENABLED again, the only place TagFound is
        /// re-attached. Because this is async void, exceptions here are not returned to the event's
        /// raiser.
        /// </summary>
        private async void NfcService_TagFound(object sender, TagFoundEventArgs tagInfo)
        {
            nfcService.TagFound -= NfcService_TagFound;
            nfcService.TagLost += NfcService_TagLost;

            switch (connectivity)
            {
                case Connectivities.Bluetooth:
                    // Link modes forward only the tag technology and UID, as a TagFoundMessage.
                    bluetoothService.Send(new TagFoundMessage(tagInfo.NfcTech, tagInfo.Uid));
                    break;

                case Connectivities.Wifi:
                    wifiService.Send(new TagFoundMessage(tagInfo.NfcTech, tagInfo.Uid));
                    break;

                case Connectivities.ShopChest:
                case Connectivities.None:

                    // Only MIFARE Ultralight and DESFire tags are read locally. Any other
                    // technology raises an alert and returns, with TagLost still attached, so
                    // removing the tag still resets the reader.
                    if (tagInfo.NfcTech == NfcTechs.MifareUltralight)
                    {
                        tag = new Cyvatec.Communication.NFC.Lib.TagType.MfUltralight(tagInfo.Uid);
                    }
                    else if (tagInfo.NfcTech == NfcTechs.DESFire)
                    {
                        tag = new Cyvatec.Communication.NFC.Lib.TagType.DESFire(tagInfo.Uid);
                    }
                    else
                    {
                        alertService.LongAlert(AppResources.UnrecognizedCard);
                        return;
                    }

                    // The popup is shown before the read starts, and the tag field is set first
                    // because App_ActionSucceeded filters results by it. Task.Run moves the read
                    // off the calling thread.
                    StartDisplayCard();
                    await Task.Run(() => app.Read().Execute(null, tag));
                    break;
            }
        }

        /// <summary>
        /// Detaches itself, so one loss is handled for each found tag; in the local modes the popup
        /// is closed and the reader returns to WORKING.
        /// </summary>
        private void NfcService_TagLost(object sender, EventArgs e)
        {
            nfcService.TagLost -= NfcService_TagLost;

            switch (connectivity)
            {
                case Connectivities.Bluetooth:
                    bluetoothService.Send(new TagLostMessage());
                    break;

                case Connectivities.Wifi:
                    wifiService.Send(new TagLostMessage());
                    break;

                case Connectivities.ShopChest:
                case Connectivities.None:
                    StopDisplayingCard();
                    Reader.State = ServiceStates.WORKING;
                    break;
            }
        }

        /// <summary>
        /// Builds the icon name as ic_ + name + _white_24dp, with INTERRUPTED taking priority over
        /// the mode; for example, Bluetooth with CONNECTED gives ic_bluetooth_connected_white_24dp.
        /// The None and ShopChest modes, and any state not listed for a mode, leave the name part
        /// empty.
        /// </summary>
        private ImageSource GetConnectivityStateIcon(Connectivities connectivity, ServiceStates state)
        {
            string stateIconPath = string.Empty;

            if (state == ServiceStates.INTERRUPTED)
            {
                stateIconPath = "not_interested";
            }
            else
            {
                switch (connectivity)
                {
                    case Connectivities.Bluetooth:
                        switch (state)
                        {
                            case ServiceStates.CONNECTED:
                                stateIconPath = "bluetooth_connected";
                                break;

                            case ServiceStates.ENABLED:
                                stateIconPath = "bluetooth_searching";
                                break;

                            case ServiceStates.DISABLED:
                                stateIconPath = "bluetooth_disabled";
                                break;
                        }
                        break;

                    case Connectivities.Wifi:
                        switch (state)
                        {
                            case ServiceStates.ENABLED:
                                stateIconPath = "network_check";
                                break;

                            case ServiceStates.CONNECTED:
                                stateIconPath = "network_wifi";
                                break;

                            case ServiceStates.DISABLED:
                                stateIconPath = "signal_wifi_off";
                                break;
                        }
                        break;

                    case Connectivities.None:
                        stateIconPath = "";
                        break;

                    case Connectivities.ShopChest:
                        stateIconPath = "";
                        break;
                }
            }

            return Infrastructure.Helpers.ImageSourceHelper.GetImageSource("ic_" + stateIconPath + "_white_24dp");
        }
    }
}
