namespace Cyvatec.Communication.NFC.Lib.Files
{
	/// <summary>
	/// The Level file object
	/// </summary>
    public class LevelFile : IFile
    {
		/// <summary>
		/// Id of this file
		/// </summary>
        public byte Id
        {
            get { return 0x01; }
        }

		/// <summary>
		/// Size of this file
		/// </summary>
        public int Size
        {
            get { return 2; }
        }
    }
}
