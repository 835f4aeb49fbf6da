using UnityEngine;
using Valvivel.JSON;

/// <summary>
/// Key/value store behind the game state. It keeps nothing itself: every value lives in
/// csDataReadWriteManager, which writes the local file and syncs changed keys with the server.
/// </summary>
public class csPlayerSecure : MonoBehaviour
{
	public static csPlayerSecure _instance = null;

	private void Awake()
	{
		DontDestroyOnLoad(base.transform.gameObject);
	}

	/// <summary>
	/// Does not touch csDataReadWriteManager here, because its CustomInit calls this method; the
	/// store is reached only when a value is read or written.
	/// </summary>
	public static csPlayerSecure GetInstance()
	{
		if (_instance == null)
		{
			GameObject gameObject = new GameObject("PlayerSecure");
			_instance = gameObject.AddComponent<csPlayerSecure>();
		}
		return _instance;
	}

	/// <summary>
	/// A missing key reads as string.Empty. A value that is not a JSON string (a number from the
	/// server, or an object) reads as its JSON text.
	/// </summary>
	public string GetString(string _key)
	{
		string value = csDataReadWriteManager.GetInstance().GetStringData(_key);
		if (value == null)
		{
			JSONObject field = csDataReadWriteManager.GetInstance().GetJsonData(_key);
			value = (field == null || field.IsNull) ? string.Empty : field.ToString();
		}
		return value;
	}

	public void SetString(string _key, string _value)
	{
		csDataReadWriteManager.GetInstance().SetStringData(_key, _value);
	}

	/// <summary>
	/// Returns null for a missing key.
	/// </summary>
	public JSONObject GetJsonObject(string _key)
	{
		return csDataReadWriteManager.GetInstance().GetJsonData(_key);
	}

	public void SetJsonObject(string _key, JSONObject _value)
	{
		csDataReadWriteManager.GetInstance().SetJsonData(_key, _value);
	}
}
