/*
 * Signs and verifies data with ECDSA on the secp192r1 curve through BouncyCastle, hashing the
 * input with SHA-256 first. Sign builds a private key from a raw scalar and returns r and s as two
 * 25-byte arrays; VerifySignature rebuilds a public key from an encoded point and checks r and s.
 * The one ECDsaSigner is re-initialised by each call.
 */
using System;
using System.Security.Cryptography;
using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Math;
using System.IO;
using System.Linq;

namespace Cyvatec.Communication.Security.ECCSignature
{
	public class Signer
	{
		private ECDsaSigner signer;
		private X9ECParameters ecp = SecNamedCurves.GetByName("secp192r1");

		public Signer()
		{
			this.signer = new ECDsaSigner();
		}

		private AsymmetricKeyParameter PreparePrivateKey(byte[] privateKey)
		{
			ECDomainParameters domainParameters = new ECDomainParameters(ecp.Curve, ecp.G, ecp.N);
			// Sign 1 reads the bytes as an unsigned big-endian number, so a high first bit doesn't
			// give a negative key.
			return new ECPrivateKeyParameters(new BigInteger(1, privateKey), domainParameters);
		}

		private AsymmetricKeyParameter PreparePublicKey(byte[] pubK)
		{
			ECDomainParameters domainParameters = new ECDomainParameters(ecp.Curve, ecp.G, ecp.N);
			// DecodePoint expects the SEC point encoding of secp192r1.
			return new ECPublicKeyParameters(ecp.Curve.DecodePoint(pubK), domainParameters);
		}

		private byte[][] GetSignature(byte[] inputData, AsymmetricKeyParameter key)
		{
			byte[] hashedData = SHA256.Create().ComputeHash(inputData);

			signer.Init(true, key);
			BigInteger[] signature = signer.GenerateSignature(hashedData);
			// ToByteArray is signed big-endian, so a 192-bit value takes up to 25 bytes with a
			// leading zero.
			byte[] r = signature[0].ToByteArray();
			byte[] s = signature[1].ToByteArray();
			Console.WriteLine("r = " + BitConverter.ToString(r));
			Console.WriteLine("s = " + BitConverter.ToString(s));
			// Zeros are padded on the left to a fixed 25 bytes, so a 24-byte r gets one zero in
			// front.
			return new byte[][]{new byte[25 - r.Length].Concat(r).ToArray(), new byte[25 - s.Length].Concat(s).ToArray()};
		}

		public byte[][] Sign(byte[] inputData, byte[] privateKey)
		{
			AsymmetricKeyParameter privateKeyParameter = PreparePrivateKey(privateKey);
			return GetSignature(inputData, privateKeyParameter);
		}

		public Boolean VerifySignature(byte[] inputData, byte[] r, byte[] s, byte[] pubK)
		{
			Console.WriteLine("data = " + BitConverter.ToString(inputData));
			Console.WriteLine("r = " + BitConverter.ToString(r));
			Console.WriteLine("s = " + BitConverter.ToString(s));
			byte[] hashedData = SHA256.Create().ComputeHash(inputData);

			signer.Init(false, PreparePublicKey(pubK));
			// Sign 1 means the zero padding from GetSignature doesn't change r or s.
			BigInteger rbi = new BigInteger(1, r);
			BigInteger sbi = new BigInteger(1, s);
			return signer.VerifySignature(hashedData, rbi, sbi);
		}
	}
}
