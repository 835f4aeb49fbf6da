// Stand-in for Unity's CharacterController: Move shifts the transform by the motion; nothing is ever hit.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public CollisionFlags collisionFlags { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
            collisionFlags = CollisionFlags.None;
            return collisionFlags;
        }
    }
}
