/*
 * Declares item info accessors looked up by item key or hero key; each getter returns null and
 * SetItemInfo does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class csItemInfoManager
{
	
	public System.Collections.Generic.Dictionary<string, string> GetItemInfo(string _itemKey)
	{
		return null;
	}
	
	public void SetItemInfo(string _itemKey, Dictionary<string, string> _info)
	{
		
	}
	

	
	public List<Dictionary<string,string>> GetItemListAll()
	{
		return null ;
	}
	
	public List<Dictionary<string,string>> GetItemListEQHero(string _heroKey)
	{
		return null;
	}
	
}
