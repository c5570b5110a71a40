/*
 * Shared helpers for hashing text, converting between DateTime and Unix seconds, and classing the
 * player by spending.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class cUtils
{
	static readonly DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static string Md5Sum(string text)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
		// Lowercase hex, 32 characters for the 16-byte digest.
		return Convert.ToHexString(hash).ToLowerInvariant();
	}

	public static int ConvertFromTimeToUnix(DateTime time)
	{
		// Fractions of a second are cut off: 90.9 s after the epoch gives 90.
		return (int)(time.ToUniversalTime() - unixEpoch).TotalSeconds;
	}

	public static DateTime ConvertFromUnixToTime(int unixTime)
	{
		return unixEpoch.AddSeconds(unixTime).ToLocalTime();
	}

	// The player's class by what he has paid in the shop (dollars, cMasterPrefs.TotalIAPCount).
	public static string GetSpenderCategory()
	{
		int paid = cMasterPrefs.Instance.TotalIAPCount;
		if (paid == 0)
			return "NonSpender";
		// So 1 to 19 is a Minnow and 20 to 99 a Dolphin.
		if (paid < 20)
			return "Minnow";
		if (paid < 100)
			return "Dolphin";
		return "Whale";
	}
}
