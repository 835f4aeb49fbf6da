/*
 * Builds the mailbox list by merging mails kept on the device with mails fetched from the server,
 * and stores new device-side mails. The GetServerMail coroutine clears all three lists, reloads
 * live local mails from numbered csPlayerSecure slots, appends the server entries, then updates
 * the new-mail icon and refreshes the popup. The accessors expose the combined list, with local
 * mails first and server mails after them, and csMailList indexes rows into that order.
 * SendLocalMail picks a slot through GetLocalMailPid, writes the mail there and logs the send.
 * SendLocalMailToServer posts one mail and reports failure to whichever game controller exists.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Valvivel.JSON;

public class csMailController : MonoBehaviour
{
	/// <summary>
	/// Refreshed after each successful fetch when assigned.
	/// </summary>
	public csMailPopupController mMailPopupController = null;
	/// <summary>
	/// Cached lazily by GetMailController.
	/// </summary>
	public static csMailController _instance = null;

	private List<Dictionary<string, string>> mServerMailInfo = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> mLocalMailInfo = new List<Dictionary<string, string>>();
	/// <summary>
	/// Local mails first, then server mails; the same dictionary objects are also held in the two
	/// lists above.
	/// </summary>
	private List<Dictionary<string, string>> mAllGetMailInfo = new List<Dictionary<string, string>>();
	/// <summary>
	/// SendLocalMailToServer passes status 1 on success.
	/// </summary>
	public delegate void HttpResponser(JSONObject _resultObject, int _status);

	private void Destroy()
	{
		// Clears the cache so the next GetMailController searches the scene again.
		_instance = null;
	}
#region HTTP REST API FUNCTION
	/// <summary>
	/// Returns the cached instance, otherwise looks for the csMailController on the object named
	/// "GameController"; returns null if that object is absent.
	/// </summary>
	public static csMailController GetMailController()
	{
		if (_instance == null)
		{
			GameObject go = GameObject.Find("GameController");
			
			if (go != null)
			{
				_instance = go.GetComponent<csMailController>();
			}
		}
		return _instance;
	}

	public void GetFromServerMail()
	{
		StartCoroutine(GetServerMail());
	}

	/// <summary>
	/// Fetches the server mail list and rebuilds all three lists; only call this through
	/// StartCoroutine, as GetFromServerMail does.
	/// </summary>
	public IEnumerator GetServerMail()
	{
		WWWForm form = new WWWForm();
		form.AddField("Default", "Default");
		WWW www = null;
		
		Dictionary<string, string> Header = csSolrofenHttpManager.GetInstance().CreateSolrofenHttpHeader(
			new string[] { "accesstoken",
				"device", "dataversion",
				"appversion"});
		
		// Passing form data makes WWW send a POST.
		www = new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/mail/getList", form.data, Header);
		yield return www;

		// An empty response leaves the previous lists and the icon untouched.
		if (www.text != string.Empty)
		{
			// Clearing first keeps repeated fetches from duplicating entries.
			mServerMailInfo.Clear();
			mAllGetMailInfo.Clear();
			mLocalMailInfo.Clear();
			// This key holds how many slots have ever been allocated, not how many mails are live;
			// empty counts as zero.
			string localPid = csPlayerSecure.GetInstance().GetString("Local_Mail_PidList");
			if (localPid == string.Empty)
			{
				localPid = "0";
			}

			int pidNumber = int.Parse(localPid);
			int time = csTimerCheckedUtill.GetInstance().GetTime();

			for (int i = 0; i < pidNumber; i++)
			{
				// Missing slots are skipped, and unreadable or expired slots are emptied so
				// GetLocalMailPid can reuse them. Example: count 3 with slot 1 expired empties
				// slot 1, so the next local mail goes to slot 1.
				JSONObject localMailObject = csPlayerSecure.GetInstance().GetJsonObject("Local_Mail_" + i.ToString());
				if (localMailObject != null)
				{
					if (localMailObject.str != "null")
					{
						Dictionary<string, string> localMailInfo = localMailObject.ToDictionary();
						if (localMailInfo != null)
						{
							// Local EndTime is an absolute time on the GetTime clock.
							int endTime = int.Parse(localMailInfo["EndTime"]);
							if (endTime > time)
							{
								mLocalMailInfo.Add(localMailInfo);
								mAllGetMailInfo.Add(localMailInfo);
							}
							else
							{
								csPlayerSecure.GetInstance().SetString("Local_Mail_" + i.ToString(), string.Empty);
							}
						}
						else
						{
							csPlayerSecure.GetInstance().SetString("Local_Mail_" + i.ToString(), string.Empty);
						}
					}
					else
					{
						csPlayerSecure.GetInstance().SetString("Local_Mail_" + i.ToString(), string.Empty);
					}
				}
			}

			JSONObject rootObject = new JSONObject(www.text, -2, false, false);
			// Status is only logged here; entries are read whenever "result" exists.
			string status = rootObject.GetField("status").ToString().Replace("\"", string.Empty);

			Debug.Log("ServerMail Status === " + status);

			if(rootObject.HasField("result"))
			{
				for (int i = 0; i < rootObject.GetField("result").Count; i++)
				{
					// The whole result array is re-parsed on every pass, then element i is read.
					JSONObject rootInfo = new JSONObject(rootObject.GetField("result").ToString(), -2, false, false);
					Dictionary<string, string> readInfo = rootInfo[i].ToDictionary();
					if(readInfo["_DELETE"] != "Y")
					{
						JSONObject mailInfo = new JSONObject(rootInfo[i]["MAIL_INFO"].ToString(), -2, false, false);
						// Entries must carry all three fields to be shown.
						if(rootInfo[i].GetField("MAIL_NO") && rootInfo[i].GetField("_READ") && rootInfo[i].GetField("_DELETE"))
						{
							Dictionary<string, string> itemInfo = mailInfo.ToDictionary();
							if(itemInfo != null)
							{
								// Mails whose Count is "N" are not listed.
								if (itemInfo["Count"] != "N")
								{
									// The keys are added to the parsed MAIL_INFO dictionary, and
									// Add throws if that dictionary already has one of them.
									itemInfo.Add("MailNo", rootInfo[i]["MAIL_NO"].ToString().Replace("\"",string.Empty));
									itemInfo.Add("Read", rootInfo[i]["_READ"].ToString().Replace("\"",string.Empty));
									itemInfo.Add("Delete", rootInfo[i]["_DELETE"].ToString().Replace("\"",string.Empty));
									// For server mails this value is used directly as remaining
									// time by csMailList, unlike the absolute EndTime of local
									// mails.
									itemInfo.Add("EndTime", rootInfo[i]["EXPIRE_END_DT_TIMESTAMP_MINUS_NOW_TIMESTAMP"].ToString().Replace("\"",string.Empty));
									// "S" marks server mail; SendLocalMail uses "L".
									itemInfo.Add("MailType", "S");
									mServerMailInfo.Add(itemInfo);
									mAllGetMailInfo.Add(itemInfo);

									Debug.Log("GetServerMail True");
								}
							}
						}
					}
				}
			}

			// The icon shows whenever any local or server mail survived filtering.
			if (mAllGetMailInfo.Count > 0)
			{
				csNewIconController.GetNewIconController().MailNewIconState(true);
			}
			else
			{
				csNewIconController.GetNewIconController().MailNewIconState(false);
			}

			if (mMailPopupController != null)
			{
				mMailPopupController.RefreshList();
			}
		}
	}

	/// <summary>
	/// Returns the live list, not a copy, so changes by callers affect this controller.
	/// </summary>
	public List<Dictionary<string,string>> AllGetMail()
	{
		return mAllGetMailInfo;
	}

	public List<Dictionary<string, string>> GetServerMailInfo()
	{
		return mAllGetMailInfo;
	}

	/// <summary>
	/// Returns null for out-of-range indexes instead of throwing.
	/// </summary>
	public Dictionary<string, string> GetServerMailInfo(int _index)
	{
		if(_index >= 0 && mAllGetMailInfo.Count > _index)
		{
			return mAllGetMailInfo[_index];
		}
		return null;
	}

	public int GetMailCount()
	{
		return mAllGetMailInfo.Count;
	}

	/// <summary>
	/// Returns the first empty slot below the stored count; if none is empty, it returns the old
	/// count as the new slot and stores count plus one. Example: count "2" with slots 0 and 1
	/// filled returns "2" and stores "3". The slot only becomes occupied when the caller writes it,
	/// so write before asking again.
	/// </summary>
	public string GetLocalMailPid()
	{
		string localPid = csPlayerSecure.GetInstance().GetString("Local_Mail_PidList");
		if (localPid == string.Empty)
		{
			localPid = "0";
		}

		int pidNumber = int.Parse(localPid);
		for (int i = 0; i < pidNumber; i++)
		{
			string localState = csPlayerSecure.GetInstance().GetString("Local_Mail_" + i.ToString());
			if (localState == string.Empty)
			{
				localPid = i.ToString();
				return localPid;
			}
		}

		pidNumber++;

		csPlayerSecure.GetInstance().SetString("Local_Mail_PidList", pidNumber.ToString());

		return localPid;
	}

	/// <summary>
	/// Turns each inner dictionary into its own local mail, with a shared title, body and end time
	/// and a separate slot for each.
	/// </summary>
	public void SendLocalMail(HttpResponser _responseDelegate, Dictionary<string, Dictionary<string, string>> _info, string _title, string _body, string _type)
	{
		int endTime = csTimerCheckedUtill.GetInstance().GetTime();
		// 2592000 is 30 × 86400, so with csMailList's day math a new local mail shows D-30.
		endTime += 2592000;
		string serverDate = csPlayerSecure.GetInstance().GetString("ServerDate");
		foreach(string key in _info.Keys)
		{
			string pid = GetLocalMailPid();
			// The caller's dictionaries are modified in place; Add throws if a key already exists.
			_info[key].Add("Title", _title);
			_info[key].Add("Body", _body);
			_info[key].Add("MailType", "L");
			_info[key].Add("MailNo", "L_" + pid);
			_info[key].Add("Read", "N");
			_info[key].Add("Delete", "N");
			_info[key].Add("EndTime", endTime.ToString());
			// Writing the slot before the next loop pass makes GetLocalMailPid return a different
			// slot each time.
			csPlayerSecure.GetInstance().SetJsonObject("Local_Mail_" + pid, new JSONObject(_info[key]));
			// Logs the send to the server once per mail and ignores the reply.
			csSolrofenHttpManager.GetInstance().PlayerLogToServer(delegate(JSONObject resultMailLog, csSolrofenHttpManager.ResponseStatus statusMailLog) 
			                             {
			}
			, "local_mail_send", _type);
		}
		if (csNewIconController.GetNewIconController() != null)
		{
			csNewIconController.GetNewIconController().MailNewIconState(true);
			Debug.Log("LocalMail New Icon");
		}
	}
	/// <summary>
	/// Single-mail form of the overload above, with the same slot and field handling.
	/// </summary>
	public void SendLocalMail(HttpResponser _responseDelegate, Dictionary<string, string> _info, string _title, string _body, string _type)
	{
		string pid = GetLocalMailPid();
		string serverDate = csPlayerSecure.GetInstance().GetString("ServerDate");
		_info.Add("Title", _title);
		_info.Add("Body", _body);
		_info.Add("MailType", "L");
		int endTime = csTimerCheckedUtill.GetInstance().GetTime();
		endTime += 2592000;
		_info.Add("MailNo", "L_" + pid);
		_info.Add("Read", "N");
		_info.Add("Delete", "N");
		_info.Add("EndTime", endTime.ToString());
		csPlayerSecure.GetInstance().SetJsonObject("Local_Mail_" + pid, new JSONObject(_info));
		csSolrofenHttpManager.GetInstance().PlayerLogToServer(delegate(JSONObject resultMailLog, csSolrofenHttpManager.ResponseStatus statusMailLog) 
		                             {
		}
		, "local_mail_send", _type);
		if (csNewIconController.GetNewIconController() != null)
		{
			csNewIconController.GetNewIconController().MailNewIconState(true);
			Debug.Log("LocalMail New Icon");
		}
	}

	/// <summary>
	/// Posts one local mail to the server. Status "1" invokes the delegate with 1; any other status
	/// calls DataSaveError on the first controller found, checked in the order village, play, mine,
	/// main, and the delegate is not called.
	/// </summary>
	public IEnumerator SendLocalMailToServer(HttpResponser _responseDelegate, JSONObject _info, string _title, string _body)
	{
		WWWForm form = new WWWForm();
		form.AddField("mailType",	"L");
		form.AddField("mailInfo",	_info.ToString());
		form.AddField("mailTitle",	_title);
		form.AddField("mailBody",	_body);
		WWW www = null;

		Dictionary<string, string> Header = csSolrofenHttpManager.GetInstance().CreateSolrofenHttpHeader(
			new string[] { "accesstoken",
				"device", "dataversion",
				"appversion"});
		
		www = new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/mail/send", form.data, Header);
		yield return www;
		
		// An empty response does nothing, not even the error path.
		if (www.text != string.Empty)
		{
			JSONObject rootObject = new JSONObject(www.text, -2, false, false);
			string status = rootObject.GetField("status").ToString().Replace("\"", string.Empty);
			
			if (status == "1")
			{
				if (_responseDelegate != null)
				{
					_responseDelegate(rootObject, 1);
				}
			}
			else
			{
				if (csVillageGameController.GetVillageContrller())
				{
					csVillageGameController.GetVillageContrller().DataSaveError();
				}

				else if (csPlayGameController.GetGameController())
				{
					csPlayGameController.GetGameController().DataSaveError();
				}

				else if (csMineController.GetMineController())
				{
					csMineController.GetMineController().DataSaveError();
				}

				else if (csMainGameController.GetGameController())
				{
					csMainGameController.GetGameController().DataSaveError();
				}
			}

			Debug.Log("LocalMail Status === " + status);
		}
	}
#endregion
}
