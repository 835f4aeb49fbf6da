// Stand-in for Unity's Physics: there is no physics world, so every query finds nothing.
using System;

namespace UnityEngine
{
    public static class Physics
    {
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) => Array.Empty<Collider>();
        public static Collider[] OverlapSphere(Vector3 position, float radius) => Array.Empty<Collider>();
        public static RaycastHit[] RaycastAll(Ray ray) => Array.Empty<RaycastHit>();
    }
}
