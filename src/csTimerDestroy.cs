/*
 * Destroys its GameObject mTime seconds after Start, through a delayed Invoke.
 */
using UnityEngine;

public class csTimerDestroy : MonoBehaviour {

    public float mTime;

    void Start()
    {
        Invoke("DestroyGameObject", mTime);
    }

	void Update () {
	
	}

    void DestroyGameObject()
    {
        Destroy(gameObject);
    }
}
