using UnityEngine;

/// <summary>
/// Added to the data manager's object when csStaticGameSetting.UNITY_BATTERY_CHECK_ENABLE is on.
/// A desktop has no battery to watch, so it does nothing.
/// </summary>
public class csBatteryCheckController : MonoBehaviour
{
}
