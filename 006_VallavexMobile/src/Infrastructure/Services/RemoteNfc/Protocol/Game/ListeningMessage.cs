/*
 * Game message carrying only code byte 0x02, with no body bytes.
 */
namespace Vallavex.Mobile.Infrastructure.Services.RemoteNfc.Protocol.Game
{
    public class ListeningMessage : BaseMessage
    {
        public ListeningMessage() : base(0x02) { }
    }
}
