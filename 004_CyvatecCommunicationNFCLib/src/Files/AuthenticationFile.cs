namespace Cyvatec.Communication.NFC.Lib.Files
{
	/// <summary>
	/// The authentication file object
	/// </summary>
    public class AuthenticationFile : IFile
    {
		/// <summary>
		/// The ID of this file
		/// </summary>
        public byte Id
        {
            get { return 0x00; }
        }

		/// <summary>
		/// Size of the file
		/// </summary>
        public int Size
        {
            get { return 272; }
        }
    }
}
