using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Model;

namespace Cyvatec.Communication.NFC.Lib.TagType
{
	/// <summary>
	/// DESFire tag
	/// </summary>
    public class DESFire : ITag
    {
		/// <summary>
		/// Create a new instance of his class
		/// </summary>
		/// <param name="uid">UID of the card</param>
		public DESFire(byte[] uid)
		{
			// The array is stored as given, so later changes to the caller's array show here.
			Uid = uid;
		}

		/// <summary>
		/// Tag uid
		/// </summary>
        public byte[] Uid { get; private set; }
		/// <summary>
		/// Payload of the card
		/// </summary>
        public byte[] Payload { get; set; }
		/// <summary>
		/// Tag type
		/// </summary>
        public Reader.Model.ETagTypes TagType
        {
            // Fixed whatever the uid is. It must match the ETagTypes case in CardMonitor.CreateTag
            // that builds this class.
            get { return ETagTypes.DESFire; }
        }
    }
}
