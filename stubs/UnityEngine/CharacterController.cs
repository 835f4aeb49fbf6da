// Stand-in for Unity's CharacterController: Move shifts the transform by the motion; the maps' floor is the plane y = 0 (where the field's boxes and monsters stand), nothing else is hit.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public CollisionFlags collisionFlags { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            collisionFlags = CollisionFlags.None;
            if (p.y <= 0f && motion.y <= 0f)
            {
                p.y = 0f;
                collisionFlags = CollisionFlags.Below;
            }
            transform.position = p;
            return collisionFlags;
        }
    }
}
