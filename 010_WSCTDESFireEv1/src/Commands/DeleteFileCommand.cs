/*
 * Builds the delete-file command, whose only data is the file number byte.
 */
using WSCT.Helpers;
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class DeleteFileCommand : CommandAPDU
    {
        public DeleteFileCommand(byte fileId)
            : base(0x90, 0xDF, 0x00, 0x00, 0x00)
        {
            Udc = fileId.ToByteArray();
        }
    }
}
