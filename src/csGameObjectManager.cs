using UnityEngine;

/// <summary>
/// Builds objects from prefabs under Resources/Prefabs and finds children by name.
/// </summary>
public class csGameObjectManager : MonoBehaviour
{
	public static csGameObjectManager _instance = null;

	private void Awake()
	{
		DontDestroyOnLoad(base.transform.gameObject);
	}

	public static csGameObjectManager GetInstance()
	{
		if (_instance == null)
		{
			GameObject gameObject = new GameObject("GameObjectManager");
			_instance = gameObject.AddComponent<csGameObjectManager>();
		}
		return _instance;
	}

	/// <summary>
	/// Instantiates "Prefabs" + _folder + "/" + _name (e.g. "Prefabs/new_char/MonsterBase"). When the
	/// scene has an object at the path _folder (e.g. "/pooling"), the copy is put under it; callers
	/// that need another parent set it themselves.
	/// </summary>
	public GameObject GetGameObjectFromPrefabString(string _name, string _folder)
	{
		GameObject prefab = Resources.Load<GameObject>("Prefabs" + _folder + "/" + _name);
		GameObject gameObject = UnityEngine.Object.Instantiate(prefab) as GameObject;

		GameObject parentObject = GameObject.Find(_folder);
		if (parentObject != null)
		{
			gameObject.transform.parent = parentObject.transform;
		}
		return gameObject;
	}

	/// <summary>
	/// Depth-first search of every descendant; null when no child has that name.
	/// </summary>
	public GameObject GetChildObjectFromObjectString(GameObject _parent, string _childName)
	{
		Transform parent = _parent.transform;
		for (int i = 0; i < parent.childCount; i++)
		{
			GameObject child = parent.GetChild(i).gameObject;
			if (child.name == _childName)
			{
				return child;
			}
			GameObject found = GetChildObjectFromObjectString(child, _childName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
