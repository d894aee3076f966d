// Replacement for the WSCT core library: the ISO 7816-4 SELECT command (INS A4) used by WSCT.DESFireEv1.
namespace WSCT.ISO7816.Commands
{
    public enum SelectionMode : byte
    {
        SelectByDfName = 0x04
    }

    public enum FileOccurrence : byte
    {
        First = 0x00
    }

    public enum FileControlInformation : byte
    {
        ReturnFciTemplate = 0x00
    }

    public class SelectCommand : CommandAPDU
    {
        public SelectCommand(SelectionMode mode, FileOccurrence occurrence, FileControlInformation fci, byte[] udc)
            : base(0x00, 0xA4, (byte)mode, (byte)((byte)occurrence | (byte)fci), 0x00)
        {
            Udc = udc;
        }
    }
}
