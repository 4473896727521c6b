/*
 * Turns a Base64 string back into UTF-8 text; invalid Base64 throws FormatException.
 */
using System;
using System.Text;

public static class Crypt
{
	/// <summary>保存した値(Base64)をUTF-8の文字列に戻す</summary>
	public static string Decrypt(string value)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(value));
	}
}
