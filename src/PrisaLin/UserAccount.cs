/*
 * Keeps the user's server ID and token in PlayerPrefs, and builds new tokens from a fingerprint of
 * the ID, the current time and a random value. Each setter saves at once, and Clean wipes every
 * stored preference, not only these keys.
 */
namespace PrisaLin {
	using System;
	using System.Security.Cryptography;
	using UnityEngine;

	public class UserAccount
{
	public const int MIN_NAME_LENGTH = 1;

	public const int MAX_NAME_LENGTH = 128;

	private const string AUTH_TYPE = "AUTH_TYPE";

	private const string USER_LOGIN = "USER_LOGIN";

	private const string USER_TOKEN = "USER_TOKEN";

	private const string USER_ID = "USER_ID";

	private const string USER_NAME = "USER_NAME";

	public static string CreateToken ()
	{
		// Token format: the fingerprint, a colon, then a second random number left-padded with
		// zeros to 16 digits.
		string str = new MD5 () { Value = UserDbID + DateTime.Now.Ticks.ToString () + SecureRandomInt () }.FingerPrint;
		return str + ":" + SecureRandomInt ().ToString ().PadLeft (16, '0');
	}

	private static int SecureRandomInt ()
	{
		var bytes = new byte[4];
		using (var rng = new RNGCryptoServiceProvider ()) {
			rng.GetBytes (bytes);
		}
		// The modulo keeps the result between 0 and int.MaxValue − 1, so the cast is never
		// negative.
		return (int)(BitConverter.ToUInt32 (bytes, 0) % int.MaxValue);
	}

	public static void Clean ()
	{
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.Save ();
	}

	public static string UserDbID
	{
		get
		{
			return PlayerPrefs.GetString(USER_ID, string.Empty);
		}
		set
		{
			PlayerPrefs.SetString (USER_ID, value);
			PlayerPrefs.Save ();
		}
	}

	public static string UserDbToken
	{
		get
		{
			return PlayerPrefs.GetString (USER_TOKEN, string.Empty);
		}
		set
		{
			PlayerPrefs.SetString (USER_TOKEN, value);
			PlayerPrefs.Save ();
		}
	}}
}
