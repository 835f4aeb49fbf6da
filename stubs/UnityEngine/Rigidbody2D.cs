// Stand-in for Unity's Rigidbody2D: a velocity that AddForce adds to (no simulation).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public void AddForce(Vector2 force) { velocity += force; }
    }
}
