// Stand-in for Unity's Animator: no animation runs; the last trigger set is kept in lastTrigger for tests. A trigger
// whose clip ends in an animation event (events: trigger to the event's method, as the host's layout gives them) has
// that method called on the scripts of the animator's object in the next frame, as the clip's end would.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public string lastTrigger;
        public Dictionary<string, string> events = new Dictionary<string, string>();

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            if (!events.TryGetValue(name, out string method)) return;
            foreach (Component c in gameObject.components.ToArray())
                if (c is MonoBehaviour m && m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) != null)
                    m.Invoke(method, 0f);
        }
    }
}
