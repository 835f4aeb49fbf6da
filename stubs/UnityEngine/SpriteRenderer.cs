// Stand-in for Unity's SpriteRenderer: holds the sprite it would draw.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
