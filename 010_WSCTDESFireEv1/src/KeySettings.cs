/*
 * Flags in bits 0 to 3, combined with | and sent as one byte by ChangeKeySettingsCommand.
 */
using System;

namespace WSCT.DESFireEv1
{
    [Flags]
    public enum KeySettings
    {
        MasterKeyChangeable = (1 << 0x00),
        NoAuthenticationRequestForDirectoryAccess = (1 << 0x01),
        NoAuthenticationRequestForCreateDeleteFile = (1 << 0x02),
        ConfigurationNotFrozen = (1 << 0x03),
    }
}
