/*
 * Access condition values that fit in one nibble: 0x00 to 0x0D are Key0 to Key13, 0x0E is AllowAll
 * and 0x0F is DenyAll.
 */
namespace WSCT.DESFireEv1
{

    public enum KeyAccessRights : byte
    {
        Key0 = 0x00,
        Key1,
        Key2,
        Key3,
        Key4,
        Key5,
        Key6,
        Key7,
        Key8,
        Key9,
        Key10,
        Key11,
        Key12,
        Key13,
        AllowAll = 0x0E,
        DenyAll = 0x0F,
    }
}
