// Stand-in for Unity's ScriptableObject: a plain data asset base.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
