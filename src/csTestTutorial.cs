/*
 * Two seconds after start, clones a prefab under the given parent while keeping its world
 * position. It then adds a click listener to the clone's Button that logs a message.
 */
using UnityEngine;
using UnityEngine.UI;

public class csTestTutorial : MonoBehaviour {
	public GameObject originalObject;
	public GameObject mParent;
	// Use this for initialization
	void Start ()
	{
		Invoke("InvokeTest", 2);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void InvokeTest()
	{
		GameObject longObject = (GameObject)Instantiate (originalObject,mParent.transform,true);

		longObject.GetComponent<Button> ().onClick.AddListener (() => {
			Debug.Log("OnClick");
		});
	}
	
	public void ButtonActionTest()
	{
		Debug.Log("Test");
	}
}
