/*
 * Whenever enabled, writes the app version and the player UID from csSolrofenHttpManager into the
 * attached Text, if one exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class csUserIdCollector : MonoBehaviour {

	void Start () {
	
	}

    void OnEnable()
    {
		Text lUILabel = gameObject.GetComponent<Text>();
		if(lUILabel != null)
		{
			lUILabel.text = "Ver." + Application.version + "    " + csSolrofenHttpManager.GetInstance().GetPlayerUID();
		}
    }
	
	void Update () {
	
	}
}
