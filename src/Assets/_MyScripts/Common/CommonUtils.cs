using System;
using System.Security.Cryptography;
using System.Text;

// Text helpers: base64 of UTF-8 text (decoding throws on input that is not base64
// or not UTF-8) and the MD5 of a string's UTF-8 bytes as lower-case hex.
public static class CommonUtils
{
	private static readonly Encoding utf8 = new UTF8Encoding(false, true);

	public static string base64encode(string str)
	{
		return Convert.ToBase64String(utf8.GetBytes(str));
	}

	public static string base64decode(string str)
	{
		return utf8.GetString(Convert.FromBase64String(str));
	}

	public static string Md5(string str)
	{
		return Convert.ToHexStringLower(MD5.HashData(utf8.GetBytes(str)));
	}
}
