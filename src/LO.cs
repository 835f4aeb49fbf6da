using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Localisation: texts of the local_text table in the language stored under
/// "CURRENT_PLAYER_LANGUAGE" (kr, en, jp, tw). A key with no text reads as the key itself, so
/// callers may also pass text that is already translated.
/// </summary>
public class LO : MonoBehaviour
{
	public static LO _instance = null;

	public string mLanguage = "kr";
	private Dictionary<string, string> mTextContainer = new Dictionary<string, string>();

	private void Awake()
	{
		DontDestroyOnLoad(base.transform.gameObject);
	}

	public static LO GetInstance()
	{
		if (_instance == null)
		{
			GameObject gameObject = new GameObject("LO");
			_instance = gameObject.AddComponent<LO>();
			_instance.CustomInit();
		}
		return _instance;
	}

	/// <summary>
	/// Reloads the texts of the current language; called again after the language changes.
	/// </summary>
	public void CustomInit()
	{
		mLanguage = csStringUtill.GetLanguageCode();

		mTextContainer.Clear();
		Dictionary<string, Dictionary<string, string>> table = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Langauge);
		if (table == null)
		{
			return;
		}
		foreach (KeyValuePair<string, Dictionary<string, string>> row in table)
		{
			string text = GetRowText(row.Value, mLanguage);
			if (text != null)
			{
				mTextContainer[row.Key] = text;
			}
		}
	}

	/// <summary>
	/// The language's column, else the Korean one; null when the row has neither.
	/// </summary>
	private static string GetRowText(Dictionary<string, string> _row, string _language)
	{
		string text;
		if (_row.TryGetValue(_language, out text) && text != string.Empty)
		{
			return text;
		}
		if (_row.TryGetValue("kr", out text) && text != string.Empty)
		{
			return text;
		}
		return null;
	}

	/// <summary>
	/// Reloads first when the stored language differs from the cached one, e.g. after saved data
	/// with another language has been loaded.
	/// </summary>
	public static string UILabelString(string _key)
	{
		LO lo = GetInstance();
		if (lo.mLanguage != csStringUtill.GetLanguageCode())
		{
			lo.CustomInit();
		}

		string text;
		if (_key != null && lo.mTextContainer.TryGetValue(_key, out text))
		{
			return text;
		}
		return _key;
	}

	public static string SysString(string _key)
	{
		return UILabelString(_key);
	}

	/// <summary>
	/// Reads the key's text in the given language straight from the table, whatever the current
	/// language is.
	/// </summary>
	public static string GlobalString(string _key, string _language)
	{
		Dictionary<string, Dictionary<string, string>> table = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Langauge);
		Dictionary<string, string> row;
		if (table != null && _key != null && table.TryGetValue(_key, out row))
		{
			string text = GetRowText(row, _language);
			if (text != null)
			{
				return text;
			}
		}
		return _key;
	}
}
