/*
 * Sets up and applies the client's symmetric encryption. ConvertFromPemPublicKey turns a public
 * key blob into an RSA provider, fills the shared AESKEY with 32 random bytes, and returns that
 * key RSA-encrypted; AESEncrypt later encrypts payloads with AESKEY. DecodeX509PublicKey
 * hand-parses the DER key structure into modulus and exponent. ConvertFromPemPublicKey must run
 * before AESEncrypt, and each call replaces the key.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using UnityEngine;

public class UEncrypt {
	//the pem head/foot
	private const string pempubheader = "-----BEGIN PUBLIC KEY-----";
	private const string pempubfooter = "-----END PUBLIC KEY-----";
	/// <summary>
	/// Written by ConvertFromPemPublicKey on every call and read by AESEncrypt; it stays null until
	/// the first conversion.
	/// </summary>
	public static byte[] AESKEY;

	/// <summary>
	/// Base64-encodes keydata, inserts a newline after the characters at indices 64, 128 and so on,
	/// removes any PEM header and footer text, and decodes again. Convert.FromBase64String skips
	/// the inserted newlines, and a FormatException yields null.
	/// </summary>
	private static byte[] DecodeOpenSSLPublicKey(byte[] keydata) {
		string pem = Convert.ToBase64String(keydata);
		StringBuilder sb = new StringBuilder();
		List<char > lc = new List<char>();
		for (int i = 0; i < pem.Length; i++) {

			sb.Append(pem[i]);
			lc.Add(pem[i]);
			if (i % 64 == 0 && i > 0) {
				sb.Append('\n');
				lc.Add('\n');
			}
		}
		sb.Replace(pempubheader, string.Empty);
		sb.Replace(pempubfooter, string.Empty);

		string pubstr = sb.ToString().Trim();

		byte[] data;
		try {
			data = Convert.FromBase64String(pubstr);
		} catch (System.FormatException) {
			// Data is not in base 64 format
			return null;
		}
		return data;
	}

	/// <summary>
	/// Reads the DER structure in order and returns null as soon as a tag, a length form or the
	/// 15-byte SeqOID comparison fails to match; only the modulus and exponent are kept.
	/// </summary>
	public static RSACryptoServiceProvider DecodeX509PublicKey(byte[] x509key) {
		byte[] SeqOID = { 0x30, 0x0D, 0x06, 0x09, 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x01, 0x01, 0x05, 0x00 };
		byte[] seq = new byte[15];
		// ---------  Set up stream to read the asn.1 encoded SubjectPublicKeyInfo blob  ------
		MemoryStream mem = new MemoryStream(x509key);
		BinaryReader binr = new BinaryReader(mem)    //wrap Memory Stream with BinaryReader for easy reading
		;
		byte bt = 0;
		ushort twobytes = 0;

		try {

			twobytes = binr.ReadUInt16();
			if (twobytes == 0x8130) {		//data read as little endian order (actual data order for Sequence is 30 81)
				binr.ReadByte();		//advance 1 byte

			} else if (twobytes == 0x8230) {
				binr.ReadInt16();			//advance 2 bytes
			}
			else {
				return null;
			}

			seq = binr.ReadBytes(15);		//read the Sequence OID
			if (!CompareBytearrays(seq, SeqOID))	{//make sure Sequence for OID is correct

				string str = System.Text.Encoding.ASCII.GetString(seq);
				string str1 = System.Text.Encoding.Unicode.GetString(seq);
				Debug.Log(str);
				Debug.Log(str1);
				return null;
			}

			twobytes = binr.ReadUInt16();
			if (twobytes == 0x8103) {   //data read as little endian order (actual data order for Bit String is 03 81)
				binr.ReadByte();        //advance 1 byte
			}
			else if (twobytes == 0x8203) {
				binr.ReadInt16();           //advance 2 bytes
			}
			else {
				return null;
			}

			bt = binr.ReadByte();
			if (bt != 0x00)			//expect null byte next
			{
				return null;
			}

			twobytes = binr.ReadUInt16();
			if (twobytes == 0x8130)		//data read as little endian order (actual data order for Sequence is 30 81)
                {
				binr.ReadByte();		//advance 1 byte
			}
			else if (twobytes == 0x8230) {
				binr.ReadInt16();           //advance 2 bytes
			}
			else {
				return null;
			}

			twobytes = binr.ReadUInt16();
			byte lowbyte = 0x00;
			byte highbyte = 0x00;

			if (twobytes == 0x8102) {//data read as little endian order (actual data order for Integer is 02 81)
				lowbyte = binr.ReadByte();	// read next bytes which is bytes in modulus
			}
			else if (twobytes == 0x8202) {
				highbyte = binr.ReadByte();	//advance 2 bytes
				lowbyte = binr.ReadByte();
			}
			else {
				return null;
			}
			// Example: length bytes 82 01 01 give highbyte 1 and lowbyte 1, so modsize is 257. A
			// leading zero byte is then skipped, leaving 256 modulus bytes.
			byte[] modint = { lowbyte, highbyte, 0x00, 0x00 };   //reverse byte order since asn.1 key uses big endian order
			int modsize = BitConverter.ToInt32(modint, 0);

			byte firstbyte = binr.ReadByte();
			// Peeks at the first modulus byte and steps back, so the check below decides whether
			// to consume it.
			binr.BaseStream.Seek(-1, SeekOrigin.Current);

			if (firstbyte == 0x00) {	//if first byte (highest order) of modulus is zero, don't include it
				binr.ReadByte();	//skip this null byte
				modsize -= 1;	//reduce modulus buffer size by 1
			}

			byte[] modulus = binr.ReadBytes(modsize);	//read the modulus bytes

			if (binr.ReadByte() != 0x02)			//expect an Integer for the exponent data.
				return null;
			int expbytes = binr.ReadByte();        // should only need one byte for actual exponent data (for all useful values)
			byte[] exponent = binr.ReadBytes(expbytes);

			// ------- create RSACryptoServiceProvider instance and initialize with public key -----
			RSACryptoServiceProvider RSA = new RSACryptoServiceProvider();
			RSAParameters RSAKeyInfo = new RSAParameters();
			RSAKeyInfo.Modulus = modulus;
			RSAKeyInfo.Exponent = exponent;
			RSA.ImportParameters(RSAKeyInfo);

			return RSA;
		}
		catch (Exception) {
			return null;
		}

		finally {
			binr.Close();
		}
	}

	public static byte[] ConvertFromPemPublicKey(byte[] rsaPublicKey) {
		var xPublicKey = UEncrypt.DecodeOpenSSLPublicKey(rsaPublicKey);
		var rsa = UEncrypt.DecodeX509PublicKey(xPublicKey);
		UEncrypt.AESKEY = new byte[32];
		using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider()) {
			rng.GetBytes(UEncrypt.AESKEY);
		}
		// false selects PKCS#1 v1.5 padding rather than OAEP. If either decoder returned null, rsa
		// is null and this call throws NullReferenceException.
		byte[] encryptKeys = rsa.Encrypt(UEncrypt.AESKEY, false);
		return encryptKeys;
	}

	private static bool CompareBytearrays(byte[] a, byte[] b) {
		if (a.Length != b.Length)
			return false;
		int i = 0;
		foreach (byte c in a) {
			if (c != b[i])
				return false;
			i++;
		}
		return true;
	}

	/// <summary>
	/// AES-256 in ECB mode with PKCS7 padding and no IV. Output length rounds up to the next
	/// multiple of 16, adding a full block when the input is already a multiple: 20 bytes give 32,
	/// and 16 bytes also give 32.
	/// </summary>
	public static byte[] AESEncrypt(byte[] data) {
		MemoryStream ms = new MemoryStream();
		RijndaelManaged crypt = new RijndaelManaged();
		crypt.Mode = CipherMode.ECB;
		crypt.Padding = PaddingMode.PKCS7;
		crypt.KeySize = 256;
		crypt.BlockSize = 128;
		// AESKEY must be 32 bytes to match KeySize 256, which ConvertFromPemPublicKey ensures.
		crypt.Key = AESKEY;
		CryptoStream cs = new CryptoStream(ms, crypt.CreateEncryptor(), CryptoStreamMode.Write);
		cs.Write(data, 0, data.Length);
		cs.FlushFinalBlock();
		byte[] encryptdata = ms.ToArray();
		return encryptdata;
	}

}
