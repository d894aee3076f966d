// Stand-in for the game's card securities (the caller's IDESFireSecurity and INTagSecurity, which
// write the protected files): each write is applied to the simulated card with that TagUid on the
// reader, where the library's read commands look; false when no such card is there. It signs
// nothing, so the signed files it writes stay uncertified.
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvatec.Communication.NFC.Reader.Model;
using Cyvatec.Communication.Security.Core;

namespace NfcReader
{
    public abstract class SimulatedSecurity : ISecurity
    {
        /// <summary>
        /// Header of a complete, current signed file: version 1, mode 1, complete flag.
        /// </summary>
        protected static readonly byte[] FILE_HEADER = { 0x01, 0x00, 0x01, 0xFF };

        private readonly SimulatedReader reader;
        private readonly ETagTypes type;

        protected SimulatedSecurity(SimulatedReader reader, ETagTypes type)
        {
            this.reader = reader;
            this.type = type;
        }

        public string SessionToken { get; set; }
        public string APIUrl { get; set; }
        public byte[] TagUid { get; set; }

        protected SimulatedCard Card
        {
            get
            {
                var card = reader.CardPresent;
                return card != null && card.Type == type && TagUid != null && card.Uid.SequenceEqual(TagUid) ? card : null;
            }
        }

        /// <summary>
        /// Writes change the simulated bytes directly, with none of the key authentication a real
        /// card needs before writing a protected file.
        /// </summary>
        protected static bool Write(byte[] target, int offset, byte[] data)
        {
            if (target == null || offset + data.Length > target.Length) return false;
            Array.Copy(data, 0, target, offset, data.Length);
            return true;
        }
    }

    public class SimulatedDESFireSecurity : SimulatedSecurity, IDESFireSecurity
    {
        public const string CHAMPION = "636861", GAME = "616F65", AUTH = "6F7468";
        public const byte LEVEL_FILE = 0x01, STUFF_FILE = 0x02, NAME_FILE = 0x03, SEAL_FILE = 0x04, PASSIVE_FILE = 0x00, ACTIVE_FILE = 0x01;
        // Stuff file: header 4, summary 4 (active skin slot, skin count, experience 2), skins, relics, traits 40 each, signature 50.
        private const int SUMMARY = 4, SKINS = 8, RELICS = 48, TRAITS = 88, STUFF_SIZE = 178;
        private static readonly byte[] EMPTY_SLOT = { 0xFF, 0xFF, 0xFF, 0xFF };

        public SimulatedDESFireSecurity(SimulatedReader reader) : base(reader, ETagTypes.DESFire)
        {
        }

        private byte[] File(string aid, byte id)
        {
            return Card != null && Card.Applications.TryGetValue(aid, out var app) && app.TryGetValue(id, out var file) ? file : null;
        }

        public bool WriteAuthFile() => Write(File(AUTH, 0x00), 0, TagUid);
        public bool WriteNameFile(byte[] name) => Write(File(CHAMPION, NAME_FILE), 0, name.Concat(new byte[16]).Take(16).ToArray());
        public bool WriteActiveFile(int talent) => Write(File(GAME, ACTIVE_FILE), 0, FILE_HEADER.Concat(BitConverter.GetBytes(talent)).ToArray());
        public bool WritePassiveFile(int talent) => Write(File(GAME, PASSIVE_FILE), 0, FILE_HEADER.Concat(BitConverter.GetBytes(talent)).ToArray());
        public bool WriteCard() => WriteActiveFile(0) && WritePassiveFile(0);
        public bool ResetExpFile() => Write(File(CHAMPION, STUFF_FILE), SUMMARY + 2, new byte[2]);
        public bool SetActiveSkin(byte slot) => Write(File(CHAMPION, STUFF_FILE), SUMMARY, new[] { slot });
        public bool AddRelic(byte[] relic, byte slot) => slot < 10 && Write(File(CHAMPION, STUFF_FILE), RELICS + slot * 4, relic);
        public bool RemoveRelic(byte slot) => slot < 10 && Write(File(CHAMPION, STUFF_FILE), RELICS + slot * 4, EMPTY_SLOT);
        public bool AddTrait(byte[] trait, byte slot) => slot < 10 && Write(File(CHAMPION, STUFF_FILE), TRAITS + slot * 4, trait);
        public bool RemoveTrait(byte slot) => slot < 10 && Write(File(CHAMPION, STUFF_FILE), TRAITS + slot * 4, EMPTY_SLOT);
        public bool Seal() => Write(File(CHAMPION, SEAL_FILE), 0, new byte[] { 0x01 });
        public bool UnSeal() => Write(File(CHAMPION, SEAL_FILE), 0, new byte[] { 0x00 });

        public bool AugmentLevel()
        {
            var level = File(CHAMPION, LEVEL_FILE);
            return level != null && Write(level, 0, BitConverter.GetBytes((short)(BitConverter.ToInt16(level, 0) + 1)));
        }

        public bool AddSkin(byte[] skin, bool active)
        {
            var stuff = File(CHAMPION, STUFF_FILE);
            if (stuff == null || stuff[SUMMARY + 1] >= 10) return false;
            byte count = stuff[SUMMARY + 1]++;
            if (active) stuff[SUMMARY] = (byte)(count + 1);
            return Write(stuff, SKINS + count * 4, skin);
        }

        public bool Format()
        {
            Card?.Applications.Clear();
            return Card != null;
        }

        public bool Personnalize()
        {
            if (Card == null) return false;
            var stuff = FILE_HEADER.Concat(new byte[RELICS - 4]).Concat(Enumerable.Repeat((byte)0xFF, 80)).Concat(new byte[STUFF_SIZE - 128]).ToArray();
            // The applications get files only, with no keys or access rights, which a real DESFire
            // CreateApplication and CreateFile would set.
            Card.Applications[CHAMPION] = new Dictionary<byte, byte[]> { [LEVEL_FILE] = new byte[2], [STUFF_FILE] = stuff, [NAME_FILE] = new byte[16], [SEAL_FILE] = new byte[1] };
            Card.Applications[GAME] = new Dictionary<byte, byte[]> { [PASSIVE_FILE] = new byte[92], [ACTIVE_FILE] = new byte[84] };
            Card.Applications[AUTH] = new Dictionary<byte, byte[]> { [0x00] = new byte[272] };
            return true;
        }
    }

    public class SimulatedNTagSecurity : SimulatedSecurity, INTagSecurity
    {
        // Pages: the active file from page 4, then the meta page (faction, level).
        public const int ACTIVE_PAGE = 4, META_PAGE = 0x1A;

        public SimulatedNTagSecurity(SimulatedReader reader) : base(reader, ETagTypes.NTag)
        {
        }

        public bool WriteActiveFile(int talent) => Write(Card?.Pages, ACTIVE_PAGE * 4, FILE_HEADER.Concat(BitConverter.GetBytes(talent)).ToArray());
        public bool WriteCard() => WriteActiveFile(0);
        public bool SetFaction(byte faction) => Write(Card?.Pages, META_PAGE * 4, new[] { faction });
        public bool AugmentLevel() => Card != null && Write(Card.Pages, META_PAGE * 4 + 1, new[] { (byte)(Card.Pages[META_PAGE * 4 + 1] + 1) });
        public bool Personnalize() => Format() && WriteActiveFile(0);

        public bool Format()
        {
            if (Card == null) return false;
            Array.Clear(Card.Pages, ACTIVE_PAGE * 4, Card.Pages.Length - ACTIVE_PAGE * 4);
            return true;
        }
    }
}
