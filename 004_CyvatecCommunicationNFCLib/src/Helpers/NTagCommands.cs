/*
 * Tag command opcodes, each one byte because the enum's underlying type is byte.
 */
namespace Cyvatec.Communication.NFC.Lib.Helpers
{
    public enum NTagCommands : byte
    {
        READ = 0x30,
        FAST_READ = 0x3A,
        WRITE_4 = 0xA2,
        PWD_AUTH = 0x1B,
        GET_VERSION = 0x60
    }
}
