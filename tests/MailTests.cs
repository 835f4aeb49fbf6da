/*
 * Checks the mailbox against the test server. Every case logs a guest into the village first; most
 * then add mail, either locally through the mail controller or on the server through
 * SendServerMail, reopen the popup and wait for the mail count before they read rows. OpenMailbox
 * sets mPopup, which Row and the assertions read, so it must run before either of them. A claim is
 * judged by the currency counts, the stored local mail and the system messages it leaves behind.
 */
using System.Collections.Generic;
using UnityEngine;
using Valvivel.JSON;
using Xunit;
using T = csCashItemInfoManager.CashStateType;

public class MailTests : VillagePlayerTest
{
    /// <summary>
    /// Null until a case has opened the mailbox through OpenMailbox.
    /// </summary>
    csMailPopupController mPopup;

    /// <summary>
    /// Posts one mail through the mail controller's coroutine and blocks until its callback has
    /// run. The callback sets the flag whatever the result and status are, so only completion is
    /// checked, and the case fails if the callback has not come within five seconds.
    /// </summary>
    static void SendServerMail(string _type, string _key, string _count)
    {
        csMailController mail = csMailController.GetMailController();
        bool sent = false;
        JSONObject info = new JSONObject(new Dictionary<string, string> { { "Key", _key }, { "Type", _type }, { "Count", _count } });
        mail.StartCoroutine(mail.SendLocalMailToServer((_result, _status) => sent = true, info, "Text524", "Text525"));
        Assert.True(EngineLoop.RunUntil(() => sent, 5f));
    }

    /// <summary>The village's mail button shows the popup, which fetches the list.</summary>
    void OpenMailbox(int _count)
    {
        mPopup = csMailController.GetMailController().mMailPopupController;
        // Turning the popup off first makes the next SetActive(true) enable it again even when it
        // is already shown, so the list is fetched anew on every call.
        mPopup.gameObject.SetActive(false);
        mPopup.gameObject.SetActive(true);
        // _count is the full total once the fetch is done. For example, LoginWithTwoMails waits
        // for 3: the attendance mail, the local gold mail and the server honor mail.
        Assert.True(EngineLoop.RunUntil(() => csMailController.GetMailController().GetMailCount() == _count, 5f));
    }

    /// <summary>
    /// A guest login, then the village, which mails the first attendance reward (three times the
    /// income of 50), a local mail of 500 gold and a server mail of 300 honor.
    /// </summary>
    void LoginWithTwoMails()
    {
        LoginToVillage();
        csMailController.GetMailController().SendLocalMail(null, new Dictionary<string, string> { { "Key", "Gold" }, { "Type", "Gold" }, { "Count", "500" } }, "Text1134", "Text1098", "Test");
        SendServerMail("Honor", "Honor", "300");
        OpenMailbox(3);
    }

    csMailList Row(int _index)
    {
        // Rows come back in display order, so index 0 is the first mail listed.
        return mPopup.mScroll.PumbaGetItemList()[_index].GetComponent<csMailList>();
    }

    [Fact]
    public void TheMailboxListsLocalMailThenServerMail()
    {
        LoginWithTwoMails();
        Assert.False(mPopup.mNoneText.activeSelf);
        // Row 0 is the attendance reward: three times the income of 50 gives x150. It shares the
        // title Text524 with the server mail in row 2.
        Assert.Equal(LO.UILabelString("Text524"), Row(0).mItemTitle.text);
        Assert.Equal("x150", Row(0).mItemCount.text);
        Assert.Equal(LO.UILabelString("Text1134"), Row(1).mItemTitle.text);
        Assert.Equal("x500", Row(1).mItemCount.text);
        Assert.Equal(LO.UILabelString("Text524"), Row(2).mItemTitle.text);
        // The server mail is listed after both local ones, and it is the only row whose time label
        // is checked.
        Assert.Equal("D-29", Row(2).mItemTime.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ClaimingAServerMailGrantsItAndDeletesItOnTheServer()
    {
        LoginWithTwoMails();
        // Row 2 is the honor mail from the server. Its claim goes through the server, hence the
        // fifteen-second wait for the count to drop from 3 to 2.
        Row(2).ButtonActionRead();
        Assert.True(EngineLoop.RunUntil(() => csMailController.GetMailController().GetMailCount() == 2, 15f));
        Assert.Equal(300, Count(T.CashStateType_HONOR));
        // mGetItemCount is the popup's label for the amount just claimed.
        Assert.Equal("x300", mPopup.mGetItemCount.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ClaimAllEmptiesTheMailbox()
    {
        LoginWithTwoMails();
        // The village's test-mail button adds a local mail of 100 gold.
        csVillageGameController.GetVillageContrller().ButtonActionTestLocalMail();
        // MailReset fetches again, so the fourth mail appears without reopening the popup.
        mPopup.MailReset();
        Assert.True(EngineLoop.RunUntil(() => csMailController.GetMailController().GetMailCount() == 4, 5f));
        mPopup.ButtonActionAllRead();
        Assert.True(EngineLoop.RunUntil(() => csMailController.GetMailController().GetMailCount() == 0, 15f));
        Assert.Equal(300, Count(T.CashStateType_HONOR));
        // Gold is the sum of the three gold mails: 150 from attendance, 500 local and 100 from the
        // test button, 750 in all.
        Assert.Equal(150 + 500 + 100, Count(T.CashStateType_GOLD));
        // A claimed local mail is cleared from the player's store, so its first slot reads empty.
        Assert.Equal(string.Empty, Secure.GetString("Local_Mail_0"));
        Assert.True(mPopup.mNoneText.activeSelf);
        Assert.Equal(LO.UILabelString("Text1097"), SystemMessage());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AStorePurchaseDeliveredByMailIsGrantedOnClaim()
    {
        LoginToVillage();
        // An Inapp mail names a store product and a count. The mailbox holds it next to the
        // attendance mail, which makes 2 rows, with this mail as row 1.
        SendServerMail("Inapp", "salarykeeper_inapp_3300", "2");
        OpenMailbox(2);
        Row(1).ButtonActionRead();
        Assert.True(EngineLoop.RunUntil(() => csMailController.GetMailController().GetMailCount() == 1, 15f));
        // Each of the two purchases of this product is expected to give 96 gems, 192 in all.
        Assert.Equal(2 * 96, Count(T.CashStateType_GEM));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ACouponIsRedeemedOnceThenRefused()
    {
        LoginToVillage();
        // Registers the code on the test server with the reward key it grants.
        mServer.Coupons["SAKTEST01"] = "PRE_Evnt_01";
        Popups.ShowSettingPopup();
        csPopupSetting setting = Popup<csPopupSetting>();
        // Opens the coupon input; ButtonActionCouponEnd then submits whatever mInputText holds.
        setting.ButtonActionCoupon(true);
        setting.mInputText.text = "SAKTEST01";
        setting.ButtonActionCouponEnd();
        Assert.True(EngineLoop.RunUntil(() => Count(T.CashStateType_GEM) == 50, 5f));
        // Besides the 50 gems, the coupon adds one equipment item.
        Assert.Equal(1, csEquipItemManager.GetEquipItemList().Count - 1);
        // A second submit of the same code must be refused with Text1302 and must grant nothing.
        setting.ButtonActionCouponEnd();
        Assert.True(EngineLoop.RunUntil(() => SystemMessage() == LO.UILabelString("Text1302"), 5f));
        Assert.Equal(50, Count(T.CashStateType_GEM));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FreeGemMailAboveTheLabCapStaysInTheMailbox()
    {
        LoginToVillage();
        // The lab item value caps the free gems a mail may grant. A mail of cap + 1, for example
        // 101 for a cap of 100, must be refused.
        int cap = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
        csMailController.GetMailController().SendLocalMail(null, new Dictionary<string, string> { { "Key", "GemFree" }, { "Type", "GemFree" }, { "Count", (cap + 1).ToString() } }, "Text1134", "Text1098", "Test");
        OpenMailbox(2);
        Row(1).ButtonActionRead();
        Assert.Equal(LO.UILabelString("Text1363"), SystemMessage());
        Assert.Equal(0, Count(T.CashStateType_GEMFREE));
        // The refused mail keeps its stored record at Local_Mail_1, so it stays in the mailbox.
        Assert.NotEqual(string.Empty, Secure.GetString("Local_Mail_1"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AMinerMailJoinsTheRosterOnClaim()
    {
        LoginToVillage();
        // A Hero mail whose key names a miner; claiming it must add that key to the enabled
        // miners.
        SendServerMail("Hero", "miner_03", "1");
        OpenMailbox(2);
        Row(1).ButtonActionRead();
        Assert.True(EngineLoop.RunUntil(() => csMailController.GetMailController().GetMailCount() == 1, 15f));
        Assert.Contains("miner_03", csMinerInfoManager.GetEnableMinerKeyList());
        // The claim also shows the hero-get popup under the popup controller.
        Assert.NotEmpty(mPopup.mPopupController.GetComponentsInChildren<csPopupHeroGet>());
        Assert.Empty(EngineLoop.Exceptions);
    }
}
