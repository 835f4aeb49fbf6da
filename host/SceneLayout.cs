using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part that scenes and prefabs would do: lays out each scene's objects with their
/// components, gives each prefab placeholder the components the code takes from it, and fills the
/// fields a scene or prefab would wire with blank objects.
/// </summary>
public static class SceneLayout
{
    public const string FirstScene = "SceneStart";

    static readonly Type[] InappObject = { typeof(csInappItemController) };

    public static readonly Dictionary<string, Dictionary<string, Type[]>> Scenes = new Dictionary<string, Dictionary<string, Type[]>>
    {
        { FirstScene, new Dictionary<string, Type[]> { { "IntroLanguage", new[] { typeof(csIntroLanguage) } } } },
        { "SceneIntro", new Dictionary<string, Type[]> { { "GameController", new[] { typeof(csLoginGameController) } } } },
        { "SceneLogin", new Dictionary<string, Type[]> { { "GameController", new[] { typeof(csLoginGameController) } } } },
        { "SceneMain", new Dictionary<string, Type[]> {
            { "GameController", new[] { typeof(csMainGameController), typeof(csTutorialMainGame) } },
            { "InappItemController", InappObject } } },
        { "ScenePrologue", new Dictionary<string, Type[]> { { "GameController", new[] { typeof(csPrologueController) } } } },
        { "SceneStory", new Dictionary<string, Type[]> { { "GameController", new[] { typeof(csStoryGameController) } } } },
        { "SceneVillage", new Dictionary<string, Type[]> {
            { "GameController", new[] { typeof(csVillageGameController), typeof(csTutorialVillage) } },
            { "VillageMinerController", new[] { typeof(csVillageMinerController) } },
            { "InappItemController", InappObject } } },
        { "SceneMine", new Dictionary<string, Type[]> {
            { "GameController", new[] { typeof(csMineController), typeof(csTutorialMine) } },
            { "InappItemController", InappObject } } },
        { "ScenePlayGame", new Dictionary<string, Type[]> {
            { "GameController", new[] { typeof(csStageController), typeof(csPlayerController), typeof(csMonsterFactoryController),
                typeof(csSalaryBoxController), typeof(csMapBGController), typeof(csFieldBUFF_DEBUFF), typeof(csTutorialPlayGame),
                typeof(csPlayGameController) } },
            { "PoolingController", new[] { typeof(csPoolingController) } },
            { "InappItemController", InappObject } } },
    };

    /// <summary>Prefab name (the last part of its path) to the components the prefab carries.</summary>
    public static readonly Dictionary<string, Type[]> Prefabs = new Dictionary<string, Type[]>
    {
    };

    /// <summary>List and array fields a scene fills, "Class.field" to the number of entries the code reads.</summary>
    public static readonly Dictionary<string, int> ListCounts = new Dictionary<string, int>
    {
        { "csIntroLanguage.mCheckObj", 3 },
    };

    static readonly List<Component> mLaidOut = new List<Component>();

    public static void Install()
    {
        SceneManager.sceneLoaded += (scene, mode) => LayOut(scene.name);
        Resources.placeholderCreated += (path, prefab) =>
        {
            Type[] types;
            if (Prefabs.TryGetValue(path.Substring(path.LastIndexOf('/') + 1), out types))
            {
                Build(prefab, types);
            }
        };
    }

    public static void LayOut(string _sceneName)
    {
        mLaidOut.Clear();
        Dictionary<string, Type[]> objects;
        if (!Scenes.TryGetValue(_sceneName, out objects))
        {
            Debug.LogWarning("No layout for scene " + _sceneName);
            return;
        }
        List<GameObject> made = new List<GameObject>();
        foreach (KeyValuePair<string, Type[]> entry in objects)
        {
            GameObject obj = new GameObject(entry.Key);
            obj.SetActive(false);
            foreach (Type type in entry.Value)
            {
                mLaidOut.Add(obj.AddComponent(type));
            }
            made.Add(obj);
        }
        foreach (Component component in mLaidOut.ToArray())
        {
            Wire(component, 0);
        }
        foreach (GameObject obj in made)
        {
            obj.SetActive(true);
        }
    }

    static void Build(GameObject _prefab, Type[] _types)
    {
        foreach (Type type in _types)
        {
            if (_prefab.GetComponent(type) == null)
            {
                Wire(_prefab.AddComponent(type), 0);
            }
        }
    }

    /// <summary>Gives each field a scene would wire, and that is still empty, a blank object.</summary>
    public static void Wire(Component _component, int _depth)
    {
        for (Type type = _component.GetType(); type != null && type.Assembly != typeof(MonoBehaviour).Assembly; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                {
                    continue;
                }
                object value = field.GetValue(_component);
                int count;
                ListCounts.TryGetValue(type.Name + "." + field.Name, out count);
                Type fieldType = field.FieldType;
                if (IsWired(fieldType) && (value == null || (value is UnityEngine.Object && (UnityEngine.Object)value == null)))
                {
                    field.SetValue(_component, Blank(fieldType, field.Name, _component, _depth));
                }
                else if (fieldType.IsArray && IsWired(fieldType.GetElementType()) && (value == null || count > 0 && ((Array)value).Length == 0))
                {
                    Array array = Array.CreateInstance(fieldType.GetElementType(), count);
                    for (int i = 0; i < count; i++)
                    {
                        array.SetValue(Blank(fieldType.GetElementType(), field.Name + i, _component, _depth), i);
                    }
                    field.SetValue(_component, array);
                }
                else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>) && IsWired(fieldType.GetGenericArguments()[0]))
                {
                    IList list = (IList)(value ?? Activator.CreateInstance(fieldType));
                    for (int i = list.Count; i < count; i++)
                    {
                        list.Add(Blank(fieldType.GetGenericArguments()[0], field.Name + i, _component, _depth));
                    }
                    field.SetValue(_component, list);
                }
            }
        }
    }

    static bool IsWired(Type _type)
    {
        return _type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(_type) && !_type.IsAbstract);
    }

    static object Blank(Type _type, string _name, Component _owner, int _depth)
    {
        if (_type != typeof(GameObject) && _type.Assembly != typeof(MonoBehaviour).Assembly)
        {
            Component existing = mLaidOut.Find(c => _type.IsInstanceOfType(c));
            if (existing != null || _depth >= 2)
            {
                return existing;
            }
        }
        GameObject obj = new GameObject(_name);
        obj.transform.SetParent(_owner.transform);
        if (_type == typeof(GameObject))
        {
            return obj;
        }
        if (_type == typeof(Transform))
        {
            return obj.transform;
        }
        Component component = obj.AddComponent(_type);
        Wire(component, _depth + 1);
        return component;
    }
}
