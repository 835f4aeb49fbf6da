/*
 * Builds, from tables, the objects that scenes and prefabs would otherwise bring. Install hooks
 * scene loads to LayOut, and prefab placeholder creation to Carry with the Prefabs table. LayOut
 * creates each listed scene object inactive, records its components in mLaidOut, wires them and
 * only then activates the objects. Wire fills each empty serialized field by reflection: with an
 * event listener already in the tree, with an enclosing or scene component, or with a new blank
 * from Blank, which wires what it makes one level deeper. Carry then adds the parts named for that
 * prefab or "Class.field" key and runs its Settings action, while mLaidOut and mBuildingPrefab are
 * static state shared by all these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part that scenes and prefabs would do: lays out each scene's objects with their
/// components, gives each prefab placeholder the components the code takes from it, and fills the
/// fields a scene or prefab would wire with blank objects.
/// </summary>
public static class SceneLayout
{
    /// <summary>
    /// The scene Program.Main loads first. It is also a key of Scenes, so LayOut has a layout for
    /// it.
    /// </summary>
    public const string FirstScene = "SceneStart";

    /// <summary>
    /// Component lists reused by several scenes' entries. Each scene using one still gets its own
    /// GameObject with a new instance, because LayOut adds components by type.
    /// </summary>
    static readonly Type[] InappObject = { typeof(csInappItemController) }, PopupObject = { typeof(csPopupController) };

    /// <summary>
    /// Scene name to its root objects: each key becomes a GameObject of that name carrying the
    /// listed components in order. LayOut puts every component into mLaidOut before wiring any of
    /// them, so a field anywhere in the scene whose type matches a listed component gets that
    /// instance instead of a blank. A scene not listed here gets no objects, only a warning.
    /// </summary>
    public static readonly Dictionary<string, Dictionary<string, Type[]>> Scenes = new Dictionary<string, Dictionary<string, Type[]>>
    {
        { FirstScene, new Dictionary<string, Type[]> { { "IntroLanguage", new[] { typeof(csIntroLanguage) } } } },
        { "SceneIntro", new Dictionary<string, Type[]> { { "GameController", new[] { typeof(csLoginGameController) } } } },
        { "SceneLogin", new Dictionary<string, Type[]> { { "GameController", new[] { typeof(csLoginGameController) } } } },
        { "SceneMain", new Dictionary<string, Type[]> {
            { "GameController", new[] { typeof(csMainGameController), typeof(csTutorialMainGame) } },
            // The hero select beside the slot cells, sharing the scene's popup controller; the label shows the version and user id.
            { "IntroController", new[] { typeof(csIntroController) } }, { "PopupController", PopupObject },
            { "UserId", new[] { typeof(UnityEngine.UI.Text), typeof(csUserIdCollector) } },
            { "InappItemController", InappObject } } },
        { "ScenePrologue", new Dictionary<string, Type[]> { { "GameController", new[] { typeof(csPrologueController) } } } },
        { "SceneStory", new Dictionary<string, Type[]> { { "GameController", new[] { typeof(csStoryGameController) } } } },
        { "SceneVillage", new Dictionary<string, Type[]> {
            { "GameController", new[] { typeof(csVillageGameController), typeof(csTutorialVillage), typeof(csNewIconController), typeof(csMailController) } },
            { "VillageMinerController", new[] { typeof(csVillageMinerController) } }, { "PopupController", PopupObject },
            { "InappItemController", InappObject } } },
        { "SceneMine", new Dictionary<string, Type[]> {
            { "GameController", new[] { typeof(csMineController), typeof(csTutorialMine), typeof(csNewIconController) } }, { "PopupController", PopupObject },
            { "InappItemController", InappObject } } },
        { "ScenePlayGame", new Dictionary<string, Type[]> {
            { "GameController", new[] { typeof(csStageController), typeof(csPlayerController), typeof(csMonsterFactoryController),
                typeof(csSalaryBoxController), typeof(csMapBGController), typeof(csTutorialPlayGame),
                typeof(csPlayGameController) } },
            { "PoolingController", new[] { typeof(csPoolingController) } }, { "PopupController", PopupObject },
            { "InappItemController", InappObject } } },
    };

    /// <summary>Prefab name (the last part of its path) to the components the prefab carries.</summary>
    public static readonly Dictionary<string, Type[]> Prefabs = new Dictionary<string, Type[]>
    {
        { "PopupAchieve", new[] { typeof(csPopupAchieveController) } }, { "PopupAttend", new[] { typeof(csPopupAttendController) } },
        { "PopupAutoPlay", new[] { typeof(csPopupAutoBattleController) } }, { "PopupBoss", new[] { typeof(csPopupBossController) } },
        { "PopupBossChara", new[] { typeof(csPopupBossCharInfo) } }, { "PopupBossReward", new[] { typeof(csPopupBossRewardController) } },
        { "PopupBoxOpen", new[] { typeof(csPopupBoxReward) } }, { "PopupCharaInfo", new[] { typeof(csPopupHeroInfoController) } },
        { "PopupCharaList", new[] { typeof(csPopupHeroSettingController) } }, { "PopupDestiny", new[] { typeof(csPopupDestinyController) } },
        { "PopupDie", new[] { typeof(csPopupDie) } }, { "PopupDungeon", new[] { typeof(csPopupDungeonSelect) } },
        { "PopupDungeonReward", new[] { typeof(csPopupPlayGetRewardController) } }, { "PopupEquipBox", new[] { typeof(csPopupEquipShopController) } },
        { "PopupHelperMessage", new[] { typeof(csPopupHelperMessage) } }, { "PopupHeroPick", new[] { typeof(csPopupHeroPickController) } },
        { "PopupLucifer", new[] { typeof(csPopupLuciferPackController) } }, { "PopupMap", new[] { typeof(csPopupMapController) } },
        { "PopupMiner", new[] { typeof(csPopupMinerInfo) } }, { "PopupMinerList", new[] { typeof(csPopupMinerList) } },
        { "PopupNotice", new[] { typeof(csPopupNotice) } }, { "PopupNotice2", new[] { typeof(csPopupNoticeCash) } },
        { "PopupNotice3", new[] { typeof(csPopupSystem) } }, { "PopupPayBack", new[] { typeof(csPopupGemUseController) } },
        { "PopupReceive", new[] { typeof(csPopupItemReceive) } }, { "PopupReceive1", new[] { typeof(csPopupGetItemController) } },
        { "PopupReceive_Dia", new[] { typeof(csPopupDailyGemController) } }, { "PopupSetting", new[] { typeof(csPopupSetting) } },
        { "PopupShop", new[] { typeof(csPopupShopController) } }, { "PopupStoryConversation", new[] { typeof(csPopupStoryConversation) } },
        { "PopupEvent", new[] { typeof(csPopupEventController) } }, { "PopupEventShop", new[] { typeof(csPopupEventShopController) } },
        { "PopupSalaryBox", new[] { typeof(csPopupSalaryBoxController) } }, { "PopupDungeonInventory", new[] { typeof(csPopupDungeonInventory) } },
        { "MinerBase", new[] { typeof(csMineCharacterController) } },
        { "PopupTina", new[] { typeof(csPopupTinaPackController) } }, { "PopupWanted", new[] { typeof(csPopupWantedController) } },
        { "PopupWantedReward", new[] { typeof(csPopupWantedRewardController) } }, { "csPopupBeginerrControlller", new[] { typeof(csPopupBeginerrControlller) } },
        { "csPopupBoxDungeonController", new[] { typeof(csPopupBoxDungeonController) } }, { "csPopupDayQuestController", new[] { typeof(csPopupDayQuestController) } },
        { "csPopupDicListController", new[] { typeof(csPopupDicListController) } }, { "csPopupHeroDictionary", new[] { typeof(csPopupHeroDictionary) } },
        { "csPopupHeroGet", new[] { typeof(csPopupHeroGet) } }, { "csPopupHeroLvReward", new[] { typeof(csPopupHeroLvReward) } },
        { "csPopupItemCollection", new[] { typeof(csPopupItemCollection) } }, { "csPopupLabController", new[] { typeof(csPopupLabController) } },
        { "csPopupLanguage", new[] { typeof(csPopupLanguage) } }, { "csPopupNickNameController", new[] { typeof(csPopupNickNameController) } },
        { "csPopupPvpController", new[] { typeof(csPopupPvpController) } }, { "csPopupPvpRewardController", new[] { typeof(csPopupPvpRewardController) } },
        { "csPopupPvpStartController", new[] { typeof(csPopupPvpStartController) } }, { "csPopupReview", new[] { typeof(csPopupReview) } },
        { "NewCharacterBase", new[] { typeof(CharacterController), typeof(csNewCharacterRenderer), typeof(csPlayerMove), typeof(csCharacterBUFF), typeof(csSkillCoolTimeController), typeof(csNewCharacterController) } },
        { "MonsterBase", new[] { typeof(CharacterController), typeof(csCharacterRenderer), typeof(csCharacterMove), typeof(csMonsterBase) } },
        { "BoxMonsterBase", new[] { typeof(CharacterController), typeof(csCharacterRenderer), typeof(csCharacterMove), typeof(csBoxMonsterBase) } },
        { "SalaryBoxBase", new[] { typeof(BoxCollider), typeof(csSalaryBoxBase) } }, { "DamageBase", new[] { typeof(csDamageLabelBase) } },
        { "DefaultHPGuage", new[] { typeof(csDefaultHPProgress) } }, { "BoxHpGuage", new[] { typeof(csDefaultHPProgress) } },
        { "CharaChargingGauge", new[] { typeof(csDefaultHPProgress) } }, { "PartyHpGauge", new[] { typeof(csDefaultHPProgress) } },
        { "Skill_Sword01", new[] { typeof(csSkill_ThrowDrill) } }, { "Skill_Sword02", new[] { typeof(csSkill_Throw_02_Custom) } }, { "Skill_Sword03", new[] { typeof(csSkill_Throw_03) } },
        { "Skill_drill", new[] { typeof(csSkill_ThrowDrill) } }, { "Skill_drill_Ice", new[] { typeof(csSkill_ThrowIceDrill) } },
        { "Skill_DefaultMagicEffect", new[] { typeof(csMagicEnergyBall) } }, { "Skill_MariaAtk", new[] { typeof(csMagicEnergyBall) } },
        { "Skill_RoxitorAtk", new[] { typeof(csMagicEnergyBall) } }, { "Skill_ArrowBase", new[] { typeof(csArrowDefault) } },
        { "Skill_Saint_ArrowBase", new[] { typeof(csArrowDefault) } }, { "Skill_WaterMagicEffect", new[] { typeof(csWaterMagicEffect) } },
        { "Skill_Haide_Attack", new[] { typeof(csHaideAttackDefault) } }, { "Skill_ChargeMagic", new[] { typeof(csChargeMagic) } },
        { "Skill_ChargeWaterMagic", new[] { typeof(csChargeMagic) } }, { "Skill_SueAtk", new[] { typeof(csAttackEffectBase) } },
        { "Skill_Hellen_Root", new[] { typeof(csAttackEffectBase) } }, { "Skill_EntBase", new[] { typeof(csAttackEffectBase) } },
        { "Skill_SeedBase", new[] { typeof(csFireBallDefault) } }, { "Skill_ArrowShawer", new[] { typeof(csSkillArrowShawer) } },
        { "Skill_Blizzard", new[] { typeof(csSkillBlizzard) } }, { "CharaSkill", new[] { typeof(csBattleSkillInfo) } },
        { "InGameRewardItem", new[] { typeof(csUIGetItemToBag) } }, { "ManaBirdBase", new[] { typeof(BoxCollider), typeof(csPigeonBase) } },
    };

    /// <summary>
    /// List and array fields a scene fills, "Class.field" to the number of entries the code reads: the
    /// highest constant index, or the bound of the loop that indexes it, and 10 where neither shows;
    /// lists the code fills itself are not here.
    /// </summary>
    public static readonly Dictionary<string, int> ListCounts = new Dictionary<string, int>
    {
        { "SpriteSwitcher.SpriteFrames", 10 }, { "csIntroController.mState", 4 }, { "csIntroController.mStateValue", 4 },
        { "csIntroController.mSelectObj", 10 }, { "csIntroController.mOnObj", 10 }, { "csIntroController.mOffObj", 10 },
        { "csIntroController.mHeroLevel", 10 }, { "csIntroController.mHeroName", 10 }, { "csIntroController.mHeroName_2", 10 },
        { "csIntroController.mTotalSkillCover", 8 }, { "csIntroController.mTotalSkillLv", 8 }, { "csIntroLanguage.mCheckObj", 3 },
        { "csLoginGameController.mLoginIconContainer", 4 }, { "csMainGameController.mCharInfoContainer", 10 }, { "csMineController.mTargetPoint", 10 },
        { "csMailPopupController.mScroll", 10 }, { "csPopupEventController.mNewIcon", 4 }, { "csPopupEventShopController.mGetButton", 4 },
        { "csPopupEventShopController.mPriceText", 4 }, { "csPopupGemUseController.mGaugeGetCount", 5 }, { "csPopupGemUseController.mGaugePoint", 5 },
        { "csPopupGemUseController.mGauge", 5 }, { "csPopupGemUseController.mRewardObj", 5 }, { "csPopupGemUseController.mRewardGetCount", 5 },
        { "csPopupGemUseController.mGetButton", 5 }, { "csPopupGemUseController.mPosList", 5 }, { "csPopupLuciferPackController.mGetRewardObj", 6 },
        { "csPopupLuciferPackController.mGetButton", 6 },
        { "csPopupAchieveController.mTitle", 10 }, { "csPopupAchieveController.mCount", 10 }, { "csPopupAchieveController.mCountGauge", 10 },
        { "csPopupAchieveController.mRewardCount", 10 }, { "csPopupAchieveController.mGetButton", 10 }, { "csPopupAttendController.mGetCheck", 10 },
        { "csPopupAttendController.mCheckEff", 10 }, { "csPopupBeginerrControlller.mSuccessList", 10 }, { "csPopupBeginerrControlller.mGetButtonList", 10 },
        { "csPopupBossCharInfo.mPartyOnObj", 10 }, { "csPopupBossCharList.mItemList", 10 }, { "csPopupBossController.mPartyHeroImage", 10 },
        { "csPopupBossController.mPartyHeroExpGauge", 10 }, { "csPopupBossController.mPartyHeroLevel", 10 }, { "csPopupBossController.mPartyGrade", 10 },
        { "csPopupBossController.mPartyOnObj", 10 }, { "csPopupBossController.mRewardText", 4 }, { "csPopupBossController.mStageText", 3 },
        { "csPopupBossController.mMonOnList", 3 }, { "csPopupBossController.mMonOffList", 3 }, { "csPopupBossController.mBgList", 2 },
        { "csPopupBossController.mGrList", 2 }, { "csPopupBossRewardController.mHeroOnList", 10 }, { "csPopupBossRewardController.mHeroOffList", 10 },
        { "csPopupBossRewardController.mHeroImage", 10 }, { "csPopupBossRewardController.mHeroLevelName", 10 }, { "csPopupBossRewardController.mHeroExpGauge", 10 },
        { "csPopupBossRewardController.mHeroExpText", 10 }, { "csPopupBossRewardController.mExpArrow", 10 }, { "csPopupBoxDungeonController.mPartyHeroImage", 10 },
        { "csPopupBoxDungeonController.mPartyGrade", 10 }, { "csPopupBoxDungeonController.mPartyHeroExpGauge", 10 }, { "csPopupBoxDungeonController.mPartyHeroLevel", 10 },
        { "csPopupBoxDungeonController.mPartyOnObj", 10 }, { "csPopupBoxDungeonController.mTeamButtonOn", 10 }, { "csPopupBoxReward.mRewardCount", 3 },
        { "csPopupDayQuestController.mCountTextList", 10 }, { "csPopupDayQuestController.mGaugeList", 10 }, { "csPopupDayQuestController.mButtonImage", 10 },
        { "csPopupDayQuestController.mButtonText", 10 }, { "csPopupDestinyList.mOffObj", 10 }, { "csPopupDestinyList.mOnObj", 10 },
        { "csPopupDestinyList.mGrade", 10 }, { "csPopupDestinyList.mHeroImage", 10 }, { "csPopupDestinyList.mExpGauge", 10 },
        { "csPopupDestinyList.mHeroLev", 10 }, { "csPopupDicListController.mNewIcon", 3 }, { "csPopupDungeonInventory.mItemList", 16 },
        { "csPopupEquipShopController.mOption_Name", 10 }, { "csPopupEquipShopController.mOption_Value", 10 }, { "csPopupHeroDicInfo.mSkillTypeList", 10 },
        { "csPopupHeroDicInfo.mAllSkillImage", 10 }, { "csPopupHeroDicInfo.mAllSkillLevel", 10 }, { "csPopupHeroDicInfo.mSkill_2_Image", 10 },
        { "csPopupHeroDicInfo.mSkill_2_Level", 10 }, { "csPopupHeroDicInfo.mSkill_3_Image", 10 }, { "csPopupHeroDicInfo.mSkill_3_Level", 10 },
        { "csPopupHeroDicInfo.mSkill_4_Image", 10 }, { "csPopupHeroDicInfo.mSkill_4_Level", 10 }, { "csPopupHeroDicInfo.mSkill_5_Image", 10 },
        { "csPopupHeroDicInfo.mSkill_5_Level", 10 }, { "csPopupHeroDictionary.mTapOnList", 12 }, { "csPopupHeroDictionary.mTapOffList", 12 },
        { "csPopupHeroDictionary.mSlotCom", 12 }, { "csPopupHeroInfoSkill.mSkillTypeList", 10 }, { "csPopupHeroInfoSkill.mAllSkillImage", 10 },
        { "csPopupHeroInfoSkill.mAllSkillCover", 10 }, { "csPopupHeroInfoSkill.mAllPlusOn", 10 }, { "csPopupHeroInfoSkill.mAllSkillNeedPoint", 10 },
        { "csPopupHeroInfoSkill.mAllSkillLev", 10 }, { "csPopupHeroInfoSkill.mSkill_5_Image", 10 }, { "csPopupHeroInfoSkill.mSkill_5_Cover", 10 },
        { "csPopupHeroInfoSkill.mSkill_5_PlusOn", 10 }, { "csPopupHeroInfoSkill.mSkill_5_NeedPoint", 10 }, { "csPopupHeroInfoSkill.mSkill_5_Lev", 10 },
        { "csPopupHeroInfoSkill.mSkill_4_Image", 10 }, { "csPopupHeroInfoSkill.mSkill_4_Cover", 10 }, { "csPopupHeroInfoSkill.mSkill_4_PlusOn", 10 },
        { "csPopupHeroInfoSkill.mSkill_4_NeedPoint", 10 }, { "csPopupHeroInfoSkill.mSkill_4_Lev", 10 }, { "csPopupHeroInfoSkill.mSkill_3_Image", 10 },
        { "csPopupHeroInfoSkill.mSkill_3_Cover", 10 }, { "csPopupHeroInfoSkill.mSkill_3_PlusOn", 10 }, { "csPopupHeroInfoSkill.mSkill_3_NeedPoint", 10 },
        { "csPopupHeroInfoSkill.mSkill_3_Lev", 10 }, { "csPopupHeroInfoSkill.mSkill_2_Image", 10 }, { "csPopupHeroInfoSkill.mSkill_2_Cover", 10 },
        { "csPopupHeroInfoSkill.mSkill_2_PlusOn", 10 }, { "csPopupHeroInfoSkill.mSkill_2_NeedPoint", 10 }, { "csPopupHeroInfoSkill.mSkill_2_Lev", 10 },
        { "csPopupHeroInventory.mItemList", 16 }, { "csPopupHeroLvReward.mGaugePoint", 5 }, { "csPopupHeroLvReward.mGauge", 4 },
        { "csPopupHeroLvReward.mRewardObj", 5 }, { "csPopupHeroLvReward.mGetButton", 5 }, { "csPopupHeroLvReward.mPosList", 5 },
        { "csPopupHeroLvReward.mCheckEff", 5 }, { "csPopupHeroPickController.mInfoPerList", 5 }, { "csPopupHeroPickController.mLetterImage", 10 },
        { "csPopupHeroPickController.mEffectList", 10 }, { "csPopupHeroSettingController.mTapImage", 10 }, { "csPopupHeroSettingController.mPartyListObj", 10 },
        { "csPopupHeroSettingController.mGradeList", 10 }, { "csPopupHeroSettingController.mPartyHeroImage", 10 }, { "csPopupHeroSettingController.mPartyHeroExpGauge", 10 },
        { "csPopupHeroSettingController.mPartyHeroLevel", 10 }, { "csPopupHeroSettingController.mTeamOut", 10 }, { "csPopupHeroSettingController.mTeamIn", 10 },
        { "csPopupHeroSettingList.mItemList", 5 }, { "csPopupInventoryInfo.mOption_Name", 10 }, { "csPopupInventoryInfo.mOption_Value", 10 },
        { "csPopupItemCollectionList.mOnObj", 10 }, { "csPopupItemCollectionList.mOffObj", 10 }, { "csPopupItemCollectionList.mGrade", 10 },
        { "csPopupItemCollectionList.mItemLv", 10 }, { "csPopupItemCollectionList.mItemImage", 10 }, { "csPopupItemCollectionList.mButtonImage", 10 },
        { "csPopupItemCollectionList.mButtonText", 10 }, { "csPopupItemCollectionList.mButtonNewIcon", 10 }, { "csPopupItemCollectionSet.mOption_Name", 10 },
        { "csPopupItemCollectionSet.mOption_Value", 10 }, { "csPopupItemMakeSetting.mOption_Name", 10 }, { "csPopupItemMakeSetting.mOption_Value", 10 },
        { "csPopupItemReceive.mItemImage_2", 10 }, { "csPopupItemReceive.mHeroImage_2", 10 }, { "csPopupItemReceive.mItemName_2", 10 },
        { "csPopupItemReceive.mItemCountText_2", 10 }, { "csPopupItemReceive.mItemGrade_2", 10 }, { "csPopupItemReceive.mItemListObj", 10 },
        { "csPopupItemReceive.mItemImage_4", 10 }, { "csPopupItemReceive.mHeroImage_4", 10 }, { "csPopupItemReceive.mItemName_4", 10 },
        { "csPopupItemReceive.mItemCountText_4", 10 }, { "csPopupItemReceive.mItemGrade_4", 10 }, { "csPopupItemTypeSale.mGradeCheck", 10 },
        { "csPopupItemTypeSale.mTypeCHeck", 10 }, { "csPopupItemUpgrade.mItemOpName", 10 }, { "csPopupItemUpgrade.mItemValue", 10 },
        { "csPopupItemUpgrade.mNewList", 10 }, { "csPopupItemUpgradeSpell.mSpellCountText", 10 }, { "csPopupLabController.mTapOnList", 10 },
        { "csPopupLabController.mListCom", 9 }, { "csPopupLanguage.mOnList", 10 }, { "csPopupLanguage.mOffList", 10 },
        { "csPopupMapInfo.mPartyHeroImage", 10 }, { "csPopupMapInfo.mPartyHeroExpGauge", 10 }, { "csPopupMapInfo.mPartyHeroLevel", 10 },
        { "csPopupMapInfo.mPartyHeroGrade", 10 }, { "csPopupMapInfo.mPartyOnObj", 10 }, { "csPopupMapInfo.mLineList", 10 },
        { "csPopupMapInfo.mItemImage", 10 }, { "csPopupMapInfo.mItemGrade", 10 }, { "csPopupMapStageLine.mStageNumber", 10 },
        { "csPopupMapStageLine.mStageText", 10 }, { "csPopupMapStageLine.mStageImage", 10 }, { "csPopupMapStageLine.mLineImage", 10 },
        { "csPopupMapStageLine.mClearObj", 10 }, { "csPopupMapStageLine.mFlagObj", 10 }, { "csPopupMinerController.mMinerOnList", 10 },
        { "csPopupMinerController.mMinerImage", 10 }, { "csPopupMinerController.mMinerLevel", 10 }, { "csPopupMinerController.mMinerGrade", 10 },
        { "csPopupMinerList.mMinerObjList", 10 }, { "csPopupMinerList.mMinerImage", 10 }, { "csPopupMinerList.mMinerGrade", 10 },
        { "csPopupMinerList.mMinerUse", 10 }, { "csPopupMinerList.mBottomOnList", 10 }, { "csPopupMinerList.mBottomImage", 10 },
        { "csPopupMinerList.mBottomGrade", 10 }, { "csPopupMinerList.mBottomLv", 10 }, { "csPopupPlayGetRewardController.mGetRewardCount", 7 },
        { "csPopupPvpController.mEnemyHeroName", 10 }, { "csPopupPvpController.mEnemyHeroGrade", 10 }, { "csPopupPvpController.mEnemyHeroImg", 10 },
        { "csPopupPvpController.mTopTenNick", 10 }, { "csPopupPvpController.mToptenPoint", 10 }, { "csPopupPvpMyPartyInfo.mOnObj", 6 },
        { "csPopupPvpMyPartyInfo.mOffObj", 6 }, { "csPopupPvpMyPartyInfo.mGradeImage", 6 }, { "csPopupPvpMyPartyInfo.mHeroImage", 6 },
        { "csPopupPvpMyPartyInfo.mLevelText", 6 }, { "csPopupPvpRewardController.mHeroImage", 10 }, { "csPopupPvpRewardController.mHeroGrade", 10 },
        { "csPopupPvpRewardController.mHeroLev", 10 }, { "csPopupPvpRewardController.mDeadText", 10 }, { "csPopupPvpStartController.mMyHeroImage", 10 },
        { "csPopupPvpStartController.mEnemyHeroImage", 10 }, { "csPopupPvpStartController.mMyHeroGrade", 10 }, { "csPopupPvpStartController.mEnemyHeroGrade", 10 },
        { "csPopupPvpUserHeroInfo.mTapImage", 10 }, { "csPopupPvpUserHeroInfo.mPartyListObj", 10 }, { "csPopupPvpUserHeroInfo.mGradeList", 10 },
        { "csPopupPvpUserHeroInfo.mPartyHeroImage", 10 }, { "csPopupPvpUserHeroInfo.mPartyHeroLevel", 10 }, { "csPopupPvpUserHeroList.mItemList", 6 }, { "csPopupPvpUserHeroInfo.mScrollView", 10 },
        { "csPopupRewardInfo.mInCharObj", 4 }, { "csPopupRewardInfo.mOutCharObj", 4 }, { "csPopupRewardInfo.mHeroImage", 4 },
        { "csPopupRewardInfo.mHeroLvName", 4 }, { "csPopupRewardInfo.mHeroExpGauge", 4 }, { "csPopupRewardInfo.mHeroGetExpText", 4 },
        { "csPopupRewardInfo.mHeroDeadImage", 4 }, { "csPopupRewardInfo.mLevelUpEff", 4 }, { "csPopupSalaryBoxController.mGetIncomeText", 10 },
        { "csPopupSalaryBoxController.mGetIncomeImage", 10 }, { "csPopupSalaryBoxController.mGetSuccesObj", 10 }, { "csPopupSalaryBoxController.mGetIncomeText_2", 10 },
        { "csPopupSalaryBoxController.mGetIncomeImage_2", 10 }, { "csPopupSalaryBoxController.mGetGauge", 15 }, { "csPopupSalaryBoxController.mGaugePointObj", 10 },
        { "csPopupSalaryBoxController.mCursorPos", 16 }, { "csPopupShopController.mTapOnObj", 10 }, { "csPopupShopEquipInfo.mOption_Name", 10 },
        { "csPopupShopEquipInfo.mOption_Value", 10 }, { "csPopupShopItem.mItemObjList", 10 }, { "csPopupShopPackage.mPackageInfoObj", 11 },
        { "csPopupTinaPackController.mGetRewardObj", 10 }, { "csPopupTinaPackController.mGetButton", 10 }, { "csPopupWantedController.mTotalList", 62 },
        { "csPopupWantedInfo.mPartyOnObj", 10 },
        { "csPopupWantedInfo.mPartyHeroImage", 10 }, { "csPopupWantedInfo.mPartyGrade", 10 }, { "csPopupWantedInfo.mPartyHeroExpGauge", 10 },
        { "csPopupWantedInfo.mPartyHeroLevel", 10 }, { "csPopupWantedInfo.mTeamButtonOn", 10 }, { "csPopupWantedInfo.mWantedMonImage", 4 },
        { "csPopupWantedInfo.mWantedLevel", 4 }, { "csPopupWantedRewardController.mInCharObj", 4 }, { "csPopupWantedRewardController.mDeadCharObj", 4 },
        { "csPopupWantedRewardController.mNoCharObj", 4 }, { "csPopupWantedRewardController.mHeroImage", 4 }, { "csPopupWantedRewardController.mHeroNaemLevText", 4 },
        { "csPopupWantedRewardController.mHeroExpGauge", 4 }, { "csPopupWantedRewardController.mHeroExpText", 4 }, { "csPopupWantedRewardController.mExpArrow", 4 },
        { "csSalaryBoxBase.mTwinklerContainer", 10 }, { "csUIPlayerControlBase.mSkillCellContaienr", 10 }, { "csUIVillageBottom.mItemContainer", 10 },
        { "csUIVillageBottom.mTeamOnList", 10 }, { "csVillageGameController.mLeftBox", 10 }, { "csVillageGameController.mRightBOx", 10 },
        { "csVillageGameController.mButtonLockList", 4 },
        { "csPopupHeroInfoController.mTapPopupObj", 3 }, { "csPopupHeroInfoController.mTapButtonOnObj", 3 }, { "csPopupHeroInfoController.mTapNewIcon", 3 },
        { "csPopupHeroInfoController.mStatUpEffObj", 4 }, { "csPopupHeroInfoController.mEquipBgImage", 6 }, { "csPopupHeroInfoController.mNoneImage", 6 },
        { "csPopupHeroInfoController.mEquipImageList", 6 }, { "csPopupHeroInfoController.mEquipGrade", 6 }, { "csPopupHeroInfoController.mEquipLev", 6 },
        { "csPopupHeroInfoController.mHeroAllState", 8 }, { "csPopupHeroInfoController.mStatUpEff", 8 }, { "csPopupHeroInfoController.mStateNameText", 4 },
        { "csPopupHeroInfoController.mCurrentStateText", 4 }, { "csPopupHeroInfoController.mStatPlusButtonOn", 4 }, { "csPopupHeroInfoController.mStateButtonOn", 4 },
        { "csPopupHeroInfoController.mStateUpArrow", 4 },
        { "csUIGameInfoControl.mPartyContainer", 3 },
        { "csUIGameInfoControl_PVP.mCharInfoTeam_Container_0", 5 }, { "csUIGameInfoControl_PVP.mCharInfoTeam_Container_1", 5 },
        { "csPopupMapController.mOnObjList", 6 }, { "csPopupMapController.mFlagObjList", 6 }, { "csPopupMapInfo.mTeamButtonOn", 10 },
        { "csPopupHeroSettingController.mScrollView", 10 }, { "csPopupDestinyController.mScrollView", 10 },
    };

    /// <summary>
    /// "Class.field" of a GameObject field or list to the components that object (each entry)
    /// carries; of a scroll view, to the components of its rows (ListCounts of them, else one).
    /// FieldComponents below adds parts to the wired object itself, whatever the field's type.
    /// </summary>
    public static readonly Dictionary<string, Type[]> Carries = new Dictionary<string, Type[]>
    {
        { "csPopupShopItem.mItemObjList", new[] { typeof(csPopupShopItemList) } }, { "csPopupShopPackage.mPackageInfoObj", new[] { typeof(csPopupShopPackInfo) } },
        { "csMailPopupController.mScroll", new[] { typeof(csMailList) } }, { "csPopupPvpUserHeroInfo.mScrollView", new[] { typeof(csPopupPvpUserHeroList) } },
        { "csPopupMinerInfo.mUpgradeObj", new[] { typeof(Animator) } }, { "csPopupMinerController.mGetGoldButton", new[] { typeof(Animator) } },
        { "csVillageMinerController.mGetGoldButton", new[] { typeof(Animator) } },
        { "csPopupShopItemList.mInGameCashButton", new[] { typeof(UnityEngine.UI.Image) } }, { "csPopupShopItemList.mAdButton", new[] { typeof(UnityEngine.UI.Image) } },
        { "csPopupHeroInfoController.mStatPlusButtonOn", new[] { typeof(UnityEngine.UI.Image) } },
        { "csPopupItemMakeSetting.mScrollView", new[] { typeof(csPopupItemMakeSettingList) } },
        { "csPopupItemCollection.mScrollView", new[] { typeof(csPopupItemCollectionList) } }, { "csPopupItemCollectionSet.mScrollView", new[] { typeof(csPopupItemCollectionSetList) } },
        { "csPopupHeroInfoController.mHeroLvUpPopup", new[] { typeof(Animator) } },
        { "csPopupHeroSettingController.mScrollView", new[] { typeof(csPopupHeroSettingList) } }, { "csPopupDestinyController.mScrollView", new[] { typeof(csPopupDestinyList) } },
    };

    /// <summary>A button a tutorial highlights (it copies the button and listens to the copy's clicks).</summary>
    static readonly Type[] TutoButton = { typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button) };

    /// <summary>"Class.field" to the components the object wired there carries besides the field's own type (the code GetComponent&lt;&gt;s them from it).</summary>
    public static readonly Dictionary<string, Type[]> FieldComponents = new Dictionary<string, Type[]>
    {
        { "csCameraTracking.mProcamera2d", new[] { typeof(Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries) } },
        { "csTutorialPlayGame.mMovePosition_1", new[] { typeof(csTutorialInGameArrow) } },
        { "csTutorialPlayGame.mMovePosition_2", new[] { typeof(csTutorialInGameArrow) } },
        { "csPlayGameController.mGameFieldObject", new[] { typeof(csFieldBUFF_DEBUFF) } },
        { "csPopupWantedController.mCharAnim", new[] { typeof(UnityEngine.UI.Image) } },
        { "csPopupBossController.mMonOnList", new[] { typeof(UnityEngine.UI.Image) } },
        { "csPopupBossController.mMainDeathObj", new[] { typeof(UnityEngine.UI.Image) } },
        { "csSalaryBoxBase.mTwinklerContainer", new[] { typeof(SpriteRenderer) } }, { "csHeroBase.mSpriteTwinkler", new[] { typeof(SpriteRenderer) } },
        { "csMonsterBase.mSpriteTwinkler", new[] { typeof(SpriteRenderer) } },
        { "csPopupMinerInfo.mTutoEventObject_1", TutoButton }, { "csTutorialMine.mTutoEventObject_1", TutoButton }, { "csTutorialMine.mTutoEventObject_2", TutoButton },
        { "csPopupMinerList.mTutoEventObject_2", TutoButton }, { "csPopupMinerList.mTutoEventObject_3", TutoButton },
        { "csPopupLabList.mBtnObject", TutoButton },
        { "csPopupLabController.mTutorialEvent_2", TutoButton }, { "csPopupBossController.mTutoEventObject3", TutoButton },
        { "csPopupWantedController.mTutoEventObject3", TutoButton },
        { "csTutorialVillage.mMainEventObject_1", TutoButton }, { "csTutorialVillage.mMainEventObject_2", TutoButton },
        { "csPopupHeroPickController.mTutoBtnObject1", TutoButton }, { "csPopupHeroPickController.mResultObj", TutoButton },
        { "csPopupNotice.mTutoEventObject_1", TutoButton }, { "csPopupMapController.mTutoEventObject2", TutoButton },
        { "csPopupMapController.mTutoEventObject6", TutoButton },

        // The first village visit's middle: the party list, the hero info and the world-map shortcuts.
        { "csPopupHeroSettingList.mItemList", TutoButton }, { "csPopupHeroSettingController.mCloseBtnObject", TutoButton },
        { "csTutorialVillage.mMainEventObject_3", TutoButton }, { "csPopupHeroSettingController.mTutoEventObject1", TutoButton },
        { "csPopupHeroInfoController.mTutoEventObject2", TutoButton }, { "csPopupHeroInfoController.mTutoEventObject3_1", TutoButton },
        { "csPopupHeroInfoController.mTutoEventObject3", new[] { typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button), typeof(UnityEngine.EventSystems.EventTrigger), typeof(csPopupInventoryList) } },
        { "csPopupHeroInfoController.mTutoEventObject4", TutoButton }, { "csPopupHeroInfoController.mTutoEventObject6", new[] { typeof(UnityEngine.UI.Image) } },
        { "csPopupHeroInfoController.mTutoEventObject7", TutoButton },
        { "csTutorialVillage.mTutoBtnBattle", TutoButton }, { "csTutorialVillage.mTutoBtnDungeon", TutoButton },
        { "csTutorialVillage.mTutoBtnWannted", TutoButton }, { "csTutorialVillage.mTutoBtnMine", TutoButton },
        { "csTutorialMainGame.mMainEventObject_1", TutoButton }, { "csTutorialMainGame.mMainEventObject_2", TutoButton },
        { "csTutorialMainGame.mMainEventObject_3", TutoButton },

        // List rows the player presses one by one, and the dead heroes' portraits of the wanted reward.
        { "csPopupHeroInventory.mItemList", TutoButton }, { "csPopupLuciferPackController.mGetButton", TutoButton },
        { "csPopupWantedRewardController.mDeadCharObj", new[] { typeof(UnityEngine.UI.Image) } },
    };

    /// <summary>The call a button was given in the editor (its persistent onClick listener).</summary>
    static void OnClick(GameObject _button, UnityEngine.Events.UnityAction _call)
    {
        // The object must already carry a Button. Carry runs Build with the FieldComponents parts
        // (TutoButton for most keys that end up here) before the Settings action that calls this.
        _button.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(_call);
    }

    /// <summary>The open popup a button of a popup prefab belongs to (a clone's listeners still name the prefab's).</summary>
    static T Open<T>() where T : Component
    {
        // Resolved when the click happens, not when the listener is added. The listener sits on a
        // prefab, and mCurrentPopup then names the clone the player sees, so T is looked up on
        // that clone. A popup controller with an open popup is needed at click time.
        return csPopupController.GetPopupController().mCurrentPopup.GetComponent<T>();
    }

    /// <summary>
    /// Settings action for both monster prefabs. It runs after Build has added CharacterController,
    /// csCharacterRenderer, csCharacterMove and the monster script, so each GetComponent here finds
    /// its part.
    /// </summary>
    static void Monster(GameObject _prefab)
    {
        _prefab.tag = "Monster";
        // The prefab lists no csHPBase of its own, so GetComponent finds one of the added parts
        // that derives from it; that part is marked as a monster and its DestroyToDie flag is set.
        _prefab.GetComponent<csHPBase>().mCurrentCharType = csHPBase.CharacterType.CharacterType_Monster;
        _prefab.GetComponent<csHPBase>().DestroyToDie = true;
        // The mover's Body and the renderer both point at the monster script's mSpriteBody. The
        // Wire run inside Build filled that field when the prefab left it empty.
        _prefab.GetComponent<csCharacterMove>().Body = _prefab.GetComponent<csMonsterBase>().mSpriteBody.transform;
        _prefab.GetComponent<csCharacterRenderer>().mCharRenderer = _prefab.GetComponent<csMonsterBase>().mSpriteBody;
    }

    /// <summary>
    /// The wanted map's node graph: node 0 is wanted_01, nodes 50-61 are monster_01-12 (index 100+ in
    /// mPrivateIndex); wanted_01 links to monster_01, the monsters form a zigzag chain and 52-56 is a
    /// straight shortcut. Nodes 1-49 (no table rows) stay unlinked. The move confirmation starts hidden.
    /// </summary>
    static void WantedMap(GameObject _prefab)
    {
        // Runs as the PopupWanted prefab's Settings action, after Build has wired the controller,
        // so its lists and sub-objects already exist.
        csPopupWantedController wanted = _prefab.GetComponent<csPopupWantedController>();
        // Wire padded mTotalList to 62 entries (ListCounts gives
        // csPopupWantedController.mTotalList 62) before this runs, so indexes 0 to 61 exist.
        List<csPopupWantedList> nodes = wanted.mTotalList;
        // Links go both ways: each call adds each node's GameObject to the other's mLinkedNodes.
        // Calling link(a, b) and later link(b, a) would add the pair twice.
        Action<int, int> link = (a, b) => { nodes[a].mLinkedNodes.Add(nodes[b].gameObject); nodes[b].mLinkedNodes.Add(nodes[a].gameObject); };
        // Node 0 keeps private index 0, sits at the origin and is the only entry added to
        // mListCom.
        nodes[0].mPrivateIndex = 0;
        nodes[0].transform.localPosition = new Vector3(0f, 0f, 0f);
        wanted.mListCom.Add(nodes[0]);
        // Only entries 50 to 61 become monster nodes. Entries 1 to 49 keep their blank defaults
        // and get no links.
        for (int i = 50; i < 62; i++)
        {
            // Monster private indexes run from 100 to 111: node 50 gets 100 and node 61 gets 111.
            nodes[i].mPrivateIndex = i + 50;
            nodes[i].mNormal = false;
            // x steps by one from 1 to 12, and y is 0 for even nodes and 2 for odd ones, which
            // gives the zigzag. For example, node 51 sits at (2, 2) and node 52 at (3, 0).
            nodes[i].transform.localPosition = new Vector3(i - 49, i % 2 * 2f, 0f);
            wanted.mMonCom.Add(nodes[i]);
            // Node 50 links back to node 0, and each later node links to the one before it,
            // forming the chain 0-50-51-...-61.
            link(i, i == 50 ? 0 : i - 1);
        }
        // The extra edge 52-56 lets a path skip nodes 53 to 55.
        link(52, 56);
        // Blank left this sub-object active. Hiding it keeps it out of reach until the code shows
        // it.
        wanted.mMoveNoticePopup.SetActive(false);
    }

    /// <summary>
    /// The arena lobby: its party panel (with the party summary inside) and its sub-windows start
    /// closed; the buttons open them.
    /// </summary>
    static void PvpLobby(GameObject _prefab)
    {
        // Runs as the csPopupPvpController prefab's Settings action, after wiring has made every
        // panel below.
        csPopupPvpController lobby = _prefab.GetComponent<csPopupPvpController>();
        // Blank had parented the party summary to the lobby object. Moving it under the party
        // panel makes hiding the panel hide the summary too.
        lobby.mMyPartyInfoCom.transform.SetParent(lobby.mMyPartyInfoPopup.transform);
        // mUserPartyInfoPopup is a component field, hence .gameObject; the other four are
        // GameObject fields. All five start inactive, so only the lobby's own buttons can bring
        // them up.
        foreach (GameObject panel in new[] { lobby.mMyPartyInfoPopup, lobby.mUserPartyInfoPopup.gameObject, lobby.mEnemyPartyInfoPopup, lobby.mPvpInfoPopup, lobby.mPvpRewardInfoPopup })
        {
            panel.SetActive(false);
        }
    }

    /// <summary>
    /// The dungeon bag: its item info and bulk sale parts point to this window, not to a hero window's
    /// bag; the bulk sale sits in the bag itself, beside the item info.
    /// </summary>
    static void DungeonBag(GameObject _prefab)
    {
        // Runs as the PopupDungeonInventory prefab's Settings action, once Wire has filled the
        // info and bulk sale parts.
        csPopupDungeonInventory bag = _prefab.GetComponent<csPopupDungeonInventory>();
        // The bag object that Wire made for the info part is hidden before the reference to it is
        // dropped. The object stays in the hierarchy after the field stops pointing at it.
        bag.mInfoPopup.mInventory.gameObject.SetActive(false);
        // A single chained assignment clears mInventory on both the info part and the bulk sale
        // part.
        bag.mInfoPopup.mInventory = bag.mItemTypeSale.mInventory = null;
        // Whatever object wiring had placed it under, the bulk sale part now hangs directly under
        // the bag's root object.
        bag.mItemTypeSale.transform.SetParent(bag.transform);
    }

    /// <summary>A village tutorial's button: shown by its step, it calls the handler the step waits for.</summary>
    static void TutoStep(GameObject _button, UnityEngine.Events.UnityAction _call)
    {
        // The button is hidden, so a press can't reach it until the tutorial step activates it.
        // The listener is added now, so the button works as soon as it is shown.
        _button.SetActive(false);
        OnClick(_button, _call);
    }

    /// <summary>A Lucifer tier's claim button (the next one of the list): hidden until the pack shows it.</summary>
    static void LuciferTier(GameObject _button)
    {
        // The button is Carried before its list takes it, so the list's current Count is the
        // button's own index. The first button reads 0, and the sixth of the six that ListCounts
        // gives reads 5. Its parent is the popup object Blank placed it under.
        int tier = _button.transform.parent.GetComponent<csPopupLuciferPackController>().mGetButton.Count;
        _button.SetActive(false);
        // tier is captured as a number when the button is built, while the popup is looked up only
        // on click. The clone that is open receives that tier.
        OnClick(_button, () => Open<csPopupLuciferPackController>().ButtonActionGetItem(tier));
    }

    /// <summary>A skill row of the hero info, with the children the tutorial finds by name: "PlusButton"/"Off" (the skill's "+") and "ContentImage".</summary>
    static void SkillRow(GameObject _row)
    {
        // Plain GameObjects named as the tutorial looks them up: Off sits under PlusButton, and
        // PlusButton and ContentImage sit directly under the row.
        GameObject plus = new GameObject("PlusButton"), off = new GameObject("Off"), content = new GameObject("ContentImage");
        plus.transform.SetParent(_row.transform);
        off.transform.SetParent(plus.transform);
        content.transform.SetParent(_row.transform);
        // Built through Build, so the new Image and Button are wired like any other added part.
        // The Button must exist before the OnClick call below.
        Build(off, TutoButton);
        Build(content, new[] { typeof(UnityEngine.UI.Image) });
        // Always raises skill index 0, on the skill sub-popup of whichever hero info popup is open
        // at the click.
        OnClick(off, () => Open<csPopupHeroInfoController>().mSKillPopup.ButtonActionSkillUp(0));
    }

    /// <summary>An Animator on _obj whose clips end in animation events: _events in pairs of trigger and method.</summary>
    static Animator Events(GameObject _obj, params string[] _events)
    {
        // Reuses an Animator already on the object, such as one that Carries or Build put there,
        // instead of adding a second one.
        Animator animator = _obj.GetComponent<Animator>() ?? _obj.AddComponent<Animator>();
        // Arguments are read two at a time. Events(g, "Return", "GoToVillage") maps the trigger
        // Return to the method GoToVillage, and a trigger given again replaces its earlier method.
        for (int i = 0; i < _events.Length; i += 2)
        {
            animator.events[_events[i]] = _events[i + 1];
        }
        // The Animator is returned so that Settings can store it in the popup's own animator
        // field.
        return animator;
    }

    /// <summary>An animator whose clips (_triggers) end in a receiver's event, which passes _tag to the popup the animator belongs to.</summary>
    static void Received(GameObject _obj, string _tag, params string[] _triggers)
    {
        // A receiver is added to the animated object. Each trigger listed for it ends in the
        // receiver's EventListener method.
        csAnimationReceiver receiver = _obj.AddComponent<csAnimationReceiver>();
        // The listener is the csEventListener on the object's parent. For a wired field, that is
        // the popup Blank placed the object under. GetComponent also accepts a subclass there.
        receiver.mListener = _obj.transform.parent.GetComponent<csEventListener>();
        receiver.mTag = _tag;
        // Every trigger ends in the same receiver method, so one tag answers all of them. For
        // example, the world map's five Open clips all report ClearEnd.
        foreach (string trigger in _triggers)
        {
            Events(_obj, trigger, "EventListener");
        }
    }

    /// <summary>
    /// The shop's package rows in csInappItemController.InappItemReward's order: each row's product and
    /// the save key its purchase is recorded under (a "_Count" key allows three buys). The super stone
    /// pack's reward records none, so its row has none.
    /// </summary>
    static readonly string[,] ShopPacks =
    {
        { "salarykeeper_inapp_premium_card", "PremiumCard_Buy_State" }, { "salarykeeper_inapp_lifetime", "LifeTime_Buy_State" },
        { "salarykeeper_inapp_excellent_box", "ExcellentBox_Buy_Count" }, { "salarykeeper_inapp_premium_box", "PremiumBox_Buy_Count" },
        { "salarykeeper_inapp_ria_package", "RiaPackage_Buy_Count" }, { "salarykeeper_inapp_reiners_package", "ReinersPackage_Buy_Count" },
        { "salarykeeper_inapp_roxitor_package", "RoxitorPackage_Buy_Count" }, { "salarykeeper_inapp_maria_package", "MariaPackage_Buy_Count" },
        { "salarykeeper_inapp_superstonepack", string.Empty }, { "salarykeeper_inapp_tina_package", "TinaPackage_Buy_State" },
        { "salarykeeper_inapp_lucifer_package", "LuciferPackage_Buy_State" },
    };

    /// <summary>A package row (the next one of csPopupShopPackage.mPackageInfoObj) gets its product; its window starts closed.</summary>
    static void ShopPack(GameObject _row)
    {
        // The index comes from the list's current Count, because each row is Carried before it
        // joins mPackageInfoObj. The first row takes row 0 of ShopPacks and the eleventh takes row
        // 10, which matches the 11 entries ListCounts gives.
        int index = _row.transform.parent.GetComponent<csPopupShopPackage>().mPackageInfoObj.Count;
        foreach (string field in new[] { "mInappKey", "mBuyStateKey" })
        {
            // Both keys are private fields of csPopupShopPackInfo, so they are set by reflection:
            // column 0 of ShopPacks goes to mInappKey and column 1 to mBuyStateKey.
            typeof(csPopupShopPackInfo).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_row.GetComponent<csPopupShopPackInfo>(), ShopPacks[index, field == "mInappKey" ? 0 : 1]);
        }
        _row.SetActive(false);
    }

    /// <summary>Values a prefab (by name) or a scene object (by "Class.field") was saved with: tags and inspector settings the code reads.</summary>
    public static readonly Dictionary<string, Action<GameObject>> Settings = new Dictionary<string, Action<GameObject>>
    {
        // The lab's tutorial row is its list's first row (lab_item_01, which the tutorial raises).
        { "csPopupLabController", g => { csPopupLabController lab = g.GetComponent<csPopupLabController>(); UnityEngine.Object.Destroy(lab.mTutorialEvent_1); lab.mTutorialEvent_1 = lab.mListCom[0].gameObject; } },
        { "csTutorialPlayGame.mMovePosition_1", g => g.transform.localPosition = new Vector3(3f, 0f, 0f) },
        { "csTutorialPlayGame.mMovePosition_2", g => { g.transform.localPosition = new Vector3(-3f, 0f, 0f); g.GetComponent<csTutorialInGameArrow>().mTutoState = csTutorialPlayGame.PlayGameTuto.PlayGameTuto_MoveLeftDone; } },
        { "NewCharacterBase", g => { g.tag = "UserHero"; g.GetComponent<csPlayerMove>().Body = g.GetComponent<csNewCharacterController>().Body; } },
        { "MonsterBase", Monster }, { "BoxMonsterBase", Monster },
        { "SalaryBoxBase", g => g.GetComponent<csHPBase>().mCurrentCharType = csHPBase.CharacterType.CharacterType_SalaryBox },
        { "PopupWanted", WantedMap }, { "csPopupPvpController", PvpLobby },
        { "PopupDungeonInventory", DungeonBag },
        { "csTutorialMine.mTutoEventObject_1", g => OnClick(g, () => csMineController.GetMineController().mPopupMiner.ButtonActionSelectSlot(0)) },
        { "csTutorialVillage.mMainEventObject_1", g => OnClick(g, () => csVillageGameController.GetVillageContrller().mUIBottomController.ButtonActionHeroPickPopup()) },
        { "csPopupHeroPickController.mTutoBtnObject1", g => OnClick(g, g.transform.parent.gameObject.GetComponent<csPopupHeroPickController>().ButtonActionHeroPickNormal) },
        { "csPopupNotice.mTutoEventObject_1", g => OnClick(g, g.transform.parent.gameObject.GetComponent<csPopupNotice>().ButtonActionOk) },
        { "csPopupMinerInfo.mTutoEventObject_1", g => OnClick(g, () => Open<csPopupMinerInfo>().ButtonActionLvUp()) },
        { "csPopupMinerList.mTutoEventObject_2", g => OnClick(g, () => Open<csPopupMinerList>().ButtonActionSelectMiner(0)) },
        { "csPopupMinerList.mTutoEventObject_3", g => OnClick(g, () => Open<csPopupMinerList>().ButtonActionClose()) },

        // The first village visit's middle: an empty party slot opens the party list, whose first cell joins
        // the party; the hero info's tabs, its first inventory slot, the item's equip button, a skill row's
        // "+" (its asking to raise the skill is the notice the tutorial points at next) and the close button.
        { "csTutorialVillage.mMainEventObject_2", g => OnClick(g, () => csPopupController.GetPopupController().ShowHeroListPopup(false, string.Empty)) },
        { "csPopupHeroSettingList.mItemList", g => OnClick(g, g.GetComponent<csPopupHeroSettingListItem>().ButtonActionShowHeroInfoPopup) },
        { "csPopupHeroSettingController.mCloseBtnObject", g => OnClick(g, () => Open<csPopupHeroSettingController>().ButtonActionClose(false)) },
        { "csTutorialVillage.mMainEventObject_3", g => OnClick(g, () => csVillageGameController.GetVillageContrller().mUIBottomController.ButtonActionMainInfo()) },
        { "csPopupHeroSettingController.mTutoEventObject1", g => OnClick(g, () => Open<csPopupHeroSettingController>().ButtonActionMainInfo()) },
        { "csPopupHeroInfoController.mTutoEventObject2", g => OnClick(g, () => Open<csPopupHeroInfoController>().ButtonActionTapOn(1)) },
        { "csPopupHeroInfoController.mTutoEventObject3", g => OnClick(g, g.GetComponent<csPopupInventoryList>().ButtonActionInfo) },
        { "csPopupHeroInfoController.mTutoEventObject3_1", g => OnClick(g, () => Open<csPopupHeroInfoController>().mInventoryInfoPopup.ButtonActionEquip()) },
        { "csPopupHeroInfoController.mTutoEventObject4", g => OnClick(g, () => Open<csPopupHeroInfoController>().ButtonActionTapOn(2)) },
        { "csPopupHeroInfoController.mTutoEventObject6", SkillRow },
        { "csPopupHeroInfoController.mTutoEventObject7", g => OnClick(g, () => Open<csPopupHeroInfoController>().ButtonActionClose(false)) },
        // The village tutorials' buttons show only while their step waits; the main screen's highlights.
        { "csTutorialVillage.mTutoBtnBattle", g => TutoStep(g, () => csTutorialVillage.GetInstance().ButtonActionBattle()) },
        { "csTutorialVillage.mTutoBtnDungeon", g => TutoStep(g, () => csTutorialVillage.GetInstance().ButtonActionDungeon()) },
        { "csTutorialVillage.mTutoBtnWannted", g => TutoStep(g, () => csTutorialVillage.GetInstance().ButtonActionBattle_Wanted()) },
        { "csTutorialVillage.mTutoBtnMine", g => TutoStep(g, () => csTutorialVillage.GetInstance().ButtonActionMine()) },
        { "csTutorialMainGame.mMainEventObject_1", g => OnClick(g, g.transform.parent.GetComponent<csTutorialMainGame>().ButtonActionDefault) },
        { "csTutorialMainGame.mMainEventObject_2", g => OnClick(g, g.transform.parent.GetComponent<csTutorialMainGame>().ButtonActionDefault) },
        { "csTutorialMainGame.mMainEventObject_3", g => OnClick(g, g.transform.parent.GetComponent<csTutorialMainGame>().ButtonActionDefault) },

        // Each row's button calls its own row's handler; a Lucifer tier's button shows once its time is reached.
        { "csMainCharInfoCell.mSelectBtn", g => OnClick(g, g.transform.parent.GetComponent<csMainCharInfoCell>().ButtonActionSelectChar) },
        { "csPopupHeroInventory.mItemList", g => OnClick(g, g.GetComponent<csPopupInventoryList>().ButtonActionInfo) },
        { "csPopupLabList.mBtnObject", g => OnClick(g, g.transform.parent.GetComponent<csPopupLabList>().ButtonActionLevelUp) },
        { "csPopupLuciferPackController.mGetButton", LuciferTier },

        // Animation events: the clip a trigger starts ends by calling a method nothing in the code calls, on
        // a script beside the Animator (the popup's own, or a receiver passing its tag to the popup).
        { "PopupDungeonReward", g => g.GetComponent<csPopupPlayGetRewardController>().mRewardAnim = Events(g, "Return", "GoToVillage") },
        { "csPopupPvpRewardController", g => g.GetComponent<csPopupPvpRewardController>().mAnim = Events(g, "Auto_W", "AutoOn", "Auto_L", "AutoOn", "Auto_D", "AutoOn") },
        { "csPopupHeroInfoController.mSuperController", g => g.GetComponent<csPopupHeroSuperUpgradeController>().mAnim = Events(g, "On", "TemperEffOn") },
        { "csPopupHeroPickController.mLetterAnim", g => Received(g, "LetterOpen", "Show") },
        { "csPopupEquipShopController.mBoxAnim", g => Received(g, "BoxOpen", "Open") },
        { "csPopupMapController.mMapAnim", g => Received(g, "ClearEnd", "Open_1", "Open_2", "Open_3", "Open_4", "Open_5") },
        { "csPopupWantedController.mCharAnim", g => Received(g, "RightEnd", "Right") },

        // A sub-window that shows itself (gameObject.SetActive) starts hidden, out of a tap's reach; so
        // does what the code only turns on or fills.
        { "csPopupGemUseController.mGaugePoint", g => g.SetActive(false) },
        { "csPopupGemUseController.mGauge", g => g.GetComponent<UnityEngine.UI.Image>().fillAmount = 0f },
        { "csUIGameInfoControl_PVP.mCharInfoTeam_Container_0", g => g.SetActive(false) },
        { "csUIGameInfoControl_PVP.mCharInfoTeam_Container_1", g => g.SetActive(false) },
        { "DamageBase", g => g.GetComponent<csPoolingObjectBase>().mPoolingTag = csPoolingController.PoolingTag.PoolingTag_DamageLabel },
        { "DefaultHPGuage", g => g.GetComponent<csPoolingObjectBase>().mPoolingTag = csPoolingController.PoolingTag.PoolingTag_DefaultProgress },
        { "BoxHpGuage", g => g.GetComponent<csPoolingObjectBase>().mPoolingTag = csPoolingController.PoolingTag.PoolingTag_BoxHPProgress },
        { "CharaChargingGauge", g => g.GetComponent<csPoolingObjectBase>().mPoolingTag = csPoolingController.PoolingTag.PoolingTag_PlayerChargeProgress },
        { "PartyHpGauge", g => g.GetComponent<csPoolingObjectBase>().mPoolingTag = csPoolingController.PoolingTag.PoolingTag_PartyHPProgress },
        // A list's entry is made before it joins the list, so the count so far is its index.
        { "csMainGameController.mCharInfoContainer", g => g.GetComponent<csMainCharInfoCell>().mSlotIndex = g.transform.parent.GetComponent<csMainGameController>().mCharInfoContainer.Count },
        { "csPopupShopPackage.mPackageInfoObj", ShopPack }, { "csIntroController.mSelectCharObj", g => g.SetActive(false) },
        { "csPopupDestinyController.mScrollView", g => g.GetComponent<OneP.InfinityScrollView.InfinityScrollView>().totalNumberItem = 24 },
    };

    /// <summary>Sub-windows whose own Show method turns them on (gameObject.SetActive(true)): placed inside another window or scene, they start hidden.</summary>
    static readonly Type[] ShowsItself =
    {
        typeof(csPopupInventoryInfo), typeof(csPopupItemTypeSale), typeof(csPopupImmediatelyGetGold), typeof(csPopupShopEquipInfo),
        typeof(csPopupItemUpgrade), typeof(csPopupItemUpgradeSpell), typeof(csPopupItemCollectionSet), typeof(csPopupItemMakeSetting),
        typeof(csPopupMapInfo), typeof(csPopupMapBoxInfo), typeof(csPopupWantedInfo), typeof(csPopupSkillInfo), typeof(csPopupPvpUserHeroInfo),
        typeof(csPopupRewardInfo), typeof(csPopupHeroItemChange), typeof(csPopupHeroSuperUpgradeController), typeof(csPopupItemMakeController),
        typeof(csPopupHeroInventory),
    };

    /// <summary>"Class.field" of public fields the code sets itself at run time: a scene leaves them empty.</summary>
    public static readonly HashSet<string> CodeSet = new HashSet<string>
    {
        "csPlayerController.mMainMemeberController", "csPlayerController.mMainMemeberRenderer", "csNewCharacterController.mPlayerController",
        "csNewCharacterController.mTargetObject", "csNewCharacterController.mChargeProgress", "csNewCharacterController.mMainCharInfo",
        "csNewCharacterController.mHpProgress", "csNewCharacterController.mPartyInfo", "csPlayerMove.mTargetObject",
        "csPoolingObjectBase.mPoolingController", "csUIInGameCharInfo.mMainCharacterController", "csUIInGamePartyInfo.mHeroContoller", "csUIPlayGameBottomSkillCell.mMainCharacterController",
    };

    /// <summary>
    /// Holds the current scene's components and is refilled by each LayOut. Blank searches it for a
    /// wanted type, so prefab placeholders created later bind to whichever scene is loaded at that
    /// moment.
    /// </summary>
    static readonly List<Component> mLaidOut = new List<Component>();

    /// <summary>
    /// Must run before the first scene load, as it does in Program.Main; a scene loaded earlier
    /// would get no layout.
    /// </summary>
    public static void Install()
    {
        // Every loaded scene, including the first, is laid out by its name.
        SceneManager.sceneLoaded += (scene, mode) => LayOut(scene.name);
        // A placeholder gets the parts of the prefab named by its path's last segment: a path
        // "A/B/PopupShop" is looked up as "PopupShop" in Prefabs, and then in Settings.
        Resources.placeholderCreated += (path, prefab) =>
        {
            // The flag is set only while this prefab is built and is cleared afterwards, so scene
            // wiring still fills csPopupController fields.
            mBuildingPrefab = true;
            Carry(prefab, path.Substring(path.LastIndexOf('/') + 1), Prefabs);
            mBuildingPrefab = false;
        };
        Resources.spriteNames = SpriteSheet.Names;
    }

    public static void LayOut(string _sceneName)
    {
        // Cleared first, so the previous scene's components are no longer offered to Blank, even
        // when the new scene has no layout.
        mLaidOut.Clear();
        Dictionary<string, Type[]> objects;
        // An unknown scene name logs a warning and leaves the scene without objects.
        if (!Scenes.TryGetValue(_sceneName, out objects))
        {
            Debug.LogWarning("No layout for scene " + _sceneName);
            return;
        }
        // The made objects are kept aside so they can all be activated together at the end.
        List<GameObject> made = new List<GameObject>();
        foreach (KeyValuePair<string, Type[]> entry in objects)
        {
            GameObject obj = new GameObject(entry.Key);
            // Each object stays inactive while its components are added and wired, so scripts that
            // start on activation find their fields already filled.
            obj.SetActive(false);
            foreach (Type type in entry.Value)
            {
                // All of the scene's components enter mLaidOut before any wiring. This lets a
                // field refer to a component declared on a later object of the same scene.
                mLaidOut.Add(obj.AddComponent(type));
            }
            made.Add(obj);
        }
        // Each scene component is wired at depth 0 from a copy of the list; blanks made for its
        // fields are wired one level deeper.
        foreach (Component component in mLaidOut.ToArray())
        {
            Wire(component, 0);
        }
        // Activation comes last, once every object of the scene is complete.
        foreach (GameObject obj in made)
        {
            obj.SetActive(true);
        }
    }

    /// <summary>
    /// Adds only those of _types the object lacks, then wires only the added ones. A part already
    /// present is neither duplicated nor wired again: a TutoButton for an Image field adds just the
    /// Button.
    /// </summary>
    static void Build(GameObject _prefab, Type[] _types)
    {
        List<Component> added = new List<Component>();
        foreach (Type type in _types)
        {
            if (_prefab.GetComponent(type) == null)
            {
                added.Add(_prefab.AddComponent(type));
            }
        }
        // Wiring waits until every missing type has been added. A field of one new part can then
        // find another new part on the same object through Blank's search, which starts at the
        // owner.
        foreach (Component component in added)
        {
            // Depth restarts at 0 here, so Blank's depth limit counts only from the latest Build.
            Wire(component, 0);
        }
    }

    /// <summary>A prefab can't hold the scene's popup controller: its popups get it from SetPopup when opened.</summary>
    static bool mBuildingPrefab;

    /// <summary>Gives each field a scene would wire, and that is still empty, a blank object.</summary>
    public static void Wire(Component _component, int _depth)
    {
        // Walks the class and its bases and stops at the first type from the engine's assembly, so
        // engine fields are never filled. DeclaredOnly ties each field to the class that declares
        // it, so "Class.field" keys name that class: csPoolingObjectBase.mPoolingController in
        // CodeSet matches it for every subclass.
        for (Type type = _component.GetType(); type != null && type.Assembly != typeof(MonoBehaviour).Assembly; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Keeps Unity's serialization rules: public fields, and private ones marked
                // SerializeField, unless marked NonSerialized. CodeSet fields are left alone, and
                // so are csPopupController fields while a prefab is built.
                if (field.GetCustomAttribute<NonSerializedAttribute>() != null || !field.IsPublic && field.GetCustomAttribute<SerializeField>() == null || CodeSet.Contains(type.Name + "." + field.Name)
                    || mBuildingPrefab && field.FieldType == typeof(csPopupController))
                {
                    continue;
                }
                object value = field.GetValue(_component);
                int count;
                Type[] items;
                // A key missing from ListCounts leaves count 0, so a list keeps its current
                // entries and a null array becomes a zero-length one. A key missing from Carries
                // leaves items null, so nothing extra is carried.
                ListCounts.TryGetValue(type.Name + "." + field.Name, out count);
                Carries.TryGetValue(type.Name + "." + field.Name, out items);
                Type fieldType = field.FieldType;
                // A single GameObject or component field is filled only when it is empty. The
                // UnityEngine.Object comparison, whose == also counts destroyed objects as null,
                // is checked beside the plain null test.
                if (IsWired(fieldType) && (value == null || (value is UnityEngine.Object && (UnityEngine.Object)value == null)))
                {
                    // An event listener already in the same tree comes first, then Blank's result,
                    // and Carry then applies this field's FieldComponents and Settings. For a
                    // single field, count is passed as the row count, so a scroll view listed in
                    // both ListCounts and Carries gets that many rows.
                    field.SetValue(_component, Carry((object)Shared(fieldType, _component) ?? Blank(fieldType, field.Name, _component, _depth, items, count), type.Name + "." + field.Name));
                }
                else if (fieldType.IsArray && IsWired(fieldType.GetElementType()) && (value == null || count > 0 && ((Array)value).Length == 0))
                {
                    Array array = Array.CreateInstance(fieldType.GetElementType(), count);
                    for (int i = 0; i < count; i++)
                    {
                        // Elements are named by field and index, for example mCheckObj0 to
                        // mCheckObj2 for csIntroLanguage's three. Each gets its items on itself or
                        // in a single row, never in count rows.
                        array.SetValue(Carry(Blank(fieldType.GetElementType(), field.Name + i, _component, _depth, items), type.Name + "." + field.Name), i);
                    }
                    // The field receives the whole array at once, after all of its elements exist.
                    field.SetValue(_component, array);
                }
                else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>) && IsWired(fieldType.GetGenericArguments()[0]))
                {
                    // A null list is created here, but it is stored in the field only after the
                    // loop.
                    IList list = (IList)(value ?? Activator.CreateInstance(fieldType));
                    for (int i = list.Count; i < count; i++)
                    {
                        // Carry runs before Add. When the list is already in the field, a Settings
                        // action that reads the owner's list Count sees this entry's index, as
                        // ShopPack and LuciferTier use. Each csPopupHeroSettingList row gets its
                        // five mItemList entries this way, each with TutoButton parts and a click
                        // handler.
                        list.Add(Carry(Blank(fieldType.GetGenericArguments()[0], field.Name + i, _component, _depth, items), type.Name + "." + field.Name));
                    }
                    // The list is stored even when it was the existing one; for a newly created
                    // list this is its first assignment.
                    field.SetValue(_component, list);
                }
            }
        }
    }

    /// <summary>
    /// A sub-popup (an event listener) a prefab or scene holds once and wires into several fields:
    /// the one already made under the same root, if any.
    /// </summary>
    static Component Shared(Type _type, Component _owner)
    {
        // Only csEventListener types are shared. A field of any other type goes straight to Blank.
        if (!typeof(csEventListener).IsAssignableFrom(_type))
        {
            return null;
        }
        // Climbs to the topmost transform, which is the prefab or scene object the owner belongs
        // to.
        Transform root = _owner.transform;
        while (root.parent != null)
        {
            root = root.parent;
        }
        // Searches that whole tree, inactive objects included, because sub-windows made by Blank
        // may already be hidden.
        foreach (MonoBehaviour behaviour in root.gameObject.GetComponentsInChildren<MonoBehaviour>(true))
        {
            // The exact type is required, not a subclass. The first match is returned, so every
            // such field in the tree points at the same instance.
            if (behaviour.GetType() == _type)
            {
                return behaviour;
            }
        }
        return null;
    }

    /// <summary>
    /// Gives the object made for _key (a prefab's name, or a wired "Class.field") its parts from
    /// _parts (FieldComponents unless given) and then its saved Settings.
    /// </summary>
    static object Carry(object _blank, string _key, Dictionary<string, Type[]> _parts = null)
    {
        // A null from Blank (past the depth limit, or a window inside another window) passes
        // straight through and leaves the field empty.
        if (_blank == null)
        {
            return null;
        }
        // Blank returns either a GameObject or a component, and the parts and settings go on the
        // GameObject in both cases. When Blank returned an existing component, that shared object
        // receives them too.
        GameObject obj = _blank is GameObject ? (GameObject)_blank : ((Component)_blank).gameObject;
        Type[] types;
        // Prefab placeholders pass Prefabs and are keyed by prefab name; wired fields use
        // FieldComponents, keyed by "Class.field". Build skips types already present, so the
        // field's own type is not added twice.
        if ((_parts ?? FieldComponents).TryGetValue(_key, out types))
        {
            Build(obj, types);
        }
        Action<GameObject> setting;
        // Settings is looked up with the same key in both cases, and it runs after Build, so its
        // action can count on the parts just added.
        if (Settings.TryGetValue(_key, out setting))
        {
            setting(obj);
        }
        // The original value is returned, so the field gets a value of its own type rather than
        // the GameObject.
        return _blank;
    }

    static bool IsWired(Type _type)
    {
        // Fields of these types are wired: GameObject and concrete components. Abstract component
        // types are left alone, since Blank would have to AddComponent them.
        return _type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(_type) && !_type.IsAbstract);
    }

    /// <summary>
    /// A game component field takes the one the owner sits under (a prefab's root popup) or the
    /// scene's; otherwise a blank object is made, carrying _items.
    /// </summary>
    static object Blank(Type _type, string _name, Component _owner, int _depth, Type[] _items = null, int _rows = 0)
    {
        // Looks first on the owner's own object and then on each ancestor for the field's type. A
        // part inside a popup thus points back to its root popup, and a field typed as the owner's
        // own class gets the owner. GameObject and Transform fields skip this search.
        for (Transform up = _owner.transform; up != null && _type != typeof(GameObject) && _type != typeof(Transform); up = up.parent)
        {
            Component own = up.gameObject.GetComponent(_type);
            if (own != null)
            {
                return own;
            }
        }
        // Game script types go on to the scene's components, while engine types such as Image or
        // Text are always made new.
        if (_type != typeof(GameObject) && _type.Assembly != typeof(MonoBehaviour).Assembly)
        {
            for (Transform t = _owner.transform.parent; t != null; t = t.parent)
            {
                Component above = t.gameObject.GetComponent(_type);
                if (above != null)
                {
                    return above;
                }
            }
            // Find takes the first scene component that is of the wanted type or derives from it.
            Component existing = mLaidOut.Find(c => _type.IsInstanceOfType(c));
            // From depth 8 on, a game script field gets the scene's component or nothing, which
            // ends chains of sub-windows that keep wiring further sub-windows. Engine types are
            // still made at any depth.
            if (existing != null || _depth >= 8)
            {
                return existing;
            }
            // A window is a prefab of its own: a part inside another window points to none.
            if (_depth > 0 && typeof(csPopupBase).IsAssignableFrom(_type))
            {
                return null;
            }
        }
        // A new blank is named after its field (plus an index for list entries) and parented to
        // the owner; Received, ShopPack and LuciferTier later read that owner back as
        // transform.parent.
        GameObject obj = new GameObject(_name);
        obj.transform.SetParent(_owner.transform);
        if (_type == typeof(GameObject))
        {
            // A GameObject field carries its Carries types on the object itself.
            if (_items != null)
            {
                Build(obj, _items);
            }
            return obj;
        }
        // A Transform field gets the new object's own transform, with nothing added to it.
        if (_type == typeof(Transform))
        {
            return obj.transform;
        }
        Component component = obj.AddComponent(_type);
        // The new component is wired one level deeper straight away, so its own fields are filled
        // before ShowsItself hides it or rows are added.
        Wire(component, _depth + 1);
        // Types in ShowsItself start inactive, such as a csPopupInventoryInfo placed in a hero
        // window. They appear only once their own Show method activates them.
        if (Array.IndexOf(ShowsItself, _type) >= 0)
        {
            obj.SetActive(false);
        }
        // Math.Max makes at least one row whenever items are given. A single field with ListCounts
        // 10 and Carries types gets ten children, mScrollViewRow0 to mScrollViewRow9, and without
        // items no rows are made.
        for (int i = 0; _items != null && i < Math.Max(_rows, 1); i++)
        {
            GameObject row = new GameObject(_name + "Row" + i);
            row.transform.SetParent(obj.transform);
            Build(row, _items);
        }
        // The component is returned rather than its GameObject, so it matches the field's type.
        return component;
    }
}
