using System;
using System.Text;

public static class kEncryption
{
	// Each byte of the text is mixed with the key; the result is kept as Base64 so that it can be stored as a string.
	public static string Encrypt(string text, char key)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
		return Convert.ToBase64String(Mix(bytes, key));
	}

	public static string Decrypt(string text, char key)
	{
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}
		try
		{
			return Encoding.UTF8.GetString(Mix(Convert.FromBase64String(text), key));
		}
		catch (FormatException)
		{
			return string.Empty;
		}
	}

	private static byte[] Mix(byte[] bytes, char key)
	{
		for (int i = 0; i < bytes.Length; i++)
		{
			bytes[i] = (byte)(bytes[i] ^ (byte)key ^ (byte)(i * 31));
		}
		return bytes;
	}
}
