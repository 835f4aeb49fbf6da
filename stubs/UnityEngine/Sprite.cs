// Stand-ins for Unity's image and material assets: blank placeholders (the stand-in draws nothing).
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class Material : Object
    {
    }
}
