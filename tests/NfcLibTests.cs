/*
 * Drives NFCCardLib on a SimulatedReader loaded from cards.json, with simulated DESFire and NTag
 * security. Every library event is recorded as a string, so a test can assert on the whole
 * sequence or on its last entry. A test presents a card, issues a read or write by name, and
 * checks the resulting Received, Updated or failure event. Some tests use reflection to reach
 * private members, either to raise a reader loss or to change a stored file before reading it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Cyvatec.Communication.NFC.Lib;
using Cyvatec.Communication.NFC.Lib.AppManager;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.Event;
using Cyvatec.Communication.NFC.Reader.Model;
using Cyvatec.Communication.Security.Core;
using NfcReader;
using Xunit;

namespace Vallavex.Tests
{
    /// <summary>
    /// The library's jobs through NFCCardLib, joined as examples/NfcLib joins it, on the simulated
    /// reader and the cards of stubs/NfcReader/cards.json.
    /// </summary>
    public class NfcLibJobTests
    {
        /// <summary>
        /// UIDs of the simulated cards; Game is the application key under which a card's files are
        /// stored.
        /// </summary>
        private const string Champion = "04A1B2C3D4E5F6", ActionCard = "04112233445566", Blank = "04AA", Game = "616F65";

        private readonly SimulatedReader reader = new SimulatedReader(Path.Combine(AppContext.BaseDirectory, "cards.json"));
        private readonly List<string> events = new List<string>();
        private readonly NFCCardLib lib;

        /// <summary>
        /// Builds each test's fixture in order: adapter, reader connector, per-tag-type security,
        /// event handlers, then AutoInitialize, so ProviderReady is already recorded when the test
        /// body runs.
        /// </summary>
        public NfcLibJobTests()
        {
            // NFCAdapter.Instance is one per process; each test takes a fresh adapter the same way.
            var adapter = (NFCAdapter)Activator.CreateInstance(typeof(NFCAdapter), true);
            adapter.AddConnector(reader);
            lib = new NFCCardLib(adapter, new Dictionary<ETagTypes, ISecurity>
            {
                [ETagTypes.DESFire] = new SimulatedDESFireSecurity(reader),
                [ETagTypes.NTag] = new SimulatedNTagSecurity(reader),
            });
            lib.ProviderReady += (s, e) => events.Add("ProviderReady " + e.CardProviderName);
            lib.CardDetected += (s, e) => events.Add("CardDetected " + e.ReaderName);
            lib.CardLost += (s, e) => events.Add("CardLost");
            lib.WaitingCard += (s, e) => events.Add("WaitingCard " + e.PendingAction);
            // Payloads are logged as uppercase hex, the form the expected strings use.
            lib.Received += (s, e) => events.Add($"Received {e.Action} {Convert.ToHexString((byte[])e.RawData.Data)}");
            lib.ReceivingFailed += (s, e) => events.Add($"ReceivingFailed {e.CardAction} {e.Error}");
            lib.Updated += (s, e) => events.Add("Updated " + e.UpdatedAction);
            lib.UpdatingFailed += (s, e) => events.Add($"UpdatingFailed {e.CardAction} {e.Error}");
            lib.AutoInitialize();
        }

        private void Present(string uid, ETagTypes type)
        {
            // Listening is switched on before each card appears, so detection events follow the
            // presentation.
            lib.ListeningOn();
            reader.Present(Convert.FromHexString(uid), type);
        }

        // As the example calls them: the library's commands, else the AppsManager's (IsSealed, Seal, UnSeal).
        private void Run(string command, params object[] args)
        {
            // A name is looked up on NFCCardLib first; a name it lacks, such as Seal or IsSealed,
            // falls through to the ApplicationsManager. Arguments are passed as given, so their
            // count and types must match the method.
            var method = typeof(NFCCardLib).GetMethod(command);
            if (method != null) method.Invoke(lib, args);
            else typeof(AppsManager).GetMethod(command).Invoke(lib.ApplicationsManager, args);
        }

        [Fact]
        public void ReaderIsInitialisedAndCardsAreDetectedAndLost()
        {
            Present(Champion, ETagTypes.DESFire);
            reader.Remove();

            // Exactly three events: the initialisation, then one detection and one loss for the
            // single card.
            Assert.Equal(new[] { "ProviderReady SimulatedReader", "CardDetected SimulatedReader", "CardLost" }, events);
        }

        [Fact]
        public void ReaderFoundAgainOrAnotherLostKeepsTheReaderAndItsCardEvents()
        {
            // A second AutoInitialize adds no second ProviderReady, as the expected events show.
            lib.AutoInitialize();
            // The backing delegate of ReaderLost is fetched by reflection and invoked directly to
            // simulate a reader going away.
            var readerLost = (ReadersLostEventHandler)typeof(SimulatedReader).GetField("ReaderLost", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reader);
            // The loss names OtherReader, not SimulatedReader, so the library keeps this reader
            // and later card events still arrive.
            readerLost(reader, new ReaderLostEventArgs("SIM1", "OtherReader"));
            Present(Champion, ETagTypes.DESFire);

            Assert.Equal(new[] { "ProviderReady SimulatedReader", "CardDetected SimulatedReader" }, events);
        }

        [Fact]
        public void ReleasingTwiceAndRestartingThePortLooperAtOnceDoNotThrow()
        {
            lib.Release();
            lib.Release();

            // A looper with null arguments is started and stopped twice in a row; the test passes
            // if nothing throws.
            var looper = new ComPortLooperThread(null, null);
            looper.Start();
            looper.Stop();
            looper.Start();
            looper.Stop();
        }

        [Fact]
        public void ActionAskedWithNoCardWaitsAndRunsWhenCardComes()
        {
            lib.ReadName();
            // With no card present the action is held, and WaitingCard names it.
            Assert.Equal("WaitingCard READ_NAME", events.Last());

            reader.Present(Convert.FromHexString(Champion), ETagTypes.DESFire);
            // Presenting the card, even without ListeningOn, runs the held read.
            Assert.Equal("Received READ_NAME 41726961", events.Last());
        }

        [Theory]
        [InlineData(Champion, ETagTypes.DESFire, "ReadName", "Received READ_NAME 41726961")]
        [InlineData(Champion, ETagTypes.DESFire, "ReadExp", "Received READ_EXP 010001FF01010000070000")]
        [InlineData(Champion, ETagTypes.DESFire, "GetLevel", "Received GET_LEVEL 05000000")]
        [InlineData(ActionCard, ETagTypes.NTag, "GetFaction", "Received GET_FACTION 02000000")]
        [InlineData(Champion, ETagTypes.DESFire, "IsSealed", "Received IS_SEALED 00")]
        public void TagReadsReceiveTheCardData(string uid, ETagTypes type, string command, string expected)
        {
            Present(uid, type);
            Run(command);

            // Only the expected prefix of the last event is compared.
            Assert.StartsWith(expected, events.Last());
        }

        // Before the signature check: byte 3 bit 0 = complete, bytes 0-1 = version 1.
        [Theory]
        [InlineData(3, 0x00, "ReceivingFailed READ_CARD FILE_UNCOMPLETE")]
        [InlineData(0, 0x02, "ReceivingFailed READ_CARD FILE_VERSION")]
        public void SignedReadRefusesIncompleteOrOldFiles(int index, byte value, string expected)
        {
            Present(Champion, ETagTypes.DESFire);
            // Changes file 0x01 of the Game application on the presented card before the read:
            // writing 0x00 at byte 3 clears the complete bit, and 0x02 at byte 0 changes the
            // version.
            reader.CardPresent.Applications[Game][0x01][index] = value;
            lib.ReadActive();

            Assert.Equal(expected, events.Last());
        }

        [Fact]
        public void SignedReadStopsAtThePurchaseCheck()
        {
            Present(Champion, ETagTypes.DESFire);
            // ReadActive may throw ArgumentException here; either way, no Received event may be
            // raised.
            try { lib.ReadActive(); } catch (ArgumentException) { }

            Assert.DoesNotContain(events, e => e.StartsWith("Received"));
        }

        [Theory]
        [InlineData(ETagTypes.DESFire, "WriteName", "WRITE_NAME", "Hero")]
        [InlineData(ETagTypes.DESFire, "WritePassive", "WRITE_PASSIVE", 3)]
        [InlineData(ETagTypes.DESFire, "WriteActive", "WRITE_ACTIVE", 3)]
        [InlineData(ETagTypes.DESFire, "WriteCard", "WRITE_CARD")]
        [InlineData(ETagTypes.DESFire, "WriteAuth", "WRITE_AUTH")]
        [InlineData(ETagTypes.DESFire, "Auth", "READ_AUTH")]
        [InlineData(ETagTypes.DESFire, "AugmentLevel", "AUGMENT_LEVEL")]
        [InlineData(ETagTypes.DESFire, "ResetExp", "RESET_EXP")]
        [InlineData(ETagTypes.DESFire, "AddSkin", "ADD_SKIN", 9, true)]
        [InlineData(ETagTypes.DESFire, "SetActiveSkin", "SET_SKIN", (byte)1)]
        [InlineData(ETagTypes.DESFire, "AddRelic", "ADD_RELIC", 1, 7, (byte)0)]
        [InlineData(ETagTypes.DESFire, "RemoveRelic", "REMOVE_RELIC", (byte)0)]
        [InlineData(ETagTypes.DESFire, "AddTrait", "ADD_TRAIT", 1, 7, (byte)0)]
        [InlineData(ETagTypes.DESFire, "RemoveTrait", "REMOVE_TRAIT", (byte)0)]
        [InlineData(ETagTypes.DESFire, "Seal", "SEAL")]
        [InlineData(ETagTypes.DESFire, "UnSeal", "UNSEAL")]
        [InlineData(ETagTypes.DESFire, "Format", "FORMAT_CARD")]
        [InlineData(ETagTypes.DESFire, "Personnalize", "PERSO_CARD")]
        [InlineData(ETagTypes.NTag, "SetFaction", "SET_FACTION", 5)]
        public void SecuredWritesRaiseUpdatedWithTheirAction(ETagTypes type, string command, string action, params object[] args)
        {
            Present(type == ETagTypes.DESFire ? Champion : ActionCard, type);
            // Champion is the DESFire card and ActionCard the NTag one; args is the params tail of
            // the InlineData and is passed unchanged to the command.
            Run(command, args);

            Assert.Equal("Updated " + action, events.Last());
        }

        [Theory]
        [InlineData(Champion, ETagTypes.DESFire, "WriteName", "Hero", "ReadName", "Received READ_NAME 4865726F")]
        [InlineData(Champion, ETagTypes.DESFire, "Seal", null, "IsSealed", "Received IS_SEALED 01")]
        [InlineData(Champion, ETagTypes.DESFire, "AugmentLevel", null, "GetLevel", "Received GET_LEVEL 06000000")]
        [InlineData(ActionCard, ETagTypes.NTag, "SetFaction", 5, "GetFaction", "Received GET_FACTION 05000000")]
        public void SecuredWriteIsReadBack(string uid, ETagTypes type, string write, object arg, string read, string expected)
        {
            Present(uid, type);
            // A null arg stands for a write that takes no arguments.
            Run(write, arg == null ? new object[0] : new[] { arg });
            Run(read);

            // Reading after the write shows the change reached the simulated card; for example,
            // AugmentLevel moves GET_LEVEL from 05000000 to 06000000.
            Assert.Equal(expected, events.Last());
        }

        [Fact]
        public void SecurityRefusalRaisesUpdatingFailed()
        {
            Present(ActionCard, ETagTypes.NTag);
            // WriteName on the NTag action card is refused by its security and reported with error
            // UNKNOWN.
            lib.WriteName("Hero");

            Assert.Equal("UpdatingFailed WRITE_NAME UNKNOWN", events.Last());
        }

        [Fact]
        public void UnknownTagTypeIsDetectedButNotRead()
        {
            lib.ReadName();
            // The read is queued first; an Unknown tag is still reported as detected, but the
            // queued read fails.
            reader.Present(Convert.FromHexString(Blank), ETagTypes.Unknown);

            Assert.Equal(new[] { "CardDetected SimulatedReader", "ReceivingFailed READ_NAME CONNECTION_FAILED" }, events.TakeLast(2));
        }

        [Fact]
        public void CommandTheCardCannotAnswerFailsWithConnectionFailed()
        {
            // The Blank card cannot answer GET_LEVEL, so the failure is reported as
            // CONNECTION_FAILED, the same code the Unknown tag gets.
            Present(Blank, ETagTypes.DESFire);
            lib.GetLevel();

            Assert.Equal("ReceivingFailed GET_LEVEL CONNECTION_FAILED", events.Last());
        }
    }
}
