using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Stateless helpers for timestamps, hashing and request parameters.
/// </summary>
public static class LumosUtil
{
	/// <summary>
	/// Converts UNIX timestamp to DateTime.
	/// </summary>
	/// <returns>The timestamp to date time.</returns>
	/// <param name="timestamp">Timestamp.</param>
	public static DateTime UnixTimestampToDateTime(double timestamp)
	{
		// Unix timestamp is seconds past epoch
		DateTime dtDateTime = new DateTime(1970,1,1,0,0,0,0);
		// AddSeconds keeps fractional seconds, and negative values give dates before 1970. The
		// result has DateTimeKind.Unspecified even though the epoch is UTC.
		dtDateTime = dtDateTime.AddSeconds( timestamp );
		return dtDateTime;
	}
	
	/// <summary>
	/// Generate a MD5Hash.
	/// </summary>
	/// <returns>The hash.</returns>
	/// <param name="strings">Strings.</param>
	public static string MD5Hash(params string[] strings)
	{
		var concatStr = string.Empty;
		foreach(string str in strings)
		{
			concatStr += str;
		}
		// ASCII encoding replaces non-ASCII characters before hashing, so inputs that differ only
		// in those characters hash the same.
		byte[] bytes = System.Text.Encoding.ASCII.GetBytes(concatStr);
		MD5CryptoServiceProvider x = new MD5CryptoServiceProvider();
		byte[] bs = x.ComputeHash(bytes);
		StringBuilder sb = new StringBuilder();
		foreach (byte b in bs)
		{
			// "x2" gives two hex digits per byte, so the 16-byte MD5 becomes 32 characters.
			sb.Append(b.ToString("x2").ToLower());
		}
		return sb.ToString();
	}

	/// <summary>
	/// A null or empty value leaves any existing entry for the key unchanged.
	/// </summary>
	public static void AddToDictionaryIfNonempty(IDictionary dict, object key, string val) {
		if (val != null && val != string.Empty) {
			dict[key] = val;
		}
	}
}
