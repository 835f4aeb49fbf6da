/*
 * Keeps one lazily created permission singleton that survives scene loads. Each check or request
 * answers by calling its matching public delegate field, synchronously inside the call itself. A
 * listener must be assigned to PerMissionDelegateCheck or PerMissionDelegateAsk before calling; if
 * none is set, the call reports nothing.
 */
using UnityEngine;

/// <summary>
/// Android runtime permissions. A desktop grants every permission, so each check or request
/// answers "granted" to the listeners at once.
/// </summary>
public class csNativePluginManager : MonoBehaviour
{
	public enum AndroidPermission
	{
		AndroidPermission_GetAccount,
		AndroidPermission_ReadPhoneState,
		AndroidPermission_ReadWrite
	}

	public enum AndroidPermissionState
	{
		AndroidPermissionState_True,
		AndroidPermissionState_False,
		AndroidPermissionState_Denied
	}

	/// <summary>
	/// Both delegate fields use this signature. This class only ever passes
	/// AndroidPermissionState_True.
	/// </summary>
	public delegate void PermissionDelegate(csNativePluginManager.AndroidPermission _permission, csNativePluginManager.AndroidPermissionState _state);

	public static csNativePluginManager _instance = null;

	public csNativePluginManager.PermissionDelegate PerMissionDelegateCheck;
	public csNativePluginManager.PermissionDelegate PerMissionDelegateAsk;

	private void Awake()
	{
		DontDestroyOnLoad(base.transform.gameObject);
	}

	public static csNativePluginManager GetInstance()
	{
		if (_instance == null)
		{
			GameObject gameObject = new GameObject("NativePluginManager");
			_instance = gameObject.AddComponent<csNativePluginManager>();
		}
		return _instance;
	}

	/// <summary>
	/// Reports through PerMissionDelegateCheck, while AskPermissionAndroid reports through
	/// PerMissionDelegateAsk. Each hands back the same permission value it was given.
	/// </summary>
	public void CheckPermission(csNativePluginManager.AndroidPermission _permission)
	{
		if (PerMissionDelegateCheck != null)
		{
			PerMissionDelegateCheck(_permission, csNativePluginManager.AndroidPermissionState.AndroidPermissionState_True);
		}
	}

	public void AskPermissionAndroid(csNativePluginManager.AndroidPermission _permission)
	{
		if (PerMissionDelegateAsk != null)
		{
			PerMissionDelegateAsk(_permission, csNativePluginManager.AndroidPermissionState.AndroidPermissionState_True);
		}
	}
}
