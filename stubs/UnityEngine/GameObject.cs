// Stand-in for Unity's GameObject: a named node holding components; its transform is always a RectTransform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroy;
        internal readonly bool template;
        private bool m_Active = true;

        public GameObject() : this("New Game Object") { }

        /// <summary>
        /// Gives every new object a RectTransform, while Unity's constructor gives it a plain
        /// Transform.
        /// </summary>
        public GameObject(string name) : this(name, new RectTransform(), false) { }

        // A template (a prefab loaded from Resources) is never live: no messages, not found by Find, not in a scene.
        internal GameObject(string name, Transform t, bool template)
        {
            this.name = name;
            this.template = template;
            t.go = this;
            transform = t;
            components.Add(t);
            if (!template) EngineLoop.objects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public string tag { get; set; } = "Untagged";

        public bool activeSelf => m_Active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; ; t = t.parentT)
                {
                    if (!t.go.m_Active || t.go.destroyed) return false;
                    if ((object)t.parentT == null) return !t.go.template;
                }
            }
        }

        internal void SetActiveRaw(bool value) => m_Active = value;

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            EngineLoop.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return transform;
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour m) EngineLoop.RefreshBehaviour(m);
            return c;
        }

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject g, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (Component c in g.components)
                if (c is T t) found.Add(t);
            foreach (Transform child in g.transform.children) Collect(child.go, found, includeInactive);
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity also reads a name containing '/' as a path
            // through the hierarchy.
            foreach (GameObject g in EngineLoop.objects)
                if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
            return null;
        }
    }
}
