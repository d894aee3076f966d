/*
 * Builds the get-file-settings command, whose only data is the file number.
 */
using WSCT.Helpers;
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Commands
{
    public class GetFileSettingsCommand : CommandAPDU
    {
        public GetFileSettingsCommand(byte fileId)
            : base(0x90, 0xF5, 0x00, 0x00, 0x00)
        {
            Udc = fileId.ToByteArray();
        }
    }
}
