/*
 * Parses and builds a 92-byte card record: a 4-byte header, 38 data bytes and a 50-byte signature,
 * checked against the tag UID. The payload constructor slices a read record into header, data and
 * two 25-byte signature halves. The version constructor builds an empty record with a new header
 * and no signature. Only the payload constructor sets Signature, so IsCertified needs a parsed
 * record.
 */
using System;
using System.Linq;
using Cyvatec.Communication.Security.ECCSignature;
using Cyvatec.Communication.Security.PublicKeyStore;

namespace Cyvatec.Communication.NFC.Lib.Files
{
    public class PassiveFile : IFile
    {
        #region Constants
        public static readonly int HEADER_SIZE = 4;
        public static readonly Byte PASSIVE_FILE_ID = 0x00;
        /// <summary>
        /// 4 + 38 + 50 = 92 bytes. DATA_CONTAINER_SIZE is a byte const but widens to int in this
        /// sum.
        /// </summary>
        public static readonly int PASSIVE_FILE_SIZE = HEADER_SIZE + DATA_CONTAINER_SIZE + SIGNATURE_SIZE;

        protected const byte MODE = 0x01;

        private const short CURRENT_VERSION = 0X01;
        private const byte DATA_CONTAINER_SIZE = 38;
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
        public PassiveFile(byte[] payload)
        {
            // The version is header bytes 0–1 in the machine's byte order. Fewer than 2 bytes
            // throws here, and the next line needs at least 4 bytes.
            version = BitConverter.ToInt16(payload, 0);
            // True only when the lowest bit of header byte 3 is set. For 0x01, shifting gives 0x80
            // (true); for 0x00, it stays 0x00 (false).
            IsComplete = (byte)(payload[3] << 7) == 0x80;
            headerContainer = payload.Take(HEADER_SIZE).ToArray();

            dataContainer = payload.Skip(HEADER_SIZE).Take(DATA_CONTAINER_SIZE).ToArray();

            Signature = new byte[2][];
            // In a 92-byte payload, the first half is bytes 42–66 and the second half bytes 67–91.
            // A short payload gives short or empty halves instead of an error.
            Signature[0] = payload.Skip(HEADER_SIZE + DATA_CONTAINER_SIZE).Take(SIGNATURE_SIZE / 2).ToArray();
            Signature[1] = payload.Skip(HEADER_SIZE + DATA_CONTAINER_SIZE + (SIGNATURE_SIZE / 2)).Take(SIGNATURE_SIZE / 2).ToArray();
        }

        public PassiveFile(short version = CURRENT_VERSION)
        {
            this.version = version;
            // The header is the version bytes, MODE, then 0xFF. IsComplete stays false and
            // Signature stays null on this path.
            headerContainer = BitConverter.GetBytes(version).Take(2).Concat(new byte[] { MODE, 0xFF }).ToArray();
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
            get { return PASSIVE_FILE_ID; }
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
            get { return PASSIVE_FILE_SIZE; }
        }

        public short Version
        {
            get { return version; }
        }

        #endregion

        #region Methods

        public bool IsCertified(byte[] uid)
        {
            // Concat Data to be signed
            byte[] dataToBeSigned = uid.Concat(headerContainer).Concat(dataContainer).ToArray();
            // Signs the UID, then the 4 header bytes, then the 38 data bytes. A record built by
            // the version constructor has a null Signature, so indexing it throws.
            return new Signer().VerifySignature(dataToBeSigned, Signature[0], Signature[1], PuKeyStore.SIGN_PUB_KEY0);
        }

        #endregion
    }
}
