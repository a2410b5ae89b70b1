/*
 * Wraps PlayerPrefs so that both keys and values are stored in transformed form. Each key is
 * replaced by an MD5 hex digest of the key joined with a fixed suffix and the device identifier.
 * Each value is DES-encrypted and Base64-encoded, so ints and floats are also written as
 * PlayerPrefs strings. Readers hash the key the same way, then decrypt and parse the value. They
 * return the caller's default when the key is missing or any step throws. Because
 * SystemInfo.deviceUniqueIdentifier is part of the hashed key, entries written on one device are
 * not found on another.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using System;
using System.Globalization;
public class SPlayerPrefs
{
	#region Public methods

	#region Set methods

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(md5(key), encrypt(value));
	}

	#endregion

	#region Get methods

	public static string GetString(string key, string defaultValue)
	{
		if (!HasKey(key))
		{
			return defaultValue;
		}

		// Any failure falls back to defaultValue: bad Base64, a DES padding error, or text stored
		// under the hashed name without encryption.
		try
		{
			string decryptedString = decrypt(PlayerPrefs.GetString(md5(key)));
			return decryptedString;
		}
		catch
		{
			return defaultValue;
		}
	}

	public static string GetString(string key)
	{
		return GetString(key, string.Empty);
	}

	#endregion

	#region Set methods

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetString(md5(key), encrypt(value.ToString()));
	}

	#endregion

	#region Get methods

	public static int GetInt(string key, int defaultValue)
	{
		if (!HasKey(key))
		{
			return defaultValue;
		}

		try
		{
			string decryptedString = decrypt(PlayerPrefs.GetString(md5(key)));
			// If the decrypted text is not a valid int, int.Parse throws and the catch below
			// returns defaultValue.
			int value = int.Parse(decryptedString);
			return value;
		}
		catch
		{
			return defaultValue;
		}
	}

	public static int GetInt(string key)
	{
		return GetInt(key, 0);
	}

	#endregion

	#region Set methods

	public static void SetFloat(string key, float value)
	{
		// The invariant culture always writes '.' as the decimal separator, and GetFloat parses
		// with the same culture. For example, 1.5 round-trips as "1.5" whatever the device locale
		// is.
		PlayerPrefs.SetString(md5(key), encrypt(value.ToString(CultureInfo.InvariantCulture)));
	}

	#endregion

	#region Get methods

	public static float GetFloat(string key, float defaultValue)
	{
		if (!HasKey(key))
		{
			return defaultValue;
		}

		try
		{
			string decryptedString = decrypt(PlayerPrefs.GetString(md5(key)));
			float value = float.Parse(decryptedString, CultureInfo.InvariantCulture);
			return value;
		}
		catch
		{
			return defaultValue;
		}
	}

	public static float GetFloat(string key)
	{
		return GetFloat(key, 0f);
	}

	#endregion

	#region HasKey, DeleteAll, DeleteKey, Save

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(md5(key));
	}

	public static void DeleteAll()
	{
		// This clears every PlayerPrefs entry, including plain ones written directly through
		// PlayerPrefs, not only the hashed entries.
		PlayerPrefs.DeleteAll();
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(md5(key));
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}

	#endregion

	#endregion

	#region Private methods

	private static string encrypt(string s)
	{
		// Encoding.Unicode produces two bytes per UTF-16 character, and decrypt must decode with
		// the same encoding to get the text back.
		var data = Encoding.Unicode.GetBytes(s);
		// A new DES instance is created per call with the fixed key and iv fields, so the same
		// text always encrypts to the same Base64 string.
		var result = DES.Create().CreateEncryptor(key, iv).TransformFinalBlock(data, 0, data.Length);
		return Convert.ToBase64String(result);
	}

	private static string decrypt(string s)
	{
		var data = Convert.FromBase64String(s);
		var result = DES.Create().CreateDecryptor(key, iv).TransformFinalBlock(data, 0, data.Length);
		return Encoding.Unicode.GetString(result);
	}

	private static string md5(string s)
	{
		var result = new MD5CryptoServiceProvider().ComputeHash(new UTF8Encoding().GetBytes(s + secretKey + SystemInfo.deviceUniqueIdentifier));
		string resultString = string.Empty;
		for (int i = 0; i < result.Length; i++)
		{
			// Each digest byte is formatted as lowercase hex and padded to two digits, so 0x0a
			// gives "0a". The 16-byte digest therefore becomes a 32-character string.
			resultString += Convert.ToString(result[i], 16).PadLeft(2, '0');
		}

		return resultString.PadLeft(32, '0');
	}

	#endregion

	#region Private fields

	/// <summary>
	/// These three fields feed md5, encrypt and decrypt. Changing any of them makes previously
	/// saved entries unreadable: lookups miss or decryption fails, and callers get their defaults.
	/// </summary>
	static string secretKey = "secret";
	static byte[] key = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
	static byte[] iv = new byte[] { 0x08, 0x07, 0x06, 0x05, 0x04, 0x03, 0x02, 0x01 };

	#endregion
}
