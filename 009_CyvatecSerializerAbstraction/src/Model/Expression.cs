/*
 * Encodes an expression as a bit stream of six-bit codes, where each code of 0 is followed by an
 * eight-bit value. ParseExpression turns the incoming bytes into a BitArray and reads codes until
 * expressionSize bits are used up. It then removes Utils.Padding8(expressionSize) bytes from the
 * caller's array, the same count Effect and Condition reserve for the expression. ToBytes walks
 * the decoded list, writes six or eight bits per entry, packs them most significant bit first and
 * zero-pads the last byte.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Cyvatec.Serializer.Abstraction.Model
{

    public class Expression
    {
        /// <summary>
        /// Decoded entries in stream order: codes, with each zero code followed by its value.
        /// </summary>
        private List<byte> expression;

        private byte expressionSize;
        public Expression(byte expressionSize, byte[] expression)
        {
            this.expression = new List<byte>();
            this.expression.AddRange(expression);
            this.expressionSize = expressionSize;
        }

        public Expression()
        {
        }

        public Expression(byte expressionSize, ref byte[] bytes)
        {
            this.expressionSize = expressionSize;
            ParseExpression(ref bytes);
        }

        public void ParseExpression(ref byte[] bytes)
        {
            var temp = Utils.Reverse(bytes);
            var bits = new BitArray(temp);
            expression = new List<byte>();

            ParseExpression(ref bits);
            byte pad = Utils.Padding8(expressionSize);

            //on clean le tableau

            temp = new byte[bytes.Length - pad];
            Buffer.BlockCopy(bytes, pad, temp, 0, bytes.Length - pad);
            bytes = temp;
        }

        public byte[] ToBytes()
        {
            var res = new List<bool>();
            var valueLenght = false;
            //On transforme chaque valeur dans un tableau boolean pour avoir une représentation booléenne

                foreach (var item in expression)
                {
                    // An entry that follows a zero code is a value and gets eight bits; every
                    // other entry gets six.
                    for (int i = valueLenght ? 7 : 5; i >= 0; i--)
                    {
                        res.Add((item & (1 << i)) != 0);
                    }
                    // A zero value that follows a zero code does not start a new pair, so the next
                    // entry goes back to six bits.
                    valueLenght = (item == 0 && !valueLenght);
                }

                while (res.Count % 8 != 0)
                {
                    res.Add(false);
                }

            // Example: entries 5, 0, 200 give 6 + 6 + 8 = 20 bits, padded to 24, which makes 3
            // bytes.
            bool[] bits = res.ToArray();
            var size = bits.Length / 8;
            if (bits.Length % 8 != 0) size++;
            var tab = new byte[size];

            //on inverse pour avoir le rendu final
            int cpt = 7;
            int indice = 0;
            for (int i = 0; i < bits.Length; i++)
            {
                if(bits[i] == true)
                {

                    tab[indice] |= (byte)(1 << cpt);
                }
                cpt--;
                if (cpt == -1)
                {
                    cpt = 7;
                    indice++;
                }
            }

            return tab;
        }
		public override bool Equals(object obj)
		{
            Expression item = (Expression)obj;

            if (expressionSize != item.expressionSize)
            {
                return false;
            }
            for (int i = 0; i < expression.Count; i++)
            {
                // Walks this expression's entries and compares each with the other's entry at the
                // same index.
                if (expression[i] != item.Express[i])
                {
                    return false;
                }
            }
            return true;
		}

		public byte[] Express => expression.ToArray();

        private void ParseExpression(ref BitArray bits)
        {
            // expressionSize counts bits: a plain code takes 6 and a zero code plus its value
            // takes 14, so a size of 20 holds one plain code and one zero pair.
            var nbreel = expressionSize;
            while (nbreel != 0)
            {
                var temp = GetBitsValue(bits, false);
                if (temp == 0)
                {
                    expression.Add(temp);
                    nbreel -= RemoveBits(ref bits, 6);
                    expression.Add(GetBitsValue(bits, true));
                    nbreel -= RemoveBits(ref bits, 8);
                }
                else
                {
                    expression.Add(temp);
                    nbreel -= RemoveBits(ref bits, 6);
                }
            }
        }

        /// <summary>
        /// Returns the count it removed so the caller can subtract it from the remaining bit
        /// budget.
        /// </summary>
        private byte RemoveBits(ref BitArray bits, byte number)
        {
            var temp = new BitArray(bits.Length - number);
            for (int i = number; i < bits.Length; i++)
            {
                temp[i - number] = bits[i];
            }

            bits = temp;
            return number;
        }

        /// <summary>
        /// Reads from the front of the array, the first bit becoming the most significant: six bits
        /// for a code, eight for a value.
        /// </summary>
        private byte GetBitsValue(BitArray bits, bool isValue)
        {
            byte res = 0;
            for (byte i = 0; i < (isValue ? 8 : 6); i++)
            {
                res = (byte) ((res << 1) | (bits[i] ? 1 : 0));
            }

            return res;
        }

        public byte Size => expressionSize;
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
