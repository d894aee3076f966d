/*
 * Serializes one effect as five header bytes (effect tag, targeted player, target tag, target
 * parameter and expression size) followed by the encoded expression. ParseEffect consumes the
 * header, and the ref constructor then lets Expression consume its bytes from the same array,
 * leaving the caller at the next record. ToBytes writes the same order, and Size gives the
 * expected length as 5 plus Utils.Padding8 of the expression size.
 */
namespace Cyvatec.Serializer.Abstraction.Model
{
    using System;
    using System.Linq;

    public class Effect
    {
        public Effect(byte effectTag, byte targetedPlayer, byte targetTag, byte targetParameter, byte expressionSize,
            Expression expression)
        {
            this.EffectTag = effectTag;
            this.TargetedPlayer = targetedPlayer;
            this.TargetTag = targetTag;
            this.TargetParameter = targetParameter;
            this.ExpressionSize = expressionSize;
            this.Expression = expression;
        }

        public Effect()
        {
        }

        /// <summary>
        /// ExpressionSize must be read before the Expression is built, because it tells the
        /// expression how much to decode.
        /// </summary>
        public Effect(ref byte[] bytes)
        {
            ParseEffect(ref bytes);
            this.Expression = new Expression(this.ExpressionSize, ref bytes);
        }

        public byte EffectTag { get; private set; }

        public byte TargetedPlayer { get; private set; }

        public byte TargetTag { get; private set; }

        public byte ExpressionSize { get; private set; }

        public Expression Expression { get; private set; }

        /// <summary>
        /// Five header bytes plus the byte length reserved for the expression; Condition sums these
        /// sizes to lay out its effects.
        /// </summary>
        public int Size => 5 + Utils.Padding8(this.ExpressionSize);

        public byte TargetParameter { get; private set; }

        public void ParseEffect(ref byte[] bytes)
        {
            this.EffectTag = bytes[0];
            this.TargetedPlayer = bytes[1];
            this.TargetTag = bytes[2];
            this.TargetParameter = bytes[3];
            this.ExpressionSize = bytes[4];
            // Skip(5) returns a new array without the header, and that array replaces the caller's
            // reference.
            bytes = bytes.Skip(5).ToArray();
        }

        public byte[] ToBytes()
        {
            var buffer = new[]
            {
                this.EffectTag,
                this.TargetedPlayer,
                this.TargetTag,
                this.TargetParameter,
                this.ExpressionSize
            };
            // The result length comes from the actual expression bytes, not from ExpressionSize.
            var result = new byte[buffer.Length + this.Expression.ToBytes().Length];

            Buffer.BlockCopy(buffer, 0, result, 0, buffer.Length);
            Buffer.BlockCopy(this.Expression.ToBytes(), 0, result, buffer.Length, this.Expression.ToBytes().Length);
            return result;
        }

        /// <summary>
        /// Equal only when all five header bytes match and the expressions are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = (Effect)obj;
            if (this.EffectTag != item.EffectTag)
            {
                return false;
            }
            if (this.TargetedPlayer != item.TargetedPlayer)
            {
                return false;
            }
            if (this.TargetTag != item.TargetTag)
            {
                return false;
            }
            if (this.TargetParameter != item.TargetParameter)
            {
                return false;
            }

            if (this.ExpressionSize != item.ExpressionSize)
            {
                return false;
            }

            if (!this.Expression.Equals(item.Expression))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
