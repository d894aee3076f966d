using System.Security;
using System.IO.IsolatedStorage;


namespace Cyvatec.Communication.Security.PublicKeyStore {
    /// <summary>
    /// Holds the 49-byte signature-check public key as one shared static array.
    /// </summary>
    public class PuKeyStore {
        // public keys for signature validation (placeholder, 49 bytes)
        public static readonly byte[] SIGN_PUB_KEY0 =   new byte[49];
    }
}
