/*
 * On start, sets the sibling Text component's text to the string LO.SysString returns for
 * mCurrentKey.
 */
using UnityEngine;
using UnityEngine.UI;

public class csUILabelLanguageConvert : MonoBehaviour 
{

	public string mCurrentKey = string.Empty;
	public string mCurrentIOS = string.Empty;
		
	void Start()
	{
		
		Text targetLabel = this.gameObject.GetComponent<Text>();
		
		// Without a Text component or with an empty key, the label keeps its existing text.
		if( targetLabel != null && this.mCurrentKey != string.Empty )
		{
			targetLabel.text = LO.SysString( this.mCurrentKey );
		}
    }

    void Update()
    {
    }
}
