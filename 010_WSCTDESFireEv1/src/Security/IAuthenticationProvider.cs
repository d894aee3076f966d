/*
 * A contract for an authentication helper. It exposes two random values and a session key, builds
 * a key-change command, computes a device value from card bytes and checks the card's value. It
 * also enciphers data and returns padding bytes for a given length.
 */
using WSCT.ISO7816;

namespace WSCT.DESFireEv1.Security
{
    public interface IAuthenticationProvider
    {
        byte[] RandA { get; }
        byte[] RandB { get; }

        byte[] SessionKey { get; }

        CommandAPDU GetChangeKeyCommand(byte newKeyId, byte[] newKeyBytes, byte version);
        byte[] ComputeDeviceAuthenticationValue(byte[] fromCard);
        bool CheckCardAuthenticationValue(byte[] fromCard);
        byte[] Encipher(byte[] plainData);
        byte[] GetPaddingBytes(int currentLength);
    }

}
