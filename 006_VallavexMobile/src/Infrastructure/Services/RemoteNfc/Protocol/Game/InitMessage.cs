/*
 * Game message with code 0x01 carrying a UTF-8 name, decoded again on each Name read.
 */
using System.Text;

namespace Vallavex.Mobile.Infrastructure.Services.RemoteNfc.Protocol.Game
{
    public class InitMessage : BaseMessage
    {
        public InitMessage(string name) : base(0x01, Encoding.UTF8.GetBytes(name)) { }
        public string Name { get { return Encoding.UTF8.GetString(Body); } }
    }
}
