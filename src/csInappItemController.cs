/*
 * Grants the rewards of an in-app purchase from its product key. Most branches credit currency
 * through the cash item manager and record purchase state or counts in secure storage. They also
 * build two parallel lists of reward keys and counts for a receive popup. Rewards whose receiver
 * check returns true are sent as local mail instead, which switches the popup's second text. Every
 * call ends by refreshing the shop popup, if one is set, and flushing saved data; a level-up event
 * purchase also mails the rewards of reached total-level thresholds marked Y.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using UnityEngine;
using UnityEngine.Advertisements;

public class csInappItemController : MonoBehaviour
{
	/// <summary>
	/// Refreshed at the end of every reward call when assigned; when it is null, the refresh is
	/// skipped.
	/// </summary>
	public csPopupShopController mShopController;

	/// <summary>
	/// Cached by GetGameController on the first lookup.
	/// </summary>
	public static csInappItemController _instance;
	
	/// <summary>
	/// Looks up the object named InappItemController only while the cache is null. If no such
	/// object exists, Find returns null and the GetComponent call throws a NullReferenceException.
	/// </summary>
	public static csInappItemController GetGameController()
    {
		if(_instance == null)
        {
			GameObject objGameController = GameObject.Find("InappItemController");
			_instance = objGameController.GetComponent<csInappItemController>();
		}
		return _instance;
	}

	void OnDestory()
    {
		_instance = null;
    }

	/// <summary>
	/// Compares the key with fixed product ids in order. A key matching none grants nothing but
	/// still reaches the shop refresh and flush at the end. _keyList and _countList stay parallel:
	/// the entry at index i in each describes one reward line of the popup.
	/// </summary>
	public void InappItemReward(string _key)
	{
		List<string> _keyList = new List<string>();
		List<string> _countList = new List<string>();

		// The three gem packs each credit a fixed gem count and list it once, with no receiver
		// check.
		if (_key == "salarykeeper_inapp_3300")
		{
			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 96);
			_keyList.Add("Gem");
			_countList.Add("96");
			csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1300");
		}
		else if (_key == "salarykeeper_inapp_33000")
		{
			// (100 + 20) * 10 = 1200 gems; the same expression feeds both the credit and the shown
			// count, so they match.
			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, (100 + 20) * 10);
			_keyList.Add("Gem");
			_countList.Add(((100 + 20) * 10).ToString());
			csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1300");
		}
		else if (_key == "salarykeeper_inapp_110000")
		{
			// (100 + 40) * 30 = 4200 gems.
			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, (100 + 40) * 30);
			_keyList.Add("Gem");
			_countList.Add(((100 + 40) * 30).ToString());
			csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1300");
		}
		else if (_key == "salarykeeper_inapp_premium_card")
		{
			// The end time is the current value plus 60*60*24*14 = 1,209,600, which is 14 days
			// counted in seconds. It is stored as a string and is also set on the live timer
			// instance.
			int _currentServerTime = csTimerCheckedUtill.GetInstance().GetTime();
			_currentServerTime += (60 * 60 * 24 * 14);
			csPlayerSecure.GetInstance().SetString("PremiumCard_ServerTime", _currentServerTime.ToString());
			csTimerCheckedUtill.GetInstance().mPremiumEndTime = _currentServerTime;

			// The start date copies the stored ServerDate string unchanged.
			csPlayerSecure.GetInstance().SetString("PremiumCard_Date", csPlayerSecure.GetInstance().GetString("ServerDate"));
			// The end date is the stored ServerDate plus 14 days. Its M/d/yyyy string is split
			// on '/' and reordered as part 2, part 0, part 1, so "a/b/c" becomes "c-a-b".
			DateTime _serverDate = DateTime.Parse(csPlayerSecure.GetInstance().GetString("ServerDate"));
			// Month and day are not zero-padded, so the stored end date varies in length.
			string _serverCafeDayEnd = _serverDate.AddDays(14).ToString("M/d/yyyy", CultureInfo.InvariantCulture);
			string[] _serverdateSpilit = _serverCafeDayEnd.Split('/');
			_serverCafeDayEnd = _serverdateSpilit[2] + "-" + _serverdateSpilit[0] + "-" + _serverdateSpilit[1];

			csPlayerSecure.GetInstance().SetString("GetPremiumCard", "Y");
			csPlayerSecure.GetInstance().SetString("PremiumCard_End_Date", _serverCafeDayEnd);

			_keyList.Add("Exp_B");
			_countList.Add("1");

			_keyList.Add("Gold_B");
			_countList.Add("1");

			_keyList.Add("Gem_L");
			_countList.Add("1");

			_keyList.Add("Gem");
			_countList.Add("300");
			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 300);
			// When this check returns true, Gem_L is mailed locally instead of credited, and the
			// popup's second text is Text1098 instead of Text1300. The 300 gems are credited in
			// both cases.
			bool _isItemReceive = csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_GEM_L);
			if (_isItemReceive == false)
			{
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_L, 1);
				csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1300");
			}
			else
			{
				Dictionary<string, string> _sendItemInfo = new Dictionary<string, string>();
				_sendItemInfo.Add("Key", "Gem_L");
				_sendItemInfo.Add("Type", "Gem");
				_sendItemInfo.Add("Count", "1");
				csMailController.GetMailController().SendLocalMail(null, _sendItemInfo, "Text1134", "Text1098", "Inapp");
				csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1098");
			}

			csPlayerSecure.GetInstance().SetString("PremiumCard_Buy_State", "Y");

			// A Unity object converts to false when it is null or destroyed, so the icon refresh
			// runs only when a village controller exists.
			if (csVillageGameController.GetVillageContrller())
			{
				csVillageGameController.GetVillageContrller().LeftIconPackSetting();
			}
		}
		else if (_key == "salarykeeper_inapp_lifetime")
		{
			csPlayerSecure.GetInstance().SetString("LifeTime_Buy_State", "Y");

			_keyList.Add("Gem_S");
			_countList.Add("1");

			_keyList.Add("AutoBattle");
			_countList.Add("1");

			_keyList.Add("Shop_Dis");
			_countList.Add("1");

			// Gem_S follows the same credit-or-mail rule. AutoBattle and Shop_Dis are only listed
			// in the popup; nothing here credits them beyond the LifeTime_Buy_State flag.
			bool _isItemReceive = csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_GEM_S);
			if (_isItemReceive == false)
			{
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_S, 1);

				// The receive popup appears only when a village controller exists; without one,
				// the items are still credited or mailed.
				if (csVillageGameController.GetVillageContrller())
				{
					csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1300");
				}
			}
			else
			{
				Dictionary<string, string> _sendItemInfo = new Dictionary<string, string>();
				_sendItemInfo.Add("Key", "Gem_S");
				_sendItemInfo.Add("Type", "Gem");
				_sendItemInfo.Add("Count", "1");
				csMailController.GetMailController().SendLocalMail(null, _sendItemInfo, "Text1134", "Text1098", "Inapp");

				if (csVillageGameController.GetVillageContrller())
				{
					csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1098");
				}
			}

			// The play-game controller is checked only when no village controller exists, and in
			// that case a system popup is shown.
			if (csVillageGameController.GetVillageContrller())
			{
				csVillageGameController.GetVillageContrller().LeftIconPackSetting();
			}
			else if (csPlayGameController.GetGameController())
			{
				csPopupController.GetPopupController().ShowSystemPopup("Text1347");
			}
		}
		else if (_key == "salarykeeper_inapp_excellent_box")
		{
			// The purchase counter is kept as a string: empty reads as 0 and each purchase adds
			// one, so "4" becomes "5". A non-numeric stored value makes int.Parse throw before any
			// reward is granted.
			string _saveBoxCount = csPlayerSecure.GetInstance().GetString("ExcellentBox_Buy_Count");
			if (_saveBoxCount == string.Empty)
			{
				_saveBoxCount = "0";
			}

			int _saving = int.Parse(_saveBoxCount);
			_saving++;
			csPlayerSecure.GetInstance().SetString("ExcellentBox_Buy_Count", _saving.ToString());

			// The loop overwrites this on each pass, so afterwards it holds the check made at the
			// start of the third roll. Only this value and the Stat mail below decide the popup
			// text.
			bool _isItemReceive = csEquipItemManager.IsEnableReceiveItem(1);
			for (int i = 0; i < 3; i++)
			{
				string[] _grade = { "0", "0", "100", "0" };
				_isItemReceive = csEquipItemManager.IsEnableReceiveItem(1);
				// Only the third of the four grade entries is nonzero. A result containing
				// Item_Type_ is used as the reward key directly; any other result is looked up
				// with GetItemInfo, and its KEY entry is used.
				string _key2 = csEquipItemManager.GetRandomEquipItem(string.Empty, "EPIC", "EPIC", _grade, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");

				string _returnKey = string.Empty;
				if (_key2.Contains("Item_Type_") == true)
				{
					_returnKey = _key2;
				}
				else
				{
					_returnKey = csEquipItemManager.GetItemInfo(_key2, true)["KEY"];
				}

				_keyList.Add(_returnKey);
				_countList.Add("1");
			}

			// Besides the three rolls, the box always credits 30000 gold and 300 gems.
			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 30000);
			_keyList.Add("Gold");
			_countList.Add("30000");

			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 300);
			_keyList.Add("Gem");
			_countList.Add("300");

			// The 2 Stat are credited when this check is false. Otherwise they are mailed, and
			// _isItemReceive is forced true so the popup switches to Text1098.
			bool _isItemReceive2 = csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_STAT);
			if (_isItemReceive2 == false)
			{
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT, 2);
				_keyList.Add("Stat");
				_countList.Add("2");
			}
			else
			{
				Dictionary<string, string> _sendItemInfo = new Dictionary<string, string>();
				_sendItemInfo.Add("Key", "Stat");
				_sendItemInfo.Add("Type", "Stat");
				_sendItemInfo.Add("Count", "2");
				csMailController.GetMailController().SendLocalMail(null, _sendItemInfo, "Text1134", "Text1098", "Inapp");
				_isItemReceive = true;
			}

			// Text1300 is used only when the equipment check was false and nothing was mailed.
			if (_isItemReceive == false)
			{
				csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1300");
			}
			else
			{
				csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1098");
			}
		}
		else if (_key == "salarykeeper_inapp_premium_box")
		{
			// Uses the same string counter pattern as the excellent box, under its own storage
			// key.
			string _saveBoxCount = csPlayerSecure.GetInstance().GetString("PremiumBox_Buy_Count");
			if (_saveBoxCount == string.Empty)
			{
				_saveBoxCount = "0";
			}

			int _saving = int.Parse(_saveBoxCount);
			_saving++;
			csPlayerSecure.GetInstance().SetString("PremiumBox_Buy_Count", _saving.ToString());

			// One roll with LEGEND bounds; the bare braces only scope its locals.
			bool _isItemReceive = csEquipItemManager.IsEnableReceiveItem(1);
			{
				string[] _grade = { "0", "0", "0", "100" };
				string _key2 = csEquipItemManager.GetRandomEquipItem(string.Empty, "LEGEND", "LEGEND", _grade, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");

				string _returnKey = string.Empty;
				if (_key2.Contains("Item_Type_") == true)
				{
					_returnKey = _key2;
				}
				else
				{
					_returnKey = csEquipItemManager.GetItemInfo(_key2, true)["KEY"];
				}

				_keyList.Add(_returnKey);
				_countList.Add("1");
			}

			// Fixed extras are 85 box keys, 4000 honor and 600 gems, and no receiver check applies
			// to them.
			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, 85);
			_keyList.Add("Key");
			_countList.Add("85");

			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 4000);
			_keyList.Add("Honor");
			_countList.Add("4000");

			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 600);
			_keyList.Add("Gem");
			_countList.Add("600");

			// The popup text depends only on the equipment check taken before the roll.
			if (_isItemReceive == false)
			{
				csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1300");
			}
			else
			{
				csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1098");
			}
		}
		else if (_key == "salarykeeper_inapp_ria_package")
		{
			string _saveBoxCount = csPlayerSecure.GetInstance().GetString("RiaPackage_Buy_Count");
			if (_saveBoxCount == string.Empty)
			{
				_saveBoxCount = "0";
			}

			int _saving = int.Parse(_saveBoxCount);
			_saving++;
			csPlayerSecure.GetInstance().SetString("RiaPackage_Buy_Count", _saving.ToString());

			int _getMaxHero = 0;

			// Five attempts to add Hero_61; each attempt that returns true counts as one hero
			// granted.
			for (int i = 0; i < 5; i++)
			{
				bool _enoughCount = csHeroInfoManager.AddHeroCount("Hero_61", true, 1);
				if (_enoughCount == true)
				{
					_getMaxHero++;
				}
			}

			if (_getMaxHero > 0)
			{
				_keyList.Add("Hero_61");
				_countList.Add(_getMaxHero.ToString());
			}

			// Each of the five attempts that returned false is replaced by 5 box keys. With 3
			// successes the rewards are Hero_61 x3 and (5 - 3) * 5 = 10 keys. With 5 successes no
			// Key line is added; with none, 25 keys are given and no hero line appears.
			int _etcCount = 5 - _getMaxHero;
			_etcCount *= 5;

			if (_etcCount > 0)
			{
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, _etcCount);
				_keyList.Add("Key");
				_countList.Add(_etcCount.ToString());
			}

			// From here the package repeats the premium box roll and adds the Skill_S rule below.
			bool _isItemReceive = csEquipItemManager.IsEnableReceiveItem(1);
			{
				string[] _grade = { "0", "0", "0", "100" };
				string _key2 = csEquipItemManager.GetRandomEquipItem(string.Empty, "LEGEND", "LEGEND", _grade, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");

				string _returnKey = string.Empty;
				if (_key2.Contains("Item_Type_") == true)
				{
					_returnKey = _key2;
				}
				else
				{
					_returnKey = csEquipItemManager.GetItemInfo(_key2, true)["KEY"];
				}

				_keyList.Add(_returnKey);
				_countList.Add("1");
			}

			// The 5 Skill_S follow the credit-or-mail rule, and mailing them forces the Text1098
			// popup.
			bool _isItemReceive2 = csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_SKILL_S);

			if (_isItemReceive2 == false)
			{
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SKILL_S, 5);
				_keyList.Add("Skill_S");
				_countList.Add("5");
			}
			else
			{
				Dictionary<string, string> _sendItemInfo = new Dictionary<string, string>();
				_sendItemInfo.Add("Key", "Skill_S");
				_sendItemInfo.Add("Type", "Skill_S");
				_sendItemInfo.Add("Count", "5");
				csMailController.GetMailController().SendLocalMail(null, _sendItemInfo, "Text1134", "Text1098", "Inapp");
				_isItemReceive = true;
			}

			// The 600 gems are credited whatever the checks above return.
			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 600);
			_keyList.Add("Gem");
			_countList.Add("600");

			if (_isItemReceive == false)
			{
				csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1300");
			}
			else
			{
				csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1098");
			}
		}
		else if (_key == "salarykeeper_inapp_reiners_package")
		{
			// Follows the same steps as the Ria package, with its own counter and Hero_62.
			string _saveBoxCount = csPlayerSecure.GetInstance().GetString("ReinersPackage_Buy_Count");
			if (_saveBoxCount == string.Empty)
			{
				_saveBoxCount = "0";
			}

			int _saving = int.Parse(_saveBoxCount);
			_saving++;
			csPlayerSecure.GetInstance().SetString("ReinersPackage_Buy_Count", _saving.ToString());

			int _getMaxHero = 0;

			for (int i = 0; i < 5; i++)
			{
				bool _enoughCount = csHeroInfoManager.AddHeroCount("Hero_62", true, 1);
				if (_enoughCount == true)
				{
					_getMaxHero++;
				}
			}

			if (_getMaxHero > 0)
			{
				_keyList.Add("Hero_62");
				_countList.Add(_getMaxHero.ToString());
			}

			int _etcCount = 5 - _getMaxHero;
			_etcCount *= 5;

			if (_etcCount > 0)
			{
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, _etcCount);
				_keyList.Add("Key");
				_countList.Add(_etcCount.ToString());
			}


			bool _isItemReceive = csEquipItemManager.IsEnableReceiveItem(1);
			{
				string[] _grade = { "0", "0", "0", "100" };
				string _key2 = csEquipItemManager.GetRandomEquipItem(string.Empty, "LEGEND", "LEGEND", _grade, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");

				string _returnKey = string.Empty;
				if (_key2.Contains("Item_Type_") == true)
				{
					_returnKey = _key2;
				}
				else
				{
					_returnKey = csEquipItemManager.GetItemInfo(_key2, true)["KEY"];
				}

				_keyList.Add(_returnKey);
				_countList.Add("1");
			}

			bool _isItemReceive2 = csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_SKILL_S);

			if (_isItemReceive2 == false)
			{
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SKILL_S, 5);
				_keyList.Add("Skill_S");
				_countList.Add("5");
			}
			else
			{
				Dictionary<string, string> _sendItemInfo = new Dictionary<string, string>();
				_sendItemInfo.Add("Key", "Skill_S");
				_sendItemInfo.Add("Type", "Skill_S");
				_sendItemInfo.Add("Count", "5");
				csMailController.GetMailController().SendLocalMail(null, _sendItemInfo, "Text1134", "Text1098", "Inapp");
				_isItemReceive = true;
			}

			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 600);
			_keyList.Add("Gem");
			_countList.Add("600");

			if (_isItemReceive == false)
			{
				csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1300");
			}
			else
			{
				csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1098");
			}
		}
		else if (_key == "salarykeeper_inapp_roxitor_package")
		{
			// Follows the same steps as the Ria package with Hero_64, but AddHeroCount gets false
			// as its second argument.
			string _saveBoxCount = csPlayerSecure.GetInstance().GetString("RoxitorPackage_Buy_Count");
			if (_saveBoxCount == string.Empty)
			{
				_saveBoxCount = "0";
			}

			int _saving = int.Parse(_saveBoxCount);
			_saving++;
			csPlayerSecure.GetInstance().SetString("RoxitorPackage_Buy_Count", _saving.ToString());

			int _getMaxHero = 0;

			for (int i = 0; i < 5; i++)
			{
				bool _enoughCount = csHeroInfoManager.AddHeroCount("Hero_64", false, 1);
				if (_enoughCount == true)
				{
					_getMaxHero++;
				}
			}

			if (_getMaxHero > 0)
			{
				_keyList.Add("Hero_64");
				_countList.Add(_getMaxHero.ToString());
			}

			int _etcCount = 5 - _getMaxHero;
			_etcCount *= 5;

			if (_etcCount > 0)
			{
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, _etcCount);
				_keyList.Add("Key");
				_countList.Add(_etcCount.ToString());
			}

			bool _isItemReceive = csEquipItemManager.IsEnableReceiveItem(1);
			{
				string[] _grade = { "0", "0", "0", "100" };
				string _key2 = csEquipItemManager.GetRandomEquipItem(string.Empty, "LEGEND", "LEGEND", _grade, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");

				string _returnKey = string.Empty;
				if (_key2.Contains("Item_Type_") == true)
				{
					_returnKey = _key2;
				}
				else
				{
					_returnKey = csEquipItemManager.GetItemInfo(_key2, true)["KEY"];
				}

				_keyList.Add(_returnKey);
				_countList.Add("1");
			}

			bool _isItemReceive2 = csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_SKILL_S);

			if (_isItemReceive2 == false)
			{
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SKILL_S, 5);
				_keyList.Add("Skill_S");
				_countList.Add("5");
			}
			else
			{
				Dictionary<string, string> _sendItemInfo = new Dictionary<string, string>();
				_sendItemInfo.Add("Key", "Skill_S");
				_sendItemInfo.Add("Type", "Skill_S");
				_sendItemInfo.Add("Count", "5");
				csMailController.GetMailController().SendLocalMail(null, _sendItemInfo, "Text1134", "Text1098", "Inapp");
				_isItemReceive = true;
			}

			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 600);
			_keyList.Add("Gem");
			_countList.Add("600");

			if (_isItemReceive == false)
			{
				csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1300");
			}
			else
			{
				csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1098");
			}
		}
		else if (_key == "salarykeeper_inapp_maria_package")
		{
			// Follows the same steps as the Roxitor package, with Hero_63 and false as the second
			// argument.
			string _saveBoxCount = csPlayerSecure.GetInstance().GetString("MariaPackage_Buy_Count");
			if (_saveBoxCount == string.Empty)
			{
				_saveBoxCount = "0";
			}

			int _saving = int.Parse(_saveBoxCount);
			_saving++;
			csPlayerSecure.GetInstance().SetString("MariaPackage_Buy_Count", _saving.ToString());

			int _getMaxHero = 0;

			for (int i = 0; i < 5; i++)
			{
				bool _enoughCount = csHeroInfoManager.AddHeroCount("Hero_63", false, 1);
				if (_enoughCount == true)
				{
					_getMaxHero++;
				}
			}

			if (_getMaxHero > 0)
			{
				_keyList.Add("Hero_63");
				_countList.Add(_getMaxHero.ToString());
			}

			int _etcCount = 5 - _getMaxHero;
			_etcCount *= 5;

			if (_etcCount > 0)
			{
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, _etcCount);
				_keyList.Add("Key");
				_countList.Add(_etcCount.ToString());
			}


			bool _isItemReceive = csEquipItemManager.IsEnableReceiveItem(1);
			{
				string[] _grade = { "0", "0", "0", "100" };
				string _key2 = csEquipItemManager.GetRandomEquipItem(string.Empty, "LEGEND", "LEGEND", _grade, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");

				string _returnKey = string.Empty;
				if (_key2.Contains("Item_Type_") == true)
				{
					_returnKey = _key2;
				}
				else
				{
					_returnKey = csEquipItemManager.GetItemInfo(_key2, true)["KEY"];
				}

				_keyList.Add(_returnKey);
				_countList.Add("1");
			}

			bool _isItemReceive2 = csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_SKILL_S);

			if (_isItemReceive2 == false)
			{
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SKILL_S, 5);
				_keyList.Add("Skill_S");
				_countList.Add("5");
			}
			else
			{
				Dictionary<string, string> _sendItemInfo = new Dictionary<string, string>();
				_sendItemInfo.Add("Key", "Skill_S");
				_sendItemInfo.Add("Type", "Skill_S");
				_sendItemInfo.Add("Count", "5");
				csMailController.GetMailController().SendLocalMail(null, _sendItemInfo, "Text1134", "Text1098", "Inapp");
				_isItemReceive = true;
			}

			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 600);
			_keyList.Add("Gem");
			_countList.Add("600");

			if (_isItemReceive == false)
			{
				csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1300");
			}
			else
			{
				csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1098");
			}
		}
		else if (_key == "salarykeeper_inapp_superstonepack")
		{
			// Two LEGEND rolls; _isItemReceive ends as the check made at the start of the second
			// roll.
			bool _isItemReceive = csEquipItemManager.IsEnableReceiveItem(1);
			for (int i = 0; i < 2; i++)
			{
				_isItemReceive = csEquipItemManager.IsEnableReceiveItem(1);
				{
					string[] _grade = { "0", "0", "0", "100" };
					string _key2 = csEquipItemManager.GetRandomEquipItem(string.Empty, "LEGEND", "LEGEND", _grade, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");

					string _returnKey = string.Empty;
					if (_key2.Contains("Item_Type_") == true)
					{
						_returnKey = _key2;
					}
					else
					{
						_returnKey = csEquipItemManager.GetItemInfo(_key2, true)["KEY"];
					}

					_keyList.Add(_returnKey);
					_countList.Add("1");
				}
			}

			// The 100 SuperStone, 100 gems and 10 Spell_20 are credited with no receiver check or
			// mail fallback.
			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE, 100);
			_keyList.Add("SuperStone");
			_countList.Add("100");

			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 100);
			_keyList.Add("Gem");
			_countList.Add("100");

			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20, 10);
			_keyList.Add("Spell_20");
			_countList.Add("10");

			if (_isItemReceive == false)
			{
				csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1300");
			}
			else
			{
				csPopupController.GetPopupController().ShowItemReceviePopup(_keyList, _countList, "Text1299", "Text1098");
			}
		}
		else if (_key == "salarykeeper_inapp_tina_package")
		{
			// Only sets the state flag and opens the pack popup; this method credits no currency
			// here.
			csPlayerSecure.GetInstance().SetString("TinaPackage_Buy_State", "Y");
			csPopupController.GetPopupController().ShowTinaPackPopup();
		}
		else if (_key == "salarykeeper_inapp_lucifer_package")
		{
			// Play time is reset to "0" before the package state is marked as bought.
			csPlayerSecure.GetInstance().SetString("Lucifer_Play_Time", "0");
			csPlayerSecure.GetInstance().SetString("LuciferPackage_Buy_State", "Y");
			csPopupController.GetPopupController().ShowLuciferPackPopup();
		}
		else if(_key == "salarykeeper_inapp_event_attend")
        {
			// Each event purchase sets a Y flag, and the first three then show the same system
			// popup.
			csPlayerSecure.GetInstance().SetString("Attend_Triple_State", "Y");
			csPopupController.GetPopupController().ShowSystemPopup("Text1027");
		}
		else if (_key == "salarykeeper_inapp_event_payback")
		{
			csPlayerSecure.GetInstance().SetString("GemUse_Triple_State", "Y");
			csPopupController.GetPopupController().ShowSystemPopup("Text1027");
		}
		else if (_key == "salarykeeper_inapp_event_achievement")
		{
			csPlayerSecure.GetInstance().SetString("Achieve_Triple_State", "Y");
			csPopupController.GetPopupController().ShowSystemPopup("Text1027");
		}
		else if (_key == "salarykeeper_inapp_event_levelup")
		{
			// After the flag, LevelUpRewardSetting mails the threshold rewards, shows its own
			// popup and flushes. The flush at the end of this method then runs a second time.
			csPlayerSecure.GetInstance().SetString("LeveUp_Triple_State", "Y");
			LevelUpRewardSetting();
		}

		// Runs for every key, so an open shop shows updated purchase states.
		if (mShopController != null)
		{
			mShopController.RefreshPopup();
		}

		// Runs after every key, including keys that match no branch.
		csDataReadWriteManager.GetInstance().FlushData(null);
    }

	/// <summary>
	/// Builds one mail from five total-level thresholds: 10, 30, 90, 150 and 200. A threshold adds
	/// entries only when the total main hero level reaches it and its TotalLv_Get_State_ index flag
	/// is Y. Example: total level 95 with flags 0 and 2 set gives Mail_0 with 200 gems, then Mail_3
	/// with 600 gems and Mail_4 with 8 Stat. Threshold 1 is skipped as unflagged, and thresholds 3
	/// and 4 as too high.
	/// </summary>
	void LevelUpRewardSetting()
    {
		// Entry names must stay distinct, since Dictionary.Add throws on a repeated key. The names
		// used are Mail_0 to Mail_4, Mail_60 to Mail_67, Mail_7, Mail_90 to Mail_93 and Mail_10,
		// and none of them repeat.
		Dictionary<string, Dictionary<string, string>> _allSendItem = new Dictionary<string, Dictionary<string, string>>();
		List<int> _questLimitLevs = new List<int> { 10, 30, 90, 150, 200 };
		int _totalLv = csHeroInfoManager.GetTotalMainHeroLev();
	

		for (int i = 0; i < 5; i++)
		{
			int _lv = _questLimitLevs[i];
			if (_totalLv >= _lv)
			{
				// Any value other than Y skips this threshold.
				string _isSendCheck = csPlayerSecure.GetInstance().GetString("TotalLv_Get_State_" + i.ToString());
				if (_isSendCheck == "Y")
				{
					Dictionary<string, string> _sendItemInfo = new Dictionary<string, string>();
					if (i == 0)
					{
						int _resultValue = 200;
						_sendItemInfo.Add("Type", "Gem");
						_sendItemInfo.Add("Count", _resultValue.ToString());
						_sendItemInfo.Add("Key", "Gem");
						_allSendItem.Add("Mail_0", _sendItemInfo);
					}
					else if (i == 1)
					{
						// Threshold 30 gives 400 gems and 4 Stat as two separate entries.
						int _resultValue = 400;
						_sendItemInfo.Add("Type", "Gem");
						_sendItemInfo.Add("Count", _resultValue.ToString());
						_sendItemInfo.Add("Key", "Gem");
						_allSendItem.Add("Mail_1", _sendItemInfo);

						_sendItemInfo = new Dictionary<string, string>();
						_resultValue = 4;
						_sendItemInfo.Add("Type", "Stat");
						_sendItemInfo.Add("Count", _resultValue.ToString());
						_sendItemInfo.Add("Key", "Stat");
						_allSendItem.Add("Mail_2", _sendItemInfo);
					}
					else if (i == 2)
					{
						// Threshold 90 gives 600 gems and 8 Stat.
						int _resultValue = 600;
						_sendItemInfo.Add("Type", "Gem");
						_sendItemInfo.Add("Count", _resultValue.ToString());
						_sendItemInfo.Add("Key", "Gem");
						_allSendItem.Add("Mail_3", _sendItemInfo);

						_sendItemInfo = new Dictionary<string, string>();
						_resultValue = 8;
						_sendItemInfo.Add("Type", "Stat");
						_sendItemInfo.Add("Count", _resultValue.ToString());
						_sendItemInfo.Add("Key", "Stat");
						_allSendItem.Add("Mail_4", _sendItemInfo);
					}
					else if (i == 3)
					{
						int _getMaxGetCount = 8;
						// Eight epic hero rolls. A roll that returns a hero key adds the hero. A
						// roll that returns "NULL_<grade>" becomes a mail of 3 keys under "Mail_6"
						// plus the roll index.
						for (int j = 0; j < _getMaxGetCount; j++)
						{
							string[] _rankPros = { "0", "0", "100", "0", "0" };
							string _getHeroKey = csHeroInfoManager.RandomHeroAdd("All", "EPIC", "EPIC", _rankPros);

							if (!_getHeroKey.Contains("NULL"))
							{
								continue;
							}

							_sendItemInfo = new Dictionary<string, string>();
							_sendItemInfo.Add("Type", "Key");
							_sendItemInfo.Add("Count", "3");
							_sendItemInfo.Add("Key", "Key");
							_allSendItem.Add("Mail_6" + j.ToString(), _sendItemInfo);
						}

						_sendItemInfo = new Dictionary<string, string>();
						// The 800 gems are added for this threshold whatever the eight rolls
						// return.
						int _resultValue = 800;
						_sendItemInfo.Add("Type", "Gem");
						_sendItemInfo.Add("Count", _resultValue.ToString());
						_sendItemInfo.Add("Key", "Gem");
						_allSendItem.Add("Mail_7", _sendItemInfo);
					}
					else if (i == 4)
					{
						int _getMaxGetCount = 4;
						// Four legendary hero rolls. A roll that returns "NULL_<grade>" becomes a
						// mail of 5 keys under "Mail_9" plus the roll index.
						for (int j = 0; j < _getMaxGetCount; j++)
						{
							string[] _rankPros = { "0", "0", "0", "100", "0" };
							string _getHeroKey = csHeroInfoManager.RandomHeroAdd("All", "LEGEND", "LEGEND", _rankPros);

							if (!_getHeroKey.Contains("NULL"))
							{
								continue;
							}

							_sendItemInfo = new Dictionary<string, string>();
							_sendItemInfo.Add("Type", "Key");
							_sendItemInfo.Add("Count", "5");
							_sendItemInfo.Add("Key", "Key");
							_allSendItem.Add("Mail_9" + j.ToString(), _sendItemInfo);
						}

						_sendItemInfo = new Dictionary<string, string>();
						// The 1000 gems are added for this threshold whatever the four rolls
						// return.
						int _resultValue = 1000;
						_sendItemInfo.Add("Type", "Gem");
						_sendItemInfo.Add("Count", _resultValue.ToString());
						_sendItemInfo.Add("Key", "Gem");
						_allSendItem.Add("Mail_10", _sendItemInfo);
					}
				}
			}
		}

		// Mail is sent only when there is at least one entry, but the Text1338 popup and the flush
		// happen even when nothing was sent.
		if (_allSendItem.Count > 0)
		{
			csMailController.GetMailController().SendLocalMail(null, _allSendItem, "Text1336", "Text1337", "Inapp");
		}
		csPopupController.GetPopupController().ShowSystemPopup("Text1338");
		csDataReadWriteManager.GetInstance().FlushData(null);
	}
}
