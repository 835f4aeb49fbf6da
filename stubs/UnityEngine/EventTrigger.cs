// Stand-in for Unity's EventTrigger (the game only removes it from objects).
namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour
    {
    }
}
