/*
 * Id and size of the seal file: 0x04, one byte, read by IsSealedTagCommand.
 */
namespace Cyvatec.Communication.NFC.Lib.Files
{
    public class SealFile : IFile
    {
        public byte Id
        {
            get { return 0x04; }
        }

        public int Size
        {
            get { return 1; }
        }
    }
}
