/*
 * Checks whether every attack and walk animation frame in the render-info table can be loaded as a
 * sprite. It logs each name that comes back null and then the total count of missing frames.
 */
using UnityEngine;
using System.Collections.Generic;
public class csTestNoneHeroSpriteFinder : MonoBehaviour {
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}


	public void FindSprite()
	{
		int count = 0;
		Dictionary<string,Dictionary<string,string>> NPCTableDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Anim_RenderInfo);
		foreach(string tableKey in NPCTableDic.Keys)
		{
			Dictionary<string,string> dic = NPCTableDic[tableKey];
			string walk_sprite_tag = dic["walk_sprite_tag"];
			string att_sprite_tag = dic["att_sprite_tag"];
			// Both count columns must parse as integers, or int.Parse throws and the scan stops.
			int att_sprite_cnt = int.Parse(dic["att_sprite_cnt"]);
			int walk_sprite_cnt = int.Parse(dic["walk_sprite_cnt"]);

			string writeFileName = walk_sprite_tag.Replace("[VALUE]","01");

			for(int i=0; i< att_sprite_cnt; i++)
			{
				// Frame numbers start at 1 and are zero-padded to two digits, so with a count of 3
				// the tag's [VALUE] becomes 01, 02, then 03.
				string t_fileName = att_sprite_tag.Replace("[VALUE]",(i+1).ToString().PadLeft(2,'0'));
				Sprite t_sprite = csSpriteRESManager.GetInstance().GetSprite(t_fileName);
				if(t_sprite == null){
					Debug.Log("FILE NULL :"+t_fileName);
					count++;
				}
			}
			for(int i=0; i< walk_sprite_cnt; i++)
			{
				string t_fileName = walk_sprite_tag.Replace("[VALUE]",(i+1).ToString().PadLeft(2,'0'));
				Sprite t_sprite = csSpriteRESManager.GetInstance().GetSprite(t_fileName);
				if(t_sprite == null){
					Debug.Log("FILE NULL :"+t_fileName);
					count++;
				}
			}
		}
		Debug.Log("토탈없는갯수 : "+count.ToString());
	}
}
