/*
 * Serializes a condition as a term expression followed by the effects it triggers. In the stream,
 * one byte holds the term size, then come the expression bytes sized by Utils.Padding8 of that
 * term size, one byte with the effect count, and each effect's own record. ParseCondition reads
 * everything before the effects, and the ref constructor then lets each Effect consume its bytes
 * from the same shrinking array. ToBytes and Size follow the same layout.
 */
using System;

namespace Cyvatec.Serializer.Abstraction.Model
{

    public class Condition
    {
        public Condition(byte element, byte termeSize, Expression terme, byte nbEffects, Effect[] effects)
        {
            // The element is kept apart from the layout: the size byte is the only header byte.
            headerSize = 1;
            this.element = element;
            this.termeSize = termeSize;
            this.terme = terme;
            this.nbEffects = nbEffects;
            this.effects = effects;
        }

        /// <summary>
        /// Creates an empty condition with headerSize at zero and no effects array.
        /// </summary>
        public Condition(){}

        /// <summary>
        /// Order matters: ParseCondition must run first because it sets nbEffects and leaves the
        /// array starting at the first effect.
        /// </summary>
        public Condition(ref byte[] bytes)
        {
            ParseCondition(ref bytes);
            effects = new Effect[nbEffects];
            for (int  i = 0;  i < nbEffects;  i++)
            {
                effects[i] = new Effect(ref bytes);
            }
        }

        public void ParseCondition(ref byte[] bytes)
        {

            // headerSize doubles as the read index, so after the increment it equals the single
            // header byte consumed.
            headerSize = 0;
            termeSize = bytes[headerSize];
            headerSize++;

            byte[] temp = new byte[bytes.Length - headerSize]; 
            Buffer.BlockCopy(bytes, headerSize, temp, 0, bytes.Length - headerSize);
            bytes = temp;

            // The Expression constructor removes the expression's bytes from the array itself, so
            // bytes[0] below is the effect count.
            this.terme = new Expression(termeSize, ref bytes);

            nbEffects = bytes[0];
            temp = new byte[bytes.Length - 1]; 
            Buffer.BlockCopy(bytes, 1, temp, 0, bytes.Length - 1);

            bytes = temp;

        }

        public byte[] ToBytes()
        {
            byte[] tab = new byte[Size];

            tab[0] = termeSize;
            // pad is the byte length reserved for the term, so nbEffects lands right after it, at
            // index pad + 1.
            byte pad = Utils.Padding8(termeSize);

            byte[] expr = terme.ToBytes();
            Buffer.BlockCopy(expr, 0, tab, headerSize, expr.Length);

            tab[pad + headerSize] = nbEffects;

            // Effects are appended back to back, each advancing j by the length of its own
            // serialized record.
            int j = pad + headerSize + 1;
            for (byte i = 0; i < nbEffects; i++)
            {
                byte[] temp = effects[i].ToBytes();
                Buffer.BlockCopy(temp, 0, tab, j, temp.Length);
                j += temp.Length;
            }
            
            return tab;
        }
        public override bool Equals(object obj)
        {
            var item = (Condition)obj;

            if (this.termeSize != item.termeSize)
            {
                return false;
            }
            if (!this.terme.Equals(item.Terme))
            {
                return false;
            }
            if (this.nbEffects != item.nbEffects)
            {
                return false;
            }
            // Effects are compared pairwise in order.
            for (int i = 0; i < this.effects.Length; i++)
            {
                if (!this.effects[i].Equals(item.effects[i]))
                {
                    return false;
                }
            }
            return true;
        }
        public override int GetHashCode()
        {
            // Built from fields Equals compares, so equal conditions hash alike.
            return HashCode.Combine(termeSize, nbEffects);
        }

        private byte headerSize;
        private byte termeSize;
        private Expression terme;
        private byte nbEffects;
        private Effect[] effects;
        private byte element = 16;
        public byte Element
        {
            get
            {
                return element;
            }
        }
        public byte TermeSize
        {
            get
            {
                return termeSize;
            }
        }
        public Expression Terme
        {
            get
            {
                return terme;
            }
        }
        public byte NbEffects
        {
            get
            {
                return nbEffects;
            }
        }
        public Effect[] Effects
        {
            get
            {
                return effects;
            }
        }
        public int Size
        {
            get
            {
                // Example: a term that pads to 3 bytes plus one effect of 8 bytes gives 1 + 1 + 3
                // + 8 = 13 bytes.
                return headerSize + 1 + Utils.Padding8(termeSize) + EffectsSize;
            }
        }
        public int EffectsSize
        {
            get
            {
                int size = 0;
                foreach (var item in effects)
                {
                    size += item.Size;
                }
                return size;
            }
        }
    }
}
