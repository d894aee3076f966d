/*
 * Holds a champion card's four two-byte values and its start time as a fixed nine-byte record. The
 * ref constructor copies Ip, Sp, Rp and Hp from bytes 0 to 7 and StartTime from byte 8, then
 * shortens the caller's array past them. ToBytes writes them back in the same order. ActionsGain
 * takes part in Equals but is not in the bytes, so the parsing constructor leaves it at its
 * default of zero.
 */
using System;
using System.Linq;

namespace Cyvatec.Serializer.Abstraction.Model
{
    public class ChampionData : ISpecialData
    {
        /// <summary>
        /// ActionsGain defaults to 2 here; each value array must hold at least two bytes, since
        /// ToBytes reads indices 0 and 1.
        /// </summary>
        public ChampionData(byte[] ip, byte[] sp, byte[] rp, byte[] hp, byte startTime, byte actionsGain = 2)
        {
            this.Sp = sp;
            this.Ip = ip;
            this.Rp = rp;
            this.Hp = hp;
            this.StartTime = startTime;
            this.ActionsGain = actionsGain;
        }

        public ChampionData(ref byte[] bytes)
        {
            Ip = new byte[2];
            Ip[0] = bytes[0];
            Ip[1] = bytes[1];

            Sp = new byte[2];
            Sp[0] = bytes[2];
            Sp[1] = bytes[3];

            Rp = new byte[2];
            Rp[0] = bytes[4];
            Rp[1] = bytes[5];

            Hp = new byte[2];
            Hp[0] = bytes[6];
            Hp[1] = bytes[7];

            StartTime = bytes[8];

            // Drops the nine consumed bytes so the caller's next parser starts at index 0.
            byte[] temp = new byte[bytes.Length - Size];
            Buffer.BlockCopy(bytes, Size, temp, 0, bytes.Length - Size);
            bytes = temp;
        }

        public byte ActionsGain { get; private set; }

        public byte[] Hp { get; private set; }

        public byte[] Ip { get; private set; }

        public byte[] Rp { get; private set; }

        public int Size => 9;

        public byte[] Sp { get; private set; }

        public byte StartTime { get; private set; }

        /// <summary>
        /// The byte arrays are compared by content with SequenceEqual, not by reference.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = (ChampionData) obj;

            if (!Sp.SequenceEqual(item.Sp))
            {
                return false;
            }

            if (!Ip.SequenceEqual(item.Ip))
            {
                return false;
            }

            if (!Rp.SequenceEqual(item.Rp))
            {
                return false;
            }

            if (!Hp.SequenceEqual(item.Hp))
            {
                return false;
            }
            if (StartTime != item.StartTime)
            {
                return false;
            }
            if (ActionsGain != item.ActionsGain)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public byte[] ToBytes()
        {
            byte[] tab = new byte[Size];
            tab[0] = Ip[0];
            tab[1] = Ip[1];
            tab[2] = Sp[0];
            tab[3] = Sp[1];
            tab[4] = Rp[0];
            tab[5] = Rp[1];
            tab[6] = Hp[0];
            tab[7] = Hp[1];
            tab[8] = StartTime;

            return tab;
        }
    }
}
