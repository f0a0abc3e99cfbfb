/*
 * Turns server replies into player state and UI updates. Each Send or Request method builds a
 * message and sends it through a NetworkManager channel, and the matching reply handler writes the
 * result into Player fields, the shared PPTL holder and whichever panels are currently shown.
 * Special-item use keeps the table id of the item last sent in SpecialUseItemID, so the reply can
 * deduct that item and refresh the bag. The boss-hunt and power-ranking replies read PPTL flags
 * that the caller has to set before sending. Lineup viewing builds a separate Player from a
 * received save record or from robot JSON. The last four methods derive an attribute array and
 * set-wide star, enhance and refine levels from the six equipped items.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Messages;

public partial class Player : SGPerson
{
    #region 请求好友信息

    /// <summary>
    /// Maps each friend-request result string to a text-table notice. Results not listed here give
    /// the player no feedback at all. Every branch needs NoticePanel, so the handler returns before
    /// anything else when that panel does not exist.
    /// </summary>
    public void OnRequestFriendToOtherReply(RequestFriendToOtherMsgReply reply)
    {
        if (NoticePanel.Instance == null)
        {
            return;
        }

        // Only success hides the request panel. After every failure notice the panel is left as it
        // is.
        if (reply.result == "ok")
        {
            //提示发送成功
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80115), 0);

            //关闭请求界面
            if (FriendRequestPanel.instance && FriendRequestPanel.instance.IsShow())
            {
                FriendRequestPanel.instance.Hide();
            }
        }
        else if (reply.result == "samename")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80116), 0);
        }
        else if (reply.result == "unfind")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80117), 0);
        }
        else if (reply.result == "haveinfo")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80118), 0);
        }
        else if (reply.result == "noinfo")
        {
            // noinfo reuses the same text id as unfind, so the player sees the same message for
            // both results.
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80117), 0);
        }
        else if (reply.result == "isfriend")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80119), 0);
        }
        else if (reply.result == "isrequest")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80120), 0);
        }
        else if (reply.result == "friendmax")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80121), 0);
        }
        else if (reply.result == "levelerror")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80122), 0);
        }
        else if (reply.result == "otherlevelerror")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80123), 0);
        }
    }
    #endregion


    #region 物品使用
    /// <summary>
    /// Table id of the item in the most recent special-use request. The reply handler deducts and
    /// refreshes this id. A single property holds it, so only one outstanding request can be
    /// tracked.
    /// </summary>
    public int SpecialUseItemID
    {
        get;
        set;
    }
    /// <summary>
    /// Sends a use request for the stack identified by itemMongodbID, with the count sent as a
    /// string. The card and selected-item ids are optional parameters, used only by items that need
    /// them. excelID is stored first, so a second call before the reply arrives replaces the id the
    /// reply will act on.
    /// </summary>
    public void SendUseSepcialItemMsg(int excelID,string itemMongodbID, string num, string cardMongodbID = "", string seclectItemID = "")
    {
        SpecialUseItemID = excelID;
        UseSpecialuseitemMsg msg = new UseSpecialuseitemMsg();
        msg.param = new Dictionary<string, string>();
        msg.param["itemmongoid"] = itemMongodbID;
        msg.param["usenum"] = num;
        msg.param["cardmongoid"] = cardMongodbID;
        msg.param["selectitemid"] = seclectItemID;
        NetworkManager.Instance.useItem.SendMessage(msg);
    }

    /// <summary>
    /// Dispatches on reply.type, with each type carrying a different kind of effect in
    /// reply.newValue. Most branches deduct reply.num of SpecialUseItemID locally and then refresh
    /// the bag through RefreshBagPanelCallBK. An ok result with an unlisted type does nothing. Any
    /// result other than ok or notfounditem only refreshes the bag.
    /// </summary>
    void OnUseItemMsgReply(UseSpecialuseitemMsgReply reply)
    {
        if (reply.result == "ok")
        {
            switch (reply.type)
            {
                // Type 0 updates the battle score only when the server sends a positive value. It
                // reopens the normal panel rather than the consume panel, and this branch makes no
                // MinusItemNum call.
                case 0:
                    if (reply.battlePpint > 0)
                    {
                        BATTLESCROE = reply.battlePpint;
                    }

                    RefreshBagPanelCallBK(SpecialUseItemID, false, true);
                    break;
                case 1:
                    // The gain is the server's new total minus the local total, so it has to be
                    // computed before LuckyDrawPoint is overwritten. For example, 30 held and a
                    // new total of 45 puts 15 on the award panel.
                    int newLuckyDrawPoint = Int32.Parse(reply.newValue);
                    int added = newLuckyDrawPoint - LuckyDrawPoint;
                    LuckyDrawPoint = newLuckyDrawPoint;
                    MinusItemNum(SpecialUseItemID, reply.num);
                    // The award popup and consume panel appear only while the bag is open. The
                    // point total and the item count are updated either way.
                    if (BagPanel.Instance && BagPanel.Instance.IsShow())
                    {
                        GetAwardPanel.Instance.SetItemToPanel((int)ENUM_ITEMEXCELTYPE.ITEMEXCELTYPE_DIVINECOFFER, added, false);
                        GetAwardPanel.Instance.ShowAwardPanel();

                        RefreshBagPanelCallBK(SpecialUseItemID, true, false);
                    }
                    break;
                case 2:
                    int newBountyTokenCnt = Int32.Parse(reply.newValue);
                    // BountyCount is read before SetBountyCount replaces it. With 2 held and a new
                    // total of 7, the notice shows 5 between its two text pieces.
                    int addedBountytoken = newBountyTokenCnt - BountyCount;
                    SetBountyCount(newBountyTokenCnt);
                    MinusItemNum(SpecialUseItemID, reply.num);
                    // The bounty panel and the bag can both be open, and each gets its own
                    // refresh. The confirmation dialog is updated only while the bounty panel is
                    // showing.
                    if (BountyTaskPanel.Instance && BountyTaskPanel.Instance.IsShow())
                    {
                        BountyTaskPanel.Instance.RefreshUI();
                        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80096)+addedBountytoken + DataTableManager.Instance.GetTxtDataByID(80124), 0);
                        if (ExchangeOrUseMakeSurePanel.Instance && ExchangeOrUseMakeSurePanel.Instance.IsShow())
                        {
                            ExchangeOrUseMakeSurePanel.Instance.UpdateInfo();
                        }
                    }
                    if (BagPanel.Instance && BagPanel.Instance.IsShow())
                    {
                        GetAwardPanel.Instance.SetItemToPanel((int)ENUM_ITEMEXCELTYPE.ENUM_ITEMEXCELTYPE_WANTEDTOKEN, addedBountytoken, false);
                        GetAwardPanel.Instance.ShowAwardPanel();

                        RefreshBagPanelCallBK(SpecialUseItemID, true, false);
                    }
                    break;
                case 3:
                    int newCitySiegeToken = Int32.Parse(reply.newValue);
                    // Follows the bounty pattern: take the difference first, then call
                    // SetCitySiegeToken, then deduct the used items.
                    int addedCitysiegetoken = newCitySiegeToken - CitySiegeToken;
                    SetCitySiegeToken(newCitySiegeToken);
                    MinusItemNum(SpecialUseItemID, reply.num);
                    // OpenOccupy and the notice happen only while the siege panel is showing. The
                    // bag gets its award popup separately, in the next block.
                    if (SiegePanel.Instance != null && SiegePanel.Instance.IsShow())
                    {
                        SiegePanel.Instance.OpenOccupy();
                        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80096) + addedCitysiegetoken + DataTableManager.Instance.GetTxtDataByID(80125), 0);
                        if (ExchangeOrUseMakeSurePanel.Instance && ExchangeOrUseMakeSurePanel.Instance.IsShow())
                        {
                            ExchangeOrUseMakeSurePanel.Instance.UpdateInfo();
                        }
                    }

                    if (BagPanel.Instance && BagPanel.Instance.IsShow())
                    {
                        GetAwardPanel.Instance.SetItemToPanel((int)ENUM_ITEMEXCELTYPE.ENUM_ITEMEXCELTYPE_CITYSIEGETOKEN, addedCitysiegetoken, false);
                        GetAwardPanel.Instance.ShowAwardPanel();

                        RefreshBagPanelCallBK(SpecialUseItemID, true, false);
                    }
                    break;
                // Types 4 and 6 deliver a JSON list of granted items. Each item is sorted by id /
                // 10000 into fashion, ordinary item or card before it is added, and all entries
                // are shown together in one award popup.
                case 4:
                case 6:
                    TempItemInfos ranTemp = new TempItemInfos();
                    // JsonFx parses newValue into TempItemInfos, and its items collection is
                    // iterated directly.
                    ranTemp = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.newValue);
                    foreach (ItemSaveInfo info in ranTemp.items)
                    {
                        // An id whose quotient by 10000 is 4 (for example 40012 / 10000 = 4) takes
                        // the fashion path. The bag lookup runs before AddItem, so it sees what
                        // was owned before this grant.
                        if (info.id / 10000 == 4)
                        {
                            Item fashion = FindFashionEquipFromBagByID(info.id) as Item;
                            if (fashion != null)
                            {
                                // An owned fashion is shown under the bag item's ID with the last
                                // flag true. An unowned one is shown under the granted id with
                                // that flag false.
                                GetAwardPanel.Instance.SetItemToPanel(fashion.ID, 1, false, false, true, true);
                            }
                            else
                            {
                                GetAwardPanel.Instance.SetItemToPanel(info.id, 1, false, false, true, false);
                            }
                            AddItem(info);
                        }
                        else if(info.id/10000 != 2)
                        {
                            // The granted id is mapped through FakeItem.GetTrueItemID and written
                            // back into info. The table lookup, both counts and AddItem therefore
                            // all use the same id.
                            info.id = FakeItem.GetTrueItemID(info.id);
                            ItemData data = DataTableManager.Instance.GetItemDataByID(info.id);
                            int preNum = GetItemNumByExcelID(info.id);
                            AddItem(info);
                            int curNum = GetItemNumByExcelID(info.id);
                            // Counting before and after AddItem gives the amount actually added.
                            // For example, 12 before and 17 after shows 5.
                            int addtedNum = curNum - preNum;
                            // A difference of zero or less is still displayed as 1, so every
                            // granted entry appears on the popup with a positive count.
                            if (addtedNum <= 0)
                            {
                                addtedNum = 1;
                            }
                            //如果不是英雄卡
                            GetAwardPanel.Instance.SetItemToPanel(data.id, addtedNum, false);
                        }
                        else
                        {
                            // A quotient of 2 is looked up as card data. Ids without a card row
                            // are neither shown nor added.
                            CardData card = DataTableManager.Instance.GetCardDataByID(info.id);
                            if (card != null)
                            {
                                // The ownership check runs before AddItem. That order is what
                                // separates an already-owned card (fourth argument true) from a
                                // first-time one (false).
                                Card cardInfo = FindCardFromBagByID(info.id) as Card;
                                //如果重复
                                if (cardInfo != null && cardInfo.haveCard) 
                                {
                                    GetAwardPanel.Instance.SetItemToPanel(card.id, 1, true, true);
                                }
                                else//如果第一次获得
                                {
                                    GetAwardPanel.Instance.SetItemToPanel(card.id, 1, true, false);
                                }
                                AddItem(info);
                            }
                        }
                    }
                    // One popup shows every entry queued in the loop. After that, the used items
                    // are deducted and the bag is refreshed with the consume panel.
                    GetAwardPanel.Instance.ShowAwardPanel();
               
                    MinusItemNum(SpecialUseItemID, reply.num);
                    RefreshBagPanelCallBK(SpecialUseItemID, true, false);
                    break;
                case 5:
                    // The energy gain is the new value minus current Energy, taken before
                    // SetEnergy. The notice is shown whether or not any panel is open.
                    int curenergy = Int32.Parse(reply.newValue);
                    int energyplus = curenergy - Energy;
                    SetEnergy(curenergy);
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80096) + energyplus + DataTableManager.Instance.GetTxtDataByID(80126), 0);
                    MinusItemNum(SpecialUseItemID, reply.num);
                    RefreshBagPanelCallBK(SpecialUseItemID, true, false);
                    break;
                // Type 7 carries VIP data as JSON. Level and experience always update, and
                // ordertype decides what else changes.
                case 7:
                    MyVipInfo vip = new MyVipInfo();
                    vip = JsonFx.Json.JsonReader.Deserialize<MyVipInfo>(reply.newValue);
                    Player.instance.SetVIPLevel(vip.viplevel);
                    Player.instance.SetVipExp(vip.vipexp);
                    // With ordertype 1, a first-pay flag is added only when the table id is in the
                    // configured first-pay award list and is not already flagged. A repeat of the
                    // same id therefore adds no second flag.
                    if (vip.ordertype == 1)
                    {
                        if (GameConfigManager.gameConfig.firstpayawardids.Contains(vip.tableid) && !ContainsFirstPayFlag(vip.tableid))
                        {
                            AddFirstPayFlag(vip.tableid);
                        }
                    }
                    else
                    {
                        // Any other ordertype replaces the saved month-card list with the one from
                        // the reply.
                        PLAYERSAVEINFO.monthcardlist = vip.monthCard;
                    }

                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80127), 0);
                    MinusItemNum(SpecialUseItemID, reply.num);
                    // Only the consume panel is requested here; the normal-panel flag keeps its
                    // default of false.
                    RefreshBagPanelCallBK(SpecialUseItemID, true);
                    break;
                // Type 8 repeats the item-list handling of types 4 and 6 on its own parsed copy. A
                // change to one of these loops has to be mirrored in the other.
                case 8:
                    TempItemInfos ranTempData = new TempItemInfos();
                    ranTempData = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.newValue);
                    foreach (ItemSaveInfo info in ranTempData.items)
                    {
                        if (info.id / 10000 == 4)
                        {
                            Item fashion = FindFashionEquipFromBagByID(info.id) as Item;
                            if (fashion != null)
                            {
                                GetAwardPanel.Instance.SetItemToPanel(fashion.ID, 1, false, false, true, true);
                            }
                            else
                            {
                                GetAwardPanel.Instance.SetItemToPanel(info.id, 1, false, false, true, false);
                            }
                            AddItem(info);
                        }
                        else if (info.id / 10000 != 2)
                        {
                            // As in the earlier loop, the id is mapped before the table lookup and
                            // the before/after counts.
                            info.id = FakeItem.GetTrueItemID(info.id);
                            ItemData data = DataTableManager.Instance.GetItemDataByID(info.id);
                            int preNum = GetItemNumByExcelID(info.id);
                            AddItem(info);
                            int curNum = GetItemNumByExcelID(info.id);
                            int addtedNum = curNum - preNum;
                            if (addtedNum <= 0)
                            {
                                addtedNum = 1;
                            }
                            //如果不是英雄卡
                            GetAwardPanel.Instance.SetItemToPanel(data.id, addtedNum, false);
                        }
                        else
                        {
                            // Card ids without a table row are skipped here as well, and are not
                            // added to the bag.
                            CardData card = DataTableManager.Instance.GetCardDataByID(info.id);
                            if (card != null)
                            {
                                Card cardInfo = FindCardFromBagByID(info.id) as Card;
                                //如果重复
                                if (cardInfo != null && cardInfo.haveCard)
                                {
                                    GetAwardPanel.Instance.SetItemToPanel(card.id, 1, true, true);
                                }
                                else//如果第一次获得
                                {
                                    GetAwardPanel.Instance.SetItemToPanel(card.id, 1, true, false);
                                }
                                AddItem(info);
                            }
                        }
                    }
                    GetAwardPanel.Instance.ShowAwardPanel();

                    MinusItemNum(SpecialUseItemID, reply.num);
                    RefreshBagPanelCallBK(SpecialUseItemID, true, false);
                    break;
            }
        }
        else if (reply.result == "notfounditem")
        {
            // A missing item only shows a notice; the bag is not refreshed on this path.
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80128), 0);
        }
        else
        {
            // Every other failure result refreshes the bag without showing a notice.
            BagPanel.Instance.Refresh();
        }
    }

    /// <summary>
    /// Always refreshes the bag. It then reopens the consume panel, the normal panel or both, but
    /// only while the player still holds some of itemID. Using the last 3 of 3 leaves a count of 0,
    /// so neither panel is reopened. Callers run it after MinusItemNum, so the count it checks
    /// already reflects the deduction.
    /// </summary>
    void RefreshBagPanelCallBK(int itemID, bool showConsumePanel = false, bool showNormalPanel = false)
    {
        BagPanel.Instance.Refresh();
        if (showConsumePanel)
        {
            int curNum = GetItemNumByExcelID(itemID);
            if (ConsumePanel.Instance && curNum > 0)
            {
                ConsumePanel.Instance.Show();
                ConsumePanel.Instance.UpdateCurNumText();
            }
        }

        if (showNormalPanel)
        {
            int curNum = GetItemNumByExcelID(itemID);
            if (NormalPanel.Instance && curNum > 0)
            {
                NormalPanel.Instance.Show();
                NormalPanel.Instance.UpdatNumText();
            }
        }
    }
    #endregion
    #region 抢粮信息

    public void SendRequestMyTFInfoMsg()
    {
        RequestMyInfo msg = new RequestMyInfo();
        NetworkManager.Instance.requestMyTFInfo.SendMessage(msg);
    }

    /// <summary>
    /// On ok, the reply's info and index are stored in PPTL. The cached list is replaced only when
    /// the reply carries one, so a reply without cacheinfos keeps the previous list. The open
    /// panels are then asked to update.
    /// </summary>
    public void OnRequestMyTFInfoMsgReply(RequestMyInfoReply reply)
    {
        if (reply.result == "ok")
        {
            PPTL.myGrainInfo = reply.info;
            PPTL.myGrabGrainIndex = reply.index;
            if(reply.cacheinfos != null)
            {
                PPTL.grabGrainInfoList = reply.cacheinfos;
            }
            if (GrabGrainPanel.Instance && GrabGrainPanel.Instance.IsShow())
            {
                GrabGrainPanel.Instance.UpdatePanelInfo();
            }
            if(ActivityPanel.Instance && ActivityPanel.Instance.IsShow())
            {
                ActivityPanel.Instance.UpdateGrabGrainFlag();
            }
        }
        else if (reply.result == "error")
        {
            if (GrabGrainPanel.Instance && GrabGrainPanel.Instance.IsShow())
            {
                GrabGrainPanel.Instance.UpdatePanelInfo();
            }
            if (ActivityPanel.Instance && ActivityPanel.Instance.IsShow())
            {
                ActivityPanel.Instance.SetGrabBrainFlagState(false);
            }
        }
        else if (reply.result == "notinfo")
        {
            if (GrabGrainPanel.Instance && GrabGrainPanel.Instance.IsShow())
            {
                GrabGrainPanel.Instance.UpdatePanelInfo();
            }
            if (ActivityPanel.Instance && ActivityPanel.Instance.IsShow())
            {
                ActivityPanel.Instance.SetGrabBrainFlagState(false);
            }
        }
    }

    #endregion
    #region 猎魔行动

    /// <summary>
    /// Asks for boss-hunt info. Set PPTL.getBHPInfoType before calling, because the reply handler
    /// reads it to decide which panel to touch.
    /// </summary>
    public void GetHuntingInfo()
    {
        GetBossHuntingInfoMsg msg = new GetBossHuntingInfoMsg();
        NetworkManager.Instance.getBossHuntingInfo.SendMessage(msg);
    }

    /// <summary>
    /// With getBHPInfoType 0, only the activity panel's boss flag is updated. With 1, the
    /// boss-hunting panel is refreshed on ok, and on any failure ShowPanel switches back to the
    /// activity panel. Values other than 0 and 1 leave the UI untouched.
    /// </summary>
    public void GetHuntingInfoReply(Messages.GetBossHuntingInfoMsgReply reply)
    {
        if (reply.result == "ok")
        {
            // PPTL.ShowInitBHP receives the whole reply, and the manager gets costhp, before
            // either panel is asked to update.
            PPTL.ShowInitBHP(reply);
            BossHuntingManage.instance.costhp = reply.costhp;
            if (PPTL.getBHPInfoType == 0)
            {
                ActivityPanel.Instance.UpdateNewBossHitFlag();
            }
            else if(PPTL.getBHPInfoType == 1)
            {
                if(BossHuntingPanel.Instance)
                {
                    BossHuntingPanel.Instance.UpdateBossHuntingPanel();
                }
            }
        }
        else if (reply.result == "errorlevel")
        {
            if(PPTL.getBHPInfoType == 1)
            {
                if(NoticePanel.Instance)
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129), 0);
                }
                if(ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowActivityPanel();
                }
            }
            else if (PPTL.getBHPInfoType == 0)
            {
                if (ActivityPanel.Instance)
                {
                    ActivityPanel.Instance.SetBossHuntFlagState(false);
                }
            }
        }
        else if(reply.result == "errortime")
        {
            if (PPTL.getBHPInfoType == 1)
            {
                if (NoticePanel.Instance)
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80130), 0);
                }
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowActivityPanel();
                }
            }
            else if (PPTL.getBHPInfoType == 0)
            {
                if (ActivityPanel.Instance)
                {
                    ActivityPanel.Instance.SetBossHuntFlagState(false);
                }
            }
        }
        else if (PPTL.getBHPInfoType == 1)
        {
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowActivityPanel();
            }
        }
        else if (PPTL.getBHPInfoType == 0)
        {
            if (ActivityPanel.Instance)
            {
                ActivityPanel.Instance.SetBossHuntFlagState(false);
            }
        }
    }

    #endregion

    #region 幸运转盘

    public void RequestTurnTime()
    {
        GetLuckyTurnTimeMsg msg = new GetLuckyTurnTimeMsg();
        NetworkManager.Instance.getLuckyTurnTimeMsg.SendMessage(msg);
    }

    /// <summary>
    /// Both times arrive as packed integers in the digit pattern YYYYMMDDHH. The locals named sec,
    /// min and day receive the last, second-last and third-last digit pairs, and they land in the
    /// hour, day and month parameters of the DateTime constructor. The leading digits become the
    /// year, and minutes and seconds are zero. A pair outside DateTime's valid range makes the
    /// constructor throw ArgumentOutOfRangeException before the menu is refreshed.
    /// </summary>
    public void GetTurnTimeMsgReply(GetLuckyTurnTimeMsgReply reply)
    {
        if(reply.result == "ok")
        {
            // A -1 in either field resets both times to the same fixed DateTime and returns before
            // the main-menu refresh. A non-ok result skips the parse but still refreshes the menu
            // buttons.
            if(reply.beginTime == -1 || reply.endTime == -1)
            {
                PPTL.luckyttStartTime = new DateTime(1970,1,1,0,0,0);
                PPTL.luckyttEndTime = new DateTime(1970,1,1,0,0,0);
                return;
            }
            else
            {
                int sec = reply.beginTime%100;
                int min = reply.beginTime/100%100;
                int day = reply.beginTime/10000%100;
                int year = reply.beginTime/1000000;
                PPTL.luckyttStartTime = new DateTime(year,day,min,sec,0,0);

                sec = reply.endTime%100;
                
                min = reply.endTime/100%100;
                
                day = reply.endTime /10000%100;
                
                year = reply.endTime/1000000;
                PPTL.luckyttEndTime = new DateTime(year, day, min, sec, 0, 0);
            }
        }
        if (MainMenuPanel.Instance)
        {
            MainMenuPanel.Instance.UpdateTurnTableBnState();
            MainMenuPanel.Instance.InitHeadBNState();
        }
    }
    #endregion

    #region 战力排行榜

    /// <summary>
    /// Requests the power-ranking schedule. Set PPTL.BPRType to 1 beforehand if the ranking panel
    /// should open on success.
    /// </summary>
    public void RequestBattleRaceTime()
    {
        GetBattlePointRaceMsg msg = new GetBattlePointRaceMsg();
        NetworkManager.Instance.getBattlePointRaceTime.SendMessage(msg);
    }

    /// <summary>
    /// On ok, the server start day and the player's own rank go to PPTL. errortime stores -1 for
    /// both, and other results leave PPTL as it was. BPRType is reset to 0 after every reply, so
    /// each request that should open the panel has to set it again.
    /// </summary>
    public void RequestBattleRaceReply(GetBattlePointRaceMsgReply reply)
    {
        if(reply.result == "ok")
        {
            PPTL.ShowInitBPRP(reply.serverBeginDay,reply.myRank);
            if (PPTL.BPRType == 1&&ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowPointRacePanel();
            }
        }
        else if(reply.result == "errortime")
        {
            PPTL.ShowInitBPRP(-1,-1);
        }
        PPTL.BPRType = 0;
    }

    #endregion
    #region 查看其他人阵容

    /// <summary>
    /// Builds a separate Player for the lineup panel. Real players come straight from the reply's
    /// save record, and robots are rebuilt from flat JSON fields. A non-ok result shows nothing.
    /// </summary>
    public void OnRequestOtherInfoMsgReply(Messages.RequestOtherInfoMsgReply reply)
    {
        if (reply.result == "ok")
        {
            if(reply.isRobot != 1)//如果不是机器人的信息读信息服的数据
            {
                // Every branch assigns PLAYERSAVEINFO, then calls Init, then passes the Player to
                // ShowOthersEquipPanel, always in that order.
                Player other = new Player();
                other.PLAYERSAVEINFO = reply.otherplayer;
                other.Init();
                ShowPanel.Inst.ShowOthersEquipPanel(other);
            }
            else                  //如果是机器人的数据，读配置表的数据
            {
                // ismutiserverjjc 1 selects the MultiServerJjcRobotData layout; anything else is
                // read as JjcRobotData. Both layouts have numbered card and equipment fields and
                // are mapped to slots the same way.
                if(reply.ismutiserverjjc == 1)//如果是跨服机器人
                {
                    Player otherRobot = new Player();
                    PlayerSaveInfo robotInfo = new PlayerSaveInfo();
                    // If deserialization yields null, the empty PlayerSaveInfo is still assigned,
                    // initialised and shown.
                    MultiServerJjcRobotData multiServerJjcRobotData = JsonFx.Json.JsonReader.Deserialize<MultiServerJjcRobotData>(reply.robotInfo);
                    if (multiServerJjcRobotData != null)
                    {
                        robotInfo.name = multiServerJjcRobotData.name;
                        robotInfo.battleinfo.battle_point = multiServerJjcRobotData.battlepoint;

                        robotInfo.sex = multiServerJjcRobotData.sex;
                        robotInfo.level = multiServerJjcRobotData.level;
                        robotInfo.advlevel = multiServerJjcRobotData.advlevel;
                        // This branch gives the robot an empty title list. The other branch leaves
                        // titleEquipList as the PlayerSaveInfo constructor sets it.
                        robotInfo.titleEquipList = new List<int>();
                        robotInfo.weapontype = (ENUM_WEAPONTYPE)(multiServerJjcRobotData.weapontype);
                        //卡牌
                        if (multiServerJjcRobotData.cardid0 > 0)
                        {
                            // Card fields 0 to 3 map in order to the first through fourth hero
                            // slots. An id of 0 or below leaves that slot empty and adds nothing
                            // to equipItems.
                            ItemSaveInfo cardInfo = new ItemSaveInfo();
                            if (cardInfo != null)
                            {
                                cardInfo.id = multiServerJjcRobotData.cardid0;
                                cardInfo.cardLevel = multiServerJjcRobotData.cardlevel0;
                                cardInfo.cardAdvLevel = multiServerJjcRobotData.cardadvlevel0;
                                cardInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_HERO;
                                robotInfo.equipItems.Add(cardInfo);
                            }
                        }
                        if (multiServerJjcRobotData.cardid1 > 0)
                        {
                            ItemSaveInfo cardInfo = new ItemSaveInfo();
                            if (cardInfo != null)
                            {
                                cardInfo.id = multiServerJjcRobotData.cardid1;
                                cardInfo.cardLevel = multiServerJjcRobotData.cardlevel1;
                                cardInfo.cardAdvLevel = multiServerJjcRobotData.cardadvlevel1;
                                cardInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_SECOND_HERO;
                                robotInfo.equipItems.Add(cardInfo);
                            }
                        }
                        if (multiServerJjcRobotData.cardid2 > 0)
                        {
                            ItemSaveInfo cardInfo = new ItemSaveInfo();
                            if (cardInfo != null)
                            {
                                cardInfo.id = multiServerJjcRobotData.cardid2;
                                cardInfo.cardLevel = multiServerJjcRobotData.cardlevel2;
                                cardInfo.cardAdvLevel = multiServerJjcRobotData.cardadvlevel2;
                                cardInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_THIRD_HERO;
                                robotInfo.equipItems.Add(cardInfo);
                            }
                        }
                        if (multiServerJjcRobotData.cardid3 > 0)
                        {
                            ItemSaveInfo cardInfo = new ItemSaveInfo();
                            if (cardInfo != null)
                            {
                                cardInfo.id = multiServerJjcRobotData.cardid3;
                                cardInfo.cardLevel = multiServerJjcRobotData.cardlevel3;
                                cardInfo.cardAdvLevel = multiServerJjcRobotData.cardadvlevel3;
                                cardInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_FOURTH_HERO;
                                robotInfo.equipItems.Add(cardInfo);
                            }
                        }
                        //装备
                        if (multiServerJjcRobotData.equip0 > 0)
                        {
                            // Equipment fields 0 to 5 map in order to sword, shield, hat, ring,
                            // sash and shoes. These entries carry baseLevel and advLevel instead
                            // of card levels.
                            ItemSaveInfo equipInfo = new ItemSaveInfo();
                            if (equipInfo != null)
                            {
                                equipInfo.id = multiServerJjcRobotData.equip0;
                                equipInfo.baseLevel = multiServerJjcRobotData.equipbaselevel0;
                                equipInfo.advLevel = multiServerJjcRobotData.equipadvlevel0;
                                equipInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_SWORD;
                                robotInfo.equipItems.Add(equipInfo);
                            }
                        }
                        if (multiServerJjcRobotData.equip1 > 0)
                        {
                            ItemSaveInfo equipInfo = new ItemSaveInfo();
                            if (equipInfo != null)
                            {
                                equipInfo.id = multiServerJjcRobotData.equip1;
                                equipInfo.baseLevel = multiServerJjcRobotData.equipbaselevel1;
                                equipInfo.advLevel = multiServerJjcRobotData.equipadvlevel1;
                                equipInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_SHIELD;
                                robotInfo.equipItems.Add(equipInfo);
                            }
                        }
                        if (multiServerJjcRobotData.equip2 > 0)
                        {
                            ItemSaveInfo equipInfo = new ItemSaveInfo();
                            if (equipInfo != null)
                            {
                                equipInfo.id = multiServerJjcRobotData.equip2;
                                equipInfo.baseLevel = multiServerJjcRobotData.equipbaselevel2;
                                equipInfo.advLevel = multiServerJjcRobotData.equipadvlevel2;
                                equipInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_HAT;
                                robotInfo.equipItems.Add(equipInfo);
                            }
                        }
                        if (multiServerJjcRobotData.equip3 > 0)
                        {
                            ItemSaveInfo equipInfo = new ItemSaveInfo();
                            if (equipInfo != null)
                            {
                                equipInfo.id = multiServerJjcRobotData.equip3;
                                equipInfo.baseLevel = multiServerJjcRobotData.equipbaselevel3;
                                equipInfo.advLevel = multiServerJjcRobotData.equipadvlevel3;
                                equipInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_RING;
                                robotInfo.equipItems.Add(equipInfo);
                            }
                        }
                        if (multiServerJjcRobotData.equip4 > 0)
                        {
                            ItemSaveInfo equipInfo = new ItemSaveInfo();
                            if (equipInfo != null)
                            {
                                equipInfo.id = multiServerJjcRobotData.equip4;
                                equipInfo.baseLevel = multiServerJjcRobotData.equipbaselevel4;
                                equipInfo.advLevel = multiServerJjcRobotData.equipadvlevel4;
                                equipInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_SASH;
                                robotInfo.equipItems.Add(equipInfo);
                            }
                        }
                        if (multiServerJjcRobotData.equip5 > 0)
                        {
                            ItemSaveInfo equipInfo = new ItemSaveInfo();
                            if (equipInfo != null)
                            {
                                equipInfo.id = multiServerJjcRobotData.equip5;
                                equipInfo.baseLevel = multiServerJjcRobotData.equipbaselevel5;
                                equipInfo.advLevel = multiServerJjcRobotData.equipadvlevel5;
                                equipInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_SHOES;
                                robotInfo.equipItems.Add(equipInfo);
                            }
                        }
                   }

                    otherRobot.PLAYERSAVEINFO = robotInfo;
                    otherRobot.Init();
                    ShowPanel.Inst.ShowOthersEquipPanel(otherRobot);
                }
                else
                {
                    Player otherRobot = new Player();
                    // Parsed before the save info is created. A null result again yields a robot
                    // with only default fields.
                    JjcRobotData robotData = JsonFx.Json.JsonReader.Deserialize<JjcRobotData>(reply.robotInfo);
                    PlayerSaveInfo robotInfo = new PlayerSaveInfo();
                    if (robotData != null)
                    {
                        robotInfo.name = robotData.name;
                        robotInfo.sex = robotData.sex;
                        robotInfo.level = robotData.level;
                        robotInfo.advlevel = robotData.advlevel;
                        robotInfo.battleinfo.battle_point = robotData.battlepoint;
                        robotInfo.weapontype = (ENUM_WEAPONTYPE)(robotData.weapontype);
                        // Same slot mapping as the cross-server branch: cards fill hero slots one
                        // to four, then equipment fills the six gear slots.
                        if (robotData.cardid0 > 0)
                        {
                            ItemSaveInfo cardInfo = new ItemSaveInfo();
                            if (cardInfo != null)
                            {
                                cardInfo.id = robotData.cardid0;
                                cardInfo.cardLevel = robotData.cardlevel0;
                                cardInfo.cardAdvLevel = robotData.cardadvlevel0;
                                cardInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_HERO;
                                robotInfo.equipItems.Add(cardInfo);
                            }
                        }
                        if (robotData.cardid1 > 0)
                        {
                            ItemSaveInfo cardInfo = new ItemSaveInfo();
                            if (cardInfo != null)
                            {
                                cardInfo.id = robotData.cardid1;
                                cardInfo.cardLevel = robotData.cardlevel1;
                                cardInfo.cardAdvLevel = robotData.cardadvlevel1;
                                cardInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_SECOND_HERO;
                                robotInfo.equipItems.Add(cardInfo);
                            }
                        }
                        if (robotData.cardid2 > 0)
                        {
                            ItemSaveInfo cardInfo = new ItemSaveInfo();
                            if (cardInfo != null)
                            {
                                cardInfo.id = robotData.cardid2;
                                cardInfo.cardLevel = robotData.cardlevel2;
                                cardInfo.cardAdvLevel = robotData.cardadvlevel2;
                                cardInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_THIRD_HERO;
                                robotInfo.equipItems.Add(cardInfo);
                            }
                        }
                        if (robotData.cardid3 > 0)
                        {
                            ItemSaveInfo cardInfo = new ItemSaveInfo();
                            if (cardInfo != null)
                            {
                                cardInfo.id = robotData.cardid3;
                                cardInfo.cardLevel = robotData.cardlevel3;
                                cardInfo.cardAdvLevel = robotData.cardadvlevel3;
                                cardInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_FOURTH_HERO;
                                robotInfo.equipItems.Add(cardInfo);
                            }
                        }
                        //装备
                        if (robotData.equip0 > 0)
                        {
                            ItemSaveInfo equipInfo = new ItemSaveInfo();
                            if (equipInfo != null)
                            {
                                equipInfo.id = robotData.equip0;
                                equipInfo.baseLevel = robotData.equipbaselevel0;
                                equipInfo.advLevel = robotData.equipadvlevel0;
                                equipInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_SWORD;
                                robotInfo.equipItems.Add(equipInfo);
                            }
                        }
                        if (robotData.equip1 > 0)
                        {
                            ItemSaveInfo equipInfo = new ItemSaveInfo();
                            if (equipInfo != null)
                            {
                                equipInfo.id = robotData.equip1;
                                equipInfo.baseLevel = robotData.equipbaselevel1;
                                equipInfo.advLevel = robotData.equipadvlevel1;
                                equipInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_SHIELD;
                                robotInfo.equipItems.Add(equipInfo);
                            }
                        }
                        if (robotData.equip2 > 0)
                        {
                            ItemSaveInfo equipInfo = new ItemSaveInfo();
                            if (equipInfo != null)
                            {
                                equipInfo.id = robotData.equip2;
                                equipInfo.baseLevel = robotData.equipbaselevel2;
                                equipInfo.advLevel = robotData.equipadvlevel2;
                                equipInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_HAT;
                                robotInfo.equipItems.Add(equipInfo);
                            }
                        }
                        if (robotData.equip3 > 0)
                        {
                            ItemSaveInfo equipInfo = new ItemSaveInfo();
                            if (equipInfo != null)
                            {
                                equipInfo.id = robotData.equip3;
                                equipInfo.baseLevel = robotData.equipbaselevel3;
                                equipInfo.advLevel = robotData.equipadvlevel3;
                                equipInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_RING;
                                robotInfo.equipItems.Add(equipInfo);
                            }
                        }
                        if (robotData.equip4 > 0)
                        {
                            ItemSaveInfo equipInfo = new ItemSaveInfo();
                            if (equipInfo != null)
                            {
                                equipInfo.id = robotData.equip4;
                                equipInfo.baseLevel = robotData.equipbaselevel4;
                                equipInfo.advLevel = robotData.equipadvlevel4;
                                equipInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_SASH;
                                robotInfo.equipItems.Add(equipInfo);
                            }
                        }
                        if (robotData.equip5 > 0)
                        {
                            ItemSaveInfo equipInfo = new ItemSaveInfo();
                            if (equipInfo != null)
                            {
                                equipInfo.id = robotData.equip5;
                                equipInfo.baseLevel = robotData.equipbaselevel5;
                                equipInfo.advLevel = robotData.equipadvlevel5;
                                equipInfo.panelPos = ItemManager.ENUM_EQUIPTYPE.ENUM_EQUIPTYPE_SHOES;
                                robotInfo.equipItems.Add(equipInfo);
                            }
                        }
                    }
                    otherRobot.PLAYERSAVEINFO = robotInfo;
                    otherRobot.Init();
                    ShowPanel.Inst.ShowOthersEquipPanel(otherRobot);
                }
            }
        }
    }

    #endregion


    #region 请求开服时间
    public void SendRequestBeginningTimeMsg()
    {
        GetBeginningTimeMsg msg = new GetBeginningTimeMsg();
        NetworkManager.Instance.getBehinningTime.SendMessage(msg);
    }

    /// <summary>
    /// Only an ok reply updates beginningAwardTime and beginningAwardMax; a failure keeps the
    /// previous values.
    /// </summary>
    void OnGetBeginningTimeMsgReply(GetBeginningTimeMsgReply reply)
    {
        if (reply.result == "ok")
        {
            beginningAwardTime = reply.awardTime;
            beginningAwardMax = reply.awardMax;
        }
    }

    #endregion

    /// <summary>
    /// Fills a new array of eight attributes in a fixed order. HP max (tagged EFFECTTYPE_BEGIN),
    /// attack, physical defence and magic defence are copied as they are. Hit, dodge and the two
    /// luck rates are divided by 100f.
    /// </summary>
    public void CreateAttrs(out AttrData[] attrs) 
    {
        int attrCount = 8;
        attrs = new AttrData[attrCount];
        int i = 0;
        // A new AttrData is created for each entry before it is filled, so no two array entries
        // share an instance.
        AttrData data = new AttrData();

        data.type = ENUM_EFFECTTYPE.EFFECTTYPE_BEGIN;
        data.value = HPMax;
        attrs[i++] = data;
        if (i > attrCount) //数组溢出的保护
        {
            Debug.Log("数组溢出");
            return;
        }
        data = new AttrData();
        data.type = ENUM_EFFECTTYPE.EFFECTTYPE_ATK_A_2;
        data.value = ATK;
        attrs[i++] = data;
        if (i > attrCount) //数组溢出的保护
        {
            Debug.Log("数组溢出");
            return;
        }
        data = new AttrData();
        data.type = ENUM_EFFECTTYPE.EFFECTTYPE_PDEF_A_4;
        data.value = PDEF;
        attrs[i++] = data;
        if (i > attrCount) //数组溢出的保护
        {
            Debug.Log("数组溢出");
            return;
        }
        data = new AttrData();
        data.type = ENUM_EFFECTTYPE.EFFECTTYPE_MDEF_A_6;
        data.value = MDEF;
        attrs[i++] = data;
        if (i > attrCount) //数组溢出的保护
        {
            Debug.Log("数组溢出");
            return;
        }
        data = new AttrData();
        data.type = ENUM_EFFECTTYPE.EFFECTTYPE_RATEHIT_A_16;
        // The float division keeps fractions: a RATEHIT of 1234 becomes 12.34 rather than 12.
        data.value = RATEHIT / 100f;
        attrs[i++] = data;
        if (i > attrCount) //数组溢出的保护
        {
            Debug.Log("数组溢出");
            return;
        }
        data = new AttrData();
        data.type = ENUM_EFFECTTYPE.EFFECTTYPE_RATEDOG_A_18;
        data.value = RATEDOG / 100f;
        attrs[i++] = data;
        if (i > attrCount) //数组溢出的保护
        {
            Debug.Log("数组溢出");
            return;
        }
        data = new AttrData();
        data.type = ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_A_20;
        data.value = LUCKRATE_A / 100f;
        attrs[i++] = data;
        if (i > attrCount) //数组溢出的保护
        {
            Debug.Log("数组溢出");
            return;
        }
        data = new AttrData();
        data.type = ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_S_30;
        data.value = LUCKRATE_S / 100f;
        attrs[i++] = data;
        if (i > attrCount) //数组溢出的保护
        {
            Debug.Log("数组溢出");
            return;
        }
    }

    /// <summary>
    /// The set star level is the lowest STAR across the six equipped slots, capped at the
    /// configured minEquipStar. With a cap of 5 and stars 3, 6, 4, 5, 7, 6, the result is 3; if
    /// every star is above the cap, the cap is returned. A slot that is null or not an Item yields
    /// 0 at once. EquipItems must hold at least six entries.
    /// </summary>
    public void EquipStar(out int equipStar)
    {
        int minEquipStar = GameConfigManager.gameConfig.minEquipStar;
        for (int i = 0; i < 6; i++)
        {
            Item equip = EquipItems[i] as Item;
            if (equip != null)
            {
                if (equip.STAR < minEquipStar)
                {
                    minEquipStar = equip.STAR;
                }
            }
            else
            {
                equipStar = 0;
                return;
            }
        }
        equipStar = minEquipStar;
        return;
    }

    //靠装备强化等级
    public void IntensifLv(out int intensifyLv)
    {
        // Same minimum scan over BASELEVEL, capped by minIntensifyLv. A missing slot returns 0
        // before any table lookup.
        int minIntensifyLv = GameConfigManager.gameConfig.minIntensifyLv;
        for (int i = 0; i < 6; i++)
        {
            Item equip = EquipItems[i] as Item;
            if (equip != null)
            {
                if (equip.BASELEVEL < minIntensifyLv)
                {
                    minIntensifyLv = equip.BASELEVEL;
                }
            }
            else
            {
                intensifyLv = 0;
                return;
            }
        }
        // The minimum is rounded down to a multiple of 10 and used as a table id: 47 becomes 40,
        // and anything below 10 becomes 0. If there is no row for that id, the result is 0.
        int minTemp = (minIntensifyLv / 10) * 10;
        IntensifyAppendData data = DataTableManager.Instance.GetIntensifyAppendDataByID(minTemp);
        if (data != null)
        {
            intensifyLv = data.id;
        }
        else
        {
            intensifyLv = 0;
        }
    }
    //靠装备精炼等级
    public void RefineLv(out int refineLv)
    {
        // Minimum ADVLEVEL over the six slots, capped by minRefineLv, with 0 returned for any
        // missing slot.
        int minRefineLv = GameConfigManager.gameConfig.minRefineLv;
        for (int i = 0; i < 6; i++)
        {
            Item equip = EquipItems[i] as Item;
            if (equip != null)
            {
                if (equip.ADVLEVEL < minRefineLv)
                {
                    minRefineLv = equip.ADVLEVEL;
                }
            }
            else
            {
                refineLv = 0;
                return;
            }
        }

        // Scans ids from 2 up to the configured cap and keeps the last existing row whose id is
        // not above the minimum. With a minimum of 5 and rows 2, 4 and 6, the result is 4. A
        // minimum below 2, or no matching row, gives 0. Table gaps are simply skipped, unlike the
        // multiple-of-10 rounding used for enhance levels.
        RefineAppendData data = null;
        for(int i = 2;i <= GameConfigManager.gameConfig.minRefineLv;i ++)
        {
            RefineAppendData tempData = DataTableManager.Instance.GetRefineAppendDataByID(i);
            if (minRefineLv >= i && tempData != null)
            {
                data = tempData;
            }
        }
        if (data != null)
        {
            refineLv = data.id;
        }
        else
        {
            refineLv = 0;
        }
    }
}
