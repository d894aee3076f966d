/*
 * Packs an action card's stats into a fixed two-byte record and reads it back. The first byte
 * holds Uses in its high four bits and Cost in its low four. The second byte holds Complexity in
 * bit 0 and one flag each for Bleeding, Lifesteal, Fatigue, Paralysis, Perforating, Critical and
 * Unstoppable in bits 1 to 7. The ref constructor parses those two bytes and hands the caller the
 * rest of the stream, and ToBytes writes the same layout. NbElements and Elements take part in
 * Equals but are not part of the bytes.
 */
using System;

namespace Cyvatec.Serializer.Abstraction.Model
{
    public class ActionData : ISpecialData
    {
        #region Constructor

        /// <summary>
        /// Keeps only the element list; every stat stays zero, so ToBytes yields two zero bytes for
        /// this instance.
        /// </summary>
        public ActionData(byte nbElements, byte[] elements)
        {
            NbElements = nbElements;
            Elements = elements;
        }

        public ActionData(
            byte uses,
            byte cost,
            byte complexity,
            byte fatigue,
            byte paralysis,
            byte bleeding,
            byte lifesteal,
            byte perforating,
            byte critical,
            byte unstoppable)
        {
            Uses = uses;
            Cost = cost;
            Complexity = complexity;
            Fatigue = fatigue;
            Paralysis = paralysis;
            Bleeding = bleeding;
            Lifesteal = lifesteal;
            Perforating = perforating;
            Critical = critical;
            Unstoppable = unstoppable;
            NbElements = 0;
            Elements = new byte[0];
        }

        /// <summary>
        /// Reads the first two bytes, then replaces the caller's array with what follows so the
        /// next parser can start at index 0; the array must hold at least Size bytes.
        /// </summary>
        public ActionData(ref byte[] bytes)
        {
            NbElements = 0;
            Elements = new byte[NbElements];
            // Clearing bits 4 to 7 leaves the low nibble: a first byte of 0x35 gives Cost 5, and
            // the shift below gives Uses 3.
            Cost = bytes[0];
            Cost &= 0b11101111;
            Cost &= 0b11011111;
            Cost &= 0b10111111;
            Cost &= 0b01111111;

            Uses = (byte)(bytes[0] >> 4);


            // Keeping only bit 0 makes Complexity a 0 or 1 value.
            Complexity = bytes[1];
            Complexity &= 0b11111101;
            Complexity &= 0b11111011;
            Complexity &= 0b11110111;
            Complexity &= 0b11101111;
            Complexity &= 0b11011111;
            Complexity &= 0b10111111;
            Complexity &= 0b01111111;

            // Each flag below shifts its bit down to position 0 and clears the bits above it, so a
            // second byte of 0b10000110 gives Bleeding 1, Lifesteal 1, Unstoppable 1 and every
            // other field 0.
            Bleeding = (byte)(bytes[1] >> 1);
            Bleeding &= 0b11111101;
            Bleeding &= 0b11111011;
            Bleeding &= 0b11110111;
            Bleeding &= 0b11101111;
            Bleeding &= 0b11011111;
            Bleeding &= 0b10111111;

            Lifesteal = (byte)(bytes[1] >> 2);
            Lifesteal &= 0b11111101;
            Lifesteal &= 0b11111011;
            Lifesteal &= 0b11110111;
            Lifesteal &= 0b11101111;
            Lifesteal &= 0b11011111;

            Fatigue = (byte)(bytes[1] >> 3);
            Fatigue &= 0b11111101;
            Fatigue &= 0b11111011;
            Fatigue &= 0b11110111;
            Fatigue &= 0b11101111;

            Paralysis = (byte)(bytes[1] >> 4);
            Paralysis &= 0b11111101;
            Paralysis &= 0b11111011;
            Paralysis &= 0b11110111;

            Perforating = (byte)(bytes[1] >> 5);
            Perforating &= 0b11111101;
            Perforating &= 0b11111011;

            Critical = (byte)(bytes[1] >> 6);
            Critical &= 0b11111101;

            // After a byte is shifted right by 7 only its top bit remains, so no mask is needed.
            Unstoppable = (byte)(bytes[1] >> 7);

            byte[] temp = new byte[bytes.Length - Size];
            Buffer.BlockCopy(bytes, Size, temp, 0, bytes.Length - Size);
            bytes = temp;
        }
        #endregion
        public byte Bleeding { get; private set; }

        public byte Complexity { get; private set; }

        public byte Cost { get; private set; }

        public byte Critical { get; private set; }

        public byte[] Elements { get; private set; }

        public byte Fatigue { get; private set; }

        public byte Lifesteal { get; private set; }

        public byte NbElements { get; private set; }

        public byte Paralysis { get; private set; }

        public byte Perforating { get; private set; }

        /// <summary>
        /// Fixed record length, used both to size the ToBytes buffer and to skip past the record
        /// when parsing.
        /// </summary>
        public int Size => 2;

        public byte Unstoppable { get; private set; }

        public byte Uses { get; private set; }

        /// <summary>
        /// Elements are compared only up to NbElements, so both arrays must hold at least that many
        /// entries.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = (ActionData) obj;

            if (NbElements != item.NbElements)
            {
                return false;
            }

            for (var i = 0; i < NbElements; i++)
            {
                if (Elements[i] != item.Elements[i])
                {
                    return false;
                }
            }

            return
                (Uses == item.Uses && Cost == item.Cost && Complexity == item.Complexity && Fatigue == item.Fatigue &&
                 Paralysis == item.Paralysis && Unstoppable == item.Unstoppable && Critical == item.Critical &&
                 Perforating == item.Perforating && Lifesteal == item.Lifesteal && Bleeding == item.Bleeding);
        }

        public override int GetHashCode()
        {
            // Built from fields Equals compares, so equal data hash alike.
            return HashCode.Combine(NbElements, Uses, Cost);
        }

        /// <summary>
        /// Rebuilds the layout the ref constructor reads by shifting each field back to its bit
        /// position and OR-ing them together; Uses 3 and Cost 5 give a first byte of 0x35.
        /// </summary>
        public byte[] ToBytes()
        {
            var tab = new byte[Size];
            var temp = (byte)(Uses << 4);
            tab[0] = (byte)(temp | Cost);

            var un = (byte)(Bleeding << 1);
            var deux = (byte)(Lifesteal << 2);
            var trois = (byte)(Fatigue << 3);
            var quatre = (byte)(Paralysis << 4);
            var cinq = (byte)(Perforating << 5);
            var six = (byte)(Critical << 6);
            var sept = (byte)(Unstoppable << 7);

            tab[1] = (byte)(un | deux | trois | quatre | cinq | six | sept | Complexity);

            return tab;
        }
    }
}
