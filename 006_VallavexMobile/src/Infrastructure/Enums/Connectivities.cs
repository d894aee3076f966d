/*
 * Connection options; ShopChest is first, so it is the default value.
 */
namespace Vallavex.Mobile.Infrastructure.Enums
{
    public enum Connectivities
    {
        ShopChest,
        None,
        Bluetooth,
        Wifi,
    }
}
