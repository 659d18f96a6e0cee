/*
 * Converts strings to Base64 ciphertext and back using Rijndael in CBC mode with a 256-bit key, a
 * 256-bit block and ISO10126 padding. Every path builds the same cipher settings and always uses
 * the shared IV, so text only round-trips when both sides use the same key. Decrypt takes an
 * explicit key and DecryptSharedKey uses the shared one; either can inflate zlib-compressed
 * plaintext before UTF-8 decoding.
 */
using System.Security.Cryptography;
using System.Text;
using System.IO;
using BestHTTP.Decompression.Zlib;

public class AES
{
	/// <summary>
	/// The UTF-8 bytes of these strings are used directly as key and IV, so each must encode to 32
	/// bytes to match the 256-bit key and block sizes.
	/// </summary>
	private static string m_SharedKey = "REPLACE_WITH_32_BYTE_SHARED_KEY_";
	private static string m_SharedIV = "REPLACE_WITH_32_BYTE_SHARED_IV__";

	public static string Encrypt(string baseString, string ckey = "")
	{
		string str0 = baseString;
		RijndaelManaged aes = new RijndaelManaged();
		aes.Padding = PaddingMode.ISO10126;
		aes.Mode = CipherMode.CBC;
		aes.KeySize = 256;
		aes.BlockSize = 256;

		byte[] encrypted;
		byte[] toEncrypt;
		byte[] key = new byte[0];
		byte[] IV = new byte[0];
		// A null or empty key falls back to the shared key, so matching ciphertext must be read
		// with DecryptSharedKey.
		if (string.IsNullOrEmpty(ckey))
		{
			ckey = m_SharedKey;
		}
		key = Encoding.UTF8.GetBytes(ckey);
		IV = Encoding.UTF8.GetBytes(m_SharedIV);

		ICryptoTransform encryptor = aes.CreateEncryptor(key, IV);

		MemoryStream scrambleStream = new MemoryStream();
		CryptoStream cryptStream = new CryptoStream(scrambleStream, encryptor, CryptoStreamMode.Write);

		toEncrypt = Encoding.UTF8.GetBytes(str0);

		cryptStream.Write(toEncrypt, 0, toEncrypt.Length);
		// Without FlushFinalBlock, the last block and its padding are never written and the output
		// is truncated.
		cryptStream.FlushFinalBlock();

		encrypted = scrambleStream.ToArray();

		return System.Convert.ToBase64String(encrypted);
	}

	private static string DecryptInner(string baseString, string keyHash, bool withGzDecompress = false)
	{
		string str0 = baseString;
		RijndaelManaged aes = new RijndaelManaged();
		aes.Padding = PaddingMode.ISO10126;
		aes.Mode = CipherMode.CBC;
		aes.KeySize = 256;
		aes.BlockSize = 256;

		byte[] key = new byte[0];
		byte[] IV = new byte[0];
		key = Encoding.UTF8.GetBytes(keyHash);
		IV = Encoding.UTF8.GetBytes(m_SharedIV);
		ICryptoTransform decryptor = aes.CreateDecryptor(key, IV);

		byte[] toDecryptRow = System.Convert.FromBase64String(str0);
		// Ciphertext is never shorter than its plaintext, so its length bounds the buffer. The
		// loop reads until the stream returns zero, and Resize trims the buffer to what was
		// produced: for example, 64 ciphertext bytes holding 40 plaintext bytes end as a 40-byte
		// array.
		byte[] rawResponse = new byte[toDecryptRow.Length];
		MemoryStream scrambleInputStream = new MemoryStream(toDecryptRow);
		CryptoStream encryptor = new CryptoStream(scrambleInputStream, decryptor, CryptoStreamMode.Read);
		int total = 0;
		int read;
		while ((read = encryptor.Read(rawResponse, total, rawResponse.Length - total)) > 0)
		{
			total += read;
		}
		System.Array.Resize(ref rawResponse, total);

		if (withGzDecompress)
		{
			rawResponse = GzDecompress(rawResponse);
		}
		
		return Encoding.UTF8.GetString(rawResponse);
	}

	public static string Decrypt(string baseString, string keyHash, bool withGzDecompress = false)
	{
		return DecryptInner(baseString, keyHash, withGzDecompress);
	}

	public static string DecryptSharedKey(string baseString, bool withGzDecompress = false)
	{
		return DecryptInner(baseString, m_SharedKey, withGzDecompress);
	}

	public static byte[] GzDecompress(byte[] gzEncrypted)
	{
		byte[] rawData = ZlibStreamUtil.UncompressBuffer(gzEncrypted);
		return rawData;
	}
}
