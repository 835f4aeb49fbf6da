/*
 * Keeps a mailbox of reward and notice mails by merging the server's reply with a locally saved
 * state map. LoadMailData posts a form request, and GetMailFromServer waits for the reply, merges
 * it through SyncronizeMailData, filters it and passes a sorted list to the caller's listener.
 * Each mail's STATE (NEW, READ, GETITEM, DELETE) is kept in one JSON string saved under
 * "UserLocalMailReadState" in csPlayerSecure. GetReadMailDic reads that string, UpdateMailState
 * writes it, and every method that changes state does a full load, change and save. AddLocalMail
 * adds mails made on the client, with increasing pids, through the same merge path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Valvivel.JSON;



public class csSolrofenMailController : MonoBehaviour
{
	#region Member Variable
	public List<Dictionary<string, string>> mInfoContainer = new List<Dictionary<string, string>>();
	#endregion
	#region MonoBehaviour
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	#endregion

	/// <summary>
	/// Builds a POST form with the key from csStringUtill.GetUniqueKeyCloud and a fixed device
	/// type, then starts GetMailFromServer as a coroutine. The reply is therefore handled
	/// asynchronously, and the listener is called only from that coroutine.
	/// </summary>
	public void LoadMailData(FunctionListener _listener)
	{
		string UniqueKey = string.Empty;
		string DeviceType = string.Empty;
		UniqueKey = csStringUtill.GetUniqueKeyCloud ();


		UniqueKey = csStringUtill.GetUniqueKeyCloud();
		
		DeviceType = "ANDROIDNEW";
		Debug.Log ("DeviceType :" + DeviceType);
		
		Debug.Log ("LoadMailData :" + UniqueKey);
		WWWForm form = new WWWForm ();
		form.AddField("uid", UniqueKey);
		form.AddField("device_type", DeviceType);
		form.AddField("language", UniqueKey);
		
		var www = new WWW("http://gamedb1.game-server.example/project/salaryhero/api/LoadMailBoxNew.php",form);
		
		StartCoroutine(GetMailFromServer(www, _listener));
	}


	/// <summary>
	/// Waits until the request is done. A non-empty reply is parsed as a JSON object keyed by mail
	/// id, merged into the saved state, filtered and sent to the listener. An empty reply falls
	/// back to the saved mails and calls the listener only when at least one is stored, so with no
	/// saved history the listener is never called.
	/// </summary>
	public IEnumerator GetMailFromServer(WWW _www, FunctionListener _listener)
	{
		// Yielding the request lets Unity resume the coroutine after the download, and the loop
		// checks isDone again.
		while (!_www.isDone) {
			yield return _www;
		}

		string resultString = _www.text;



		if (resultString != string.Empty) {
			Debug.Log ("GetMailFromServer:" + WWW.UnEscapeURL (resultString));
			JSONObject tempJSON = new JSONObject (resultString);
			
			// The merge also saves the updated state, so new server mails are stored as NEW before
			// any filtering.
			Dictionary<string,Dictionary<string,string>>  mailDataContainer =  SyncronizeMailData (tempJSON);
			
			Dictionary<string,Dictionary<string,string>>  tempContainer = new Dictionary<string,Dictionary<string,string>> ();
			//필요한 항목만 담는다.
			foreach (string key in mailDataContainer.Keys) {
				// Only mails whose item is in this fixed list are kept. Every entry must have an
				// item key, or the dictionary indexer throws KeyNotFoundException.
				if (mailDataContainer[key]["item"] == "Gem" 
				    || mailDataContainer[key]["item"] == "Gold" 
				    || mailDataContainer[key]["item"] == "Honor" 
				    || mailDataContainer[key]["item"] == "RainBow" 
				    || mailDataContainer[key]["item"] == "ItemBox"  
				    || mailDataContainer[key]["item"] == "RandomHero"
				    || mailDataContainer[key]["item"] == "Hero"
				    || mailDataContainer[key]["item"] == "NOTICE"
				    || mailDataContainer[key]["item"] == "Item"
				    || mailDataContainer[key]["item"] == "Month"
				    || mailDataContainer[key]["item"] == "Starting"
				   || mailDataContainer[key]["item"] == "Legend"
				   || mailDataContainer[key]["item"] == "Class_S_Package"
				   || mailDataContainer[key]["item"] == "Class_SS_Package"
				   || mailDataContainer[key]["item"] == "Class_SS_Random"
				   || mailDataContainer[key]["item"] == "Class_S_Random"
				   || mailDataContainer[key]["item"] == "Honor_Package"
				   || mailDataContainer[key]["item"] == "Devil_Package" 
				    || mailDataContainer[key]["item"] == "AutoBoxOpen"
				    || mailDataContainer[key]["item"] == "AutoBoxOpen_Coupon"
				   ||mailDataContainer[key]["item"] == "DungeonTicket"
				    || mailDataContainer[key]["item"] == "salarywarrior_package_rank_ss3"
				    || mailDataContainer[key]["item"] == "salarywarrior_package_rank_ss6"
					|| mailDataContainer[key]["item"] == "ValentineHero"
					||mailDataContainer[key]["item"] == "BigThree"
					||mailDataContainer[key]["item"] == "RandomItem"
					||mailDataContainer[key]["item"] == "DarkGem"
				    ){
					//계정마다 사용해야 하는 메일이 다르기 때문에 편법을 사용해서 메일을 차일시킨다.
					if (mailDataContainer [key] ["title"].Contains ("테스트")
					    || mailDataContainer [key] ["message"].Contains ("테스트")) {
						// A skipped mail is left out of the list only; it stays in the saved
						// state.
						continue;
					}
					

					// Hero mails whose desc is BigThree are dropped, while mails whose item itself
					// is BigThree pass.
					if(mailDataContainer[key]["item"] == "Hero"){
						if( mailDataContainer[key]["desc"] !=  "BigThree" ){
							tempContainer.Add(key,mailDataContainer[key]);
						}
					}else{
						tempContainer.Add(key,mailDataContainer[key]);
					}					
					
				}
			}	
			
			// CovertDictionaryToList filters again, drops DELETE entries and sorts, so the
			// listener gets the list ready for display.
			_listener (CovertDictionaryToList(tempContainer));
		} else {

			Dictionary<string,Dictionary<string,string>> lDataContainer  = GetReadMailDic ();
			
			if( lDataContainer.Count > 0 ){
				_listener(CovertDictionaryToList(lDataContainer));
			}
		}
		
	}
	
	/// <summary>
	/// Turns the keyed state map into a list. It drops DELETE entries, applies the same item list,
	/// marker-string and Hero/BigThree rules as GetMailFromServer, then sorts with CompareClass.
	/// Each entry needs a STATE value or the indexer throws; SyncronizeMailData sets it to NEW when
	/// a mail is first seen.
	/// </summary>
	public List<Dictionary<string, string>> CovertDictionaryToList(Dictionary<string,Dictionary<string,string>> _data)
	{
		List<Dictionary<string, string>> returnData = new List<Dictionary<string, string>>();

		foreach (string key in _data.Keys) {

			if(_data[key]["STATE"] != "DELETE"){
				if (_data[key]["item"] == "Gem" 
				    || _data[key]["item"] == "Gold" 
				    || _data[key]["item"] == "Honor" 
				    || _data[key]["item"] == "RainBow" 
				    || _data[key]["item"] == "ItemBox"  
				    || _data[key]["item"] == "RandomHero"
				    || _data[key]["item"] == "Hero"
				    || _data[key]["item"] == "NOTICE"
				    || _data[key]["item"] == "Item"
				    || _data[key]["item"] == "Month"
				    || _data[key]["item"] == "Starting"
				    || _data[key]["item"] == "Legend"
				    || _data[key]["item"] == "Class_S_Package"
				    || _data[key]["item"] == "Class_SS_Package"
				    || _data[key]["item"] == "Class_SS_Random"
				    || _data[key]["item"] == "Class_S_Random"
				    || _data[key]["item"] == "Honor_Package"
				    || _data[key]["item"] == "Devil_Package"
					|| _data[key]["item"] == "AutoBoxOpen"
					|| _data[key]["item"] == "AutoBoxOpen_Coupon"
					|| _data[key]["item"] == "DungeonTicket"
					|| _data[key]["item"] == "salarywarrior_package_rank_ss3"
					|| _data[key]["item"] == "salarywarrior_package_rank_ss6"
					|| _data[key]["item"] == "ValentineHero"
					||_data[key]["item"] == "BigThree"
					||_data[key]["item"] == "RandomItem"
					||_data[key]["item"] == "DarkGem"
				    
				    ) {
					//계정마다 사용해야 하는 메일이 다르기 때문에 편법을 사용해서 메일을 차일시킨다.
					if (_data [key] ["title"].Contains ("테스트")
					    || _data [key] ["message"].Contains ("테스트")) {
						continue;
					}
					
					if(_data[key]["item"] == "Hero"){
						if(_data[key]["desc"] != "BigThree" ){
							returnData.Add(_data[key]);
						}
					}else{
						returnData.Add(_data[key]);
					}
					
				}
			}
		}

		returnData.Sort(CompareClass);

		return returnData;
	}
	/// <summary>
	/// Orders mails newest first by the number in pid. After any "key_" text is removed, pids "12"
	/// and "7" parse to 12 and 7, and 12 &gt; 7 returns -1, so 12 sorts first. A pid that does not
	/// parse as an int throws FormatException.
	/// </summary>
	private static int CompareClass(Dictionary<string, string> _c1, Dictionary<string, string> _c2)
	{
		string strleft = _c1 ["pid"].Replace ("key_", string.Empty);
		string strRight = _c2 ["pid"].Replace ("key_", string.Empty);
		
		int iLeft = int.Parse (strleft);
		int iRight = int.Parse (strRight);
		if (iLeft < iRight) {
			return 1;
		} else if (iLeft > iRight) {
			return -1;
		} else {
			return 0;
		}
	}
	
	/// <summary>
	/// Merges server mails into the saved map. Keys not yet stored are copied with STATE set to
	/// NEW, while stored keys keep their local copy and state. When _delete is true, DELETE entries
	/// that the reply no longer lists are removed. The result is saved before it is returned.
	/// </summary>
	private static Dictionary<string,Dictionary<string,string>> SyncronizeMailData(JSONObject _item, bool _delete = true)
	{
		Dictionary<string,Dictionary<string,string>> lDataContainer  = GetReadMailDic ();

		Debug.Log ("-------" + _item);
		if (_item != null) {
			foreach (string key in _item.keys) {

				if( !lDataContainer.ContainsKey(key) )
				{
					Dictionary<string,string> haxTable  = new Dictionary<string,string>(_item.GetField(key).ToDictionary());
					haxTable["STATE"] = "NEW";
					lDataContainer[key] = haxTable;
				}	
			}
		}


		// AddLocalMail passes false because its object holds one mail. With true, every other
		// DELETE entry would look absent from the server and be removed.
		if (_delete) {

			List<string> deleteKeyContainer = new List<string>();
			foreach( string key in lDataContainer.Keys)
			{
				Dictionary<string, string> lSecureUserMailContainer = lDataContainer[key];

				//메일이 Delete상태 이며 받은 메일 목록에서 key가 일치 하는 목록이 없으면 삭제(리스트에 있으면 아직 Server가 서버로부터 삭제 되지 않은 메일임)
				if( lSecureUserMailContainer.ContainsKey("STATE") ){
					string lState = lSecureUserMailContainer["STATE"];
					if(lState == "DELETE" && !_item.keys.Contains(key))
						deleteKeyContainer.Add(key);
				}
			}

			foreach(string key in deleteKeyContainer ){
				lDataContainer.Remove(key);
			}
		}

		UpdateMailState (lDataContainer);

		return lDataContainer;
	}
	
	/// <summary>
	/// Marks the mail DELETE and saves it. The entry stays stored, so a later sync cannot add it
	/// back as NEW, and the returned list leaves it out. An unknown pid changes nothing but still
	/// rewrites the saved string.
	/// </summary>
	public List<Dictionary<string,string>> DeleteMail(string _mailPid)
	{
		Dictionary<string,Dictionary<string,string>> lDataContainer  = GetReadMailDic ();
		
		if( lDataContainer.ContainsKey(_mailPid))
		{
			lDataContainer[_mailPid]["STATE"] = "DELETE";
		}

		UpdateMailState (lDataContainer);

		return CovertDictionaryToList (lDataContainer);
	}
	
	/// <summary>
	/// Marks the mail GETITEM and saves it. The returned list still shows the mail, because only
	/// DELETE entries are hidden.
	/// </summary>
	public List< Dictionary<string,string>> GetRewarded(string _mailPid)
	{
		Dictionary<string,Dictionary<string,string>> lDataContainer  = GetReadMailDic ();
		
		if( lDataContainer.ContainsKey(_mailPid))
		{
			Dictionary<string,string> haxTable  = lDataContainer[_mailPid];
			lDataContainer[_mailPid]["STATE"] = "GETITEM";
		}

		UpdateMailState (lDataContainer);

		return CovertDictionaryToList (lDataContainer);
	}
	
	/// <summary>
	/// Marks the mail READ, saves it and returns the refreshed list. An unknown pid leaves every
	/// state unchanged.
	/// </summary>
	public List< Dictionary<string,string>> ChangeReadState(string _mailPid)
	{
		Dictionary<string,Dictionary<string,string>> lDataContainer  = GetReadMailDic ();
		
		if( lDataContainer.ContainsKey(_mailPid))
		{
			Dictionary<string,string> haxTable  = lDataContainer[_mailPid];

				lDataContainer[_mailPid]["STATE"] = "READ";
		}
		
		UpdateMailState (lDataContainer);
		
		return CovertDictionaryToList (lDataContainer);
	}
	
	
	/// <summary>
	/// An empty saved string or an empty JSON object gives an empty map. Otherwise each top-level
	/// field becomes one mail's string dictionary.
	/// </summary>
	private static Dictionary<string,Dictionary<string,string>> GetReadMailDic()
	{
		string lDataContainer  = csPlayerSecure.GetInstance().GetString("UserLocalMailReadState");
		if( lDataContainer != string.Empty )
		{
			JSONObject loadedJson = new JSONObject(lDataContainer);
			Dictionary<string,Dictionary<string,string>>  tempDic =  new Dictionary<string,Dictionary<string,string>> ();
			if( loadedJson.Count > 0 )
			{
				foreach( string key in loadedJson.keys)
				{
					tempDic[key] =  loadedJson.GetField(key).ToDictionary(); ;
				}
			}
			
			return tempDic;
		}else {
			return new Dictionary<string,Dictionary<string,string>> ();
		}
	}
	
	/// <summary>
	/// Replaces the whole saved string, so any mail left out of _container is removed from local
	/// state.
	/// </summary>
	public static void UpdateMailState(Dictionary<string,Dictionary<string,string>> _container)
	{
		JSONObject sendJson = new JSONObject ();
		foreach (string key in _container.Keys) {
			sendJson.AddField(key, new JSONObject(_container[key]));
		}
		
		Debug.Log ("UpdateMailState : " + sendJson.ToString ());
		csPlayerSecure.GetInstance().SetString ("UserLocalMailReadState", sendJson.ToString ());
	}
	/// <summary>
	/// Rebuilds each key as "key_" plus the entry's pid, so pid 1000001 is stored as key_1000001.
	/// Every entry must therefore carry a pid.
	/// </summary>
	public static void UpdateMailState(List< Dictionary<string,string>> _container)
	{
		JSONObject sendJson = new JSONObject ();
		for (int i=0; i<_container.Count; i++) {
			sendJson.AddField("key_" + _container[i]["pid"], new JSONObject(_container[i]));
		}
		
		Debug.Log ("UpdateMailState : " + sendJson.ToString ());
		csPlayerSecure.GetInstance().SetString ("UserLocalMailReadState", sendJson.ToString ());
	}
	/// <summary>
	/// Creates a client-side mail with a new pid and stores it as NEW through the same merge path
	/// that server mails use.
	/// </summary>
	public static void AddLocalMail(string _title, string _message, string _item, string _desc, string _count)
	{
		string pid = CreateLocalMailPid ();

		Dictionary<string,string> localDataContainer =  new  Dictionary<string,string>();
		localDataContainer.Add ("pid", pid);
		localDataContainer.Add ("title",_title);
		localDataContainer.Add ("message",_message);
		localDataContainer.Add ("item",_item);
		localDataContainer.Add ("desc",_desc);
		localDataContainer.Add ("count",_count);
		
		AddLocalMail (localDataContainer);
	}

	private static void AddLocalMail(Dictionary<string,string> _container)
	{

		Dictionary<string,Dictionary<string,string>>  downloadedContainer =  new Dictionary<string,Dictionary<string,string>> ();
		downloadedContainer[ _container["pid"] ] = _container;
		
		JSONObject getedMailDicJson = new JSONObject ();

		// Wraps the mail as a one-field JSON object, the same shape SyncronizeMailData reads from
		// a server reply. If that key is already stored, the merge leaves it unchanged.
		getedMailDicJson.AddField("key_" + _container["pid"], new JSONObject(_container));
		
		Dictionary<string,Dictionary<string,string>>  tempContainer = SyncronizeMailData (getedMailDicJson,false);
		
	}

	/// <summary>
	/// Reads the last local pid issued, starting from 1000000 when none is saved, adds one, then
	/// saves and returns it. The first call gives 1000001 and the next gives 1000002.
	/// </summary>
	private static string CreateLocalMailPid()
	{
		string lRecentGetedMailPid = csPlayerSecure.GetInstance().GetString ("RECENT_LOCAL_MAIL_PID");

		if(lRecentGetedMailPid == string.Empty)
			lRecentGetedMailPid = "1000000";

		BigInteger recentGetedMailPid = new BigInteger ( lRecentGetedMailPid,10);
		recentGetedMailPid = recentGetedMailPid + new BigInteger ( "1",10 );

		csPlayerSecure.GetInstance().SetString ("RECENT_LOCAL_MAIL_PID", recentGetedMailPid.ToString());

		return recentGetedMailPid.ToString ();

	}

	/// <summary>
	/// Receives the filtered mail list, sorted newest first.
	/// </summary>
	public delegate void FunctionListener (List<Dictionary<string,string>> _itemList);
}
