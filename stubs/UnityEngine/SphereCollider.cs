// Stand-in for Unity's SphereCollider (the game only holds a reference).
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
    }
}
