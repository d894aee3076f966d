/*
 * Parses and builds the card record for skins, relics and traits. It holds a 4-byte header, a
 * 4-byte summary, three 40-byte containers and a 50-byte signature, 178 bytes in all. Summary byte
 * 0 is the one-based index of the active skin, and byte 1 is the skin count; each skin takes 4
 * bytes. A new record has no skins and fills the relic and trait containers with 0xFF, the
 * EMPTY_SLOT pattern, ten 4-byte slots each. IsCertified signs the UID, the header and the
 * containers in payload order.
 */
using System;
using System.Linq;
using Cyvatec.Communication.Security.ECCSignature;
using Cyvatec.Communication.Security.PublicKeyStore;

namespace Cyvatec.Communication.NFC.Lib.Files
{
    public class StuffFile : IFile
    {
        #region Constants
        public static readonly int HEADER_SIZE = 4;
        public static readonly Byte STUFF_FILE_ID = 0x02;
        public static readonly int STUFF_FILE_SIZE = HEADER_SIZE + SUMMARY_CONTAINER_SIZE + SKINS_CONTAINER_SIZE + RELICS_CONTAINER_SIZE + TRAITS_CONTAINER_SIZE + SIGNATURE_SIZE;

        private const short CURRENT_VERSION = 0X01;
        protected const int RELICS_CONTAINER_SIZE = 40;
        protected const int SIGNATURE_SIZE = 50;
        protected const int SKINS_CONTAINER_SIZE = 40;
        protected const int SUMMARY_CONTAINER_SIZE = 4;
        protected const int TRAITS_CONTAINER_SIZE = 40;
        #endregion

        #region Fields
        protected byte[] relicsContainer;
        protected byte[] skinsContainer;
        protected byte[] summaryContainer;
        protected byte[] headerContainer;
        protected byte[] traitsContainer;
        /// <summary>
        /// The four 0xFF bytes that the version constructor writes into every 4-byte relic and
        /// trait slot.
        /// </summary>
        protected readonly byte[] EMPTY_SLOT = { 0xFF, 0xFF, 0xFF, 0xFF };

        private short version;
        #endregion

        #region Constructors

        public StuffFile(byte[] payload)
        {
            version = BitConverter.ToInt16(payload, 0);
            headerContainer = payload.Take(HEADER_SIZE).ToArray();

            // Containers sit at fixed offsets: summary 4–7, skins 8–47, relics 48–87, traits
            // 88–127.
            summaryContainer = payload.Skip(HEADER_SIZE).Take(SUMMARY_CONTAINER_SIZE).ToArray();
            skinsContainer = payload.Skip(HEADER_SIZE + SUMMARY_CONTAINER_SIZE).Take(SKINS_CONTAINER_SIZE).ToArray();
            relicsContainer = payload.Skip(HEADER_SIZE + SUMMARY_CONTAINER_SIZE + SKINS_CONTAINER_SIZE).Take(RELICS_CONTAINER_SIZE).ToArray();
            traitsContainer = payload.Skip(HEADER_SIZE + SUMMARY_CONTAINER_SIZE + SKINS_CONTAINER_SIZE + RELICS_CONTAINER_SIZE).Take(TRAITS_CONTAINER_SIZE).ToArray();

            Signature = new byte[2][];
            // The signature is taken from the end of the payload, not at a fixed offset. For 178
            // bytes, the first half is bytes 128–152 and the second half 153–177. A longer payload
            // leaves bytes between traits and signature out of every container.
            Signature[0] = payload.Skip(payload.Length - SIGNATURE_SIZE).Take(SIGNATURE_SIZE / 2).ToArray();
            Signature[1] = payload.Skip(payload.Length - SIGNATURE_SIZE + (SIGNATURE_SIZE / 2)).Take(SIGNATURE_SIZE / 2).ToArray();
        }

        public StuffFile(short version = CURRENT_VERSION)
        {
            this.version = version;
            // Version already returns the value set on the line above. This header ends in 0xFF
            // 0xFF.
            headerContainer = BitConverter.GetBytes(Version).Take(2).Concat(new byte[] { 0xFF, 0xFF }).ToArray();

            // A zeroed summary means ActiveSkin reports no skin and Skins is empty.
            summaryContainer = new byte[SUMMARY_CONTAINER_SIZE];
            skinsContainer = new byte[SKINS_CONTAINER_SIZE];
            relicsContainer = new byte[RELICS_CONTAINER_SIZE];

            // Every relic and trait byte starts at 0xFF, matching EMPTY_SLOT.
            for(int i = 0; i < relicsContainer.Length; ++i)
            {
                relicsContainer[i] = 0xFF;
            }

            traitsContainer = new byte[TRAITS_CONTAINER_SIZE];

            for (int i = 0; i < traitsContainer.Length; ++i)
            {
                traitsContainer[i] = 0xFF;
            }
        }

        #endregion

        #region Private Properties
        private byte[] Data
        {
            get
            {
                // The order must match the payload layout, because IsCertified signs exactly these
                // bytes.
                return summaryContainer.Concat(skinsContainer).Concat(relicsContainer).Concat(traitsContainer).ToArray();
            }
        }
        #endregion

        #region Properties
        public byte[] ActiveSkin
        {
            get
            {
                //Card has no skin
                if (summaryContainer[0] == 0)
                {
                    // Index 0 means no active skin, so four zero bytes are returned.
                    return new byte[4];
                }
                else
                {
                    // The index is one-based. For summary byte 3, this skips 8 and takes 4, giving
                    // skin bytes 8–11. An index above 10 gives an empty array.
                    return skinsContainer.Skip((summaryContainer[0]-1) * 4).Take(4).ToArray();
                }
            }
        }

        public byte[] Relics
        {
            get
            {
                // Returns the internal array, so a caller's change alters the record and the bytes
                // IsCertified checks.
                return relicsContainer;
            }
        }

        /* signature[0] = r
         * signature[1] = s */
        public byte[][] Signature
        {
            get;
            protected set;
        }

        public byte[] Skins
        {
            get
            {
                // Takes count × 4 bytes, so a count of 2 gives 8 bytes. A count above 10 returns
                // all 40.
                return skinsContainer.Take(summaryContainer[1] * 4).ToArray();
            }
        }

        public byte[] Summary
        {
            get { return summaryContainer; }
            // Arrays that are not 4 bytes long are silently ignored, and a null value throws on
            // Length. The caller's array itself is stored.
            set { if (value.Length == SUMMARY_CONTAINER_SIZE) summaryContainer = value; }
        }

        public short Version
        {
            get { return version; }
        }
        public bool IsUpToDate
        {
            get { return version == CURRENT_VERSION; }
        }
        #endregion

        #region Methods
        public bool IsCertified(byte[] uid)
        {
            // Unlike the other file types, the data part is built by Data from all four
            // containers.
            byte[] dataToBeSigned = uid.Concat(headerContainer).Concat(Data).ToArray();
            return (new Signer()).VerifySignature(dataToBeSigned, Signature[0], Signature[1], PuKeyStore.SIGN_PUB_KEY0);
        }

        #endregion

        public byte Id
        {
            get
            {
                return STUFF_FILE_ID;
            }
        }

        public byte[] Traits
        {
            get
            {
                // Returns the internal array, with the same sharing as Relics.
                return traitsContainer;
            }
        }

        public int Size
        {
            get
            {
                return STUFF_FILE_SIZE;
            }
        }
    }
}
