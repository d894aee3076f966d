/*
 * App message with code byte 0x03 and an empty body.
 */
namespace Vallavex.Mobile.Infrastructure.Services.RemoteNfc.Protocol.App
{
    public class TagLostMessage : BaseMessage
    {
        public TagLostMessage() : base(0x03) { }
    }
}
