/*
 * Walks the UI hierarchy under mRootObject depth first and relabels Text components for a locale
 * code. Translate_Korean and Translate_English pass "kr" or "en" to FindHeirachyTransform, which
 * handles each direct child and recurses through FindTransform. Any Text with a
 * csUILabelChangeText gets its text from LO.GlobalString using that component's key and the
 * locale. Along the way, texts without csUILabelLanguageConvert that hold OtherLetter characters
 * raise itemCount.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csLabelFinder : MonoBehaviour
{
    public GameObject mRootObject;
    
 
    Dictionary<string, string> container = new Dictionary<string,string>();

    /// <summary>
    /// Running tally of untagged Text labels with OtherLetter characters; it is never reset, so
    /// each translation call adds to it again.
    /// </summary>
    int itemCount;
	// Use this for initialization
    void Start()
    {
       
        
        Debug.Log("아이템 카운트 :"+itemCount);
        

    }

	// Update is called once per frame
    void Update()
    {
    
    }

    public void Translate_Korean()
    {
        FindHeirachyTransform("kr");
    }

    public void Translate_English()
    {
        FindHeirachyTransform("en");

    }

    void FindTransform(Transform parent, string _local)
    {
        // A leaf has nothing to scan, and its own Text is handled by the caller's loop, so each
        // node is processed once, by its parent.
        if (parent.childCount == 0)
        {
           
            return;
        }


        foreach (Transform child in parent)
        {


            // Recursing before handling the child means deeper labels are changed before shallower
            // ones.
            FindTransform(child, _local);
            Text textMesh = child.GetComponent<Text>();
            if (textMesh != null)
            {
               
                csUILabelLanguageConvert find_convert = child.GetComponent<csUILabelLanguageConvert>();

                // Labels that already carry csUILabelLanguageConvert, or whose text is exactly
                // "NONE", are left out of the count.
                if ((find_convert == null) && (textMesh.text != "NONE"))
                {
                   
                    if (isContainHangul(textMesh.text))
                    {
                        itemCount++;
                    }
                }

                    csUILabelChangeText find = child.GetComponent<csUILabelChangeText>();
                    if (find)
                    { 
                        
                       
                        textMesh.text = LO.GlobalString(find.mStringKey, _local);

                        Debug.Log( textMesh.gameObject.name + "---->>" +textMesh.text );

                    }

           


               
            }
        }
    }

    void FindHeirachyTransform(string _local)
    {
        
        if (mRootObject.transform.childCount == 0)
        {
            return;
        }

        // The root object itself is never examined, only its descendants.
        foreach (Transform parent in mRootObject.transform)
        {
            


            // Like FindTransform, direct children with csUILabelChangeText are relabeled
            // here.
            FindTransform(parent, _local);
           
            Text textMesh = parent.GetComponent<Text>();
            if (textMesh != null)
            {
                
                csUILabelLanguageConvert find_convert = parent.GetComponent<csUILabelLanguageConvert>();

                if ((find_convert == null) && (textMesh.text != "NONE"))
                {
                    if(isContainHangul(textMesh.text))
                    {
                        Debug.Log( textMesh.gameObject.name + "---->>" +textMesh.text );
                        itemCount++;
                    }
                }

                csUILabelChangeText find = parent.GetComponent<csUILabelChangeText>();
                if (find)
                {
                    textMesh.text = LO.GlobalString(find.mStringKey, _local);
                }


      
            }
         
        }
    }


    public bool isContainHangul(string s)
    {// 한글포함 여부
        char[] charValue = s.ToCharArray();

        foreach (char c in charValue)
        {
           

            // OtherLetter covers Hangul and other scripts without letter case, such as CJK
            // ideographs, so "abc" returns false, one Hangul syllable makes it true, and an empty
            // string returns false.
            if (System.Char.GetUnicodeCategory(c) == System.Globalization.UnicodeCategory.OtherLetter)
                return true;
        }
        return false;
    }
}
