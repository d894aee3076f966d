using Cyvatec.Communication.NFC.Reader.Core;

namespace Cyvatec.Communication.NFC.Lib.TagType
{
	/// <summary>
	/// MifareUltralight
	/// </summary>
    public class MfUltralight : ITag
    {
		/// <summary>
		/// Construct a new instance of the MfUltralight class with his Uid
		/// </summary>
		/// <param name="uid"></param>
		public MfUltralight(byte[] uid)
		{
			// The array is stored as given, so later changes to the caller's array show here.
			Uid = uid;
		}

		/// <summary>
		/// Tag uid
		/// </summary>
        public byte[] Uid { get; set; }
		/// <summary>
		/// Payload of the card
		/// </summary>
        public byte[] Payload { get; set; }
		/// <summary>
		/// the tag type
		/// </summary>
        public Reader.Model.ETagTypes TagType
        {
            // Fixed whatever the uid is. It must match the ETagTypes case in CardMonitor.CreateTag
            // that builds this class.
            get { return Reader.Model.ETagTypes.NTag; }
        }
    }
}
