// Stand-in for Unity's Object: base of engine objects; a destroyed object compares equal to null; Instantiate copies a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string m_Name;

        public string name { get => NameCore; set => NameCore = value; }

        internal virtual string NameCore { get => m_Name; set => m_Name = value; }

        internal virtual bool Alive => !destroyed;

        internal Object CloneRaw() => (Object)MemberwiseClone();

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || !a.Alive, bn = (object)b == null || !b.Alive;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj)
        {
            if ((object)obj != null) EngineLoop.toDestroy.Add(obj);
        }

        // Only root objects survive a scene load, as in Unity.
        public static void DontDestroyOnLoad(Object target)
        {
            // A target under a parent is flagged without any message here, while Unity logs a
            // warning that DontDestroyOnLoad works only for root objects.
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if ((object)g != null) g.dontDestroy = true;
        }

        public static Object Instantiate(Object original) => Clone(original, null, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays);

        private static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject g) return CloneGameObject(g, parent, worldPositionStays);
            if (original is Component c)
                return CloneGameObject(c.gameObject, parent, worldPositionStays).components[c.gameObject.components.IndexOf(c)];
            // Objects that are neither GameObjects nor Components are copied shallowly here, so
            // their reference fields such as lists and arrays stay shared with the original; Unity
            // copies their serialized fields instead.
            Object copy = original.CloneRaw();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static GameObject CloneGameObject(GameObject src, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            Transform t = root.transform;
            if ((object)parent != null)
            {
                t.parentT = parent;
                parent.children.Add(t);
            }
            if ((object)parent == null || worldPositionStays) t.position = src.transform.position;
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Value is Component cc && !(cc is Transform)) CopyFields(cc, cc.GetType(), map);
            EngineLoop.Refresh(root);
            return root;
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var t = (Transform)src.transform.CloneRaw();
            t.parentT = null;
            t.children = new List<Transform>();
            var g = new GameObject(src.name, t, false) { tag = src.tag };
            g.SetActiveRaw(src.activeSelf);
            map[src] = g;
            map[src.transform] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                // MemberwiseClone carries every field across, private and non-serialized ones
                // included. Unity builds a fresh instance and applies only serialized fields, so
                // in Unity such a field starts from its initializer rather than the original's
                // value.
                var copy = (Component)c.CloneRaw();
                copy.go = g;
                if (copy is MonoBehaviour m) m.ResetEngineState();
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                Transform ct = CloneTree(child.gameObject, map).transform;
                ct.parentT = t;
                t.children.Add(ct);
            }
            return g;
        }

        private static bool IsCore(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component)
            || t == typeof(Behaviour) || t == typeof(MonoBehaviour);

        private static void CopyFields(object obj, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && !IsCore(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.FieldType.IsValueType && f.FieldType != typeof(string))
                        f.SetValue(obj, CopyValue(f.GetValue(obj), map));
        }

        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // References (and delegate targets) into the copied hierarchy are redirected to the copies; arrays, lists,
        // dictionaries, UnityEvents and [Serializable] classes are copied, as Unity's serialization does; anything else is shared.
        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Delegate d)
            {
                Delegate result = null;
                foreach (Delegate one in d.GetInvocationList())
                    result = Delegate.Combine(result, one.Target != null && map.TryGetValue(one.Target, out object target)
                        ? Delegate.CreateDelegate(one.GetType(), target, one.Method) : one);
                return result;
            }
            if (v is Object) return v;
            Type t = v.GetType();
            if (v is Array a && a.Rank == 1)
            {
                var copy = (Array)a.Clone();
                map[v] = copy;
                if (!t.GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetConstructor(Type.EmptyTypes) != null && (v is IList || v is IDictionary))
            {
                object copy = Activator.CreateInstance(t);
                map[v] = copy;
                if (v is IList list)
                    foreach (object e in list) ((IList)copy).Add(CopyValue(e, map));
                else
                    foreach (DictionaryEntry e in (IDictionary)v) ((IDictionary)copy)[e.Key] = CopyValue(e.Value, map);
                return copy;
            }
            bool byValue = v is UnityEngine.Events.UnityEventBase
                || (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"));
            if (!byValue) return v;
            object clone = memberwiseClone.Invoke(v, null);
            map[v] = clone;
            CopyFields(clone, t, map);
            return clone;
        }
    }
}
