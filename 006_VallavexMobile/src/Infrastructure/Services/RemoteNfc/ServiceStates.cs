/*
 * States carried by the StateChanged events of the NFC and connectivity services.
 */
namespace Vallavex.Mobile.Infrastructure.Services.RemoteNfc
{
    public enum ServiceStates
    {
        DISABLED,
        ENABLED,
        CONNECTED,
        WORKING,
        INTERRUPTED,
        READING,
    }
}
