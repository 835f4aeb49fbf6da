/*
 * Tests reward-roll and JSON logic. Start touches the table manager singleton, then runs Test6.
 * The tests roll a number from 0 to 100 and map it onto cumulative percentage thresholds. They
 * also round-trip a nested JSON object and look up stage reward rows to pick an equipment item.
 */
using UnityEngine;
using System.Collections.Generic;
using Valvivel.JSON;

public class csTestDefault : MonoBehaviour {

	public float stage = 10;

	// Use this for initialization
	void Start () {
		csTableManager.GetInstance ();
		Test6 ();
	}
	

	/// <summary>
	/// Reads a reward-item row. If the fixed stage 3 lies within its stage_min to stage_max, it
	/// splits the dash-separated item keys and percentages into parallel arrays, picks an equipment
	/// item and looks up its grade.
	/// </summary>
	private void Test()
	{
		int currentStage = 3;
		string fieldItemKeyField = "equip_item_key";
		string fieldItemPerField = "equip_item_per";
		Dictionary<string, Dictionary<string, string> > mStageItemTableDic = csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_RewardItemInfo);
		
		for (int i = 1; i < 5; i++) {
			string rewardInfoKeyAutoField = "stage_item_info_" +1+ "_" + 1;
			
			if (mStageItemTableDic.ContainsKey(rewardInfoKeyAutoField)) {
				int stageMin = int.Parse(mStageItemTableDic [rewardInfoKeyAutoField] ["stage_min"]);
				int stageMaxh = int.Parse(mStageItemTableDic [rewardInfoKeyAutoField] ["stage_max"]);
				
				if (stageMin <= currentStage && stageMaxh >= currentStage) {
					
					string[] fieldItemKeyList = mStageItemTableDic [rewardInfoKeyAutoField] [fieldItemKeyField].Split ('-');
					string[] yieldItemPerStringList = mStageItemTableDic [rewardInfoKeyAutoField] [fieldItemPerField].Split ('-');
					float[] fieldItemPerFloatList = new float[yieldItemPerStringList.Length];
					
					for (int j = 0; j < yieldItemPerStringList.Length; j++) {
						fieldItemPerFloatList [j] = float.Parse (yieldItemPerStringList [j]);
					}
					
					bool isEnableEquipItemRandom = csEquipItemManager.IsEnableReceiveItem(1);
					Debug.Log ("result ");
					Dictionary<string, string> resultBoxItem = csEquipItemManager.GetSeletEquipItem (fieldItemKeyList, fieldItemPerFloatList, isEnableEquipItemRandom);
					
					string itemGrade = csStringUtill.GradeConverterOne (csTableManager.GetInstance ().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Equip, resultBoxItem ["KEY"], "grade"));
					

				}
			}
		}
	}

	void Update () {
	}

	public void Test2()
	{
		// Cumulative thresholds: index 0 covers rolls up to 30, index 1 up to 55, and so on, with
		// 100 taking the rest. A roll of 85 lands on index 3.
		int[] myPers = new int[]{30,55,80,90,99,100};
		float randomResult = Random.Range(0f,100f);
		int resultIndex = 0;
		for(int i=0; i<myPers.Length; i++)
		{
			if(randomResult <= myPers[i])
			{
				resultIndex = i;
				break;
			}
		}
		
		Debug.Log("MY RandomPer :"+ randomResult +"    --> Index : " + resultIndex);



		// A second pass uses half-open bands from the previous threshold up to the next, with the
		// last index as fallback. The two logs differ only on exact boundaries; a roll of exactly
		// 30 gives 0 above and 1 here.
		for(int i=0; i<myPers.Length; i++)
		{
			if(i==0)
			{
				if(randomResult < myPers[i])
				{
					resultIndex = i;
					break;
				}
				continue;
			}
			

			if(i==myPers.Length-1)
			{
				resultIndex = i;
			}
			else 
			{
				if(randomResult >= myPers[i-1] && randomResult < myPers[i])
				{
					resultIndex = i;
					break;
				}
			}
			
		}
		

		Debug.Log("JINO RandomPer :"+ randomResult +"    --> Index : " + resultIndex);
	}

	public void Test4()
	{
		//CreateJsonObj
		JSONObject objObj = new JSONObject ();
		objObj.AddField ("Test_1", "Test_1");
		objObj.AddField ("Test_2", "Test_2");
		objObj.AddField ("Test_3", "Test_3");
		objObj.AddField ("Test_4", "Test_4");

		JSONObject jsonObject1 = 	new JSONObject ();
		jsonObject1.AddField ("Test_Key", "Test_Value");
		jsonObject1.AddField ("Test_Object", objObj);

		if (jsonObject1.GetField ("Test_Key").IsString)
		{
			Debug.Log("스트링이다 " + jsonObject1.GetField("Test_Key").str);
		}
		Debug.Log("jsonObject1  " +jsonObject1.GetField ("Test_Key"));

		// jsonObject2 is parsed anew from the text, so clearing jsonObject1 afterwards leaves it
		// untouched.
		JSONObject jsonObject2 = new JSONObject (jsonObject1.ToString ());

		jsonObject1.Clear ();

		if (jsonObject2.GetField ("Test_Key").IsString)
		{
			Debug.Log("스트링이다1 jsonObject2  " + jsonObject2.str);
		}
		Debug.Log("스트링이다2 jsonObject2 ALL " + jsonObject2.ToString());
		Debug.Log("jsonObject2  " +jsonObject2.GetField ("Test_Key"));
	}

	public void Test5()
	{
		float scalefactor = 1;
		// With stage 10 the gaps between powers give about 30.22, 7.19 and 3.15. Rolls below 30.22
		// get the ruby label, those up to 37.41 equipment, and those up to 40.56 stat. The
		// remaining 59.44 is normal.
		float rubyPer = 30 + ((Mathf.Pow(stage,0.3f) - Mathf.Pow(stage,0.25f)) * scalefactor);
		float equipPer = 7 + ((Mathf.Pow(stage,0.25f) - Mathf.Pow(stage,0.2f)) * scalefactor);
		float statusPer = 3 + ((Mathf.Pow(stage,0.15f) - Mathf.Pow(stage,0.1f)) * scalefactor);


		float randomNumber = Random.Range(0f,100f);
		string itemType = string.Empty;
		if(randomNumber >=0  && randomNumber< rubyPer)
		{
			itemType = "루비";
		}
		else if(randomNumber >=rubyPer  && randomNumber< rubyPer + equipPer)
		{
			itemType = "장비";
		}
		else if(randomNumber >=equipPer+rubyPer  && randomNumber< equipPer+rubyPer + statusPer)
		{
			itemType = "스탯";
		}else
		{
			itemType = "노말";
		}

		Debug.Log (rubyPer+" "+equipPer+" "+statusPer+" "+(100-rubyPer-equipPer-statusPer)+"  --> "+itemType+" ("+randomNumber+")");
	}

	public void Test6()
	{
		// Uses the same cumulative-threshold lookup as Test2, appending the chosen entry to the
		// result name.
		string[] resultValues = new string[]{"1","2","3","4","5","6"};
		float[] resultPer = new float[]{30,55,80,90,99,100};

		string result = "Item_Type_";
		float randNumber = Random.Range(0f,100f);
		// The roll is fixed at 99.5, so it passes the 99 threshold, stops at 100, and the result
		// is Item_Type_6.
		randNumber = 99.5f;
		for(int i=0; i<resultPer.Length; i++)
		{
			if(randNumber <= resultPer[i])
			{
				result += resultValues[i];
				break;
			}
		}
		Debug.Log(randNumber+"  " + result);
	}

}
