/*
 * App message with code 0x02 whose body is the technology byte followed by the tag UID. Tech reads
 * the first body byte, and Uid copies the remaining bytes on each access.
 */
using System.Linq;

namespace Vallavex.Mobile.Infrastructure.Services.RemoteNfc.Protocol.App
{
    public class TagFoundMessage : BaseMessage
    {
        public TagFoundMessage(NfcTechs tech, byte[] uid) : base(0x02, new[] { (byte)tech }.Concat(uid).ToArray()) { }

        public NfcTechs Tech
        {
            get
            {
                return (NfcTechs)Body[0];
            }
        }
        public byte[] Uid
        {
            get
            {
                return Body.Skip(1).ToArray();
            }
        }
    }
}
