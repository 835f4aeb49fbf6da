// Stand-in for Unity's RaycastHit: the collider that was hit (the stand-in physics never reports hits).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; }
    }
}
