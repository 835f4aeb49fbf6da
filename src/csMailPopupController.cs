/*
 * Shows the player's mail in an infinite scroll list and turns each mail's attachment into game
 * currency, items, heroes or miners. A claim goes from ButtonActionGetItem to ItemGet, which
 * grants the reward locally and queues what was given. The mail is then removed by a server delete
 * request, or by a log request for local mail, and the reply decides what happens next. Claimed
 * rewards wait in three parallel lists (type, key, count) that ItemGet appends to and ShowGetPopup
 * consumes from the front. Claim-all walks mServerMail by index, and each finished request moves
 * on to the next mail, so only one request is ever in flight.
 */
using OneP.InfinityScrollView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;

public class csMailPopupController : csPopupBase
{
	public Text mGoldText;
	public Text mGemText;
	public Text mHonorText;
	public Text mRubyText;
	/// <summary>
	/// List view whose item count is set from the mail count in RefreshList.
	/// </summary>
	public InfinityScrollView mScroll;
	public bool mIsPlay;
	public GameObject mNoneText;
	public GameObject mLodingObj;
	/// <summary>
	/// Seconds counted by Update while mReLoadState is set; at 10 or more the mail list is fetched
	/// again.
	/// </summary>
	private float mReLoadTime;
	/// <summary>
	/// Set after each finished or failed delete so that Update schedules a re-fetch; cleared when
	/// that fetch starts.
	/// </summary>
	private bool mReLoadState;
	/// <summary>
	/// True while claim-all runs. It keeps the reward queue from being cleared between mails and
	/// sends each result on to the next mail instead of showing it.
	/// </summary>
	public bool mAllGetState;
	/// <summary>
	/// True from the moment a delete request is sent until its reply is handled;
	/// ButtonActionGetItem ignores claims while it is set.
	/// </summary>
	private bool mRefreshState;
	public GameObject mGetPopupObj;
	public Image mGetItemImage;
	public Image mGetHeroImage;
	public Text mGetItemxName;
	public Text mGetItemCount;
	/// <summary>
	/// Position in mServerMail of the mail claim-all is handling now.
	/// </summary>
	private int mServerMailIndex;
	private string mReadMailNo = string.Empty;
	private string mDeleteMailNo = string.Empty;
	/// <summary>
	/// Field dictionary of the mail being claimed. The code reads the keys MailNo, Type, Key,
	/// Count, Grade and Per, and writes Delete.
	/// </summary>
	private Dictionary<string, string> mReadInfo = new Dictionary<string, string>();
	private float mRefreshTime = -2f;
	/// <summary>
	/// Reward queue: entry i of mGetCount, mGetItemKey and mGetTypeList together describe one
	/// granted reward, so the three lists are always added to and removed from together.
	/// </summary>
	private List<int> mGetCount = new List<int>();
	private List<string> mGetItemKey = new List<string>();
	public List<string> mGetTypeList = new List<string>();
	private string mGetType = string.Empty;
	/// <summary>
	/// Mail rows the list and the claim index refer to: the full list after RefreshList, the
	/// claimable list after ButtonActionAllRead.
	/// </summary>
	private List<Dictionary<string, string>> mServerMail = new List<Dictionary<string, string>>();
	/// <summary>
	/// Registers this popup with the mail controller, clears mRefreshState so claims are accepted
	/// again, and requests fresh mail while the loading overlay is shown.
	/// </summary>
	private void OnEnable()
	{
		csMailController.GetMailController().mMailPopupController = this;
		this.mRefreshState = false;
		this.mLodingObj.SetActive(true);
		csMailController.GetMailController().GetFromServerMail();
	}
	public void ShowPopup(csPopupController _popup)
	{
		base.SetPopup(_popup);
		this.RefreshList();
	}
	/// <summary>
	/// Runs on unscaled time so the reload delay still passes while the game's time scale is
	/// changed or paused.
	/// </summary>
	private void Update()
	{
		if (this.mReLoadState)
		{
			this.mReLoadTime += Time.unscaledDeltaTime;
			if (this.mReLoadTime >= 10f)
			{
				this.mReLoadState = false;
				this.mRefreshTime = 0f;
				csMailController.GetMailController().GetFromServerMail();
			}
		}
	}
	/// <summary>
	/// Shows the loading overlay and asks the mail controller to fetch mail from the server again.
	/// </summary>
	public void MailReset()
	{
		this.mLodingObj.SetActive(true);
		csMailController.GetMailController().GetFromServerMail();
	}
	/// <summary>
	/// Rebuilds the list from the mail controller's current data. It clears the reward queue, so
	/// anything still to be shown must be shown before it is called, as the delete handlers do.
	/// </summary>
	public void RefreshList()
	{
		this.mGetCount.Clear();
		this.mGetItemKey.Clear();
		this.mGetTypeList.Clear();
		this.mNoneText.SetActive(false);
		// From here on, ButtonActionGetItem indexes into this list.
		this.mServerMail = csMailController.GetMailController().GetServerMailInfo();
		int mailCount = csMailController.GetMailController().GetMailCount();
		if (mailCount == 0)
		{
			this.mNoneText.SetActive(true);
		}
		else if (mailCount > 0)
		{
			this.mNoneText.SetActive(false);
		}
		this.mScroll.ResetList();
		// At most 10 row objects are created however many mails there are; for example 25 mails
		// give 10 generated rows and Setup(25).
		if (mailCount > 10)
		{
			this.mScroll.itemGenerate = 10;
		}
		else
		{
			this.mScroll.itemGenerate = mailCount;
		}
		this.mIsPlay = true;
		this.mRefreshTime = -15f;
		this.mScroll.Setup(mailCount);
		// Updates the currency counters, since a claim just before may have changed them.
		this.RefreshCash();
		this.mLodingObj.SetActive(false);
	}
	/// <summary>
	/// Claims the mail at _index of mServerMail. On success the mail is marked for deletion and
	/// deleted, and the rest happens in the delete reply. On failure a message is shown and the
	/// row's button is enabled again, or during claim-all the mail is skipped.
	/// </summary>
	public void ButtonActionGetItem(int _index, csMailList _list = null)
	{
		// During claim-all the queue collects rewards across mails, so it is cleared only for a
		// single claim.
		if (!this.mAllGetState)
		{
			this.mGetCount.Clear();
			this.mGetItemKey.Clear();
			this.mGetTypeList.Clear();
		}
		// A claim that arrives while a delete is still pending is dropped without feedback.
		if (!this.mRefreshState)
		{
			this.mLodingObj.SetActive(true);
			csBGMManager.PlayEffect("Sound_GetItem00");
			this.mReadInfo = this.mServerMail[_index];
			this.mReadMailNo = this.mReadInfo["MailNo"];
			bool flag = this.ItemGet();
			if (flag)
			{
				// Marks the local row as deleted before the server confirms it.
				this.mReadInfo["Delete"] = "Y";
				this.DeleteMailToServer(this.mReadMailNo);
			}
			else
			{
				if (this.mAllGetState)
				{
					this.mServerMailIndex++;
					this.NextServerMailGet();
				}
				else
				{
					// GemFree mails fail when the free gem cap would be exceeded, so they get
					// their own message.
					if (this.mReadInfo["Type"] == "GemFree")
					{
						csPopupController.GetPopupController().ShowSystemPopup("Text1363");
					}
					else
					{
						csPopupController.GetPopupController().ShowSystemPopup("Text1301");
					}
					this.mLodingObj.SetActive(false);
					// _list is null when claim-all calls this, so a row button is re-enabled only
					// for a single claim.
					if (_list != null)
					{
						_list.mGetButton = true;
					}
				}
			}
		}
	}
	/// <summary>
	/// Shows the reward at the front of the queue in the get popup and removes it; with an empty
	/// queue the popup is hidden. Each call shows exactly one entry.
	/// </summary>
	public void ShowGetPopup()
	{
		if (this.mGetItemKey.Count > 0)
		{
			this.mGetPopupObj.SetActive(true);
			// A hero entry shows the hero's table icon and name, unless its key holds NULL, in
			// which case it is shown as box keys.
			if (this.mGetTypeList[0] == "Hero")
			{
				if (!this.mGetItemKey[0].Contains("NULL"))
				{
					this.mGetHeroImage.gameObject.SetActive(true);
					this.mGetItemImage.gameObject.SetActive(false);
					this.mGetHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, this.mGetItemKey[0], "icon"));
					this.mGetItemxName.text = LO.UILabelString(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, this.mGetItemKey[0], "name"));
					this.mGetItemCount.text = "x" + this.mGetCount[0].ToString();
				}
				else
				{
					this.mGetHeroImage.gameObject.SetActive(false);
					this.mGetItemImage.gameObject.SetActive(true);
					this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Key");
					this.mGetItemxName.text = LO.UILabelString("Text1020");
					// The grade is the second underscore-separated part of the key. For example a
					// key "NULL_RARE" gives RARE and shows x2; an unknown grade shows x1.
					string grade = this.mGetItemKey[0].Split(new char[]
					{
						'_'
					})[1];
					string text = "1";
					if (grade == "NORMAL")
					{
						text = "1";
					}
					else if (grade == "RARE")
					{
						text = "2";
					}
					else if (grade == "EPIC")
					{
						text = "3";
					}
					else if (grade == "LEGEND")
					{
						text = "5";
					}
					else if (grade == "EX")
					{
						text = "5";
					}
					this.mGetItemCount.text = "x" + text;
				}
			}
			else
			{
				this.mGetHeroImage.gameObject.SetActive(false);
				this.mGetItemImage.gameObject.SetActive(true);
				if (this.mGetTypeList[0] == "Item")
				{
					this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, this.mGetItemKey[0], "icon"));
					this.mGetItemxName.text = LO.UILabelString(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, this.mGetItemKey[0], "name"));
					this.mGetItemCount.text = "x" + this.mGetCount[0].ToString();
				}
				else if (this.mGetTypeList[0] == "Gold")
				{
					this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Gold");
					this.mGetItemxName.text = "<color=#FADE1EFF>" + LO.UILabelString("Text716") + "</color>";
					this.mGetItemCount.text = "x" + this.mGetCount[0].ToString();
				}
				else if (this.mGetTypeList[0] == "GemFree")
				{
					this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Ruby");
					this.mGetItemxName.text = "<color=#F92116FF>" + LO.UILabelString("Text1381") + "</color>";
					this.mGetItemCount.text = "x" + this.mGetCount[0].ToString();
				}
				else if (this.mGetTypeList[0] == "Gem")
				{
					// The gem size in the key picks the icon and label; a key outside the four
					// known ones keeps the previous sprite and name, but the count is still set.
					string key = this.mGetItemKey[0];
					if (key != null)
					{
						if (!(key == "Gem_S"))
						{
							if (!(key == "Gem_M"))
							{
								if (!(key == "Gem_L"))
								{
									if (key == "Gem")
									{
										this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia");
										this.mGetItemxName.text = "<color=#00FFFFFF>" + LO.UILabelString("Text717") + "</color>";
									}
								}
								else
								{
									this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia4");
									this.mGetItemxName.text = "<color=#00FFFFFF>" + LO.UILabelString("Text1016") + "</color>";
								}
							}
							else
							{
								this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia3");
								this.mGetItemxName.text = "<color=#00FFFFFF>" + LO.UILabelString("Text1015") + "</color>";
							}
						}
						else
						{
							this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia2");
							this.mGetItemxName.text = "<color=#00FFFFFF>" + LO.UILabelString("Text1014") + "</color>";
						}
					}
					this.mGetItemCount.text = "x" + this.mGetCount[0].ToString();
				}
				else if (this.mGetTypeList[0] == "Honor")
				{
					this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Honor");
					this.mGetItemxName.text = LO.UILabelString("Text1021");
					this.mGetItemCount.text = "x" + this.mGetCount[0].ToString();
				}
				else if (this.mGetTypeList[0] == "Stat")
				{
					this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Statbook");
					this.mGetItemxName.text = LO.UILabelString("Text1013");
					this.mGetItemCount.text = "x" + this.mGetCount[0].ToString();
				}
				else if (this.mGetTypeList[0] == "Stat_S")
				{
					// Only the Stat_S key has an icon here; the count is set below in any case.
					string key = this.mGetItemKey[0];
					if (key == "Stat_S")
					{
						this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Statbook2");
						this.mGetItemxName.text = LO.UILabelString("Text1375");
					}
					this.mGetItemCount.text = "x" + this.mGetCount[0].ToString();
				}
				else if (this.mGetTypeList[0] == "Spell")
				{
					string key = this.mGetItemKey[0];
					if (key == "Spell_20")
					{
						this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Sheet2");
						this.mGetItemxName.text = LO.UILabelString("Text1433");
					}
				}
				else if (this.mGetTypeList[0] == "Skill")
				{
					string key = this.mGetItemKey[0];
					if (key == "Skill_S")
					{
						this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_SkillBook");
						this.mGetItemxName.text = LO.UILabelString("Text1460");
					}
				}
				else if (this.mGetTypeList[0] == "Key")
				{
					this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Key");
					this.mGetItemxName.text = LO.UILabelString("Text1020");
				}
				else if (this.mGetTypeList[0] == "Exp")
				{
					string key = this.mGetItemKey[0];
					if (key != null)
					{
						if (!(key == "Exp_L"))
						{
							if (!(key == "Exp_M"))
							{
								if (key == "Exp_S")
								{
									this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook1");
									this.mGetItemxName.text = LO.UILabelString("Text1017");
								}
							}
							else
							{
								this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook2");
								this.mGetItemxName.text = LO.UILabelString("Text1018");
							}
						}
						else
						{
							this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook3");
							this.mGetItemxName.text = LO.UILabelString("Text1019");
						}
					}
				}
				else if (this.mGetTypeList[0] == "SuperStone")
				{
					this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_UpgradeStone");
					this.mGetItemxName.text = LO.UILabelString("Text1635");
					this.mGetItemCount.text = "x" + this.mGetCount[0].ToString();
				}
				else if (this.mGetTypeList[0] == "Inapp")
				{
					this.mGetItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Inapp");
					// The in-app product key only picks the label; every in-app entry uses the
					// same icon.
					if (this.mGetItemKey[0] == "salarykeeper_inapp_premium_card")
					{
						this.mGetItemxName.text = LO.UILabelString("Text1007");
					}
					else if (this.mGetItemKey[0] == "salarykeeper_inapp_lifetime")
					{
						this.mGetItemxName.text = LO.UILabelString("Text1008");
					}
					else if (this.mGetItemKey[0] == "salarykeeper_inapp_excellent_box")
					{
						this.mGetItemxName.text = LO.UILabelString("Text1009");
					}
					else if (this.mGetItemKey[0] == "salarykeeper_inapp_premium_box")
					{
						this.mGetItemxName.text = LO.UILabelString("Text1010");
					}
					else if (this.mGetItemKey[0] == "salarykeeper_inapp_ria_package")
					{
						this.mGetItemxName.text = LO.UILabelString("Text1011");
					}
					else if (this.mGetItemKey[0] == "salarykeeper_inapp_reiners_package")
					{
						this.mGetItemxName.text = LO.UILabelString("Text1012");
					}
					else if (this.mGetItemKey[0] == "salarykeeper_inapp_tina_package")
					{
						this.mGetItemxName.text = LO.UILabelString("Text1356");
					}
					else if (this.mGetItemKey[0] == "salarykeeper_inapp_lucifer_package")
					{
						this.mGetItemxName.text = LO.UILabelString("Text1357");
					}
					else if (this.mGetItemKey[0] == "salarykeeper_inapp_event_attend")
					{
						this.mGetItemxName.text = LO.UILabelString("Text1358");
					}
					else if (this.mGetItemKey[0] == "salarykeeper_inapp_event_payback")
					{
						this.mGetItemxName.text = LO.UILabelString("Text1359");
					}
					else if (this.mGetItemKey[0] == "salarykeeper_inapp_event_achievement")
					{
						this.mGetItemxName.text = LO.UILabelString("Text1360");
					}
					else if (this.mGetItemKey[0] == "salarykeeper_inapp_event_levelup")
					{
						this.mGetItemxName.text = LO.UILabelString("Text1361");
					}
					// The in-app reward is granted here, when the popup is shown, not in ItemGet.
					// It is granted once per unit of the last queued count, using the Key of the
					// mail last read.
					for (int i = 0; i < this.mGetCount[this.mGetCount.Count - 1]; i++)
					{
						csInappItemController.GetGameController().InappItemReward(this.mReadInfo["Key"]);
					}
				}
				// Sets the count for every non-hero type after the branch, including Spell, Skill,
				// Key, Exp and Inapp, which do not set it themselves.
				this.mGetItemCount.text = "x" + this.mGetCount[0].ToString();
			}
			// Removing the front of all three lists together keeps their entries aligned.
			this.mGetItemKey.RemoveAt(0);
			this.mGetCount.RemoveAt(0);
			this.mGetTypeList.RemoveAt(0);
		}
		else
		{
			this.mGetPopupObj.SetActive(false);
		}
	}
	/// <summary>
	/// Grants the reward of mReadInfo by its Type and appends one or more queue entries. It returns
	/// false, with nothing granted or queued, when a capacity check (IsEnableReceiveItem or
	/// IsEnableCashReceiverItem) returns true, or when free gems would go over the cap. A Type that
	/// none of the branches match returns true without queuing anything. Save data is flushed only
	/// on the paths that reach the end.
	/// </summary>
	private bool ItemGet()
	{
		bool result = true;
		string type = this.mReadInfo["Type"];
		this.mGetType = type;
		if (type == "Hero")
		{
			int count = int.Parse(this.mReadInfo["Count"]);
			// A Key naming a specific hero or miner adds that one directly with the given count;
			// any other Key is a random draw category.
			if (this.mReadInfo["Key"].Contains("Hero_") || this.mReadInfo["Key"].Contains("miner_"))
			{
				bool isAdd = false;
				if (this.mReadInfo["Key"].Contains("Hero_"))
				{
					bool mainHero = csHeroInfoManager.MainHeroCheck(this.mReadInfo["Key"]);
					isAdd = csHeroInfoManager.AddHeroCount(this.mReadInfo["Key"], mainHero, count);
				}
				else
				{
					isAdd = csMinerInfoManager.AddMinerCount(this.mReadInfo["Key"], count);
				}
				// When the add is refused, box keys are given instead by grade: NORMAL 1, RARE 2,
				// EPIC 3, LEGEND or EX 5, anything else 1.
				if (!isAdd)
				{
					string grade = this.mReadInfo["Grade"];
					string text = "1";
					if (grade == "NORMAL")
					{
						text = "1";
					}
					else if (grade == "RARE")
					{
						text = "2";
					}
					else if (grade == "EPIC")
					{
						text = "3";
					}
					else if (grade == "LEGEND")
					{
						text = "5";
					}
					else if (grade == "EX")
					{
						text = "5";
					}
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, int.Parse(text));
					this.mGetTypeList.Add("Key");
					this.mGetItemKey.Add("Key");
					this.mGetCount.Add(int.Parse(text));
				}
				else
				{
					this.mGetTypeList.Add(this.mGetType);
					this.mGetItemKey.Add(this.mReadInfo["Key"]);
					this.mGetCount.Add(count);
				}
			}
			else
			{
				string highGrade = string.Empty;
				string lowGrade = string.Empty;
				string key = this.mReadInfo["Key"];
				// A Grade of the form high-low gives a range of grades. A single grade is used as
				// both ends, for example "RARE" gives RARE to RARE.
				if (this.mReadInfo["Grade"].Contains("-"))
				{
					string[] array = this.mReadInfo["Grade"].Split(new char[]
					{
						'-'
					});
					highGrade = array[0];
					lowGrade = array[1];
				}
				else
				{
					highGrade = this.mReadInfo["Grade"];
					lowGrade = this.mReadInfo["Grade"];
				}
				// Per is split on '-' and passed through unparsed to the random draw.
				string[] stateper = this.mReadInfo["Per"].Split(new char[]
				{
					'-'
				});
				// One draw per unit of Count, and each draw is queued as its own entry with count
				// 1.
				for (int i = 0; i < count; i++)
				{
					string key2 = string.Empty;
					if (key == "Miner")
					{
						key2 = csMinerInfoManager.RandomMinerAdd(highGrade, lowGrade, stateper);
					}
					else if (key == "Main" || key == "Party")
					{
						key2 = csHeroInfoManager.RandomHeroAdd(key, highGrade, lowGrade, stateper);
					}
					else if (key == "All")
					{
						// Random.Range(0, 100) returns 0 to 99, so values 0 to 92 pick a hero and
						// 93 to 99 a miner: 93% hero, 7% miner.
						int value = UnityEngine.Random.Range(0, 100);
						if (value < 93)
						{
							key2 = csHeroInfoManager.RandomHeroAdd(key, highGrade, lowGrade, stateper);
						}
						else
						{
							key2 = csMinerInfoManager.RandomMinerAdd(highGrade, lowGrade, stateper);
						}
					}
					else
					{
						key2 = csHeroInfoManager.RandomHeroAdd(key, highGrade, lowGrade, stateper);
					}
					// A drawn key containing NULL is paid out as box keys by the grade in its
					// second underscore-separated part, with the same grade table as above.
					if (key2.Contains("NULL"))
					{
						string grade2 = key2.Split(new char[]
						{
							'_'
						})[1];
						string text2 = "1";
						if (grade2 == "NORMAL")
						{
							text2 = "1";
						}
						else if (grade2 == "RARE")
						{
							text2 = "2";
						}
						else if (grade2 == "EPIC")
						{
							text2 = "3";
						}
						else if (grade2 == "LEGEND")
						{
							text2 = "5";
						}
						else if (grade2 == "EX")
						{
							text2 = "5";
						}
						csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, int.Parse(text2));
						this.mGetTypeList.Add("Key");
						this.mGetItemKey.Add("Key");
						this.mGetCount.Add(int.Parse(text2));
					}
					else
					{
						this.mGetTypeList.Add(this.mGetType);
						this.mGetItemKey.Add(key2);
						this.mGetCount.Add(1);
					}
				}
			}
		}
		else if (type == "Item")
		{
			// Item_Type_ keys are added as one selectable item with the full count; other keys
			// draw Count random items below.
			if (this.mReadInfo["Key"].Contains("Item_Type_"))
			{
				if (!csEquipItemManager.IsEnableReceiveItem(int.Parse(this.mReadInfo["Count"])))
				{
					csEquipItemManager.SelectItemAdd(this.mReadInfo["Key"], this.mReadInfo["Grade"], int.Parse(this.mReadInfo["Count"]));
				}
				else
				{
					return false;
				}
				this.mGetTypeList.Add(this.mGetType);
				this.mGetCount.Add(int.Parse(this.mReadInfo["Count"]));
				this.mGetItemKey.Add(this.mReadInfo["Key"]);
			}
			else
			{
				bool b = csEquipItemManager.IsEnableReceiveItem(int.Parse(this.mReadInfo["Count"]));
				if (!b)
				{
					// Count is parsed again on each loop check; each draw is queued separately
					// with count 1.
					for (int i = 0; i < int.Parse(this.mReadInfo["Count"]); i++)
					{
						string highGrade = string.Empty;
						string lowGrade = string.Empty;
						string key = this.mReadInfo["Key"];
						if (this.mReadInfo["Grade"].Contains("-"))
						{
							string[] array2 = this.mReadInfo["Grade"].Split(new char[]
							{
								'-'
							});
							highGrade = array2[0];
							lowGrade = array2[1];
						}
						else
						{
							highGrade = this.mReadInfo["Grade"];
							lowGrade = this.mReadInfo["Grade"];
						}
						string[] stateper = this.mReadInfo["Per"].Split(new char[]
						{
							'-'
						});
						// "Non_acc" draws with an empty key and the "Accesary" category; other
						// keys pass the key itself as the category to draw from.
						if (key != "Non_acc")
						{
							string type2 = csEquipItemManager.GetRandomEquipItem(key, highGrade, lowGrade, stateper, csEquipItemManager.IsEnableReceiveItem(1), string.Empty);
							string key2 = string.Empty;
							// A result that is itself an Item_Type_ key is queued as is; otherwise
							// the item's KEY is looked up from the returned id.
							if (type2.Contains("Item_Type_"))
							{
								key2 = type2;
							}
							else
							{
								key2 = csEquipItemManager.GetItemInfo(type2, true)["KEY"];
							}
							this.mGetItemKey.Add(key2);
						}
						else
						{
							string type3 = csEquipItemManager.GetRandomEquipItem(string.Empty, highGrade, lowGrade, stateper, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");
							string key3 = string.Empty;
							if (type3.Contains("Item_Type_"))
							{
								key3 = type3;
							}
							else
							{
								key3 = csEquipItemManager.GetItemInfo(type3, true)["KEY"];
							}
							this.mGetItemKey.Add(key3);
						}
						this.mGetTypeList.Add(this.mGetType);
						this.mGetCount.Add(1);
					}
				}
				else
				{
					return false;
				}
			}
		}
		else if (type == "Gold")
		{
			this.mGetCount.Add(int.Parse(this.mReadInfo["Count"]));
			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, this.mGetCount[this.mGetCount.Count - 1]);
			this.mGetTypeList.Add(this.mGetType);
			this.mGetItemKey.Add("Gold");
		}
		else if (type == "Gem")
		{
			string key = this.mReadInfo["Key"];
			if (key == "Gem")
			{
				this.mGetCount.Add(int.Parse(this.mReadInfo["Count"]));
				this.mGetTypeList.Add(this.mGetType);
				this.mGetItemKey.Add(key);
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, int.Parse(this.mReadInfo["Count"]));
			}
			else
			{
				// Gem_L, Gem_M and Gem_S go to their own counters after a capacity check; a plain
				// Gem key goes to the main gem counter without a check.
				if (key == "Gem_L")
				{
					if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_GEM_L))
					{
						csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_L, int.Parse(this.mReadInfo["Count"]));
					}
					else
					{
						return false;
					}
				}
				else if (key == "Gem_M")
				{
					if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_GEM_M))
					{
						csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_M, int.Parse(this.mReadInfo["Count"]));
					}
					else
					{
						return false;
					}
				}
				else if (key == "Gem_S")
				{
					if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_GEM_S))
					{
						csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_S, int.Parse(this.mReadInfo["Count"]));
					}
					else
					{
						return false;
					}
				}
				this.mGetTypeList.Add(this.mGetType);
				this.mGetCount.Add(int.Parse(this.mReadInfo["Count"]));
				this.mGetItemKey.Add(key);
			}
		}
		else if (type == "GemFree")
		{
			// The free gem cap comes from lab item 10. For example, with a cap of 100, 90 held and
			// a mail of 15, 105 exceeds 100, so the mail is refused.
			int a = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
			int itemCountCashInt = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
			if (itemCountCashInt + int.Parse(this.mReadInfo["Count"]) <= a)
			{
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, int.Parse(this.mReadInfo["Count"]));
			}
			else
			{
				// This popup is shown here, and ButtonActionGetItem shows the same text again when
				// it is not claim-all.
				this.mPopupController.ShowSystemPopup("Text1363");
				return false;
			}
			this.mGetCount.Add(int.Parse(this.mReadInfo["Count"]));
			this.mGetItemKey.Add("GemFree");
			this.mGetTypeList.Add(this.mGetType);
		}
		else if (type == "Honor")
		{
			this.mGetCount.Add(int.Parse(this.mReadInfo["Count"]));
			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, this.mGetCount[this.mGetCount.Count - 1]);
			this.mGetItemKey.Add("Honor");
			this.mGetTypeList.Add(this.mGetType);
		}
		else if (type == "Stat")
		{
			// Only the keys Stat and Stat_S are granted and queued; any other Key under type Stat
			// returns true with nothing queued.
			string key = this.mReadInfo["Key"];
			if (key == "Stat")
			{
				if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_STAT))
				{
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT, int.Parse(this.mReadInfo["Count"]));
				}
				else
				{
					return false;
				}
				this.mGetCount.Add(int.Parse(this.mReadInfo["Count"]));
				this.mGetItemKey.Add("Stat");
				this.mGetTypeList.Add(this.mGetType);
			}
			else if (key == "Stat_S")
			{
				if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_STAT_S))
				{
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT_S, int.Parse(this.mReadInfo["Count"]));
				}
				else
				{
					return false;
				}
				this.mGetCount.Add(int.Parse(this.mReadInfo["Count"]));
				this.mGetItemKey.Add("Stat_S");
				this.mGetTypeList.Add(this.mGetType);
			}
		}
		else if (type == "Stat_S")
		{
			if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_STAT_S))
			{
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT_S, int.Parse(this.mReadInfo["Count"]));
			}
			else
			{
				return false;
			}
			this.mGetCount.Add(int.Parse(this.mReadInfo["Count"]));
			this.mGetItemKey.Add("Stat_S");
			this.mGetTypeList.Add(this.mGetType);
		}
		else if (type == "Key")
		{
			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, int.Parse(this.mReadInfo["Count"]));
			this.mGetCount.Add(int.Parse(this.mReadInfo["Count"]));
			this.mGetItemKey.Add("Key");
			this.mGetTypeList.Add(this.mGetType);
		}
		else if (type == "Exp")
		{
			// Each Exp size is checked and granted on its own counter; the entry is queued with
			// the mail's Key either way.
			string key = this.mReadInfo["Key"];
			if (key == "Exp_L")
			{
				if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_EXP_L))
				{
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_EXP_L, int.Parse(this.mReadInfo["Count"]));
				}
				else
				{
					return false;
				}
			}
			else if (key == "Exp_M")
			{
				if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_EXP_M))
				{
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_EXP_M, int.Parse(this.mReadInfo["Count"]));
				}
				else
				{
					return false;
				}
			}
			else if (key == "Exp_S")
			{
				if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_EXP_S))
				{
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_EXP_S, int.Parse(this.mReadInfo["Count"]));
				}
				else
				{
					return false;
				}
			}
			this.mGetTypeList.Add(this.mGetType);
			this.mGetCount.Add(int.Parse(this.mReadInfo["Count"]));
			this.mGetItemKey.Add(key);
		}
		else if (type == "Spell")
		{
			string key = this.mReadInfo["Key"];
			if (key == "Spell_20")
			{
				if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20))
				{
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20, int.Parse(this.mReadInfo["Count"]));
				}
				else
				{
					return false;
				}
			}
			this.mGetTypeList.Add(this.mGetType);
			this.mGetCount.Add(int.Parse(this.mReadInfo["Count"]));
			this.mGetItemKey.Add(key);
		}
		else if (type == "Skill")
		{
			string key = this.mReadInfo["Key"];
			if (key == "Skill_S")
			{
				if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_SKILL_S))
				{
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SKILL_S, int.Parse(this.mReadInfo["Count"]));
				}
				else
				{
					return false;
				}
			}
			this.mGetTypeList.Add(this.mGetType);
			this.mGetCount.Add(int.Parse(this.mReadInfo["Count"]));
			this.mGetItemKey.Add(key);
		}
		else if (type == "SuperStone")
		{
			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE, int.Parse(this.mReadInfo["Count"]));
			this.mGetTypeList.Add(this.mGetType);
			this.mGetCount.Add(int.Parse(this.mReadInfo["Count"]));
			this.mGetItemKey.Add("SuperStone");
		}
		else if (type == "Inapp")
		{
			// In-app rewards are only queued here; the grant happens when ShowGetPopup reaches the
			// entry.
			this.mGetCount.Add(int.Parse(this.mReadInfo["Count"]));
			this.mGetItemKey.Add(this.mReadInfo["Key"]);
			this.mGetTypeList.Add(this.mGetType);
		}
		csDataReadWriteManager.GetInstance().FlushData(null);
		return result;
	}
	/// <summary>
	/// Mail numbers containing "L" are local mail and take the log path; all others are deleted on
	/// the server. mRefreshState blocks further claims until the reply is handled.
	/// </summary>
	public void DeleteMailToServer(string _no)
	{
		this.mRefreshState = true;
		this.mDeleteMailNo = _no;
		if (_no.Contains("L"))
		{
			base.StartCoroutine(this.LocalDeleteSend());
		}
		else
		{
			base.StartCoroutine(this.DeleteSend());
		}
	}
	/// <summary>
	/// Removes a local mail. This runs only while the mail being read is the one marked for
	/// deletion. The stored local mail is blanked under "Local_Mail_" plus the number without its
	/// "L_" prefix, for example "L_7" becomes "Local_Mail_7", and a delete log is then posted.
	/// </summary>
	public IEnumerator LocalDeleteSend()
	{
		if (this.mReadInfo["MailNo"] == this.mDeleteMailNo)
		{
			string localPID = this.mDeleteMailNo.Replace("L_", string.Empty);
			csPlayerSecure.GetInstance().SetString("Local_Mail_" + localPID, string.Empty);
			WWWForm form = new WWWForm();
			form.AddField("type", "local_mail_delete");
			// The log entry names the mail's type, for example "Del_Gold".
			form.AddField("exp", "Del_" + this.mReadInfo["Type"]);
			Dictionary<string, string> header = csSolrofenHttpManager.GetInstance().CreateSolrofenHttpHeader(new string[]
			{
				"accesstoken",
				"device",
				"dataversion",
				"appversion"
			});
			WWW www = new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/log/set", form.data, header);
			yield return www;
			if (www.text != string.Empty)
			{
				JSONObject json = new JSONObject(www.text, -2, false, false);
				// Quotes are stripped from the status, so a JSON value given as 1 or as "1" both
				// count as success.
				string status = json.GetField("status").ToString().Replace("\"", string.Empty);
				if (status == "1")
				{
					Debug.Log("로그 성공");
					this.mIsPlay = false;
					this.mReLoadState = true;
					this.mRefreshState = false;
					// During claim-all the next mail is processed, and its results are shown only
					// as a summary at the end.
					if (this.mAllGetState)
					{
						this.mServerMailIndex++;
						this.NextServerMailGet();
					}
					else
					{
						if (this.mGetTypeList.Count > 0)
						{
							if (this.mGetTypeList[0] != "Hero")
							{
								this.ShowGetPopup();
							}
							else
							{
								// Hero rewards each get their own hero popup with count 1 and are
								// not taken from the queue; RefreshList then clears them.
								for (int i = 0; i < this.mGetItemKey.Count; i++)
								{
									this.mPopupController.ShowHeroGetPopup(this.mGetItemKey[i], 1);
								}
							}
						}
						// Setting the timer to 10 makes the next Update fetch mail again.
						this.mReLoadTime = 10f;
						this.RefreshList();
					}
				}
				else
				{
					Debug.Log("Status == " + status + "----로그 실패");
					this.DeleteFailed();
				}
			}
			else
			{
				this.DeleteFailed();
			}
		}
	}
	/// <summary>
	/// Asks the server to delete mDeleteMailNo and, on a status of "1", continues the single or
	/// claim-all flow the same way as LocalDeleteSend; an empty reply or any other status goes to
	/// DeleteFailed.
	/// </summary>
	public IEnumerator DeleteSend()
	{
		WWWForm form = new WWWForm();
		form.AddField("mailNo", this.mDeleteMailNo);
		Dictionary<string, string> header = csSolrofenHttpManager.GetInstance().CreateSolrofenHttpHeader(new string[]
		{
			"accesstoken",
			"device",
			"dataversion",
			"appversion"
		});
		WWW www = new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/mail/delete", form.data, header);
		yield return www;
		if (www.text != string.Empty)
		{
			JSONObject json = new JSONObject(www.text, -2, false, false);
			string status = json.GetField("status").ToString().Replace("\"", string.Empty);
			if (status == "1")
			{
				Debug.Log("삭제 성공");
				this.mIsPlay = false;
				this.mReLoadState = true;
				this.mRefreshState = false;
				if (this.mAllGetState)
				{
					this.mServerMailIndex++;
					this.NextServerMailGet();
				}
				else
				{
					if (this.mGetTypeList.Count > 0)
					{
						if (this.mGetTypeList[0] != "Hero")
						{
							this.ShowGetPopup();
						}
						else
						{
							for (int i = 0; i < this.mGetItemKey.Count; i++)
							{
								this.mPopupController.ShowHeroGetPopup(this.mGetItemKey[i], 1);
							}
						}
					}
					this.mReLoadTime = 10f;
					this.RefreshList();
				}
			}
			else
			{
				Debug.Log("Status == " + status + "----삭제 실패");
				this.DeleteFailed();
			}
		}
		else
		{
			this.DeleteFailed();
		}
	}
	/// <summary>
	/// A delete or its log that failed or got no reply: the loading overlay goes, and the read-all
	/// goes on with the next mail, or the items claimed so far are shown.
	/// </summary>
	private void DeleteFailed()
	{
		this.mLodingObj.SetActive(false);
		this.mIsPlay = false;
		this.mReLoadState = true;
		this.mRefreshState = false;
		if (this.mAllGetState)
		{
			this.mServerMailIndex++;
			this.NextServerMailGet();
		}
		else
		{
			this.ShowGetPopup();
			this.mReLoadTime = 10f;
			this.RefreshList();
		}
	}
	/// <summary>
	/// Starts claiming every claimable mail in turn. It is ignored while a claim-all is running;
	/// with nothing to claim it only hides the loading overlay.
	/// </summary>
	public void ButtonActionAllRead()
	{
		if (!this.mAllGetState)
		{
			this.mLodingObj.SetActive(true);
			csBGMManager.PlayEffect("Sound_Button00");
			this.mAllGetState = true;
			this.mGetCount.Clear();
			this.mGetItemKey.Clear();
			this.mGetTypeList.Clear();
			this.mServerMailIndex = 0;
			// The index walk runs over this list rather than over the displayed list.
			this.mServerMail = csMailController.GetMailController().AllGetMail();
			if (this.mServerMail.Count > 0)
			{
				this.NextServerMailGet();
			}
			else
			{
				this.mLodingObj.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Takes the mail at mServerMailIndex and claims it. When the index passes the end, it shows a
	/// summary if anything was claimed and fetches mail again.
	/// </summary>
	private void NextServerMailGet()
	{
		if (this.mServerMail.Count > this.mServerMailIndex)
		{
			this.mReadInfo = this.mServerMail[this.mServerMailIndex];
			this.mReadMailNo = this.mReadInfo["MailNo"];
			// Box-type mails are skipped by moving the index and recursing, so a run of Box mails
			// recurses once per mail.
			if (this.mReadInfo["Type"] != "Box")
			{
				// Cleared so that the next ButtonActionGetItem call is not dropped as a pending
				// delete.
				this.mRefreshState = false;
				this.ButtonActionGetItem(this.mServerMailIndex, null);
			}
			else
			{
				this.mServerMailIndex++;
				this.NextServerMailGet();
			}
		}
		else
		{
			if (this.mGetTypeList.Count > 0)
			{
				csPopupController.GetPopupController().ShowSystemPopup("Text1097");
			}
			csMailController.GetMailController().GetFromServerMail();
		}
	}
	/// <summary>
	/// Fills the currency labels. The free gem label shows held over cap in white, for example 40
	/// held with a cap of 100 reads "40/100".
	/// </summary>
	public void RefreshCash()
	{
		this.mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, false).ToString();
		BigInteger itemCountCash = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, false);
		BigInteger itemCountCash2 = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, false);
		int num = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
		this.mGemText.text = itemCountCash.ToString();
		this.mRubyText.text = itemCountCash2.ToString() + "<color=#FFFFFFFF>/" + num.ToString() + "</color>";
		this.mHonorText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, false).ToString();
	}
	/// <summary>
	/// Gold and Gem open shop tab 2, while Honor and Ruby open tab 0; any other value does nothing.
	/// </summary>
	public void ButtonActionShop(string _type)
	{
		if (_type == "Gold" || _type == "Gem")
		{
			this.mPopupController.ShowShopPopup(2);
		}
		else if (_type == "Honor" || _type == "Ruby")
		{
			this.mPopupController.ShowShopPopup(0);
		}
	}
}
