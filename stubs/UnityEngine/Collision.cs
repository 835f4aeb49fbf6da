// Stand-in for Unity's Collision (the game only names it as a message parameter).
namespace UnityEngine
{
    public class Collision
    {
    }
}
