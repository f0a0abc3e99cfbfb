/*
 * Handles the player's day change and keeps shop and activity data in step with the server.
 * OnPassDay resets local daily counters, sends a batch of server requests, and calls
 * PassDayUpdateUIInfo to redraw whichever panels exist and are shown. Each request has a reply
 * handler that later writes its data into PLAYERSAVEINFO and PPTL and redraws the panels tied to
 * it. OnReconnectCallBack installs fresh save data and runs a similar refresh pass. The remaining
 * methods combine DataTableManager rows with saved state to work out VIP tier costs, daily scene
 * opening days, card skill bullet names and whether a flash-sale item can be bought.
 */
using System;
using System.Collections.Generic;
using Messages;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public partial class Player : SGPerson {
    /// <summary>
    /// 跨天相关的所有更新操作
    /// </summary>
    private void PassDayUpdateUIInfo() {
        // 如果打开的是武魂祭坛的主界面， 则需要检测进入游戏次数
        if (JoinBattlePanel.Instance != null && JoinBattlePanel.Instance.IsShow()) {
            // Called from OnPassDay after most local counters have been reset, so panels redraw
            // with the new day's values. Each check below acts only when the panel's singleton
            // exists and is shown, so hidden or never-opened panels are left alone here.
            JoinBattlePanel.Instance.UpdateInfo();
        }
        // 如果打开的是主线战役的界面 则需要检测重置次数
        if (CampaignPanel.Instance != null && CampaignPanel.Instance.IsShow()) {
            CampaignPanel.Instance.UpdateFinishTips();
        }
        // 如果打开的是竞技场的界面
        if (ArenaPanel.Instance != null && ArenaPanel.Instance.IsShow()) {
            ArenaPanel.Instance.Show();
        }
        // 如果打开的是啃包子加速
        if (EatToAddEnergyPanel.Instance != null && EatToAddEnergyPanel.Instance.IsShow()) {
            EatToAddEnergyPanel.Instance.UpdatePanelInfo();
        }
        // 如果打开的是金秘境1v999
        if (OneVSThousandPanel.Instance != null && OneVSThousandPanel.Instance.IsShow()) {
            OneVSThousandPanel.Instance.Show();
        }
        // 如果打开的是单人挑战面板
        if (OneChallengePanel.Instance != null && OneChallengePanel.Instance.IsShow()) {
            OneChallengePanel.Instance.Show();
        }
        // 如果打开的是月卡福利面板
        if (MonthcardWelfarePanel.Instance != null && MonthcardWelfarePanel.Instance.IsShow()) {
            MonthcardWelfarePanel.Instance.ResrefhInfo();
        }
        // 如果打开的是悬赏任务面板
        if (BountyTaskPanel.Instance != null && BountyTaskPanel.Instance.IsShow()) {
            BountyTaskPanel.Instance.UpdateRankingInfo();
        }
        // 如果打开的是好友界面
        if (FriendPanel.instance != null && FriendPanel.instance.IsShow()) {
            FriendPanel.instance.Show();
        }
        // 如果打开的是活跃度领奖面板
        if (ActiveGetAwardPanel.Instance != null && ActiveGetAwardPanel.Instance.IsShow()) {
            ActiveGetAwardPanel.Instance.ResetPanelInfo();
        }
        // 如果打开的是复仇列表面板
        if (GrabGrainRevengePanel.Instance != null) {
            // The revenge enemy list is reset whenever the panel instance exists, even while
            // hidden. Only the on-screen redraw waits for the panel to be shown.
            GrabGrainRevengePanel.Instance.ResetEnemyList();
            if (GrabGrainRevengePanel.Instance.IsShow()) {
                GrabGrainRevengePanel.Instance.UpdatePanelInfo();
            }
        }
        // 如果打开的是开始奖励面板
        if (BeginningAwardPanel.instance != null && BeginningAwardPanel.instance.IsShow()) {
            BeginningAwardPanel.instance.UpdateButtonL();
            BeginningAwardPanel.instance.UpdateSelectDay();
            BeginningAwardPanel.instance.UpdateAwardGruop(true);
        }
        // 如果打开的是签到面板
        if (SignInPanel.Instance != null && SignInPanel.Instance.IsShow()) {
            SignInPanel.Instance.UpdatePrefabInfo();
        }
        // 检测VIP福利界面
        if (VipWelfarePanel.Instance != null && VipWelfarePanel.Instance.IsShow()) {
            VipWelfarePanel.Instance.Show();
        }
        // 检测流浪商店界面
        if (WanderShopPanel.Instance != null && WanderShopPanel.Instance.IsShow()) {
            WanderShopPanel.Instance.SendGetCurGoodsMsg();
        }
        // 检测任务面板
        if (TaskPanel.Instance != null && TaskPanel.Instance.IsShow()) {
            TaskPanel.Instance.SendRefreshMessage();
        }
        // 检测幸运转盘
        if (LuckyturntablePanel.Instance != null && LuckyturntablePanel.Instance.IsShow()) {
            LuckyturntablePanel.Instance.RequestSelfInfoMsg();
        }
        // 检测每日难度界面
        if (SelectDailyHardPanel.Instance && SelectDailyHardPanel.Instance.IsShow()) {
            // The daily difficulty picker is closed rather than refreshed, so the player has to
            // reopen it after the day change.
            SelectDailyHardPanel.Instance.Hide();
        }
        // 检测每日任务面板
        if (DailyTaskPanel.Instance != null && DailyTaskPanel.Instance.IsShow()) {
            DailyTaskPanel.Instance.UpdateTipsLabel();
            DailyTaskPanel.Instance.UpdateHaveChallenge();
            DailyTaskPanel.Instance.UpdateNewFlag();
            DailyTaskPanel.Instance.UpdataLevelDesLabel();
        }
        // The army war panel sends a new info request to the server instead of redrawing from
        // local data.
        if (ArmyWarPanel.instance != null && ArmyWarPanel.instance.IsShow()) {
            ArmyWarPanel.instance.SendGetArmyWarInfoMsg();
        }
        // 检测军团商店界面
        if (ArmyShopPanel.Instance != null && ArmyShopPanel.Instance.IsShow()) {
            // Both the tab buttons and the item cells are rebuilt, and only for the point shop
            // type.
            ArmyShopPanel.Instance.UpdateBnListCell(ARMYSHOPTYPE.PointShop);
            ArmyShopPanel.Instance.UpdateShopInfoListCell(ARMYSHOPTYPE.PointShop);
        }
        // 检测活动面板
        if (ActivityPanel.Instance != null && ActivityPanel.Instance.IsShow()) {
            ActivityPanel.Instance.Show();
        }
        // 检测首充有礼界面
        if (BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow()) {
            // myPanelType selects which group of child panels the welfare panel is showing. Type 0
            // covers BoonBegin to BoonEnd and type 1 covers ShopBegin to ShopEnd. Any other type
            // is not refreshed here.
            if (BoonActivePanel.Instance.myPanelType == 0) {
                BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.BoonBegin, BOONACTIVETYPE.BoonEnd);
            }
            if (BoonActivePanel.Instance.myPanelType == 1) {
                BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.ShopBegin, BOONACTIVETYPE.ShopEnd);
            }
        }
        // 主菜单界
        if (MainMenuPanel.Instance != null && MainMenuPanel.Instance.IsShow()) {
            MainMenuPanel.Instance.UpdateButtonState();
        }
    }

    /// <summary>
    /// 跨天后立即做的事情
    /// </summary>
    public void OnPassDay() {
        // Most local counters are reset before PassDayUpdateUIInfo runs, so open panels read the
        // new day's limits. The Request and Send calls only post messages. Their replies reach the
        // UI later, through their own handlers.
        ResetSceneCount();
        ResetJjcCount();
        ResetDailyLimit();
        ResetEatBun();
        ResetLuckyDraw();
        ResetLkkitousen();
        ResetMonthCard();
        ResetBountyNum();
        ResetFriendPkCount();
        ResetActivityAward();
        RequestLoopSignAwardMsg();
        RequestDiscountSaltInfo();
        RequestBattleRaceTime();                                            // 请求靠近跨天的消息 竞技的时候异常跨天
        SendRequestBeginningTimeMsg();
        SendGetSurpriseMazeTimeMsg();
        SendGetMultiServerPurchaseTimeMsg();
        RequesetFlashSaltInfo();
        ResetDailySceneLimit();
        ResetAwmyWarLimit();
        PassDayUpdateUIInfo();
        // These requests go out after the panel refresh, so their results appear only when the
        // matching reply handlers run.
        SendGetRedPacketTimeMsg();
        RequestBuyGoldSingleAwardMsg();
        RequestBuyGoldAccumulateAwardMsg();
        SendGetNowHolidayIDMsg();
        SendGetActivityInfoMsg();

        // The multi-server purchase panel is refreshed here, after its time request has already
        // been sent above.
        if (MultiServerPurchasePanel.Instance && MultiServerPurchasePanel.Instance.IsShow()) {
            MultiServerPurchasePanel.Instance.RefreshCurPanleInfo();
        }

        if (ExchangeVoucherPanel.Instance && ExchangeVoucherPanel.Instance.IsShow()) {
            MultiServerPurchasePanel.Instance.SendRequestGPCEListMsg();
        }

        // If the grab-grain panel is open when the day changes, the player is sent back to the
        // main screen through MainMenuPanel.ShowMain.
        if (GrabGrainPanel.Instance && GrabGrainPanel.Instance.IsShow()) {
            MainMenuPanel.Instance.ShowMain();
        }
    }
    public void UpdateRegistrationID2Role() {
    }
    public void OnPushRegistrationIDReply(PushRegistrationIDReply reply) {
        // Only logs the outcome: a fixed message on "ok", otherwise the raw result string. No
        // player state changes.
        if (reply.result == "ok") {
            Debug.Log("推送ID更新完毕");
        }
        else {
            Debug.Log(reply.result);
        }
    }
    /// <summary>
    /// 根据给出的一个编号得知 今天是否有该编号类型的战斗副本 普通副本战斗之后刷新 peace 1 普通每日副本 2 无畏 3 皆可
    /// </summary>
    public bool GetDailyTaskState(int type) {
        // Reads the "dailyScene" entry of the daily limit data. When there is no such entry, the
        // method always returns false.
        DailyLimitAtom data = GetDailyLimitData("dailyScene");
        // 如果找到了这个类型的存在
        if (data != null) {
            // The entry's content list holds the scene type numbers for today. The type counts as
            // present when Find locates an element equal to it.
            int foundType = data.content.Find(num => {
                return num == type;
            });
            if (foundType == type) {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// 根据一个活动类型的ID  查表得知 该活动是否开启
    /// </summary>
    public bool DailyHitDayByID(int id) {
        // Uses server time rather than the device clock, so the weekday follows the server.
        DateTime time = ServersTimeManage.Instance.GetCurServersTime();
        DailySceneData data = DataTableManager.Instance.GetDailySceneDataByID(id);
        int dayNum = (int)time.DayOfWeek;
        if (data != null) {
            // openTime is a weekday bitmask in which bit n stands for DayOfWeek value n, with
            // Sunday as 0. Example: openTime 34 sets bits 1 and 5 (Monday and Friday). On a
            // Wednesday, dayNum is 3, 34 & 8 is 0, and the method returns false. A missing table
            // row also gives false.
            int dayBit = data.openTime & (1 << dayNum);
            if (dayBit > 0) {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// 返回vip重置类型的某次消耗
    /// </summary>
    public int GetVipBuyTiemsCost(VIPCOSTTYPE type, long index) {
        // The VIPCOSTTYPE value is used directly as the row ID in the VIP cost table.
        VIPCostData costData = DataTableManager.Instance.GetVIPCostDataByID((int)type);
        if (costData == null) {
            return 999999; // MD 如果忘记在表里面填了 那就一定扣光你的钱 逼你配表
        }

        // The twenty gradeN and costN columns become parallel arrays. gradeN is the exclusive
        // upper bound on the purchase index for a tier, costN is that tier's price, and a grade of
        // -1 ends the tier list.
        int[] grade = new int[] { costData.grade0, costData.grade1, costData.grade2, costData.grade3, costData.grade4, costData.grade5, costData.grade6, costData.grade7, costData.grade8, costData.grade9, costData.grade10, costData.grade11, costData.grade12, costData.grade13, costData.grade14, costData.grade15, costData.grade16, costData.grade17, costData.grade18, costData.grade19 };
        int[] cost = new int[] { costData.cost0, costData.cost1, costData.cost2, costData.cost3, costData.cost4, costData.cost5, costData.cost6, costData.cost7, costData.cost8, costData.cost9, costData.cost10, costData.cost11, costData.cost12, costData.cost13, costData.cost14, costData.cost15, costData.cost16, costData.cost17, costData.cost18, costData.cost19 };
        int tempCost = 0;
        // Walks the tiers and keeps the cost of the first tier whose grade is greater than index.
        // Example: grades {1, 3, -1}, costs {10, 20}. Index 0 stops at tier 0 and gives 10. Index
        // 2 passes tier 0, stops at tier 1 and gives 20. Index 5 passes both and hits -1, so it
        // keeps 20.
        for (int i = 0; i < grade.Length; i++) {
            if (grade[i] != -1) {
                tempCost = cost[i];
                if (index < grade[i]) {
                    break;
                }
            }
            else {
                break;
            }
        }

        // If grade0 is -1, the loop stops at once and the cost is 0. An index beyond every tier
        // keeps the last valid tier's cost.
        return tempCost;
    }
    /// <summary>
    /// 申请闪购商品的消息
    /// </summary>
    public void RequesetFlashSaltInfo() {
        // Only sends the request. All state changes happen in OnRequesetFlashSaltInfoReply when
        // the server answers.
        RequesetFlashSaltMsg msg = new RequesetFlashSaltMsg();
        NetworkManager.Instance.requestFlashSalt.SendMessage(msg);
    }
    /// <summary>
    /// 请求闪购商品的消息回复
    /// </summary>
    /// <param name="reply"></param>
    private void OnRequesetFlashSaltInfoReply(RequesetFlashSaltMsgReply reply) {
        // On "ok", the sale is handed to PPTL.ShowInitTSP and the treasure shop is marked
        // available. On "notinfo", it is marked unavailable. Any other result string changes
        // nothing.
        if (reply.result == "ok") {
            isHaveTreasureShopPanel = true;
            PPTL.ShowInitTSP(reply.data);
            // 如果是新的限时夺宝 那么清空已购买记录
            if (reply.isNewData) {
                // A new sale round clears the per-item purchase counts. Otherwise counts from the
                // old round would be matched against the new items in IsCanBuyTreasureShop.
                PLAYERSAVEINFO.flashsaleflaglist.Clear();
            }

            // 如果打开了活动面板 那么就应该即时的反应出新商品出现了
            if (BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow() && BoonActivePanel.Instance.myPanelType == 1) {
                // Only the shop group of the welfare panel (myPanelType 1) is redrawn.
                BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.ShopBegin, BOONACTIVETYPE.ShopEnd);
            }

            if (TreasureShopPanel.Instance != null && TreasureShopPanel.Instance.IsShow()) {
                TreasureShopPanel.Instance.RefreshInfo();
            }
        }
        else if (reply.result == "notinfo") {
            isHaveTreasureShopPanel = false;
            // 如果打开了活动面板 那么就应该即时的反应出新商品没了
            if (BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow() && BoonActivePanel.Instance.myPanelType == 1) {
                BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.ShopBegin, BOONACTIVETYPE.ShopEnd);
            }
        }
    }
    /// <summary>
    /// 申请折扣商品消息
    /// </summary>
    public void RequestDiscountSaltInfo() {
        RequesetDiscountSaltMsg msg = new RequesetDiscountSaltMsg();
        NetworkManager.Instance.requestDiscount.SendMessage(msg);
    }
    /// <summary>
    /// 请求折扣商品消息回复
    /// </summary>
    /// <param name="reply"></param>
    private void OnRequestDiscountSaltReply(RequesetDiscountSaltMsgReply reply) {
        // Follows the same pattern as the flash sale reply. On "ok", the data goes through
        // PPTL.ShowInitDSP and new data clears the discount purchase flags. On "notinfo", the shop
        // is marked unavailable.
        if (reply.result == "ok") {
            isHaveDiscountShopPanel = true;
            PPTL.ShowInitDSP(reply.data);
            // 检测今日更新的状态
            if (reply.isNewData) {
                PLAYERSAVEINFO.discountSaleFlagList.Clear();
            }
            // 如果打开了活动面板 那么就应该即时的反应出新商品出现了
            if (BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow() && BoonActivePanel.Instance.myPanelType == 1) {
                // The second ShowPanelByType argument is false when discount data exists and true
                // in the "notinfo" branch below.
                BoonActivePanel.Instance.ShowPanelByType(BOONACTIVETYPE.DiscountShopPanel, false);
            }
            // 如果打开了折扣商店 就要刷新商品
            if (DiscountShopPanel.instance != null && DiscountShopPanel.instance.IsShow()) {
                // After ShowInitDSP has run with the reply data, PPTL.discountdata is assigned to
                // the open discount shop, and then the shop redraws.
                DiscountShopPanel.instance.NowDiscountSaleData = PPTL.discountdata;
                DiscountShopPanel.instance.RefreshInfo();
            }
        }
        else if (reply.result == "notinfo") {
            isHaveDiscountShopPanel = false;
            // 如果打开了活动面板 那么就应该即时的反应出新商品没了
            if (BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow() && BoonActivePanel.Instance.myPanelType == 1) {
                BoonActivePanel.Instance.ShowPanelByType(BOONACTIVETYPE.DiscountShopPanel, true);
            }
        }
    }
    /// <summary>
    /// 请求累积签到活动信息
    /// </summary>
    public void RequestLoopSignAwardMsg() {
        RequestLoopSignAwardMsg msg = new RequestLoopSignAwardMsg();
        NetworkManager.Instance.requestLSAwardMsg.SendMessage(msg);
    }
    /// <summary>
    /// 请求累积签到消息回复
    /// </summary>
    /// <param name="reply"></param>
    private void OnRequestLoopSignAwardReply(RequestLoopSignAwardMsgReply reply) {
        if (reply.result == "ok") {
            // On "ok", the signed-day count and the claimed-day count are saved in PLAYERSAVEINFO,
            // and the event's start and end dates go to PPTL together with its data.
            PLAYERSAVEINFO.loopsigndays = reply.signdays;
            PLAYERSAVEINFO.loopsigngetawarddays = reply.getdays;
            PPTL.ShowInitLSP(reply.data, reply.startdate, reply.enddate);
            isHaveLoopSignPanel = true;
            if (BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow() && BoonActivePanel.Instance.myPanelType == 0) {
                BoonActivePanel.Instance.ShowPanelByType(BOONACTIVETYPE.LoopSignPanel, false);
            }

            // The main menu reward marker is only raised in this handler, never cleared. An open
            // LoopSignPanel has both its time range and its contents redrawn.
            if (IsHaveLoopSingAward() && MainMenuPanel.Instance != null) {
                MainMenuPanel.Instance.SetNewBoonActiveFlagShow();
            }

            if (LoopSignPanel.Instance != null && LoopSignPanel.Instance.IsShow()) {
                LoopSignPanel.Instance.RefreshPanelTimeInfo();
                LoopSignPanel.Instance.RefreshInfo();
            }
        }
        else if (reply.result == "notinfo") {
            // With no running event, both day counts are set to -1 and PPTL receives null data
            // with -1 dates, which marks the sign-in event as absent.
            PLAYERSAVEINFO.loopsigndays = -1;
            PLAYERSAVEINFO.loopsigngetawarddays = -1;
            PPTL.ShowInitLSP(null, -1, -1);
            isHaveLoopSignPanel = false;
            if (BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow() && BoonActivePanel.Instance.myPanelType == 0) {
                BoonActivePanel.Instance.ShowPanelByType(BOONACTIVETYPE.LoopSignPanel, true);
            }
        }
    }
    /// <summary>
    /// 请求充值单笔 活动信息
    /// </summary>
    public void RequestBuyGoldSingleAwardMsg() {
        RequestBuyGoldSingleAwardMsg msg = new RequestBuyGoldSingleAwardMsg();
        NetworkManager.Instance.requestBGSAwardMsg.SendMessage(msg);
    }
    /// <summary>
    /// 请求充值单笔 消息回复
    /// </summary>
    /// <param name="reply"></param>
    private void OnRequestBuyGoldSingleAwardReply(RequestBuyGoldSingleAwardMsgReply reply) {
        if (reply.result == "ok") {
            // The single and accumulated top-up replies share one shape. The finish and get flags
            // go to PLAYERSAVEINFO, and the dates and award group go to PPTL. The welfare panel's
            // money group (myPanelType 2) is redrawn. Their no-data result is "noinfo", not the
            // "notinfo" used by the shop and sign-in replies.
            PLAYERSAVEINFO.buygoldsingleawardfinishflag = reply.finishFlag;
            PLAYERSAVEINFO.buygoldsingleawardgetflag = reply.getFlag;
            PPTL.ShowInitBGS(reply.startdate, reply.enddate, reply.awardgroup);
            if (BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow() && BoonActivePanel.Instance.myPanelType == 2) {
                BoonActivePanel.Instance.ShowPanelByType(BOONACTIVETYPE.BuyGoldSingleAwardPanel, false);
            }

            if (IsHaveBuyGoldSingleAward() && MainMenuPanel.Instance != null) {
                // Both top-up events raise the same pay award marker on the main menu.
                MainMenuPanel.Instance.SetNewPayAwardFlagShow();
            }

            if (BuyGoldSingleAwardPanel.Instance != null && BuyGoldSingleAwardPanel.Instance.IsShow()) {
                BuyGoldSingleAwardPanel.Instance.RefreshPanelTimeInfo();
                BuyGoldSingleAwardPanel.Instance.RefreshInfo();
            }
        }
        else if (reply.result == "noinfo") {
            // The no-event state is written as -1 for both flags and for the start date, end date
            // and award group.
            PLAYERSAVEINFO.buygoldsingleawardfinishflag = -1;
            PLAYERSAVEINFO.buygoldsingleawardgetflag = -1;
            PPTL.ShowInitBGS(-1, -1, -1);
            if (BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow() && BoonActivePanel.Instance.myPanelType == 2) {
                BoonActivePanel.Instance.ShowPanelByType(BOONACTIVETYPE.BuyGoldSingleAwardPanel, true);
            }
        }
    }
    /// <summary>
    /// 请求充值累积 活动信息
    /// </summary>
    public void RequestBuyGoldAccumulateAwardMsg() {
        RequestBuyGoldAccumulateAwardMsg msg = new RequestBuyGoldAccumulateAwardMsg();
        NetworkManager.Instance.requestBGAAwardMsg.SendMessage(msg);
    }
    /// <summary>
    /// 请求充值累积 消息回复
    /// </summary>
    /// <param name="reply"></param>
    private void OnRequestBuyGoldAccumulateAwardReply(RequestBuyGoldAccumulateAwardMsgReply reply) {
        if (reply.result == "ok") {
            // On "ok", the accumulated top-up flags and window are stored the same way as the
            // single top-up ones, but through PPTL.ShowInitBGA.
            PLAYERSAVEINFO.buygoldaccumulateawardfinishflag = reply.finishFlag;
            PLAYERSAVEINFO.buygoldaccumulateawardgetflag = reply.getFlag;
            PPTL.ShowInitBGA(reply.startdate, reply.enddate, reply.awardgroup);
            if (BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow() && BoonActivePanel.Instance.myPanelType == 2) {
                BoonActivePanel.Instance.ShowPanelByType(BOONACTIVETYPE.BuyGoldAccumulateAwardPanel, false);
            }

            if (IsHaveBuyGoldAccumulateAward() && MainMenuPanel.Instance != null) {
                MainMenuPanel.Instance.SetNewPayAwardFlagShow();
            }

            if (BuyGoldAccumulateAwardPanel.Instance != null && BuyGoldAccumulateAwardPanel.Instance.IsShow()) {
                BuyGoldAccumulateAwardPanel.Instance.RefreshPanelTimeInfo();
                BuyGoldAccumulateAwardPanel.Instance.RefreshInfo();
            }
        }
        else if (reply.result == "noinfo") {
            PLAYERSAVEINFO.buygoldaccumulateawardfinishflag = -1;
            PLAYERSAVEINFO.buygoldaccumulateawardgetflag = -1;
            PPTL.ShowInitBGA(-1, -1, -1);
            if (BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow() && BoonActivePanel.Instance.myPanelType == 2) {
                BoonActivePanel.Instance.ShowPanelByType(BOONACTIVETYPE.BuyGoldAccumulateAwardPanel, true);
            }
        }
    }


    public void RequestCostGoldDailyAwardMsg() {
        // Requests the daily gold-spending event. The answer arrives in
        // OnRequestCostGoldDailyAwardReply. OnPassDay does not send this request.
        RequestCostGoldDailyAwardMsg msg = new RequestCostGoldDailyAwardMsg();
        NetworkManager.Instance.requestCGDAwardMsg.SendMessage(msg);
    }

    private void OnRequestCostGoldDailyAwardReply(RequestCostGoldDailyAwardMsgReply reply) {
        // Unlike the top-up replies, this one redraws the whole MoneyBegin to MoneyEnd range of
        // the welfare panel and raises the boon marker instead of the pay marker.
        if (reply.result == "ok") {
            PLAYERSAVEINFO.costgolddailyawardfinishflag = reply.finishFlag;
            PLAYERSAVEINFO.costgolddailyawardgetflag = reply.getFlag;
            PPTL.ShowInitCGD(reply.startdate, reply.enddate, reply.awardgroup);
            if (BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow() && BoonActivePanel.Instance.myPanelType == 2) {
                BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.MoneyBegin, BOONACTIVETYPE.MoneyEnd);
            }


            if (IsHaveCostGoldDailyAward() && MainMenuPanel.Instance != null) {
                MainMenuPanel.Instance.SetNewBoonActiveFlagShow();
            }

            if (CostGoldDailyAwardPanel.Instance != null && CostGoldDailyAwardPanel.Instance.IsShow()) {
                CostGoldDailyAwardPanel.Instance.RefreshPanelTimeInfo();
                CostGoldDailyAwardPanel.Instance.RefreshInfo();
            }
        }
        else if (reply.result == "noinfo") {
            // On "noinfo", the spending flags are reset to 0, not to the -1 used by the top-up
            // events.
            PLAYERSAVEINFO.costgolddailyawardfinishflag = 0;
            PLAYERSAVEINFO.costgolddailyawardgetflag = 0;
            PPTL.ShowInitCGD(-1, -1, -1);
            if (BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow() && BoonActivePanel.Instance.myPanelType == 2) {
                BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.MoneyBegin, BOONACTIVETYPE.MoneyEnd);
            }
        }
    }


    public void RequestCostGoldAccumulateAwardMsg() {
        // Requests the accumulated gold-spending event. The answer arrives in
        // OnRequestCostGoldAccumulateAwardReply.
        RequestCostGoldAccumulateAwardMsg msg = new RequestCostGoldAccumulateAwardMsg();
        NetworkManager.Instance.requestCGAAwardMsg.SendMessage(msg);
    }

    private void OnRequestCostGoldAccumulateAwardReply(RequestCostGoldAccumulateAwardMsgReply reply) {
        if (reply.result == "ok") {
            PLAYERSAVEINFO.costgoldaccumulateawardfinishflag = reply.finishFlag;
            PLAYERSAVEINFO.costgoldaccumulateawardgetflag = reply.getFlag;
            PPTL.ShowInitCGA(reply.startdate, reply.enddate, reply.awardgroup);
            if (BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow() && BoonActivePanel.Instance.myPanelType == 2) {
                BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.MoneyBegin, BOONACTIVETYPE.MoneyEnd);
            }

            if (IsHaveCostGoldAccumulateAward() && MainMenuPanel.Instance != null) {
                MainMenuPanel.Instance.SetNewBoonActiveFlagShow();
            }

            if (CostGoldAccumulateAwardPanel.Instance != null && CostGoldAccumulateAwardPanel.Instance.IsShow()) {
                CostGoldAccumulateAwardPanel.Instance.RefreshPanelTimeInfo();
                CostGoldAccumulateAwardPanel.Instance.RefreshInfo();
            }
        }
        else if (reply.result == "noinfo") {
            // As with daily spending, the "noinfo" state writes 0 into both flags.
            PLAYERSAVEINFO.costgoldaccumulateawardfinishflag = 0;
            PLAYERSAVEINFO.costgoldaccumulateawardgetflag = 0;
            PPTL.ShowInitCGA(-1, -1, -1);
            if (BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow() && BoonActivePanel.Instance.myPanelType == 2) {
                BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.MoneyBegin, BOONACTIVETYPE.MoneyEnd);
            }
        }
    }
    
    /// <summary>
    /// 判断一个游戏物体是否是可以通过攻击的玩家
    /// </summary>
    public bool JudgePerson(GameObject go) {
        // Tag comparison is exact and case-sensitive. An object with any of these four tags
        // counts, whatever its layer.
        if (go.tag.Equals("Player") ||
            go.tag.Equals("PlayerPKOne") ||
            go.tag.Equals("PlayerPKTwo") ||
            go.tag.Equals("Friend")) {
            return true;
        }
        // An object on layer 8 counts regardless of its tag.
        if (go.layer == 8) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 掉线重连的回调
    /// </summary>
    public void OnReconnectCallBack(PlayerSaveInfo saveInfo) {
        // The equipment slots are nulled, and the card bag, item, temporary item and fashion lists
        // are emptied before the new save data is installed. This keeps entries from before the
        // disconnect out of the new state.
        for (int i = 0; i < EquipItems.Length; i++) {
            EquipItems[i] = null;
        }
        CardBagItems.Clear();
        Items.Clear();
        TempItems.Clear();
        FashionActiveList.Clear();
        // A Clone of the received save info becomes PLAYERSAVEINFO. Init then runs before any
        // panel is refreshed, so the panels read the reinstalled state.
        PLAYERSAVEINFO = saveInfo.Clone();
        Init();
        ReconnectUpdateUIInfo();
    }

    /// <summary>
    /// 重连完毕之后 所有打开窗口需要刷新一次的集合
    /// </summary>
    private void ReconnectUpdateUIInfo() {
        // 如果打开了装备信息界面 关闭
        if (ChangeEquipPanel.Instance && ChangeEquipPanel.Instance.IsShow()) {
            // Equipment, tip and exchange panels are hidden first. After them, the remaining open
            // panels are refreshed.
            ChangeEquipPanel.Instance.Hide();
        }
        // 如果打开了装备信息界面 关闭
        if (EquipInfoPanel.Instance && EquipInfoPanel.Instance.IsShow()) {
            EquipInfoPanel.Instance.Hide();
        }
        // 如果打开了装备强化界面 关闭
        if (EquipIntensifyPanel.Instance && EquipIntensifyPanel.Instance.IsShow()) {
            EquipIntensifyPanel.Instance.Hide();
        }
        // 如果打开了装备锻造界面 关闭
        if (EquipRefineInfoPanel.Instance && EquipRefineInfoPanel.Instance.IsShow()) {
            EquipRefineInfoPanel.Instance.Hide();
        }
        // 如果打开了提示界面 关闭
        if (TipsPanel.Instance && TipsPanel.Instance.IsShow()) {
            TipsPanel.Instance.Hide();
        }
        // 如果打开了攻城兑换界面 关闭
        if (SiegeExchangePanel.Instance && SiegeExchangePanel.Instance.IsShow()) {
            SiegeExchangePanel.Instance.Hide();
        }
        // 如果打开了碎片兑换界面 关闭
        if (AnyExchangePanel.Instance && AnyExchangePanel.Instance.IsShow()) {
            AnyExchangePanel.Instance.Hide();
        }

        if (JoinBattlePanel.Instance != null && JoinBattlePanel.Instance.IsShow()) {
            JoinBattlePanel.Instance.UpdateInfo();
        }

        if (ScenePanel.Instance && ScenePanel.Instance.IsShow()) {
            ScenePanel.Instance.ReupdateChapterStarAwardPanel();
        }

        if (NewEquipPanel.instance && NewEquipPanel.instance.IsShow()) {
            NewEquipPanel.instance.RefreshInfo();
        }
        if (BagPanel.Instance && BagPanel.Instance.IsShow()) {
            BagPanel.Instance.Refresh();
        }
        if (EquipComposePanel.Instance && EquipComposePanel.Instance.IsShow()) {
            EquipComposePanel.Instance.JustUpdateInfo();
        }
        if (EatToAddEnergyPanel.Instance != null && EatToAddEnergyPanel.Instance.IsShow()) {
            EatToAddEnergyPanel.Instance.UpdatePanelInfo();
        }
        if (OneVSThousandPanel.Instance != null && OneVSThousandPanel.Instance.IsShow()) {
            OneVSThousandPanel.Instance.Show();
        }
        if (MonthcardWelfarePanel.Instance != null && MonthcardWelfarePanel.Instance.IsShow()) {
            MonthcardWelfarePanel.Instance.ResrefhInfo();
        }
        if (BountyTaskPanel.Instance != null && BountyTaskPanel.Instance.IsShow()) {
            BountyTaskPanel.Instance.UpdateRankingInfo();
        }
        if (BeginningAwardPanel.instance != null && BeginningAwardPanel.instance.IsShow()) {
            // On reconnect only the button is updated. The day-change path also updates the
            // selected day and the award group.
            BeginningAwardPanel.instance.UpdateButtonL();
        }
        // 如果打开的是签到面板 并且是已经将签到面板刷新出来了
        if (SignInPanel.Instance != null && SignInPanel.Instance.IsShow()) {
            SignInPanel.Instance.UpdatePrefabInfo();
        }
        // 检测VIP福利界面
        if (VipWelfarePanel.Instance != null && VipWelfarePanel.Instance.IsShow()) {
            VipWelfarePanel.Instance.Show();
        }
        // 检测流浪商店界面
        if (WanderShopPanel.Instance != null && WanderShopPanel.Instance.IsShow()) {
            WanderShopPanel.Instance.SendGetCurGoodsMsg();
        }
        // 检测任务面板
        if (TaskPanel.Instance != null && TaskPanel.Instance.IsShow()) {
            TaskPanel.Instance.SendRefreshMessage();
        }
        // 检测幸运转盘
        if (LuckyturntablePanel.Instance != null && LuckyturntablePanel.Instance.IsShow()) {
            LuckyturntablePanel.Instance.RequestSelfInfoMsg();
        }
        // ArmyHeavenPanel is refreshed on reconnect but not on a day change.
        if (ArmyHeavenPanel.Instance != null && ArmyHeavenPanel.Instance.IsShow()) {
            ArmyHeavenPanel.Instance.UpdateArmyInfo();
        }
    }
    public void UpdateAllCardSkillPrefabName() {
    }

    /// <summary>
    /// 根据装备栏的4个卡牌卡槽 获取其装备的技能信息
    /// </summary>
    public string GetCardSkillPrefabName(int index) {
        // Only equipment positions 6 through 9 hold cards. Any other position, an empty slot or a
        // missing card row returns null.
        if (index < 6 || index >= 10) {
            return null;
        }
        ItemSaveInfo info = GetEquipSaveInfoByPos(index);
        if (info == null) {                     //代表这个位置没有卡牌
            return null;
        }

        CardData data = DataTableManager.Instance.GetCardDataByID(info.id);
        if (data == null) {
            return null;
        }
        // 默认为无超能骑卡
        int step = info.cardAdvLevel;
        // A card with no advancement uses its base skill0 at skill level 1.
        int tempSkillId = data.skill0;
        int skillIndex = 1;
        if (step > 0) {
            // The skill level is read by reflection from the CardData field named skilllevel
            // followed by step minus 1. Example: step 2 reads skilllevel1. If that field does not
            // exist, the level stays 1.
            string name = "skilllevel" + (step - 1).ToString();
            if (data.GetType().GetField(name) != null) {
                string skill = data.GetType().GetField(name).GetValue(data).ToString();
                skillIndex = Convert.ToInt32(skill);
            }
        }
        // If any of the four card slots, this card's own included, holds the card whose id equals
        // superskillcardid, the skill switches to superskillid. The level found above is kept.
        for (int i = 0; i < 4; i++) {
            ItemSaveInfo itemInfo = GetEquipSaveInfoByPos(6 + i);
            if (itemInfo != null && itemInfo.id == data.superskillcardid) {
                tempSkillId = data.superskillid;

            }
        }
        // The skill and level select a skill unit row, and its bulletid selects a bullet row. A
        // missing row at either step returns null; otherwise the result is the bullet's name.
        SkillUnitData skillData = DataTableManager.Instance.GetSkillUnitDataBySkillIDAndLevel(tempSkillId, skillIndex);
        if (skillData == null) {
            return null;
        }
        BulletData bulletData = DataTableManager.Instance.GetBulletDataByID(skillData.bulletid);
        if (bulletData == null) {
            return null;
        }
        return bulletData.bulletname;
    }
    /// <summary>
    /// 判断自己是否可以买的起限时夺宝中的商品
    /// </summary>
    public bool IsCanBuyTreasureShop() {
        // tempFlashSale is the current sale. flashsaleflaglist holds a purchase count for each
        // item index already bought.
        FlashSale flashData = PPTL.tempFlashSale;
        int flag = 0;
        List<FlashSaleFlag> flashFlagList = PLAYERSAVEINFO.flashsaleflaglist;
        if (flashData == null && flashFlagList == null) {
            return false;
        }
        // When the sale lists more groups than there are purchase records, the method returns true
        // at once, without checking gold.
        if ((flashData != null && flashData.grouplist.Count > flashFlagList.Count)) {
            return true;
        }
        if (flashData != null && flashFlagList != null) {
            // Otherwise each group that has a purchase record is checked. It is buyable when
            // exchangecount minus the recorded count is above zero and consumegold is at most
            // GOLD. Example: exchangecount 3, count 2, consumegold 100 and GOLD 150 give true.
            // Groups with no record are skipped in this loop.
            for (int i = 0; i < flashData.grouplist.Count; i++) {
                foreach (FlashSaleFlag temp in flashFlagList) {
                    if (temp.index == flashData.grouplist[i].id) {
                        flag = temp.count;
                        if (flashData.grouplist[i].exchangecount - flag > 0 &&
                            flashData.grouplist[i].consumegold <= GOLD) {
                            return true;
                        }
                    }
                }
            }
        }

        // Reached when no recorded group has exchanges left that the player can afford.
        return false;
    }
}
