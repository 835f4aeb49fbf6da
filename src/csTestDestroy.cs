using UnityEngine;

public class csTestDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Takes no arguments and only logs, so it shares just its name with Object.Destroy.
	/// </summary>
	private void Destroy()
	{
		Debug.Log ("애가 나 죽인다!!!");
	}
}
