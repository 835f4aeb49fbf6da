/*
 * Loads the named scene through Application.LoadLevel whenever GoToScene is invoked.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour {

	public void GoToScene (string name) {
		Application.LoadLevel(name);
	}
}
