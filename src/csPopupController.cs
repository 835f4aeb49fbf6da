/*
 * Each Show* method goes through OpenPopup. OpenPopup instantiates the named prefab, reparents it
 * under this controller, and gives it this controller and its close flag. Only then does the
 * caller's Show method run with the caller's arguments. Popups opened as windows are pushed onto
 * mOpenPopupList, a stack in opening order whose last entry matches mCurrentPopup. CloseObject
 * removes an entry and points mCurrentPopup back at the newest remaining one. Overlays bypass the
 * stack, so opening or closing them leaves mCurrentPopup as it was. Static callers reach the
 * controller through GetPopupController.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's popup manager. Each Show* builds its popup from a prefab under
/// Resources/Prefabs/popup, puts it under this object and starts it with the caller's arguments.
/// mCurrentPopup is the newest open window; toasts and helper messages are overlays and never
/// become it.
/// </summary>
public class csPopupController : MonoBehaviour
{
	/// <summary>
	/// Runtime-only state, set by OpenPopup and CloseObject. It is not serialized with the scene.
	/// </summary>
	[System.NonSerialized]
	public GameObject mCurrentPopup;

	/// <summary>
	/// Open windows in the order they were opened, with the newest last. An entry can turn null
	/// once its object is destroyed, and CloseObject prunes such entries.
	/// </summary>
	private List<GameObject> mOpenPopupList = new List<GameObject>();

	/// <summary>
	/// The GameController's popup controller, else the scene's "PopupController" object, else a new
	/// one, which the GameController then keeps.
	/// </summary>
	public static csPopupController GetPopupController()
	{
		// Fast path. Once a controller has been cached on the GameController, every later call
		// returns it without searching the scene.
		csGameController gameController = csGameController.GetGameController();
		if (gameController != null && gameController.mPopupController != null)
		{
			return gameController.mPopupController;
		}

		// GameObject.Find matches by name and only finds active objects. An inactive
		// "PopupController" therefore leads to a second object being created.
		GameObject popupObject = GameObject.Find("PopupController");
		if (popupObject == null)
		{
			popupObject = new GameObject("PopupController");
		}
		csPopupController popupController = popupObject.GetComponent<csPopupController>();
		if (popupController == null)
		{
			popupController = popupObject.AddComponent<csPopupController>();
		}
		// Caching here makes the next call take the fast path above.
		if (gameController != null)
		{
			gameController.mPopupController = popupController;
		}
		return popupController;
	}

	/// <summary>
	/// Builds the popup and hands it this controller. It may be closed at once, except the hero
	/// gain popup, which allows closing when its gauge has filled.
	/// </summary>
	private T OpenPopup<T>(string _prefabName, bool _isWindow = true) where T : csPopupBase
	{
		// Loads "Prefabs/popup/" plus the prefab name. It may place the copy under a "/popup"
		// scene object, but the next line moves it anyway.
		GameObject popupObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString(_prefabName, "/popup");
		// Reparenting under this controller and moving it to the end of the children puts it after
		// every popup already open.
		popupObject.transform.parent = base.transform;
		popupObject.transform.SetAsLastSibling();
		popupObject.SetActive(true);

		// The prefab must carry a component of type T. Otherwise popup is null and the next line
		// throws.
		T popup = popupObject.GetComponent<T>();
		popup.mPopupController = this;
		popup.mCloseState = !(popup is csPopupHeroGet);

		// Overlays stay out of the list. Closing one later leaves the window stack and
		// mCurrentPopup untouched.
		if (_isWindow)
		{
			mOpenPopupList.Add(popupObject);
			mCurrentPopup = popupObject;
		}
		return popup;
	}

	/// <summary>
	/// Destroys the popup; the window opened before it becomes current again.
	/// </summary>
	public void CloseObject(GameObject _popup, bool _isBig, bool _isTime)
	{
		// Closing a window that is not on top also works. With [A, B, C], closing B leaves [A, C]
		// and mCurrentPopup stays C.
		mOpenPopupList.Remove(_popup);
		Destroy(_popup);

		// Unity-destroyed objects compare equal to null, so windows destroyed elsewhere are
		// dropped here. Otherwise mCurrentPopup could point at a dead object.
		mOpenPopupList.RemoveAll(delegate(GameObject _open) { return _open == null; });
		// An empty list gives null. For example, closing the only open window A leaves no current
		// popup.
		mCurrentPopup = (mOpenPopupList.Count > 0) ? mOpenPopupList[mOpenPopupList.Count - 1] : null;
	}

	public void ShowSystemPopup(string _textKeyOrMessage)
	{
		// Opened as an overlay, so a system message shown over a window keeps that window current.
		OpenPopup<csPopupSystem>("PopupNotice3", false).ShowSystem(this, _textKeyOrMessage);
	}

	/// <summary>
	/// OK reports _tag to _listener.Listener, Cancel reports _tag + "Cancel".
	/// </summary>
	public void ShowNoticePopup(string _titleKey, string _messageKey, csEventListener _listener, string _tag, string _bg = "", bool _oneButton = false)
	{
		OpenPopup<csPopupNotice>("PopupNotice").ShowNotice(this, _titleKey, _messageKey, _listener, _tag, _bg, _oneButton);
	}

	public void ShowNoticeCashPopup(string _titleKey, string _messageKey, string _cashType, string _price, csEventListener _listener, string _tag, string _bg = "")
	{
		OpenPopup<csPopupNoticeCash>("PopupNotice2").ShowNotice(this, _titleKey, _messageKey, _cashType, _price, _listener, _tag, _bg);
	}

	public void ShowPopupHelper(List<string> _messages, csPopupHelperMessage.MessageShowDone _onDone = null, string _illustName = "")
	{
		// Helper messages and the story conversation below are overlays as well. They receive
		// their done callbacks directly and never join the window stack.
		OpenPopup<csPopupHelperMessage>("PopupHelperMessage", false).ShowMessagePopup(this, _messages, _onDone, _illustName);
	}

	public void ShowPopupConversation(string _leftIllust, string _leftName, string _rightIllust, string _rightName, List<csPopupStoryConversation.Data> _messages, csPopupStoryConversation.MessageShowDone _onDone = null)
	{
		OpenPopup<csPopupStoryConversation>("PopupStoryConversation", false).ShowMessagePopup(this, _leftIllust, _leftName, _rightIllust, _rightName, _messages, _onDone);
	}

	public void ShowItemReceviePopup(List<string> _keys, List<string> _counts, string _titleKey, string _messageKey)
	{
		OpenPopup<csPopupItemReceive>("PopupReceive").ShowItemReveive(this, _keys, _counts, _titleKey, _messageKey);
	}

	public void ShowHeroGetPopup(string _heroKey, int _count = 1)
	{
		// The prefab name here matches the class name. The hero gain popup is the one opened with
		// mCloseState false.
		OpenPopup<csPopupHeroGet>("csPopupHeroGet").ShowHeroGet(this, _heroKey, _count);
	}

	public void ShowGetItemPopup(string _itemKey)
	{
		OpenPopup<csPopupGetItemController>("PopupReceive1").ShowGetItemPopup(this, _itemKey);
	}

	public void ShowDailyGemPopup(string _type)
	{
		OpenPopup<csPopupDailyGemController>("PopupReceive_Dia").ShowDailyGem(this, _type);
	}

	/// <summary>
	/// The int is the shop tab: 0 package, 1 equipment, 2 cash, 3 ad, 4 PVP shop.
	/// </summary>
	public void ShowShopPopup(int _tab)
	{
		// The int is passed unchanged to ShowShop. It has no range check, so callers must pass a
		// tab index the shop popup accepts.
		OpenPopup<csPopupShopController>("PopupShop").ShowShop(this, _tab);
	}

	public void ShowShopPopup(csShopListManager.POPUPSTATE _tab)
	{
		// The enum values are the tab indexes themselves: GOODS opens tab 0 and DIAMOND opens tab
		// 2.
		ShowShopPopup((int)_tab);
	}

	public void ShowHeroInfoPopup(string _heroKey, bool _isMain, bool _boss = false)
	{
		OpenPopup<csPopupHeroInfoController>("PopupCharaInfo").ShowHeroInfo(this, _heroKey, _isMain, _boss);
	}

	public void ShowHeroListPopup(bool _isMain, string _selectKey)
	{
		OpenPopup<csPopupHeroSettingController>("PopupCharaList").ShowPopupHeroSetting(this, _isMain, _selectKey);
	}

	public void ShowHeroPickPopup()
	{
		OpenPopup<csPopupHeroPickController>("PopupHeroPick").ShowHeroPick(this);
	}

	public void ShowPopupHeroDictionary(string _heroKey = "")
	{
		OpenPopup<csPopupHeroDictionary>("csPopupHeroDictionary").ShowDictionary(this, _heroKey);
	}

	public void ShowBossCharInfoPopup()
	{
		OpenPopup<csPopupBossCharInfo>("PopupBossChara").ShowBossCharInfo(this);
	}

	public void ShowBossPopup()
	{
		OpenPopup<csPopupBossController>("PopupBoss").ShowBossPopup(this);
	}

	public void ShowBoxDungeonPopup()
	{
		OpenPopup<csPopupBoxDungeonController>("csPopupBoxDungeonController").ShowBoxDungeon(this);
	}

	public void ShowDungeonSelectPopup()
	{
		OpenPopup<csPopupDungeonSelect>("PopupDungeon").ShowDungeonSelect(this);
	}

	public void ShowWantedPopup()
	{
		OpenPopup<csPopupWantedController>("PopupWanted").ShowWantedPopup(this);
	}

	public void ShowMapPopup()
	{
		OpenPopup<csPopupMapController>("PopupMap").ShowMapPopup(this);
	}

	public void ShowLabPopup()
	{
		OpenPopup<csPopupLabController>("csPopupLabController").ShowLabPopup(this);
	}

	public void ShowMinerInfoPopup(string _minerKey)
	{
		OpenPopup<csPopupMinerInfo>("PopupMiner").ShowMinerInfo(this, _minerKey);
	}

	public void ShowMinerListPopup()
	{
		OpenPopup<csPopupMinerList>("PopupMinerList").ShowMinerList(this);
	}

	public void ShowEquipBoxPopup()
	{
		OpenPopup<csPopupEquipShopController>("PopupEquipBox").ShowEquipShop(this);
	}

	public void ShowItemCollection()
	{
		OpenPopup<csPopupItemCollection>("csPopupItemCollection").ShowItemCollection(this);
	}

	public void ShowDestiny()
	{
		OpenPopup<csPopupDestinyController>("PopupDestiny").ShowDestiny(this);
	}

	public void ShowDicList()
	{
		OpenPopup<csPopupDicListController>("csPopupDicListController").ShowDicListPopup(this);
	}

	public void ShowAchievePopup()
	{
		OpenPopup<csPopupAchieveController>("PopupAchieve").ShowAchievePopup(this);
	}

	public void ShowAttendPopup()
	{
		OpenPopup<csPopupAttendController>("PopupAttend").ShowAttendPopup(this);
	}

	public void ShowEventPopup()
	{
		OpenPopup<csPopupEventController>("PopupEvent").ShowEventPopup(this);
	}

	public void ShowEventShop()
	{
		OpenPopup<csPopupEventShopController>("PopupEventShop").ShowEventShop(this);
	}

	public void ShowPopupSalaryBox()
	{
		OpenPopup<csPopupSalaryBoxController>("PopupSalaryBox").ShowPopupSalaryBox(this);
	}

	public void ShowDungeonInventory()
	{
		OpenPopup<csPopupDungeonInventory>("PopupDungeonInventory").ShowDungeonInventory(this);
	}

	public void ShowDayQuest()
	{
		OpenPopup<csPopupDayQuestController>("csPopupDayQuestController").ShowPopup(this);
	}

	public void ShowGemUsePopup()
	{
		OpenPopup<csPopupGemUseController>("PopupPayBack").ShowGemUsePopup(this);
	}

	public void ShowTotalLvPopup()
	{
		OpenPopup<csPopupHeroLvReward>("csPopupHeroLvReward").ShowLvPopup(this);
	}

	public void ShowBeginerr()
	{
		OpenPopup<csPopupBeginerrControlller>("csPopupBeginerrControlller").ShowPopup(this);
	}

	public void ShowLuciferPackPopup()
	{
		OpenPopup<csPopupLuciferPackController>("PopupLucifer").ShowLuciferPack(this);
	}

	public void ShowTinaPackPopup()
	{
		OpenPopup<csPopupTinaPackController>("PopupTina").ShowTinaPack(this);
	}

	public void ShowSettingPopup()
	{
		OpenPopup<csPopupSetting>("PopupSetting").ShowSetting(this);
	}

	public void ShowLanguage()
	{
		OpenPopup<csPopupLanguage>("csPopupLanguage").ShowLanguagePopup(this);
	}

	public void ShowNickName()
	{
		OpenPopup<csPopupNickNameController>("csPopupNickNameController").ShowNickName(this);
	}

	public void ShowReviewPopup()
	{
		OpenPopup<csPopupReview>("csPopupReview").ShowReview(this);
	}

	public void ShowPvp()
	{
		OpenPopup<csPopupPvpController>("csPopupPvpController").ShowPvpPopup(this);
	}

	public void ShowPvpStart()
	{
		OpenPopup<csPopupPvpStartController>("csPopupPvpStartController").ShowPvpStart(this);
	}

	public void ShowPvpReward(string _battle)
	{
		OpenPopup<csPopupPvpRewardController>("csPopupPvpRewardController").ShowPvpReward(this, _battle);
	}

	public void ShowAutoBattlePopup()
	{
		OpenPopup<csPopupAutoBattleController>("PopupAutoPlay").ShowAuotBattlePopup(this);
	}

	public void ShowDungeonReward()
	{
		OpenPopup<csPopupPlayGetRewardController>("PopupDungeonReward").ShowPlayGetRewardPopup(this);
	}

	/// <summary>
	/// The battle result popups below are only built; the caller starts them with its result
	/// listener.
	/// </summary>
	public csPopupDie ShowBattleDie()
	{
		// Returned already registered as the current window but not yet started. The caller must
		// call the popup's own start method with its listener.
		return OpenPopup<csPopupDie>("PopupDie");
	}

	public csPopupWantedRewardController ShowWantedRewardPopup()
	{
		return OpenPopup<csPopupWantedRewardController>("PopupWantedReward");
	}

	public csPopupBossRewardController mShowBossRewardPopup()
	{
		return OpenPopup<csPopupBossRewardController>("PopupBossReward");
	}

	public csPopupBoxReward mShowBoxRewardPopup()
	{
		// Like the other result popups, this one joins the window stack, so closing it through
		// CloseObject restores the window beneath.
		return OpenPopup<csPopupBoxReward>("PopupBoxOpen");
	}
}
