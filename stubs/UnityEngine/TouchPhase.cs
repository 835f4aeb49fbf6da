// Stand-in for Unity's TouchPhase (the phases the game checks, with Unity's values).
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3
    }
}
