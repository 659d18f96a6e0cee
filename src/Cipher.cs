using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// RJ128: Rijndael with a 128-bit block (AES), CBC mode, PKCS7 padding; keys and IVs are the UTF-8
/// bytes of the strings in CipherData. Text forms are base64. verify checks a response signature
/// (base64 RSA PKCS#1 v1.5 over SHA-256) against CipherData.PUBLIC_KEY_STRING.
/// </summary>
public static class Cipher
{
	public const string DEFAULT_NETWORKHASH = CipherData.DEFAULT_NETWORKHASH;
	public const string DEFAULT_IV_128 = CipherData.DEFAULT_IV_128;
	public const string ASSET_HASH = CipherData.ASSET_HASH;
	public const string ASSET_IV_128 = CipherData.ASSET_IV_128;
	public const string LOCAL_HASH = CipherData.LOCAL_HASH;
	public const string LOCAL_IV_128 = CipherData.LOCAL_IV_128;

	static Aes CreateRJ128(string key, string iv)
	{
		var aes = Aes.Create();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		aes.Key = Encoding.UTF8.GetBytes(key);
		aes.IV = Encoding.UTF8.GetBytes(iv);
		return aes;
	}

	public static byte[] EncryptRJ128Byte(string key, string iv, byte[] plain)
	{
		using (var aes = CreateRJ128(key, iv))
		using (var encryptor = aes.CreateEncryptor())
		{
			return encryptor.TransformFinalBlock(plain, 0, plain.Length);
		}
	}

	public static string EncryptRJ128ByteToString(string key, string iv, byte[] plain)
	{
		return Convert.ToBase64String(EncryptRJ128Byte(key, iv, plain));
	}

	public static byte[] DecryptRJ128Byte(string key, string iv, byte[] encrypted)
	{
		using (var aes = CreateRJ128(key, iv))
		using (var decryptor = aes.CreateDecryptor())
		{
			return decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length);
		}
	}

	public static byte[] DecryptRJ128Byte(string key, string iv, string base64)
	{
		return DecryptRJ128Byte(key, iv, Convert.FromBase64String(base64));
	}

	public static bool verify(byte[] data, string signature)
	{
		try
		{
			using (var rsa = RSA.Create())
			{
				rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(CipherData.PUBLIC_KEY_STRING), out _);
				return rsa.VerifyData(data, Convert.FromBase64String(signature), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			}
		}
		catch (FormatException)
		{
			return false;
		}
	}
}
