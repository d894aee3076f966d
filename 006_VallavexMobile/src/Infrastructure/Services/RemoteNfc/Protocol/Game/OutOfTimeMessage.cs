/*
 * Game message carrying only code byte 0x03, with an empty body.
 */
namespace Vallavex.Mobile.Infrastructure.Services.RemoteNfc.Protocol.Game
{
    public class OutOfTimeMessage : BaseMessage
    {
        public OutOfTimeMessage() : base(0x03) { }
    }
}
