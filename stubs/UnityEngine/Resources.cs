// Stand-in for Unity's Resources: text files under rootPath load as TextAssets; any other asset is a blank placeholder named after the path, and a sprite sheet holds a blank sprite of each name the host lists.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static string rootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        // Raised when a prefab placeholder is made, so the host can add the components the real prefab carries.
        public static event Action<string, GameObject> placeholderCreated;

        // The names of the sprites a sheet holds, set by the host (the art is not here): LoadAll of a sheet answers a blank sprite of each name.
        public static Func<IEnumerable<string>> spriteNames;
        private static Sprite[] sheet;

        private static readonly string[] textExtensions = { ".xml", ".txt", ".json", ".bytes" };
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = TextFile(path);
            if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                return Cached("TextAsset:" + path, () => new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) });
            if (systemTypeInstance == typeof(TextAsset)) return null;
            Type type = systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance;
            return Cached(type.FullName + ":" + path, () => Placeholder(path, type));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(rootPath, path);
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
            {
                var found = new List<T>();
                foreach (string f in Directory.GetFiles(dir))
                    if (Array.IndexOf(textExtensions, Path.GetExtension(f).ToLowerInvariant()) >= 0)
                        found.Add((T)Load(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(f), typeof(TextAsset)));
                found.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
                return found.ToArray();
            }
            if (typeof(T) == typeof(Sprite) && spriteNames != null)
            {
                if (sheet == null)
                {
                    var blanks = new List<Sprite>();
                    foreach (string name in spriteNames()) blanks.Add(new Sprite { name = name });
                    sheet = blanks.ToArray();
                }
                return (T[])(Object[])sheet;
            }
            T one = Load<T>(path);
            return one == null ? new T[0] : new[] { one };
        }

        public static ResourceRequest LoadAsync(string path)
        {
            var request = new ResourceRequest { asset = Load(path) };
            EngineLoop.operations.Add(request);
            return request;
        }

        internal static void ClearCache()
        {
            foreach (Object o in cache.Values)
                if (o is GameObject g) EngineLoop.DestroyNow(g);
            cache.Clear();
        }

        private static string TextFile(string path)
        {
            foreach (string ext in textExtensions)
            {
                string f = Path.Combine(rootPath, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        private static Object Cached(string key, Func<Object> make)
        {
            if (!cache.TryGetValue(key, out Object o) || o == null) cache[key] = o = make();
            return o;
        }

        private static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path.TrimEnd('/'));
            if (type != typeof(GameObject))
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            var g = new GameObject(name, new RectTransform(), true);
            placeholderCreated?.Invoke(path, g);
            return g;
        }
    }
}
