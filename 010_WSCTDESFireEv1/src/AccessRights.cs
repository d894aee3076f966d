namespace WSCT.DESFireEv1
{
    /// <summary>
    /// File access rights: read, write, read&amp;write and change keys, one nibble each, sent least
    /// significant byte first.
    /// </summary>
    public class AccessRights : IExportableToBytes
    {
        private readonly KeyAccessRights read;
        private readonly KeyAccessRights write;
        private readonly KeyAccessRights readWrite;
        private readonly KeyAccessRights change;

        public AccessRights(KeyAccessRights read, KeyAccessRights write, KeyAccessRights readWrite, KeyAccessRights change)
        {
            this.read = read;
            this.write = write;
            this.readWrite = readWrite;
            this.change = change;
        }

        public byte[] ToBytes()
        {
            return new[]
            {
                (byte) (((byte) readWrite << 4) | (byte) change),
                (byte) (((byte) read << 4) | (byte) write)
            };
        }
    }
}
