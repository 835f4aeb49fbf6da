/*
 * Shows one hero row in the boss-dungeon party picker, either as an empty slot or as a filled row
 * built from the hero's saved info and its table row. RefreshList binds a key, and the saved
 * "BossBattleState" sets the look: "S" shows a check, "N" shows an X, and both are dimmed; "Y" or
 * no state shows the row at full opacity with no icon. ButtonActionSelect passes selectable heroes
 * to the owning csPopupBossCharInfo through SelectPartyHero, then re-runs RefreshList so the row
 * shows any state that call saved.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupBossCharListItem : MonoBehaviour
{
	public csPopupBossCharInfo mController;
	public GameObject mOnObj;
	public GameObject mOffObj;
	public Image mGradeImage;
	public Image mHeroImage;
	public Text mLevelText;
	public Image mTypeIcon;
	public Image mSelectIcon;
	
	//char key
	public string mHeroKey = string.Empty;
	
	//table 정보
	private Dictionary<string, string> mXmlInfo = new Dictionary<string, string>();
	//hero 정보
	private Dictionary<string, string> mHeroInfo = new Dictionary<string, string>();
	
	//파티 인덱스
	private int mPartyIndex;
	
	public void RefreshList(string _key)
	{
		mHeroKey = _key;
		
		if( mHeroKey == string.Empty)
		{
			//empty state
			mOnObj.SetActive(false);
			mOffObj.SetActive(true);
		}
		else
		{
			mOnObj.SetActive(true);
			mOffObj.SetActive(false);
			
			//데이터 세팅
			mHeroInfo = csHeroInfoManager.GetHeroInfo( mHeroKey );
			mXmlInfo = csHeroInfoManager.GetHeroInfo_Table( mHeroKey );
			
			//등급 
			mGradeImage.sprite = csSpriteRESManager.GetInstance().GetSprite( csStringUtill.GradeConverterIcon( mXmlInfo["grade"] ) );
			//캐릭터 이미지
			mHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite( csStringUtill.GradeConverterIcon( mXmlInfo["icon"] ) );
			//레벨
			mLevelText.text = "LV. " + mHeroInfo["LEV"] + "<color=#FFFFFFFF>(" + mHeroInfo["ReinforceLEV"] + ")</color>";
			//공격 속성 이미지
			mTypeIcon.sprite = csSpriteRESManager.GetInstance().GetSprite( "Ui_Icon_Symbol_" + mXmlInfo["equip_type"] );
			
			if( mHeroInfo.ContainsKey("BossBattleState") )
			{
				//돌입
				mSelectIcon.gameObject.SetActive(true);
				
				if( mHeroInfo["BossBattleState"] == "S" )
				{
					// Finds this hero's slot index using group argument 10; a negative result
					// means the hero is marked "S" but holds no slot.
					mPartyIndex = csHeroInfoManager.GetHeroSlotIndex(10, mHeroKey);
					if( mPartyIndex > -1 )
					{
						// Registers this row with the controller at the slot index it found.
						mController.SetPartyCom(mPartyIndex, this);
						mSelectIcon.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Check");
						ColorAlphaSetting(0.5f);
					}
					else
					{
						// An "S" hero with no slot is reset to "Y" and saved, so the row becomes
						// selectable again instead of staying dimmed.
						mHeroInfo["BossBattleState"] = "Y";
						mSelectIcon.gameObject.SetActive(false);
						ColorAlphaSetting(1.0f);
						csHeroInfoManager.SetHeroInfo(mHeroKey, mHeroInfo);
					}
				}
				else if( mHeroInfo["BossBattleState"] == "N" )
				{
					//회복중
					mSelectIcon.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_X");
					ColorAlphaSetting(0.5f);
				}
				else if( mHeroInfo["BossBattleState"] == "Y" )
				{
					mSelectIcon.gameObject.SetActive(false);
					ColorAlphaSetting(1.0f);
				}
			}
			else
			{
				// A hero with no saved state is treated like "Y" and shown at full opacity.
				mSelectIcon.gameObject.SetActive(false);
				ColorAlphaSetting(1.0f);
			}
		}
	}

	private void ColorAlphaSetting(float _value)
	{
		// Needs an Image on this row's own GameObject.
		gameObject.GetComponent<Image>().color		= new Color(1f,1f,1f,_value);
		// The grade badge stays fully opaque while the other parts fade, for example to 0.5 for
		// selected or recovering heroes.
		mGradeImage.color							= new Color(1f,1f,1f,1f);
		mHeroImage.color							= new Color(1f,1f,1f,_value);
		mLevelText.color							= new Color(1f,1f,1f,_value);
		mTypeIcon.color								= new Color(1f,1f,1f,_value);
	}
	
	public void ButtonActionSelect()
	{
		csBGMManager.PlayEffect("Sound_Button00");

		if( mHeroKey != string.Empty )
		{

			if( mHeroInfo.ContainsKey("BossBattleState") )
			{
				//state가 Normal 일 시 선택 불가
				if( mHeroInfo["BossBattleState"] == "N" )
				{
					csPopupController.GetPopupController().ShowSystemPopup( LO.UILabelString("Text1037") );
				}
				else
				{
					//이미 선택 중인 상황이면 무시
					if( mHeroInfo["BossBattleState"] != "S" )
					{
						//ready, Select 일 경우 바로 선택 가능
						mController.SelectPartyHero(mHeroKey, this);
						RefreshList( mHeroKey );
					}
				}
			}
			else
			{
				//MainHero 또한 여기로 들어오므로 선택 가능
				mController.SelectPartyHero(mHeroKey, this );
				// Re-runs RefreshList after selection, so a state saved by SelectPartyHero shows
				// at once.
				RefreshList( mHeroKey );
			}
			
		}
	}
}
