/*
 * Wire format for remote NFC messages: one code byte followed by the body. For example, {0x02,
 * 0x05} parses to Code 0x02 and Body {0x05}, and ToBytes rebuilds the same array.
 */
using System.Linq;

namespace Vallavex.Mobile.Infrastructure.Services.RemoteNfc
{
    public class BaseMessage
    {
        public BaseMessage(byte[] bytes) : this(bytes[0], bytes.Skip(1).ToArray()) { }
        public BaseMessage(byte code, byte[] body = null)
        {
            Code = code;
            Body = body ?? new byte[] { };
        }

        public byte[] Body { get; private set; }
        public byte Code { get; private set; }

        public byte[] ToBytes()
        {
            return (new byte[] { Code }).Concat(Body).ToArray();
        }
    }
}
