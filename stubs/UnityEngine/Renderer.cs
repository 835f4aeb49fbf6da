// Stand-in for Unity's Renderer: nothing is drawn; bounds is a zero-size box at the transform's position.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material { get; set; }
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
}
