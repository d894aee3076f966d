/*
 * Reads and writes a card header: a family and edition byte, an id byte, family-specific data, an
 * event count, a two-byte Gid and the events. ParseHeader consumes everything up to and including
 * the event count, choosing ChampionData, ActionData or MetaData from the family, and each of
 * these removes its own bytes. The ref constructor then reads the Gid and each Event from the same
 * array, and ToBytes writes the fields back in that order. Types is neither written nor compared.
 */
namespace Cyvatec.Serializer.Abstraction.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class Header
    {
        public List<CardType> Types { get; private set; } = new List<CardType>();

        public Header(
            EFamily family,
            List<CardType> types,
            byte[] gid,
            byte id,
            byte edition,
            ISpecialData specialData,
            byte nbEvents,
            Event[] events)
        {
            this.Family = family;
            this.Types = types;
            this.Gid = gid;
            this.Id = id;
            this.Edition = edition;
            this.SpecialData = specialData;
            this.NbEvents = nbEvents;
            // A zero count always gets an empty array, so ToBytes can iterate Events even when no
            // array was passed.
            if (nbEvents > 0) this.Events = events;
            else this.Events = new Event[0];
        }

        public Header(ref byte[] bytes)
        {
            ParseHeader(ref bytes);
            // The Gid is read only when bytes remain after the event count; otherwise it stays
            // null.
            if (bytes.Length != 0)
            {
                Gid = new byte[2];
                Gid[0] = bytes[0];
                Gid[1] = bytes[1];
                bytes = bytes.Skip(2).ToArray();
            }
            // ParseHeader has already sized Events to NbEvents.
            for (int i = 0; i < this.NbEvents; i++)
            {
                this.Events[i] = new Event(ref bytes);
            }
        }

        public Header()
        {

        }

        public EFamily Family { get; private set; }

        public byte Edition { get; private set; }

        public Event[] Events { get; private set; }

        public byte[] Gid { get; private set; }

        public byte Id { get; private set; }

        public byte NbEvents { get; private set; }

        public ISpecialData SpecialData { get; private set; }

        public override bool Equals(object obj)
        {
            var item = obj as Header;
            if (item == null)
            {
                return false;
            }

            if (Family != item.Family)
            {
                return false;
            }

            // Gids match when both references are the same, including both null, or when both are
            // present with the same content.
            if (!(Gid == item.Gid || (Gid != null && item.Gid != null && Gid.SequenceEqual(item.Gid))))
            {
                return false;
            }

            if (Id != item.Id)
            {
                return false;
            }

            if (Edition != item.Edition)
            {
                return false;
            }

            if (!SpecialData.Equals(item.SpecialData))
            {
                return false;
            }

            if (NbEvents != item.NbEvents)
            {
                return false;
            }

            for (var i = 0; i < this.NbEvents; i++)
            {
                if (!Events[i].Equals(item.Events[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void ParseHeader(ref byte[] bytes)
        {
            // The top three bits select the family. Codes 1 and 4 both map to ACTION, and a byte
            // shifted right by 5 can only give 0 to 7.
            switch (bytes[0] >> 5)
            {
                case 0:
                    Family = EFamily.CHAMPION;
                    break;
                case 1:
                case 4: Family = EFamily.ACTION;
                    break;
                case 2: Family = EFamily.CONTAINER;
                    break;
                case 3: Family = EFamily.RELIC;
                    break;
                case 5: Family = EFamily.ARENA;
                    break;
                case 6: Family = EFamily.TRAIT;
                    break;
                case 7: Family = EFamily.MASTERY;
                    break;
            }
            
            // Clearing bits 5 to 7 leaves the low five bits as the edition, so 0b00100011 is
            // ACTION with edition 3.
            Edition = bytes[0];
            Edition &= 0b11011111;
            Edition &= 0b10111111;
            Edition &= 0b01111111;

            Id = bytes[1];
            bytes = bytes.Skip(2).ToArray();
            // The family decides how many bytes follow: 9 for a champion, 2 for an action and none
            // for the others.
            if (Family == EFamily.CHAMPION)
            {
                SpecialData = new ChampionData(ref bytes);
            }
            else if (Family == EFamily.ACTION)
            {
                SpecialData = new ActionData(ref bytes);
            }
            else
            {
                SpecialData = new MetaData();
            }

            
            // The event count comes right after the family data, so the special data parsers must
            // have removed exactly their own bytes.
            NbEvents = bytes[0];
            Events = new Event[NbEvents];
            bytes = bytes.Skip(1).ToArray();
        }

        public byte[] ToBytes()
        {
            byte familyCode = 0;
            switch (Family)
            {
                // CHAMPION falls to the default and keeps code 0. ACTION is always written as 1,
                // so a header read with code 4 comes back as 1.
                default: break;
                case EFamily.ACTION:
                    familyCode = 1;
                    break;
                case EFamily.CONTAINER:
                    familyCode = 2;
                    break;
                case EFamily.RELIC:
                    familyCode = 3;
                    break;
                case EFamily.ARENA:
                    familyCode = 5;
                    break;
                case EFamily.TRAIT:
                    familyCode = 6;
                    break;
                case EFamily.MASTERY:
                    familyCode = 7;
                    break;
            }

            // Edition is ORed in without a shift, so it must fit in five bits to leave the family
            // code intact.
            var bytes = new List<byte>() { (byte)((familyCode << 5) | Edition), Id };

            bytes.AddRange(SpecialData.ToBytes());
            bytes.Add(NbEvents);
            // Gid comes after NbEvents to match the order the ref constructor reads.
            bytes.AddRange(Gid);
            foreach (var e in Events)
            {
                bytes.AddRange(e.ToBytes());
            }

            return bytes.ToArray();
        }
    }
}
