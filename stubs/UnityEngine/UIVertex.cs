// Stand-in for Unity's UIVertex: one UI mesh vertex (position and colour only).
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}
