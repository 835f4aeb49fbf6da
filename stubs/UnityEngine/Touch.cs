// Stand-in for Unity's Touch: one finger's phase and screen position.
namespace UnityEngine
{
    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }
}
