namespace WSCT.DESFireEv1
{
    /// <summary>
    /// Application key settings byte: the change-key access right in the high nibble, the
    /// KeySettings flags in the low nibble.
    /// </summary>
    public class ApplicationKeySettings : IExportableToBytes
    {
        private readonly KeyAccessRights changeKey;
        private readonly KeySettings settings;

        public ApplicationKeySettings(KeyAccessRights changeKey, KeySettings settings)
        {
            this.changeKey = changeKey;
            this.settings = settings;
        }

        public byte[] ToBytes()
        {
            return new[] { (byte) (((byte) changeKey << 4) | ((byte) settings & 0x0F)) };
        }
    }
}
