/*
 * On each enable, sets the attached Text to what LO.UILabelString returns for mStringKey, with
 * [VALUE] replaced by mValue when mValue is non-empty.
 */
using UnityEngine;
using UnityEngine.UI;
public class csUILabelChangeText : MonoBehaviour {

    public string mStringKey = string.Empty;
    public string mValue = string.Empty;
    

    

    void OnEnable()
    {
        string lString = LO.UILabelString(mStringKey);

        if (mValue != string.Empty)
            lString = lString.Replace("[VALUE]", mValue);

        gameObject.GetComponent<Text>().text = lString;
    }
}
