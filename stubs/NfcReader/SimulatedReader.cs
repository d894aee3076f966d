// Stand-in for an NFC reader device and its connector (no hardware here): one simulated reader on
// which cards are presented and removed by hand; it answers the raw commands the library sends
// (DESFire SelectApplication and ReadData, Ultralight FAST_READ) from the presented card.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyvatec.Communication.Abstraction;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.Event;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Event;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using Cyvatec.Communication.NFC.Reader.Model;

namespace NfcReader
{
    public class SimulatedReader : INFCDevice, IDeviceConnector
    {
        public const string PORT = "SIM0";

        private string selectedApplication;

        public SimulatedReader(string cardsFile)
        {
            Cards = SimulatedCard.Load(cardsFile);
        }

        public List<SimulatedCard> Cards { get; private set; }

        /// <summary>
        /// Card in the field, reported or not yet.
        /// </summary>
        public SimulatedCard CardPresent { get; private set; }

        public string Name => "SimulatedReader";
        public ECardProviderType ProviderType => ECardProviderType.ComPort;
        public string ConnectorName => "sim";
        public bool IsConnectorReady => true;
        public bool IsInitialized { get; private set; }
        public bool IsListening { get; private set; }
        public bool IsCardConnected { get; private set; }

        public event ReadersFoundEventHandler ReadersFound;
        public event ReadersLostEventHandler ReaderLost;
        public event ReaderFoundEventHandler ReaderFound;
        public event ReaderNotFoundEventHandler ReaderNotFound;
        public event InitializeSuccessEventHandler InitializeSucceeded;
        public event InitializeFailedEventHandler InitializeFailed;
        public event ReleaseSuccessEventHandler ReleaseSuccess;
        public event ReleaseFailedEventHandler ReleaseFailed;
        public event Cyvatec.Communication.NFC.Reader.Core.CardDetectedEventHandler CardDetected;
        public event Cyvatec.Communication.NFC.Reader.Core.CardLostEventHandler CardLost;
        public event StartListeningSuccessEventHandler StartListeningSuccess;
        public event StartListeningFailedEventHandler StartListeningFailed;
        public event StopListeningSuccessEventHandler StopListeningSuccess;
        public event StopListeningFailedEventHandler StopListeningFailed;

        public void CheckAllDevicesPresence()
        {
            ReadersFound?.Invoke(this, new ReadersFoundEventArgs(new Dictionary<string, string> { { PORT, Name } }));
        }

        public bool InitializeReader(string port, InitializeSuccessEventHandler succes, InitializeFailedEventHandler failed)
        {
            InitializeSucceeded += succes;
            InitializeFailed += failed;
            Initialize(port);
            return true;
        }

        public void CheckReaderPresence(string[] comPorts)
        {
            if (comPorts.Contains(PORT)) ReaderFound?.Invoke(this, new ReaderFoundEventArgs(new[] { PORT }));
            else ReaderNotFound?.Invoke(this);
        }

        /// <summary>
        /// Takes a port or the adapter's "reader:port" name.
        /// </summary>
        public void Initialize(string comPort)
        {
            IsInitialized = true;
            InitializeSucceeded?.Invoke(this, new InitializeSuccessEventArgs(comPort.Split(':').Last()));
        }

        public void Initialize(Stream stream, string address) => Initialize(address);

        public void StartListening()
        {
            IsListening = true;
            StartListeningSuccess?.Invoke(this);
            if (CardPresent != null && !IsCardConnected) Detect();
        }

        public void StopListening()
        {
            IsListening = false;
            StopListeningSuccess?.Invoke(this);
        }

        public void Release()
        {
            Remove();
            IsInitialized = IsListening = false;
            ReleaseSuccess?.Invoke(this);
        }

        /// <summary>
        /// Puts the card with this uid in the field (a blank one of this type when the file has none);
        /// it is reported as soon as the reader listens.
        /// </summary>
        public void Present(byte[] uid, ETagTypes type)
        {
            Remove();
            CardPresent = Cards.FirstOrDefault(c => c.Uid.SequenceEqual(uid));
            if (CardPresent == null) Cards.Add(CardPresent = new SimulatedCard { Uid = uid, Type = type });
            if (IsListening) Detect();
        }

        public void Remove()
        {
            var card = CardPresent;
            CardPresent = null;
            selectedApplication = null;
            if (card != null && IsCardConnected)
            {
                IsCardConnected = false;
                CardLost?.Invoke(this, new CardLostEventArgs(card.Uid));
            }
        }

        private void Detect()
        {
            IsListening = false;
            IsCardConnected = true;
            CardDetected?.Invoke(this, new CardDetectedEventArgs(CardPresent.Uid, CardPresent.Type));
        }

        /// <summary>
        /// Returns the data without status bytes; any other command, or no card, throws.
        /// </summary>
        public byte[] SendRawCommand(byte[] command)
        {
            var card = IsCardConnected ? CardPresent : null;
            // A real DESFire card also accepts AID 000000 to select the card level; here only an
            // AID among the card's applications is selected, so that one throws unless present.
            if (card?.Type == ETagTypes.DESFire && command.Length == 9 && command[0] == 0x90 && command[1] == 0x5A)
            {
                string aid = Convert.ToHexString(command.Skip(5).Take(3).Reverse().ToArray());
                if (!card.Applications.ContainsKey(aid)) throw new SendCommandException();
                selectedApplication = aid;
                return new byte[0];
            }
            // Any file of the selected application is read without authentication, where a real
            // card first requires it for files whose read access is keyed.
            if (card?.Type == ETagTypes.DESFire && command.Length == 13 && command[0] == 0x90 && command[1] == 0xBD
                && selectedApplication != null && card.Applications[selectedApplication].TryGetValue(command[5], out var file))
            {
                int offset = command[6] | command[7] << 8 | command[8] << 16;
                int length = command[9] | command[10] << 8 | command[11] << 16;
                if (length == 0) length = file.Length - offset;
                if (offset + length <= file.Length) return file.Skip(offset).Take(length).ToArray();
            }
            if (card?.Type == ETagTypes.NTag && command.Length == 3 && command[0] == 0x3A && command[1] <= command[2]
                && (command[2] + 1) * 4 <= card.Pages.Length)
            {
                return card.Pages.Skip(command[1] * 4).Take((command[2] - command[1] + 1) * 4).ToArray();
            }
            // Every failure throws the same exception, where a real DESFire or NTAG card answers
            // with a distinct status or NAK, such as application not found or boundary error.
            throw new SendCommandException();
        }
    }
}
