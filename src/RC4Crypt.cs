using System;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using tangent.tomrun.constant;

/// <summary>
/// The cloud save's encoding: RC4 over the UTF-8 text, keyed by the player prefs key constant,
/// carried as base64.
/// </summary>
public static class RC4Crypt
{
	public static string EncryptRC4(string _strText)
	{
		return Convert.ToBase64String(Process(Encoding.UTF8.GetBytes(_strText)));
	}

	public static string DecryptRC4(string _strData)
	{
		return Encoding.UTF8.GetString(Process(Convert.FromBase64String(_strData)));
	}

	private static byte[] Process(byte[] _data)
	{
		RC4Engine engine = new RC4Engine();
		engine.Init(true, new KeyParameter(Encoding.UTF8.GetBytes(PlayerPrefsValue.SECURE_PLAYERPREFS_KEY)));
		byte[] result = new byte[_data.Length];
		engine.ProcessBytes(_data, 0, _data.Length, result, 0);
		return result;
	}
}
