using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

using UnityEngine;
using UnityEngine.UI;

public class csLocalizationManager : MonoBehaviour
{

    // Localization Pattern
    public static csLocalizationManager _instance = null;

    /// <summary>
    /// Loads and instantiates the "Texts/KO" resource when awakened.
    /// </summary>
    private csLocalizationManager()
    {
    }

    private void Awake()
    {
        string locFilePath = "Texts/KO";
        Instantiate(Resources.Load(locFilePath));
    }

    public static csLocalizationManager GetInstance()
    {
        if (_instance == null)
        {
            // Attached as a component to a new GameObject.
            GameObject go = new GameObject("csLocalizationManager");
            _instance = go.AddComponent<csLocalizationManager>();
        }

        return _instance;
    }

    public string GetCurrentKorean(string _key)
    {

        // Always returns an empty string whatever the key.
        string returnText = string.Empty;

        return returnText;

    }

}
