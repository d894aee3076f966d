/*
 * App message with code byte 0x04 and an empty body.
 */
namespace Vallavex.Mobile.Infrastructure.Services.RemoteNfc.Protocol.App
{
    public class DisablingReaderMessage : BaseMessage
    {
        public DisablingReaderMessage() : base(0x04) { }
    }
}
