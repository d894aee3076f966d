/*
 * Parses and builds an 84-byte card record: a 4-byte header, 30 data bytes and a 50-byte
 * signature, checked against the tag UID. The payload constructor slices a read record into
 * header, data and two 25-byte signature halves. The version constructor builds an empty record
 * with a new header and no signature. Only the payload constructor sets Signature, so IsCertified
 * needs a parsed record.
 */
using System;
using System.Linq;
using Cyvatec.Communication.Security.ECCSignature;
using Cyvatec.Communication.Security.PublicKeyStore;

namespace Cyvatec.Communication.NFC.Lib.Files
{
    public class ActiveFile : IFile
    {
        #region Constants
        public static readonly int HEADER_SIZE = 4;
        public static readonly Byte ACTIVE_FILE_ID = 0x01;
        /// <summary>
        /// 4 + 30 + 50 = 84 bytes. The static readonly field can use the consts declared below
        /// because consts are compile-time values.
        /// </summary>
        public static readonly int ACTIVE_FILE_SIZE = HEADER_SIZE + DATA_CONTAINER_SIZE + SIGNATURE_SIZE;

        protected const int DATA_CONTAINER_SIZE = 30;
        protected const byte MODE = 0x01;

        private const short CURRENT_VERSION = 0X01;
        private const int SIGNATURE_SIZE = 50;
        #endregion

        #region Fields
        private byte[] dataContainer;
        private short version;

        #endregion

        #region Protected Fields
        protected byte[] headerContainer;

        #endregion

        #region Constructors
        public ActiveFile(byte[] payload)
        {
            // The version is header bytes 0–1 in the machine's byte order. A payload shorter than
            // 2 bytes throws here, and the next line needs at least 4 bytes.
            version = BitConverter.ToInt16(payload, 0);
            // Tests only the lowest bit of header byte 3. For 0x03, shifting gives 0x180, and the
            // byte cast gives 0x80 (true); for 0x02, it gives 0x100, then 0x00 (false).
            IsComplete = (byte)(payload[3] << 7) == 0x80;
            headerContainer = payload.Take(HEADER_SIZE).ToArray();

            dataContainer = payload.Skip(HEADER_SIZE).Take(DATA_CONTAINER_SIZE).ToArray();

            Signature = new byte[2][];
            // In an 84-byte payload, the first half is bytes 34–58 and the second half bytes
            // 59–83. A shorter payload gives short or empty halves, since Skip and Take stop at
            // the end.
            Signature[0] = payload.Skip(HEADER_SIZE + DATA_CONTAINER_SIZE).Take(SIGNATURE_SIZE / 2).ToArray();
            Signature[1] = payload.Skip(HEADER_SIZE + DATA_CONTAINER_SIZE + (SIGNATURE_SIZE / 2)).Take(SIGNATURE_SIZE / 2).ToArray();
        }

        public ActiveFile(short version = CURRENT_VERSION)
        {
            this.version = version;
            // The header is the two version bytes, then 0x01 and 0xFF. IsComplete stays false and
            // Signature stays null here, whatever the header holds.
            headerContainer = BitConverter.GetBytes(version).Take(2).Concat(new byte[] { 0x01, 0xFF }).ToArray();
            dataContainer = new byte[DATA_CONTAINER_SIZE];
        }
        #endregion

        #region Properties
        public byte[] Data
        {
            get { return dataContainer; }
            protected set { dataContainer = value; }
        }

        public byte Id
        {
            get { return ACTIVE_FILE_ID; }
        }

        public bool IsComplete { get; private set; }

        public bool IsUpToDate
        {
            get { return version == CURRENT_VERSION; }
        }

        public byte[][] Signature
        {
            get;
            protected set;
        }

        public int Size
        {
            get { return ACTIVE_FILE_SIZE; }
        }

        public short Version
        {
            get { return version; }
        }

        public bool IsCertified(byte[] uid)
        {
            // Concat Data to be signed
            byte[] dataToBeSigned = uid.Concat(headerContainer).Concat(dataContainer).ToArray();
            // The signed message is the UID, then the 4 header bytes, then the 30 data bytes. It
            // is checked against a fixed public key from the key store.
            return (new Signer()).VerifySignature(dataToBeSigned, Signature[0], Signature[1], PuKeyStore.SIGN_PUB_KEY0);
        }
        #endregion
    }
}
