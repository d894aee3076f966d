/*
 * Game message with code byte 0x04 and an empty body.
 */
namespace Vallavex.Mobile.Infrastructure.Services.RemoteNfc.Protocol.Game
{
    public class InitializedMessage : BaseMessage
    {
        public InitializedMessage() : base(0x04) { }
    }
}
