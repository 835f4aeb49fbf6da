// Stand-in for Unity's Physics: overlaps test each live, enabled collider's bounds (a BoxCollider's center and size, else a body 1 wide and 2 high on its pivot); rays hit nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) =>
            Find((min, max) => center.x + Mathf.Abs(halfExtents.x) >= min.x && center.x - Mathf.Abs(halfExtents.x) <= max.x
                && center.y + Mathf.Abs(halfExtents.y) >= min.y && center.y - Mathf.Abs(halfExtents.y) <= max.y);

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Find((min, max) => Vector2.Distance(new Vector2(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y)), position) <= radius);

        public static RaycastHit[] RaycastAll(Ray ray) => Array.Empty<RaycastHit>();

        /// <summary>
        /// Each collider is tested as a rectangle in x and y only. Depth is never compared, and a
        /// box ignores its transform's rotation and scale, unlike Unity's 3D physics.
        /// </summary>
        private static Collider[] Find(Func<Vector2, Vector2, bool> overlaps)
        {
            var found = new List<Collider>();
            foreach (GameObject g in EngineLoop.objects)
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is Collider col && col.enabled)
                        {
                            Vector3 p = g.transform.position;
                            Vector2 min, max;
                            if (col is BoxCollider box)
                            {
                                min = new Vector2(p.x + box.center.x - box.size.x / 2f, p.y + box.center.y - box.size.y / 2f);
                                max = new Vector2(p.x + box.center.x + box.size.x / 2f, p.y + box.center.y + box.size.y / 2f);
                            }
                            else
                            {
                                min = new Vector2(p.x - 0.5f, p.y);
                                max = new Vector2(p.x + 0.5f, p.y + 2f);
                            }
                            if (overlaps(min, max)) found.Add(col);
                        }
            return found.ToArray();
        }
    }
}
