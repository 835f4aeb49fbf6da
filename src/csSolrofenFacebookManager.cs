/*
 * Holds a lazily created static instance of itself through GetInstance; no other behaviour is
 * defined.
 */
using UnityEngine;
using UnityEngine.UI;

public class csSolrofenFacebookManager : MonoBehaviour
{

    public static csSolrofenFacebookManager   _instance = null;

    public static csSolrofenFacebookManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new csSolrofenFacebookManager();
        }

        return _instance;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
