// Stand-in for Unity's Collision2D (the game only names it as a message parameter).
namespace UnityEngine
{
    public class Collision2D
    {
    }
}
