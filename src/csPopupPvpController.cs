/*
 * Drives the PvP arena popup: loading both opponents, showing rank, rewards and the season
 * countdown, and starting or preparing battles. On open it sends two requests at once, for the
 * stored enemy and for the player's own ranking. Each completion bumps mGetInfoState, and the
 * second one triggers RefreshPvpPopup. That refresh fetches the top ten, redraws the panel from
 * the mUserInfo and mEnemyInfo dictionaries (keys NICK, WANTED, MAIN_HERO) and asks the server for
 * the day and week reward states. Swapping the enemy goes through a notice popup whose
 * "ChangeEnemy" tag comes back into Listener. Starting a battle first asks the server whether PvP
 * is open.
 */
using System;
using System.Collections.Generic;
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popups opened from here report back through the Listener override by tag: "Close" from the
/// network notice and "ChangeEnemy" from the gem-cost notice.
/// </summary>
public class csPopupPvpController : csPopupBase
{
	public csPopupPvpGetReward mGetRewardCom;

	public csPopupPvpMyPartyInfo mMyPartyInfoCom;

	public Text mGoldText;

	public Text mRubyText;

	public Text mPointText;

	public Image mReward_1_Image;

	public Image mReward_2_Image;

	public Text mReward_1_Count;

	public Text mReward_2_Count;

	public Text mMyRankPer;

	/// <summary>
	/// Server "PERSENTAGE" value, or 100 when the player has no ranking entry yet. RefreshPvP shows
	/// values above 1 with no decimals and values at or below 1 with one decimal, raised to at
	/// least 0.1.
	/// </summary>
	private float mMyRankPerValue;

	public Image mDayRewardButton;

	public Text mDayRewardText;

	/// <summary>
	/// Holds "Get", "Fail", "NoPlay" or empty, as set by RefreshRewardButton. ButtonActionGetReward
	/// branches on it, and an empty state makes a tap do nothing.
	/// </summary>
	private string mDayGetState = string.Empty;

	public Image mSeasonRewardButton;

	public Text mSeasonRewardText;

	/// <summary>
	/// Written under the "week" type by RefreshRewardButton but read under the "season" type by
	/// ButtonActionGetReward.
	/// </summary>
	private string mSeasonGetState = string.Empty;

	public GameObject mAutoObj;

	public GameObject mSuccessive;

	public Text mWinCountText;

	public Text mUserNick;

	public Text mUserRankPointText;

	public Image mUserHeroImage;

	public Text mEnemyNick;

	public Text mEnemyRankPointText;

	public Image mEnemyHeroImage;

	public csPopupPvpUserHeroInfo mUserPartyInfoPopup;

	public GameObject mEnemyPartyInfoPopup;

	public Text mEnemyInfoNick;

	public Text mEnemyInfoWatned;

	public Image mEnemyMainHero;

	/// <summary>
	/// The enemy hero lists are indexed 0 to 3 by EnemyPartyInfoShow, which fills slots from the
	/// first four entries of the party it is given.
	/// </summary>
	public List<Text> mEnemyHeroName = new List<Text>();

	public List<Image> mEnemyHeroType = new List<Image>();

	public List<Text> mEnemyHeroLev = new List<Text>();

	public List<Image> mEnemyHeroGrade = new List<Image>();

	public List<Image> mEnemyHeroImg = new List<Image>();

	/// <summary>
	/// Filled once from the server; RefreshTopTenRank only requests while this is empty, so the
	/// ranking is cached for the life of the component. Entries must carry USER_NICK, POINT and
	/// USER_ID.
	/// </summary>
	private List<Dictionary<string, string>> mTopTenUserInfo = new List<Dictionary<string, string>>();

	public List<Text> mTopTenNick = new List<Text>();

	public List<Text> mToptenPoint = new List<Text>();

	public GameObject mPvpInfoPopup;

	public GameObject mPvpRewardInfoPopup;

	public GameObject mPvpRewardInfoDayCover;

	public GameObject mPvpRewardInfoSeasonCover;

	public GameObject mPvpRewardInfoDayObj;

	public GameObject mPvpRewardInfoSeasonObj;

	public Text mGetPvpPointText;

	public Text mEndDayText;

	/// <summary>
	/// Date string parsed with DateTime.Parse in RefreshDayTime, taken from RANK_END or a fixed
	/// fallback string.
	/// </summary>
	private string mEndDay = string.Empty;

	public GameObject mRankInfoPopup;

	public GameObject mMyPartyInfoPopup;

	/// <summary>
	/// Indexed by grade minus one, where the grade comes from WantedToGrade; grade 1 reads the
	/// first key and grade 8 the last, so grades outside 1 to 8 would index out of range.
	/// </summary>
	private List<string> mGradeName = new List<string>
	{
		"Text323",
		"Text324",
		"Text325",
		"Text326",
		"Text327",
		"Text328",
		"Text1666",
		"Text1665"
	};

	public Image mGradeBg;

	/// <summary>
	/// The player's POINT value; it picks the grade, and ButtonActionBattleStart also uses it as
	/// the gold cost of a battle.
	/// </summary>
	private int mWanted;

	public Text mGradeNameText;

	private Dictionary<string, string> mUserInfo = new Dictionary<string, string>();

	private List<Dictionary<string, string>> mUserHeroInfo = new List<Dictionary<string, string>>();

	public Dictionary<string, string> mSeasonInfo = new Dictionary<string, string>();

	private Dictionary<string, string> mEnemyInfo = new Dictionary<string, string>();

	private List<Dictionary<string, string>> mEnemyHeroInfo = new List<Dictionary<string, string>>();

	/// <summary>
	/// Counts finished startup requests; GetUserInfo() refreshes the panel when it reaches exactly
	/// 2.
	/// </summary>
	private int mGetInfoState;

	/// <summary>
	/// Gates ButtonActionBattleReady; it stays false while data loads or an enemy swap is pending.
	/// </summary>
	private bool mBattleState;

	/// <summary>
	/// RANK_NO from the player's info, passed along with every reward claim.
	/// </summary>
	private string mSeasonNo = string.Empty;

	public void ShowPvpPopup(csPopupController _popup)
	{
		// State is reset before any request goes out, so both callbacks count up from zero and
		// battle preparation stays locked until the refresh completes.
		this.mBattleState = false;
		this.mGetInfoState = 0;
		this.mAutoObj.SetActive(false);
		csPVPPlayerInfoManager.GetInstance().mAutoMode = false;
		base.SetPopup(_popup);
		if (csTimerCheckedUtill.GetInstance().CheckNetwork())
		{
			this.UserInfoSetting();
		}
		else
		{
			// The notice carries the "Close" tag, so dismissing it reaches Listener and closes
			// this popup.
			this.mPopupController.ShowNoticePopup("Text683", "Text1439", this, "Close", string.Empty, true);
		}
	}

	public override void Listener(string _tag, Dictionary<string, string> _info = null)
	{
		if (_tag == "Close")
		{
			this.ButtonActionClose(false);
		}
		else if (_tag == "ChangeEnemy")
		{
			int itemCountCashInt = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
			// The swap costs 10 free gems. The gems are taken before the request is sent and given
			// back if it fails.
			if (itemCountCashInt >= 10)
			{
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, (BigInteger)10, false);
				// The previous value is kept so a failed swap can restore it; clearing the flag
				// blocks battle preparation while the new opponent is pending.
				bool battleState = this.mBattleState;
				this.mBattleState = false;
				this.RefreshCash();
				// Sent with an empty user id, whereas UserInfoSetting passes the stored enemy id.
				csSolrofenHttpManager.GetInstance().PvpEnemyInfo(delegate(JSONObject _result, csSolrofenHttpManager.ResponseStatus _state)
				{
					if (_state == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
					{
						this.mEnemyHeroInfo.Clear();
						this.mEnemyInfo.Clear();
						JSONObject jsonobject = _result.GetField("result");
						List<string> list = new List<string>();
						// Two response shapes: with a userRanking object the nick and points come
						// from it; without one they come from heroInfo. A userRanking of "null"
						// skips parsing and leaves both enemy collections cleared.
						if (jsonobject.HasField("userRanking"))
						{
							if (jsonobject.GetField("userRanking").str != "null")
							{
								Dictionary<string, string> dictionary = jsonobject.GetField("userRanking").ToDictionary();
								if (dictionary.ContainsKey("USER_NICK"))
								{
									this.mEnemyInfo.Add("NICK", csStringUtill.DecodeEncodedNonAsciiCharacters(dictionary["USER_NICK"]));
								}
								else
								{
									this.mEnemyInfo.Add("NICK", csStringUtill.DecodeEncodedNonAsciiCharacters(dictionary["NICK"]));
								}
								this.mEnemyInfo.Add("WANTED", dictionary["POINT"]);
								csPVPPlayerInfoManager.GetInstance().mEnemyNickName = this.mEnemyInfo["NICK"];
								csPVPPlayerInfoManager.GetInstance().mEnemyWanted = int.Parse(dictionary["POINT"]);
								JSONObject jsonobject2 = jsonobject.GetField("heroInfo").GetField("HERO_INFO");
								// The stored enemy id is reused by UserInfoSetting on the next
								// open and by ButtonActionBattleStart.
								csPlayerSecure.GetInstance().SetString("Pvp_Enemy_UserId", jsonobject.GetField("heroInfo").GetField("USER_ID").str);
								for (int i = 0; i < jsonobject2.Count; i++)
								{
									string value = jsonobject2[i].ToDictionary()["KEY"];
									// Dictionary.Add allows one main hero per party; a second
									// matching key would throw ArgumentException.
									if (csHeroInfoManager.MainHeroCheck(value))
									{
										this.mEnemyInfo.Add("MAIN_HERO", value);
									}
									list.Add(value);
									this.mEnemyHeroInfo.Add(jsonobject2[i].ToDictionary());
								}
							}
						}
						else
						{
							Dictionary<string, string> dictionary2 = jsonobject.GetField("heroInfo").ToDictionary();
							if (dictionary2.ContainsKey("USER_NICK"))
							{
								this.mEnemyInfo.Add("NICK", csStringUtill.DecodeEncodedNonAsciiCharacters(dictionary2["USER_NICK"]));
							}
							else
							{
								this.mEnemyInfo.Add("NICK", csStringUtill.DecodeEncodedNonAsciiCharacters(dictionary2["NICK"]));
							}
							this.mEnemyInfo.Add("WANTED", dictionary2["POINT"]);
							csPVPPlayerInfoManager.GetInstance().mEnemyNickName = this.mEnemyInfo["NICK"];
							csPVPPlayerInfoManager.GetInstance().mEnemyWanted = int.Parse(dictionary2["POINT"]);
							JSONObject jsonobject3 = jsonobject.GetField("heroInfo").GetField("HERO_INFO");
							csPlayerSecure.GetInstance().SetString("Pvp_Enemy_UserId", jsonobject.GetField("heroInfo").GetField("USER_ID").str);
							for (int j = 0; j < jsonobject3.Count; j++)
							{
								string value2 = jsonobject3[j].ToDictionary()["KEY"];
								if (csHeroInfoManager.MainHeroCheck(value2))
								{
									this.mEnemyInfo.Add("MAIN_HERO", value2);
								}
								list.Add(value2);
								this.mEnemyHeroInfo.Add(jsonobject3[j].ToDictionary());
							}
						}
						csPVPPlayerInfoManager.GetInstance().SetHeroInfoContainer(this.mEnemyHeroInfo, "ENERMY");
						this.mBattleState = true;
						this.RefreshPvP();
					}
					else
					{
						// The 10 gems taken before the request are returned and the old battle
						// flag is restored.
						csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, (BigInteger)10);
						this.RefreshCash();
						this.mBattleState = battleState;
					}
				}, string.Empty);
			}
			else
			{
				this.mPopupController.ShowSystemPopup("Text1711");
			}
		}
	}

	/// <summary>
	/// Runs once both startup requests have finished. RefreshPvP runs synchronously and needs
	/// mUserInfo and mEnemyInfo filled; the top-ten and reward-state requests complete later on
	/// their own.
	/// </summary>
	public void RefreshPvpPopup()
	{
		this.mGetInfoState = 0;
		this.RefreshTopTenRank();
		this.RefreshPvP();
		this.RewardGetState("day");
		this.RewardGetState("week");
		this.mBattleState = true;
	}

	public void RefreshTopTenRank()
	{
		if (this.mTopTenUserInfo.Count == 0)
		{
			csSolrofenHttpManager.GetInstance().PvpGetTopTenUser(delegate(JSONObject _result, csSolrofenHttpManager.ResponseStatus _state)
			{
				if (_state == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
				{
					JSONObject jsonobject = _result.GetField("result");
					for (int i = 0; i < jsonobject.Count; i++)
					{
						Dictionary<string, string> dictionary = jsonobject[i].ToDictionary();
						if (dictionary != null)
						{
							this.mTopTenUserInfo.Add(dictionary);
						}
					}
					this.TopTenRankSetting();
				}
			});
		}
	}

	/// <summary>
	/// Each label slot gets the matching entry or a placeholder. For example, with 7 server
	/// entries, slots 0 to 6 show nicks and points, and slot 7 onward shows placeholder text and
	/// "0". Points are parsed as int and formatted with group separators.
	/// </summary>
	private void TopTenRankSetting()
	{
		for (int i = 0; i < this.mTopTenNick.Count; i++)
		{
			if (this.mTopTenUserInfo.Count > i)
			{
				this.mTopTenNick[i].text = csStringUtill.DecodeEncodedNonAsciiCharacters(this.mTopTenUserInfo[i]["USER_NICK"]);
				this.mToptenPoint[i].text = int.Parse(this.mTopTenUserInfo[i]["POINT"]).ToString("N0");
			}
			else
			{
				this.mTopTenNick[i].text = LO.UILabelString("Text1714");
				this.mToptenPoint[i].text = "0";
			}
		}
	}

	/// <summary>
	/// Fetches the chosen top-ten user's party and shows it in the enemy panel without touching
	/// mEnemyInfo or the stored enemy id. An index past the cached list is ignored.
	/// </summary>
	public void ButtonActionTopTenInfo(int _index)
	{
		if (this.mTopTenUserInfo.Count > _index)
		{
			csSolrofenHttpManager.GetInstance().PvpEnemyInfo(delegate(JSONObject _result, csSolrofenHttpManager.ResponseStatus _state)
			{
				if (_state == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
				{
					List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
					string value = string.Empty;
					string value2 = string.Empty;
					JSONObject jsonobject = _result.GetField("result");
					List<string> list2 = new List<string>();
					// Parsed the same way as the enemy swap, but into locals only; a userRanking
					// of "null" leaves empty nick and points, and the int.Parse of the points
					// inside EnemyPartyInfoShow then sees an empty string.
					if (jsonobject.HasField("userRanking"))
					{
						if (jsonobject.GetField("userRanking").str != "null")
						{
							Dictionary<string, string> dictionary = jsonobject.GetField("userRanking").ToDictionary();
							if (dictionary.ContainsKey("USER_NICK"))
							{
								value = csStringUtill.DecodeEncodedNonAsciiCharacters(dictionary["USER_NICK"]);
							}
							else
							{
								value = csStringUtill.DecodeEncodedNonAsciiCharacters(dictionary["NICK"]);
							}
							value2 = dictionary["POINT"];
							JSONObject jsonobject2 = jsonobject.GetField("heroInfo").GetField("HERO_INFO");
							for (int i = 0; i < jsonobject2.Count; i++)
							{
								string value3 = jsonobject2[i].ToDictionary()["KEY"];
								list2.Add(value3);
								list.Add(jsonobject2[i].ToDictionary());
							}
						}
					}
					else
					{
						Dictionary<string, string> dictionary2 = jsonobject.GetField("heroInfo").ToDictionary();
						if (dictionary2.ContainsKey("USER_NICK"))
						{
							value = csStringUtill.DecodeEncodedNonAsciiCharacters(dictionary2["USER_NICK"]);
						}
						else
						{
							value = csStringUtill.DecodeEncodedNonAsciiCharacters(dictionary2["NICK"]);
						}
						value2 = dictionary2["POINT"];
						JSONObject jsonobject3 = jsonobject.GetField("heroInfo").GetField("HERO_INFO");
						for (int j = 0; j < jsonobject3.Count; j++)
						{
							string value4 = jsonobject3[j].ToDictionary()["KEY"];
							list2.Add(value4);
							list.Add(jsonobject3[j].ToDictionary());
						}
					}
					this.EnemyPartyInfoShow(list, value, value2);
				}
			}, this.mTopTenUserInfo[_index]["USER_ID"]);
		}
	}

	/// <summary>
	/// A "Get" state shows the button at full alpha and anything else at half alpha. Only "day" and
	/// "week" are handled; other types change nothing.
	/// </summary>
	public void RefreshRewardButton(string _type, string _state)
	{
		if (_type == "day")
		{
			this.mDayGetState = _state;
			if (_state == "Get")
			{
				this.mDayRewardButton.color = new Color(1f, 1f, 1f, 1f);
				this.mDayRewardText.color = new Color(1f, 1f, 1f, 1f);
			}
			else
			{
				this.mDayRewardButton.color = new Color(1f, 1f, 1f, 0.5f);
				this.mDayRewardText.color = new Color(1f, 1f, 1f, 0.5f);
			}
		}
		if (_type == "week")
		{
			this.mSeasonGetState = _state;
			if (_state == "Get")
			{
				this.mSeasonRewardButton.color = new Color(1f, 1f, 1f, 1f);
				this.mSeasonRewardText.color = new Color(1f, 1f, 1f, 1f);
			}
			else
			{
				this.mSeasonRewardButton.color = new Color(1f, 1f, 1f, 0.5f);
				this.mSeasonRewardText.color = new Color(1f, 1f, 1f, 0.5f);
			}
		}
	}

	/// <summary>
	/// TimeSpan.Days drops partial days, so 2 days 5 hours left shows "D-2". On the last day it
	/// switches to a countdown to midnight that re-arms itself every second.
	/// </summary>
	public void RefreshDayTime()
	{
		DateTime t = DateTime.Parse(csPlayerSecure.GetInstance().GetString("ServerDate"));
		TimeSpan timeSpan = DateTime.Parse(this.mEndDay) - t;
		int days = timeSpan.Days;
		if (days == 0)
		{
			int t2 = csTimerCheckedUtill.GetInstance().MidnightRemainingTime();
			this.mEndDayText.text = csStringUtill.GetChangeToTimeStringHourMinute(t2);
			// The IsInvoking check keeps repeated RefreshPvP calls from stacking several
			// one-second timers.
			if (!base.IsInvoking("RefresMidnightTime"))
			{
				base.Invoke("RefresMidnightTime", 1f);
			}
		}
		else
		{
			this.mEndDayText.text = "D-" + days.ToString();
		}
	}

	/// <summary>
	/// Invoked by its name as a string, so renaming it silently stops the countdown. When the
	/// remaining time reaches 0, RefreshDayTime recomputes the day count.
	/// </summary>
	private void RefresMidnightTime()
	{
		int t = csTimerCheckedUtill.GetInstance().MidnightRemainingTime();
		this.mEndDayText.text = csStringUtill.GetChangeToTimeStringHourMinute(t);
		if (t <= 0)
		{
			this.RefreshDayTime();
		}
		else if (!base.IsInvoking("RefresMidnightTime"))
		{
			base.Invoke("RefresMidnightTime", 1f);
		}
	}

	/// <summary>
	/// Grades 1 to 3 pay rubies and grades 4 to 8 pay diamonds as the first item; the second item
	/// is always PvP points. For example, grade 4 shows 20 diamonds and 15 points. Other grades
	/// leave the previous sprites and counts untouched.
	/// </summary>
	private void RefreshRewardDayInfo()
	{
		int num = csPVPPlayerInfoManager.GetInstance().WantedToGrade(this.mWanted);
		this.mReward_2_Image.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_PvpPoint");
		if (num == 1)
		{
			this.mReward_1_Image.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Ruby");
			this.mReward_1_Count.text = "20";
			this.mReward_2_Count.text = "1";
		}
		else if (num == 2)
		{
			this.mReward_1_Image.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Ruby");
			this.mReward_1_Count.text = "50";
			this.mReward_2_Count.text = "3";
		}
		else if (num == 3)
		{
			this.mReward_1_Image.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Ruby");
			this.mReward_1_Count.text = "100";
			this.mReward_2_Count.text = "5";
		}
		else if (num == 4)
		{
			this.mReward_1_Image.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Diamond");
			this.mReward_1_Count.text = "20";
			this.mReward_2_Count.text = "15";
		}
		else if (num == 5)
		{
			this.mReward_1_Image.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Diamond");
			this.mReward_1_Count.text = "50";
			this.mReward_2_Count.text = "30";
		}
		else if (num == 6)
		{
			this.mReward_1_Image.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Diamond");
			this.mReward_1_Count.text = "150";
			this.mReward_2_Count.text = "50";
		}
		else if (num == 7)
		{
			this.mReward_1_Image.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Diamond");
			this.mReward_1_Count.text = "200";
			this.mReward_2_Count.text = "80";
		}
		else if (num == 8)
		{
			this.mReward_1_Image.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Diamond");
			this.mReward_1_Count.text = "300";
			this.mReward_2_Count.text = "300";
		}
	}

	public void RefreshPvP()
	{
		// For example, 37.6 shows "38%", 0.5 shows "0.5%", and 0.05 is raised to 0.1 and shows
		// "0.1%".
		if (this.mMyRankPerValue > 1f)
		{
			this.mMyRankPer.text = LO.UILabelString("Text1717") + " " + this.mMyRankPerValue.ToString("N0") + "%";
		}
		else
		{
			if (this.mMyRankPerValue < 0.1f)
			{
				this.mMyRankPerValue = 0.1f;
			}
			this.mMyRankPer.text = LO.UILabelString("Text1717") + " " + this.mMyRankPerValue.ToString("N1") + "%";
		}
		this.RefreshRewardDayInfo();
		this.RefreshDayTime();
		// A missing daily-point value reads as an empty string and is treated as 0 before being
		// shown out of 100.
		string @string = csPlayerSecure.GetInstance().GetString("PvpDayGetPoint");
		if (@string == string.Empty)
		{
			@string = "0";
		}
		int num = int.Parse(@string);
		this.mGetPvpPointText.text = LO.UILabelString("Text1708") + " <color=#FF3E00FF>" + num.ToString() + "</color> / 100";
		string string2 = csPlayerSecure.GetInstance().GetString("PvpWinCount");
		if (string2 == string.Empty)
		{
			string2 = "0";
		}
		int num2 = int.Parse(string2);
		// The win-streak banner appears only from one win upward.
		if (num2 >= 1)
		{
			this.mSuccessive.SetActive(true);
			this.mWinCountText.text = "<color=#FFEE06FF>" + string2 + " </color>" + LO.UILabelString("Text1712") + "!";
		}
		else
		{
			this.mSuccessive.SetActive(false);
		}
		int num3 = csPVPPlayerInfoManager.GetInstance().WantedToGrade(this.mWanted);
		this.mGradeBg.sprite = csSpriteRESManager.GetInstance().GetSprite("Boss_" + num3.ToString() + "_Bg");
		this.mGradeNameText.text = LO.UILabelString(this.mGradeName[num3 - 1]);
		// Requires MAIN_HERO in mUserInfo; the no-ranking path in UserInfoSetting supplies a
		// default key so this lookup succeeds.
		this.mUserHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite(csHeroInfoManager.GetHeroInfo_Table(this.mUserInfo["MAIN_HERO"])["icon"]);
		this.mUserNick.text = this.mUserInfo["NICK"];
		this.mUserRankPointText.text = string.Concat(new string[]
		{
			LO.UILabelString("Text1656"),
			"  <color=#FEAD07FF>",
			int.Parse(this.mUserInfo["WANTED"]).ToString("N0"),
			"</color>"
		});
		// Requires MAIN_HERO in mEnemyInfo, which exists only when the enemy party contains a key
		// that MainHeroCheck accepts.
		this.mEnemyHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite(csHeroInfoManager.GetHeroInfo_Table(this.mEnemyInfo["MAIN_HERO"])["icon"]);
		this.mEnemyNick.text = this.mEnemyInfo["NICK"];
		this.mEnemyRankPointText.text = string.Concat(new string[]
		{
			LO.UILabelString("Text1656"),
			"  <color=#FEAD07FF>",
			int.Parse(this.mEnemyInfo["WANTED"]).ToString("N0"),
			"</color>"
		});
		this.RefreshCash();
	}

	public void ButtonActionEnemyParty(string _type)
	{
		if (_type == "Enemy")
		{
			this.EnemyPartyInfoShow(this.mEnemyHeroInfo, this.mEnemyInfo["NICK"], this.mEnemyInfo["WANTED"]);
		}
	}

	public void ButtonActionUserParty()
	{
		this.mUserPartyInfoPopup.ShowUserPvpHeroInfo();
	}

	/// <summary>
	/// Does nothing while the panel is already open, so repeated taps don't repopulate it. Reads
	/// exactly the first four entries, so the list needs at least four; null entries are skipped.
	/// The main portrait keeps its previous sprite if no entry passes MainHeroCheck.
	/// </summary>
	private void EnemyPartyInfoShow(List<Dictionary<string, string>> _info, string _nick, string _wanted)
	{
		if (!this.mEnemyPartyInfoPopup.activeSelf)
		{
			this.mEnemyPartyInfoPopup.SetActive(true);
			this.mEnemyInfoNick.text = _nick;
			this.mEnemyInfoWatned.text = string.Concat(new string[]
			{
				LO.UILabelString("Text1656"),
				"  <color=#FEAD07FF>",
				int.Parse(_wanted).ToString("N0"),
				"</color>"
			});
			for (int i = 0; i < 4; i++)
			{
				Dictionary<string, string> dictionary = _info[i];
				if (dictionary != null)
				{
					Dictionary<string, string> heroInfo_Table = csHeroInfoManager.GetHeroInfo_Table(dictionary["KEY"]);
					this.mEnemyHeroName[i].text = "LV. " + dictionary["LEV"] + " <color=#FEAE07FF>(+" + dictionary["ReinforceLEV"] + ")</color>";
					this.mEnemyHeroGrade[i].sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon(heroInfo_Table["grade"]));
					this.mEnemyHeroImg[i].sprite = csSpriteRESManager.GetInstance().GetSprite(heroInfo_Table["icon"]);
					if (csHeroInfoManager.MainHeroCheck(dictionary["KEY"]))
					{
						this.mEnemyMainHero.sprite = csSpriteRESManager.GetInstance().GetSprite(heroInfo_Table["icon"]);
					}
				}
			}
		}
	}

	public void ButtonActionEnemyInfoClose()
	{
		this.mEnemyPartyInfoPopup.SetActive(false);
	}

	/// <summary>
	/// Gold, free gems and PvP points come from the cash manager; the gem count is followed by a
	/// slash and the int parsed from lab item "lab_item_10".
	/// </summary>
	public void RefreshCash()
	{
		this.mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, false).ToString();
		int num = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
		this.mRubyText.text = string.Concat(new string[]
		{
			csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, false).ToString(),
			"<color=#FFFFFFFF>/",
			num.ToString(),
			"</color>"
		});
		this.mPointText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT, false).ToString();
	}

	/// <summary>
	/// Both requests are sent at once and may finish in either order; GetUserInfo() counts
	/// completions so the refresh runs after the second.
	/// </summary>
	private void UserInfoSetting()
	{
		// Reusing the stored id shows the same opponent again on each open until it is swapped.
		string @string = csPlayerSecure.GetInstance().GetString("Pvp_Enemy_UserId");
		csSolrofenHttpManager.GetInstance().PvpEnemyInfo(delegate(JSONObject _result, csSolrofenHttpManager.ResponseStatus _state)
		{
			if (_state == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
			{
				this.mEnemyHeroInfo.Clear();
				this.mEnemyInfo.Clear();
				JSONObject jsonobject = _result.GetField("result");
				List<string> list = new List<string>();
				if (jsonobject.HasField("userRanking"))
				{
					if (jsonobject.GetField("userRanking").str != "null")
					{
						Dictionary<string, string> dictionary = jsonobject.GetField("userRanking").ToDictionary();
						if (dictionary.ContainsKey("USER_NICK"))
						{
							this.mEnemyInfo.Add("NICK", csStringUtill.DecodeEncodedNonAsciiCharacters(dictionary["USER_NICK"]));
						}
						else if (dictionary.ContainsKey("NICK"))
						{
							this.mEnemyInfo.Add("NICK", csStringUtill.DecodeEncodedNonAsciiCharacters(dictionary["NICK"]));
						}
						else
						{
							// A response carrying neither nick field falls back to a placeholder
							// nick instead of throwing.
							this.mEnemyInfo.Add("NICK", "NickError");
						}
						this.mEnemyInfo.Add("WANTED", dictionary["POINT"]);
						csPVPPlayerInfoManager.GetInstance().mEnemyNickName = this.mEnemyInfo["NICK"];
						csPVPPlayerInfoManager.GetInstance().mEnemyWanted = int.Parse(dictionary["POINT"]);
						JSONObject jsonobject2 = jsonobject.GetField("heroInfo").GetField("HERO_INFO");
						csPlayerSecure.GetInstance().SetString("Pvp_Enemy_UserId", jsonobject.GetField("heroInfo").GetField("USER_ID").str);
						for (int i = 0; i < jsonobject2.Count; i++)
						{
							string value = jsonobject2[i].ToDictionary()["KEY"];
							if (csHeroInfoManager.MainHeroCheck(value))
							{
								this.mEnemyInfo.Add("MAIN_HERO", value);
							}
							list.Add(value);
							this.mEnemyHeroInfo.Add(jsonobject2[i].ToDictionary());
						}
					}
				}
				else
				{
					Dictionary<string, string> dictionary2 = jsonobject.GetField("heroInfo").ToDictionary();
					if (dictionary2.ContainsKey("USER_NICK"))
					{
						this.mEnemyInfo.Add("NICK", csStringUtill.DecodeEncodedNonAsciiCharacters(dictionary2["USER_NICK"]));
					}
					else if (dictionary2.ContainsKey("NICK"))
					{
						this.mEnemyInfo.Add("NICK", csStringUtill.DecodeEncodedNonAsciiCharacters(dictionary2["NICK"]));
					}
					else
					{
						this.mEnemyInfo.Add("NICK", "NickError");
					}
					this.mEnemyInfo.Add("WANTED", dictionary2["POINT"]);
					csPVPPlayerInfoManager.GetInstance().mEnemyNickName = this.mEnemyInfo["NICK"];
					csPVPPlayerInfoManager.GetInstance().mEnemyWanted = int.Parse(dictionary2["POINT"]);
					JSONObject jsonobject3 = jsonobject.GetField("heroInfo").GetField("HERO_INFO");
					csPlayerSecure.GetInstance().SetString("Pvp_Enemy_UserId", jsonobject.GetField("heroInfo").GetField("USER_ID").str);
					for (int j = 0; j < jsonobject3.Count; j++)
					{
						string value2 = jsonobject3[j].ToDictionary()["KEY"];
						if (csHeroInfoManager.MainHeroCheck(value2))
						{
							this.mEnemyInfo.Add("MAIN_HERO", value2);
						}
						list.Add(value2);
						this.mEnemyHeroInfo.Add(jsonobject3[j].ToDictionary());
					}
				}
				csPVPPlayerInfoManager.GetInstance().SetHeroInfoContainer(this.mEnemyHeroInfo, "ENERMY");
				// This callback counts only on success, so a failed enemy request keeps the
				// counter below 2 and the panel never refreshes.
				this.GetUserInfo();
			}
		}, @string);
		csSolrofenHttpManager.GetInstance().PvpGetMyInfo(delegate(JSONObject _result, csSolrofenHttpManager.ResponseStatus _state)
		{
			if (_state == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
			{
				List<string> list = new List<string>();
				JSONObject jsonobject = _result.GetField("result");
				// Without RANK_END a fixed fallback date string is used, so RefreshDayTime always
				// has something to parse.
				if (jsonobject.GetField("rankInfo").HasField("RANK_END"))
				{
					this.mEndDay = jsonobject.GetField("rankInfo").GetField("RANK_END").str;
				}
				else
				{
					this.mEndDay = "2018-08-05";
				}
				this.mSeasonNo = jsonobject.GetField("rankInfo").GetField("RANK_NO").str;
				// A userRanking of "null" means the player has no entry yet; the else branch
				// builds a default profile instead.
				if (jsonobject.GetField("userRanking").str != "null")
				{
					this.mUserHeroInfo.Clear();
					this.mUserInfo.Clear();
					Dictionary<string, string> dictionary = jsonobject.GetField("userRanking").ToDictionary();
					string text = string.Empty;
					if (dictionary.ContainsKey("USER_NICK"))
					{
						text = csStringUtill.DecodeEncodedNonAsciiCharacters(dictionary["USER_NICK"]);
					}
					else
					{
						text = csStringUtill.DecodeEncodedNonAsciiCharacters(dictionary["NICK"]);
					}
					Debug.Log("PvpController Nick Name === " + text);
					this.mUserInfo.Add("NICK", text);
					csStringUtill.SetPlayerNickName(text);
					this.mUserInfo.Add("WANTED", dictionary["POINT"]);
					// PVPWANTED is set here and again after the hero loop, both times to the same
					// POINT value.
					csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED, (BigInteger)int.Parse(dictionary["POINT"]));
					JSONObject jsonobject2 = jsonobject.GetField("heroInfo").GetField("HERO_INFO");
					for (int i = 0; i < jsonobject2.Count; i++)
					{
						string value = jsonobject2[i].ToDictionary()["KEY"];
						if (csHeroInfoManager.MainHeroCheck(value))
						{
							this.mUserInfo.Add("MAIN_HERO", value);
						}
						list.Add(value);
						this.mUserHeroInfo.Add(jsonobject2[i].ToDictionary());
					}
					this.mWanted = int.Parse(dictionary["POINT"]);
					csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED, (BigInteger)this.mWanted);
					this.mMyRankPerValue = float.Parse(dictionary["PERSENTAGE"]);
					this.mSeasonInfo = jsonobject.GetField("userRankingPast").ToDictionary();
				}
				else
				{
					// Default profile: slot 0 of party 20 gets the key "Hero_56", which also
					// becomes MAIN_HERO. The player starts at 8000 points and 100 percent, and the
					// in-game nickname is used.
					csHeroInfoManager.SetKeyPartyHeroSlot(20, 0, "Hero_56");
					this.mUserInfo.Clear();
					this.mUserInfo.Add("MAIN_HERO", "Hero_56");
					this.mUserInfo.Add("NICK", csPlayerSecure.GetInstance().GetString("CURRENT_USER_NICKNAME_INGAME"));
					this.mUserInfo.Add("WANTED", "8000");
					this.mWanted = 8000;
					csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED, (BigInteger)8000);
					this.mMyRankPerValue = 100f;
				}
				// Parsed heroes are registered with the manager and pushed back to the server
				// through SettingUserHeroInfo, with no message and no extra RefreshPvP.
				if (this.mUserHeroInfo.Count > 0)
				{
					csPVPPlayerInfoManager.GetInstance().SetHeroInfoContainer(this.mUserHeroInfo, "MY");
					this.SettingUserHeroInfo(list, false, false);
				}
			}
			// Counts even on failure, unlike the enemy callback.
			this.GetUserInfo();
		});
	}

	private void GetUserInfo()
	{
		// Only the exact value 2 triggers the refresh, so a third completion does not redraw
		// again. ShowPvpPopup and RefreshPvpPopup both reset the counter.
		this.mGetInfoState++;
		if (this.mGetInfoState == 2)
		{
			this.RefreshPvpPopup();
		}
	}

	public void ButtonActionPvpInfoPopup(bool _state)
	{
		this.mPvpInfoPopup.SetActive(_state);
	}

	public void ButtonActionPvpRewardInfoPopup(bool _state)
	{
		this.mPvpRewardInfoPopup.SetActive(_state);
	}

	/// <summary>
	/// Index 0 shows the season reward list; any other index shows the day list, each hiding the
	/// opposite tab's cover.
	/// </summary>
	public void ButtonActionRewardInfoTap(int _index)
	{
		if (_index == 0)
		{
			this.mPvpRewardInfoSeasonCover.SetActive(false);
			this.mPvpRewardInfoSeasonObj.SetActive(true);
			this.mPvpRewardInfoDayCover.SetActive(true);
			this.mPvpRewardInfoDayObj.SetActive(false);
		}
		else
		{
			this.mPvpRewardInfoSeasonCover.SetActive(true);
			this.mPvpRewardInfoSeasonObj.SetActive(false);
			this.mPvpRewardInfoDayCover.SetActive(false);
			this.mPvpRewardInfoDayObj.SetActive(true);
		}
	}

	/// <summary>
	/// Ignored until data has loaded; otherwise it swaps the rank panel and the party panel.
	/// </summary>
	public void ButtonActionBattleReady(bool _state)
	{
		if (this.mBattleState)
		{
			this.mRankInfoPopup.SetActive(!_state);
			this.mMyPartyInfoPopup.SetActive(_state);
		}
	}

	public void ButtonActionBattleStart()
	{
		// A failed request shows nothing. On success, three checks run in order: the server must
		// report "Y" for PvP time, the party must hold exactly 6 heroes, and gold must cover
		// mWanted. For example, 8000 points needs at least 8000 gold.
		csSolrofenHttpManager.GetInstance().PvpBattleState(delegate(JSONObject _result, csSolrofenHttpManager.ResponseStatus _state)
		{
			if (_state == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
			{
				string str = _result.GetField("isPvpTime").str;
				if (str == "Y")
				{
					if (this.mUserHeroInfo.Count == 6)
					{
						int num = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GOLD);
						if (num >= this.mWanted)
						{
							// The daily quest count and the gold deduction happen before the
							// battle setup starts with the stored enemy id.
							csQuestManager.AddQuestCount("dayquest_03", 1);
							csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, (BigInteger)this.mWanted, true);
							string @string = csPlayerSecure.GetInstance().GetString("Pvp_Enemy_UserId");
							csPVPPlayerInfoManager.GetInstance().InitHeroProcess(@string);
						}
						else
						{
							this.mPopupController.ShowSystemPopup("Text689");
						}
					}
					else
					{
						this.mPopupController.ShowSystemPopup("Text1724");
					}
				}
				else
				{
					this.mPopupController.ShowSystemPopup("Text1713");
				}
			}
		});
	}

	/// <summary>
	/// Claiming sends the request and immediately sets the local state to "Fail" without waiting
	/// for the result, so a second tap shows the "Fail" message.
	/// </summary>
	public void ButtonActionGetReward(string _type)
	{
		if (_type == "day")
		{
			if (this.mDayGetState == "Get")
			{
				this.mPopupController.ShowSystemPopup("Text1667");
				this.mGetRewardCom.GetRewardPvp(_type, this.mSeasonNo);
				this.mDayGetState = "Fail";
				this.RefreshRewardButton("day", this.mDayGetState);
			}
			else if (this.mDayGetState == "Fail")
			{
				this.mPopupController.ShowSystemPopup("Text1668");
			}
			else if (this.mDayGetState == "NoPlay")
			{
				this.mPopupController.ShowSystemPopup("Text1669");
			}
		}
		else if (_type == "season")
		{
			// A null season dictionary is checked before the state, and shows the same message as
			// "NoPlay".
			if (this.mSeasonInfo == null)
			{
				this.mPopupController.ShowSystemPopup("Text1669");
			}
			else if (this.mSeasonGetState == "Get")
			{
				this.mPopupController.ShowSystemPopup("Text1670");
				this.mGetRewardCom.GetRewardPvp(_type, this.mSeasonNo);
				this.mSeasonGetState = "Fail";
				this.RefreshRewardButton("week", this.mSeasonGetState);
			}
			else if (this.mSeasonGetState == "Fail")
			{
				this.mPopupController.ShowSystemPopup("Text1668");
			}
			else if (this.mSeasonGetState == "NoPlay")
			{
				this.mPopupController.ShowSystemPopup("Text1669");
			}
		}
	}

	/// <summary>
	/// The auto-mode object's active state is the source of truth, and the manager flag mirrors it
	/// after each toggle.
	/// </summary>
	public void ButtonActionAutoBattle()
	{
		if (this.mAutoObj.activeSelf)
		{
			this.mAutoObj.SetActive(false);
			csPVPPlayerInfoManager.GetInstance().mAutoMode = false;
		}
		else
		{
			this.mAutoObj.SetActive(true);
			csPVPPlayerInfoManager.GetInstance().mAutoMode = true;
		}
	}

	/// <summary>
	/// Checks the first four slots of party 20 and returns true at the first empty slot or main
	/// hero; it returns false only when all four hold heroes and none is a main hero. The list
	/// needs at least four entries.
	/// </summary>
	public bool CheckMainHeroPartySetting()
	{
		List<string> keyFromBattleHeroKey = csHeroInfoManager.GetKeyFromBattleHeroKey(20);
		for (int i = 0; i < 4; i++)
		{
			if (keyFromBattleHeroKey[i] == string.Empty)
			{
				return true;
			}
			bool flag = csHeroInfoManager.MainHeroCheck(keyFromBattleHeroKey[i]);
			if (flag)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The local list and the manager are updated before the server confirms. On success the keys
	/// are written into party 20 slot by slot, and MAIN_HERO becomes the last main-hero key, or
	/// empty if none. _msg controls both popups, and _refresh re-runs RefreshPvP whether or not the
	/// request succeeded.
	/// </summary>
	public void SettingUserHeroInfo(List<string> _hero, bool _msg = true, bool _refresh = true)
	{
		this.mUserHeroInfo = csPVPPlayerInfoManager.GetInstance().CreateHeroInfo(_hero);
		csPVPPlayerInfoManager.GetInstance().SetHeroInfoContainer(this.mUserHeroInfo, "MY");
		// The hero dictionaries are sent to the server as a JSON array, one object per hero, in
		// party order.
		JSONObject jsonobject = new JSONObject();
		for (int i = 0; i < this.mUserHeroInfo.Count; i++)
		{
			jsonobject.Add(new JSONObject(this.mUserHeroInfo[i]));
		}
		csSolrofenHttpManager.GetInstance().PvpSettingUserHeroInfo(delegate(JSONObject _result, csSolrofenHttpManager.ResponseStatus _state)
		{
			if (_state == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
			{
				this.mUserPartyInfoPopup.CLOSEOBJECT();
				string text = string.Empty;
				for (int j = 0; j < _hero.Count; j++)
				{
					csHeroInfoManager.SetKeyPartyHeroSlot(20, j, _hero[j]);
					if (csHeroInfoManager.MainHeroCheck(_hero[j]))
					{
						text = _hero[j];
					}
				}
				this.mUserInfo["MAIN_HERO"] = text;
				if (_msg)
				{
					this.mPopupController.ShowSystemPopup("Text1671");
				}
				this.mMyPartyInfoCom.RefresInfo();
			}
			else if (_msg)
			{
				this.mPopupController.ShowSystemPopup("Text1672");
			}
			if (_refresh)
			{
				this.RefreshPvP();
			}
		}, jsonobject);
	}

	/// <summary>
	/// A success response means "Get". A failed response with status "-2" means "Fail" and "-3"
	/// means "NoPlay". Any other status leaves the state empty, which dims the button and makes a
	/// tap do nothing.
	/// </summary>
	public void RewardGetState(string _type)
	{
		string State = string.Empty;
		csSolrofenHttpManager.GetInstance().PvpGetRewardState(delegate(JSONObject _result, csSolrofenHttpManager.ResponseStatus _state)
		{
			if (_state == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
			{
				State = "Get";
			}
			else
			{
				string str = _result.GetField("status").str;
				if (str == "-2")
				{
					State = "Fail";
				}
				else if (str == "-3")
				{
					State = "NoPlay";
				}
			}
			this.RefreshRewardButton(_type, State);
		}, _type);
	}

	/// <summary>
	/// Direct dictionary lookup; a key not yet loaded throws KeyNotFoundException.
	/// </summary>
	public string GetUserInfo(string _key)
	{
		string result = this.mUserInfo[_key];
		return result;
	}

	public void ButtonActionChangeEnemy()
	{
		// Confirming returns the "ChangeEnemy" tag to Listener; the displayed price of 10 matches
		// the gem check there.
		this.mPopupController.ShowNoticeCashPopup("Text1709", "Text1710", "Ruby", "10", this, "ChangeEnemy", string.Empty);
	}

	public void ButtonActionGoToShop()
	{
		this.mPopupController.ShowShopPopup(4);
	}
}
