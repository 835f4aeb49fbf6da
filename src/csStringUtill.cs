using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Shared string, number and device helpers. Grades are the table values NORMAL, RARE, EPIC,
/// LEGEND and EX.
/// </summary>
public static class csStringUtill
{
	private const string SIMPLE_CRYPT_KEY = "Valvivel";
	private static System.Random mRandom = new System.Random();

	public static string UILabelString(this string _key)
	{
		return LO.UILabelString(_key);
	}

	/// <summary>
	/// Grade sprite name. Anything that is not a grade, such as an icon name, is returned as it is.
	/// </summary>
	public static string GradeConverterIcon(string _grade)
	{
		switch (_grade)
		{
			case "NORMAL": return "Ui_Icon_Type_Normal";
			case "RARE": return "Ui_Icon_Type_Rare";
			case "EPIC": return "Ui_Icon_Type_Epic";
			case "LEGEND": return "Ui_Icon_Type_Legend";
			case "EX": return "Ui_Icon_Type_Ex";
		}
		return _grade;
	}

	public static string GradeConverterRibonIcon(string _grade)
	{
		switch (_grade)
		{
			case "NORMAL": return "Ui_Icon_Ribon_Normal";
			case "RARE": return "Ui_Icon_Ribon_Rare";
			case "EPIC": return "Ui_Icon_Ribon_Epic";
			case "LEGEND": return "Ui_Icon_Ribon_Legend";
			case "EX": return "Ui_Icon_Ribon_Ex";
		}
		return _grade;
	}

	/// <summary>
	/// Short grade label shown on item slots.
	/// </summary>
	public static string GradeConverterOne(string _grade)
	{
		switch (_grade)
		{
			case "NORMAL": return "N";
			case "RARE": return "R";
			case "EPIC": return "E";
			case "LEGEND": return "L";
			case "EX": return "EX";
		}
		return _grade;
	}

	/// <summary>
	/// Rich-text colour for "&lt;color=...&gt;"; white for anything else.
	/// </summary>
	public static string GradeTextColor(string _grade)
	{
		switch (_grade)
		{
			case "RARE": return "#4FA8FFFF";
			case "EPIC": return "#C061FFFF";
			case "LEGEND": return "#FFAE08FF";
			case "EX": return "#FF4B4BFF";
		}
		return "#FFFFFFFF";
	}

	/// <summary>
	/// NORMAL 0 to EX 4, the reverse of csRewardBoxManager.GradeCoverterInt. "RARE_EPIC" (random
	/// equipment) takes the fifth slot, 4; anything else counts as NORMAL.
	/// </summary>
	public static int GradeToIndex(string _grade)
	{
		switch (_grade)
		{
			case "RARE": return 1;
			case "EPIC": return 2;
			case "LEGEND": return 3;
			case "EX": return 4;
			case "RARE_EPIC": return 4;
		}
		return 0;
	}

	/// <summary>
	/// Currency sprite name. csPopupShopItemList reads the currency back from these names.
	/// </summary>
	public static string CashTypeConverterIcon(string _cashType)
	{
		switch (_cashType)
		{
			case "Gold": return "Ui_Icon_Coin1";
			case "Honor": return "Ui_Icon_Honor";
			case "GemRuby": return "Ui_Icon_Diaruby";
			case "Gem": return "Ui_Icon_Diamond";
			case "Ruby": return "Ui_Icon_Ruby";
			case "Pvp": return "Ui_Icon_PvpPoint";
		}
		return _cashType;
	}

	/// <summary>
	/// "mm:ss", or "hh:mm:ss" from one hour up. Negative time shows as zero.
	/// </summary>
	public static string GetChangeToTimeString(int _sec)
	{
		if (_sec < 0)
		{
			_sec = 0;
		}
		if (_sec >= 3600)
		{
			return GetChangeToTimeStringWithHour(_sec);
		}
		return (_sec / 60).ToString("00") + ":" + (_sec % 60).ToString("00");
	}

	/// <summary>
	/// "hh:mm:ss".
	/// </summary>
	public static string GetChangeToTimeStringWithHour(int _sec)
	{
		if (_sec < 0)
		{
			_sec = 0;
		}
		return (_sec / 3600).ToString("00") + ":" + (_sec % 3600 / 60).ToString("00") + ":" + (_sec % 60).ToString("00");
	}

	/// <summary>
	/// "hh:mm".
	/// </summary>
	public static string GetChangeToTimeStringHourMinute(int _sec)
	{
		if (_sec < 0)
		{
			_sec = 0;
		}
		return (_sec / 3600).ToString("00") + ":" + (_sec % 3600 / 60).ToString("00");
	}

	/// <summary>
	/// Saved-data encoding: UTF-8 bytes XORed with a fixed key, then Base64. SimpleDecrypt
	/// reverses it.
	/// </summary>
	public static string SimpleEncrypt(string _s)
	{
		return Convert.ToBase64String(XorWithKey(Encoding.UTF8.GetBytes(_s)));
	}

	public static string SimpleDecrypt(string _s)
	{
		return Encoding.UTF8.GetString(XorWithKey(Convert.FromBase64String(_s)));
	}

	private static byte[] XorWithKey(byte[] _bytes)
	{
		byte[] key = Encoding.UTF8.GetBytes(SIMPLE_CRYPT_KEY);
		for (int i = 0; i < _bytes.Length; i++)
		{
			_bytes[i] = (byte)(_bytes[i] ^ key[i % key.Length]);
		}
		return _bytes;
	}

	/// <summary>
	/// Turns "\uXXXX" escapes back into characters; null reads as string.Empty.
	/// </summary>
	public static string DecodeEncodedNonAsciiCharacters(string _s)
	{
		if (_s == null)
		{
			return string.Empty;
		}
		return Regex.Replace(_s, @"\\u(?<Value>[a-fA-F0-9]{4})", delegate(Match _match)
		{
			return ((char)int.Parse(_match.Groups["Value"].Value, NumberStyles.HexNumber)).ToString();
		});
	}

	public static double GetRandomNumber(double _min, double _max)
	{
		return _min + mRandom.NextDouble() * (_max - _min);
	}

	/// <summary>
	/// "a~b" gives a random value between a and b; a single value is returned as it is.
	/// </summary>
	public static double GetRandValueDouble(string _range, char _sep)
	{
		string[] values = _range.Split(_sep);
		if (values.Length < 2)
		{
			return double.Parse(values[0]);
		}
		return GetRandomNumber(double.Parse(values[0]), double.Parse(values[1]));
	}

	/// <summary>
	/// Drops the fraction; goes through the decimal digits so values beyond long still convert.
	/// </summary>
	public static BigInteger DoubleToBigInteger(double _d)
	{
		return new BigInteger(Math.Truncate(_d).ToString("F0", CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// A random id made on first use and kept in PlayerPrefs, so it stays the same on this device.
	/// </summary>
	public static string GetDeviceUID()
	{
		string uid = PlayerPrefs.GetString("DeviceUID");
		if (uid == string.Empty)
		{
			uid = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString("DeviceUID", uid);
		}
		return uid;
	}

	/// <summary>
	/// The build version as an integer string; the version check compares it with the server's.
	/// </summary>
	public static string GetGameVersion()
	{
		return csStaticGameSetting.APPLICATION_BUILD_VERSION.ToString();
	}

	/// <summary>
	/// The player's language code: kr, en, jp or tw.
	/// </summary>
	public static string GetLanguageCode()
	{
		string language = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
		if (language == string.Empty)
		{
			language = "kr";
		}
		return language;
	}

	public static string GetPlayerNickName()
	{
		return csPlayerSecure.GetInstance().GetString("CURRENT_USER_NICKNAME_INGAME");
	}

	public static void SetPlayerNickName(string _name)
	{
		csPlayerSecure.GetInstance().SetString("CURRENT_USER_NICKNAME_INGAME", _name);
	}

	/// <summary>
	/// The account's server user id, or the device id before any login.
	/// </summary>
	public static string GetUniqueKeyCloud()
	{
		string uid = csSolrofenHttpManager.GetInstance().GetPlayerUID();
		if (uid == string.Empty)
		{
			uid = GetDeviceUID();
		}
		return uid;
	}

	public static bool CheckNetwork()
	{
		NetworkReachability reachability = Application.internetReachability;
		return reachability == NetworkReachability.ReachableViaCarrierDataNetwork || reachability == NetworkReachability.ReachableViaLocalAreaNetwork;
	}
}
