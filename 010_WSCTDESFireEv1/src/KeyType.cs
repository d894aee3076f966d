/*
 * Key type codes that CreateApplicationCommand shifts into the high nibble, so Aes gives 0x80.
 */
namespace WSCT.DESFireEv1
{
    public enum KeyType : byte
    {
        Des = 0x00,
        Tk3Des = 0x02,
        ThreeDes = 0x04,
        Aes = 0x08
    }
}
