// Stand-in for Unity's Collider: base of the 3D colliders; only the enabled switch.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
}
