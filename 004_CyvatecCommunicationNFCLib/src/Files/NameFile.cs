/*
 * Id and byte size of the card's name file: 0x03, sixteen bytes.
 */
namespace Cyvatec.Communication.NFC.Lib.Files
{
    public class NameFile : IFile
    {
        public byte Id
        {
            get { return 0x03; }
        }

        public int Size
        {
            get { return 16; }
        }
    }
}
