// Stand-in for Unity's Animator: no animation runs; the last trigger set is kept in lastTrigger for tests.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public string lastTrigger;

        public void SetTrigger(string name) { lastTrigger = name; }
    }
}
