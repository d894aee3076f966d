/*
 * Message kinds; Ready is the only member and the default.
 */
namespace Vallavex.Mobile.Infrastructure.Enums
{
    public enum Messages
    {
        Ready,
    }
}
