/*
 * On first start, builds a static list of map names for six stages, then shows the selected name
 * and its position. The left and right buttons step through the list and clamp at either end. The
 * list and index are static, so they outlast this component and the list is built only once.
 */
using UnityEngine;
using System.Collections.Generic;
using Valvivel.JSON;
public class csTestSceneMain : MonoBehaviour {

	public UnityEngine.UI.Text mStageInfo;
	public UnityEngine.UI.Text mStageCount;

	public static int mCurrentIndex = 0;
	public static List<string> mMapNameList = new List<string>();

	// Use this for initialization
	void Start ()
	{
		// The six calls add 20+25+30+35+40+50, or 200 names.
		if (mMapNameList.Count == 0) 
		{
			CreateMapNameList(mMapNameList , 1 , 20);
			CreateMapNameList(mMapNameList , 2 , 25);
			CreateMapNameList(mMapNameList , 3 , 30);
			CreateMapNameList(mMapNameList , 4 , 35);
			CreateMapNameList(mMapNameList , 5 , 40);
			CreateMapNameList(mMapNameList , 6 , 50);
			
		}
		
		Refresh ();		
	}
	
	public void CreateMapNameList (List<string> _info , int _stage , int _subStage)
	{
		for (int i=1;i<=_subStage; i++) 
		{
			// Only the stage is padded, so stage 2, sub-stage 7 gives map_002_7.
			string temp = "map_"+_stage.ToString().PadLeft(3,'0')+"_"+i.ToString();
			mMapNameList.Add(temp);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Refresh()
	{
		mStageInfo.text = mMapNameList [mCurrentIndex];
		// Shows a one-based position, so index 0 reads 1/200.
		mStageCount.text = ( mCurrentIndex + 1 ).ToString () + "/"+ mMapNameList.Count.ToString ();
	}

	public void ButtonActionStart()
	{
	}
	
	public void ButtonActionLeft()
	{
		mCurrentIndex--;
		if(mCurrentIndex < 0)
		{
			mCurrentIndex = 0;
		}
		Refresh();
	}

	public void ButtonActionRight()
	{
		mCurrentIndex++;
		if(mCurrentIndex >= mMapNameList.Count-1)
		{
			mCurrentIndex = mMapNameList.Count -1;
		}
		Refresh();
	}
}
