/*
 * Serializes an event as four header bytes followed by its conditions. Bytes 0 and 1 hold End and
 * EndTurn. Byte 2 packs Start in its top three bits and StartTurn in its low five, and byte 3
 * packs Uses in its top five bits and NbConditions in its low three, so at most seven conditions
 * fit. ParseEvent reads the header, and the ref constructor then parses each Condition from the
 * same shrinking array; Priority, Moments and PlayerTurn are not written to the bytes.
 */
using System;

namespace Cyvatec.Serializer.Abstraction.Model
{
    public class Event
    {
        public Event(byte end, byte endTurn, byte start, byte startTurn, byte uses, byte priority, byte nbConditions, Condition[] conditions, byte[] moments, byte playerTurn)
        {
            End = end;
            EndTurn = endTurn;
            Start = start;
            StartTurn = startTurn;
            Uses = uses;
            NbConditions = nbConditions;
            Conditions = conditions;
            Priority = priority;
            Moments = moments;
            PlayerTurn = playerTurn;
        }

		public Event()
		{
		}

		/// <summary>
		/// ParseEvent has to run first so that NbConditions is known and the array starts at the
		/// first condition.
		/// </summary>
		public Event(ref byte[] bytes)
        {
            ParseEvent(ref bytes);
            Conditions = new Condition[NbConditions];
            for (int i = 0; i < NbConditions; i++)
            {
                Conditions[i] = new Condition(ref bytes);
            }
        }

        public Condition[] Conditions { get; private set; }

        public int ConditionsSize
        {
            get
            {
                int size = 0;
                foreach (var item in Conditions)
                {
                    size += item.Size;
                }
                return size;
            }
        }

        public byte End { get; private set; }

        public byte EndTurn { get; private set; }

        public byte[] Moments { get; private set; }

        public byte NbConditions { get; private set; }

        public byte PlayerTurn { get; private set; }

        public byte Priority { get; set; }

        /// <summary>
        /// Four header bytes plus each condition's own size, matching the buffer ToBytes allocates.
        /// </summary>
        public int Size => ConditionsSize + 4;

        public byte Start { get; private set; }

        public byte StartTurn { get; private set; }

        public byte Uses { get; private set; }

        /// <summary>
        /// Compares End, EndTurn, Start, StartTurn and the conditions in order; the other
        /// properties take no part.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = (Event) obj;
            if (End != item.End)
            {
                return false;
            }
            if (EndTurn != item.EndTurn)
            {
                return false;
            }
            if (Start != item.Start)
            {
                return false;
            }
            if (StartTurn != item.StartTurn)
            {
                return false;
            }
            if (NbConditions != item.NbConditions)
            {
                return false;
            }
            for (var i = 0; i < NbConditions; i++)
            {
                if (!Conditions[i].Equals(item.Conditions[i]))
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

        public void ParseEvent(ref byte[] bytes)
        {
            this.End = bytes[0];
            this.EndTurn = bytes[1];
            // Example: byte 2 = 0b01000011 gives Start 2 and, after bits 5 to 7 are cleared,
            // StartTurn 3.
            this.Start = (byte)(bytes[2] >> 5);
            this.StartTurn = bytes[2];
            this.StartTurn &= 0b11011111;
            this.StartTurn &= 0b10111111;
            this.StartTurn &= 0b01111111;

            // Example: byte 3 = 0b00010010 gives Uses 2 and, after bits 3 to 7 are cleared,
            // NbConditions 2.
            this.Uses = (byte)(bytes[3] >> 3);
            this.NbConditions = bytes[3];
            this.NbConditions &= 0b11110111;
            this.NbConditions &= 0b11101111;
            this.NbConditions &= 0b11011111;
            this.NbConditions &= 0b10111111;
            this.NbConditions &= 0b01111111;

            byte indice = 4;

            byte[] temp = new byte[bytes.Length - indice];
            Buffer.BlockCopy(bytes, indice, temp, 0, bytes.Length - indice);

            bytes = temp;
        }

        public byte[] ToBytes()
        {
            byte[] tab = new byte[4 + ConditionsSize];

            tab[0] = End;
            tab[1] = EndTurn;

            // Reverses the split made in ParseEvent: Start 2 and StartTurn 3 give 0b01000011
            // again.
            tab[2] = Start;
            tab[2] = (byte)(tab[2] << 5);
            tab[2] |= StartTurn;

            tab[3] = Uses;
            tab[3] = (byte)(tab[3] << 3);
            tab[3] |= NbConditions;

            int j = 4;

            foreach (var c in Conditions)
            {
                // Each condition is copied at offset j, and j then advances by its Size, so Size
                // must match the length ToBytes returns.
                Buffer.BlockCopy(c.ToBytes(), 0, tab, j, c.Size);
                j += c.Size;
            }

            return tab;
        }
    }
}
