using System;

/// <summary>
/// Build and server settings. The server address is taken from GAME_SERVER_URL when set, and tests
/// may change it.
/// </summary>
public static class csStaticGameSetting
{
	/// <summary>
	/// Base address without a trailing slash; every API path starts with "/".
	/// </summary>
	public static string Valvivel_API_Server = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")) ? "http://127.0.0.1:8080" : Environment.GetEnvironmentVariable("GAME_SERVER_URL").TrimEnd('/');

	public static string Valvivel_VersionCheck
	{
		get { return Valvivel_API_Server + "/public/util/versionCheck"; }
	}

	public static string Valvivel_ServerCheck
	{
		get { return Valvivel_API_Server + "/public/util/serverCheck"; }
	}

	public static string Valvivel_TimeServer
	{
		get { return Valvivel_API_Server; }
	}

	public static string Valvivel_StateServer
	{
		get { return Valvivel_API_Server; }
	}

	public static string APPLICATION_BUILD_DEVICE_TYPE = "A";
	public static int APPLICATION_BUILD_VERSION = 100;

	public static bool UNITY_BATTERY_CHECK_ENABLE = false;
	/// <summary>
	/// Changed keys collected before they are sent to the server.
	/// </summary>
	public static int UNITY_FLUSH_DATA_COUNT = 20;
	/// <summary>
	/// Seconds between local saves.
	/// </summary>
	public static float UNITY_LOCAL_SAVE_CYCLE_OFFSET = 10f;

	/// <summary>
	/// PVP scaling of party HP, main hero HP and attack.
	/// </summary>
	public static int mMultiPlexValueHP = 1;
	public static int mMultiPlexValueHP_Main = 1;
	public static int mMultiPlexValueATT = 1;
}
