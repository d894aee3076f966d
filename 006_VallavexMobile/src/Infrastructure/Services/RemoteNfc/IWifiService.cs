/*
 * Marks the Wi-Fi connectivity service; it adds nothing to IConnectivityService.
 */
namespace Vallavex.Mobile.Infrastructure.Services.RemoteNfc
{
    public interface IWifiService : IConnectivityService
    {
    }
}
