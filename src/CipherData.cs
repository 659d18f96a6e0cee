/// <summary>
/// The cipher constants, kept in this one place. The AES keys are 32 characters and the IVs 16
/// (their UTF-8 bytes are used). The tree had no values for the keys and IVs, so they were chosen;
/// PUBLIC_KEY_STRING checks the server's response signatures and was replaced by the public half of
/// a pair whose private half the server stand-in holds, as no private key exists for the old one.
/// </summary>
public class CipherData
{
	/// <summary>
	/// Network key, used with DEFAULT_IV_128; because its UTF-8 bytes are used, keep it to
	/// single-byte characters so it stays 32 bytes.
	/// </summary>
	public const string DEFAULT_NETWORKHASH = "0z1f2pK3musOBTW4KmSDQLX8xNtrfvTS";
	public const string DEFAULT_IV_128 = "Msp0sXpypvXcps3U";
	/// <summary>
	/// Asset key, paired with ASSET_IV_128 rather than the network IV.
	/// </summary>
	public const string ASSET_HASH = "Y8G2s93UZxhxxKvqtWO2OYUdVCKdWgJ8";
	public const string ASSET_IV_128 = "Y1qNnut6WSfOx6xp";
	/// <summary>
	/// Local key, paired with LOCAL_IV_128.
	/// </summary>
	public const string LOCAL_HASH = "5uvBrIeV8zr6emZFvmg9x4gOsXtpsJui";
	public const string LOCAL_IV_128 = "FD3zKuYetzIOAOn3";
	/// <summary>
	/// A replacement must be the public half matching whatever private key signs responses, or
	/// every signature check fails.
	/// </summary>
	public const string PUBLIC_KEY_STRING = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEArqLutw/2IL9LxkLT2KWzkQRIp8xTaNcsMPpJo82TEgstk1rW8IEhePyWanuqAVA/aJ2EmhzRSt7Qjr+StyYgdCZhfIU1C0ePIqe+8lc6lU6ZDUAivg9w1OVAKWDMv6sAfN1+5BmCggUHUdNk+IFeUkcJo4tLF+Gulz3/PqF9LRcPw9T0QzdADbNnVVfqwXGcWD5gPAwQxnC4Qqwlp2deVxIVQCxNZkwkCSIKP096MjiG702Q48072+fxFeTccRHxoktA1z0um6yCNeygmZwrAL+hTKmyAo75NvUx5n9SSULtO/pGd53i3IFrRTpkRNJt5gYKOYeHvNBlDAvFrSR6iwIDAQAB";
}
