// Stand-in for Unity's ScreenOrientation (only the value the game sets).
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        AutoRotation = 5
    }
}
