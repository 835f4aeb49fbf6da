// Stand-in for Unity's Component and Behaviour: parts attached to a GameObject; Behaviour can be switched on and off.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;

        public Transform transform => go.transform;

        public string tag { get => go.tag; set => go.tag = value; }

        internal override string NameCore { get => go?.name; set => go.name = value; }

        // Like Unity, a component made with `new` instead of AddComponent counts as null.
        internal override bool Alive => !destroyed && (object)go != null;

        public T GetComponent<T>() => go.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour m) EngineLoop.RefreshBehaviour(m);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && (object)go != null && go.activeInHierarchy;
    }
}
