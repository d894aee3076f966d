/*
 * Two message kinds, read and write, numbered 0 and 1.
 */
namespace Vallavex.Mobile.Droid.Services.Connection
{
    internal enum MessageConstants
    {
        MESSAGE_READ,
        MESSAGE_WRITE
    }
}
