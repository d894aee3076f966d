/*
 * Selects an application by DF name through the library's SelectCommand, asking for the first
 * occurrence and an FCI template, using a fixed seven-byte name.
 */
using WSCT.ISO7816;
using WSCT.ISO7816.Commands;

namespace WSCT.DESFireEv1.Commands
{
    public class SelectNdefTagApplicationCommand : SelectCommand
    {
        /// <summary>
        /// This field is static, so every instance passes this same array to the base constructor.
        /// </summary>
        private static readonly byte[] NdefTagAid = { 0xD2, 0x76, 0x00, 0x00, 0x85, 0x01, 0x01 };

        public SelectNdefTagApplicationCommand()
            : base(SelectionMode.SelectByDfName, FileOccurrence.First, FileControlInformation.ReturnFciTemplate, NdefTagAid)
        {
        }
    }
}
