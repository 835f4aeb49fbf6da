/*
 * On start, reads a file from the persistent data path and decrypts each key and string value with
 * csStringUtill.SimpleDecrypt. Each decrypted value is parsed as JSON and set under its decrypted
 * key, and the rebuilt object is written to RESULT_DATA in the same folder.
 */
using UnityEngine;
using System.IO;
using Valvivel.JSON;

public class csTestDecryptionUserData : MonoBehaviour 
{
	public string mFileName = "G_100000000000000000001";
	void Start () {
		DecryptUserData ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void DecryptUserData()
	{

		string filePath = string.Empty;

		filePath = Application.persistentDataPath +"/";
		JSONObject mRootObj = new JSONObject ();
		
		string fullFilePath = filePath+mFileName;
		string readData = File.ReadAllText(fullFilePath);
		
		// An empty file skips parsing, but RESULT_DATA is still written.
		if (readData != string.Empty) {
			JSONObject itemObjectList = new JSONObject (readData);
			foreach (string key in itemObjectList.keys) {
				string decKey = csStringUtill.SimpleDecrypt(key);
				string rawStr = itemObjectList.GetField(key).str;
				string decStr = csStringUtill.SimpleDecrypt(rawStr);
				
				// Values that decrypt to nothing but quote marks are left out of the result.
				if(decStr.Replace("\"",string.Empty) != string.Empty)
				{
					JSONObject jsonObj = new JSONObject(decStr);
					mRootObj.SetField(decKey,jsonObj);
				}
			}
		}
		File.WriteAllText (filePath + "RESULT_DATA", mRootObj.ToString ());
	}
}
