/*
 * Marks the Bluetooth connectivity service; it adds nothing to IConnectivityService.
 */
namespace Vallavex.Mobile.Infrastructure.Services.RemoteNfc
{
    public interface IBluetoothService : IConnectivityService
    {
    }
}
