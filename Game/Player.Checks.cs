/*
 * Extends the player with queries and server-reply handlers that sit between the save data
 * (PLAYERSAVEINFO, PPTL, the equip slots and the bags) and the UI panels. Item counts are added up
 * over the equipped slots, the card bag and the general bag. Stage progress is kept as one record
 * per scene, whose star field is a bit mask. The reply handlers first update local state (battle
 * score, bags and slots, money) and only then refresh the panels that are showing, so those panels
 * read the new data. The Can… checks combine player level, VIP table rows, config values and the
 * daily counters from GetdailyLimitTimes to decide whether an activity can be joined or a reward
 * claimed now.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Messages;

public partial class Player : SGPerson
{
    /// <summary>
    /// Builds a fresh list from the equipped slots, the card bag and the general bag, then keeps
    /// only the entries whose table id matches. Null entries are skipped because equip slots can be
    /// empty. Callers get a new list, so changing it leaves the bags untouched. When nothing
    /// matches, the result is empty, not null.
    /// </summary>
    public List<BaseItem> GetItemByExcelID(int id)
    {
        List<BaseItem> allItems = new List<BaseItem>(this.EquipItems);
        allItems.AddRange(CardBagItems);
        allItems.AddRange(Items);
        return allItems.FindAll(delegate(BaseItem item)
        {
            if (item == null)
            {
                return false;
            }
            return item.itemSaveInfo.id == id;
        });
    }

    /// <summary>
    /// Adds up curNum over every matching entry, so an item split across several stacks, or also
    /// equipped, counts in full. Returns 0 when the player has none.
    /// </summary>
    public int GetItemNumByExcelID(int id)
    {
        int num = 0;
        List<BaseItem> list = this.GetItemByExcelID(id);
        foreach (BaseItem current in list)
        {
            num += current.itemSaveInfo.curNum;
        }
        return num;
    }

    /// <summary>
    /// Maps the card id to its scrap item id through the data table, then counts that item across
    /// all bags.
    /// </summary>
    public int GetStoneNumByCardID(int id)
    {
        int scrapID = DataTableManager.Instance.FindCardScrapID(id);
        return this.GetItemNumByExcelID(scrapID);
    }

    /// <summary>
    /// Currency type ids 1 through 11 each read one field of the save info.
    /// </summary>
    public int GetMoneyNum(int id)
    {
        switch (id)
        {
        case 1:
            return this.PLAYERSAVEINFO.money;
        case 2:
            return this.PLAYERSAVEINFO.gold;
        case 3:
            return this.PLAYERSAVEINFO.jjcMoney;
        case 4:
            return this.PLAYERSAVEINFO.bountyMoney;
        case 5:
            return this.PLAYERSAVEINFO.lkkitousenPoint;
        case 6:
            return this.PLAYERSAVEINFO.luckydrawPoint;
        case 7:
            return this.PLAYERSAVEINFO.armyPoint;
        case 8:
            return this.PLAYERSAVEINFO.silvernote;
        case 9:
            return this.PLAYERSAVEINFO.kofPoint;
        case 10:
            return this.PLAYERSAVEINFO.groupPruchaseCoupon;
        case 11:
            return this.PLAYERSAVEINFO.warcontribution;
        default:
            return id;
        }
    }

    /// <summary>
    /// Walks the whole scene table on every call and adds the stars earned in each scene whose
    /// chapterType equals the given chapter. Scenes never played add 0.
    /// </summary>
    public int GetChapterStar(int chapter)
    {
        int num = 0;
        foreach (KeyValuePair<int, SceneData> current in DataTableManager.Instance.GetSceneDataTable())
        {
            if (current.Value.chapterType == chapter)
            {
                num += this.GetProgerssStar(current.Key);
            }
        }
        return num;
    }

    /// <summary>
    /// starIndex is a bit mask with one bit per star, and only bits 0, 1 and 2 are counted, so the
    /// result is 0 to 3. For example, starIndex 5 (binary 101) gives 2. A scene with no record
    /// gives 0.
    /// </summary>
    public int GetProgerssStar(int sceneID)
    {
        PostInfo postInfo = this.PLAYERSAVEINFO.sceneInfos.Find((PostInfo p) => p.id == sceneID);
        if (postInfo == null)
        {
            return 0;
        }
        int starMask = postInfo.starIndex;
        int result = 0;
        int starBit = starMask & 1;
        if (starBit > 0)
        {
            result++;
        }
        starBit = (starMask & 2);
        if (starBit > 0)
        {
            result++;
        }
        starBit = (starMask & 4);
        if (starBit > 0)
        {
            result++;
        }
        return result;
    }

    /// <summary>
    /// index selects the bit: index 0 tests value 1 and index 2 tests value 4. A scene with no
    /// record reports every star as not earned.
    /// </summary>
    public bool GetStarState(int sceneID, int index)
    {
        PostInfo postInfo = this.PLAYERSAVEINFO.sceneInfos.Find((PostInfo p) => p.id == sceneID);
        if (postInfo == null)
        {
            return false;
        }
        int starMask = postInfo.starIndex;
        int starBit = 1 << index;
        return (starMask & starBit) > 0;
    }

    /// <summary>
    /// Creates the record on the first clear. Later clears always overwrite passNum, but replace
    /// the star mask only when the new mask has more set bits than the stored one.
    /// </summary>
    public bool SetSceneInfo(int sceneID, int passNum, int star)
    {
        PostInfo postInfo = this.PLAYERSAVEINFO.sceneInfos.Find((PostInfo p) => p.id == sceneID);
        if (postInfo == null)
        {
            PostInfo newPostInfo = new PostInfo();
            newPostInfo.passNum = passNum;
            newPostInfo.starIndex = 0;
            newPostInfo.id = sceneID;
            newPostInfo.starIndex = star;
            this.PLAYERSAVEINFO.sceneInfos.Add(newPostInfo);
        }
        else
        {
            postInfo.passNum = passNum;
            // Star counts are compared, not raw masks. A stored 3 (two stars) against a new 4 (one
            // star) keeps 3, while a new 7 replaces it. Equal counts keep the old mask.
            int progerssStar = this.GetProgerssStar(sceneID);
            int newStarCount = 0;
            int starBit = star & 1;
            if (starBit > 0)
            {
                newStarCount++;
            }
            starBit = (star & 2);
            if (starBit > 0)
            {
                newStarCount++;
            }
            starBit = (star & 4);
            if (starBit > 0)
            {
                newStarCount++;
            }
            if (progerssStar < newStarCount)
            {
                postInfo.starIndex = star;
            }
        }
        return true;
    }

    /// <summary>
    /// With no record, the scene is treated as untouched and the full passtimes from the scene
    /// table is returned. A scene missing from that table too gives 0.
    /// </summary>
    public int GetPassNum(int sceneID)
    {
        PostInfo postInfo = this.PLAYERSAVEINFO.sceneInfos.Find((PostInfo p) => p.id == sceneID);
        if (postInfo == null)
        {
            SceneInfoData sceneInfoData = DataTableManager.Instance.GetSceneInfoData(sceneID);
            if (sceneInfoData != null)
            {
                return sceneInfoData.passtimes;
            }
            return 0;
        }
        else
        {
            return postInfo.passNum;
        }
    }

    /// <summary>
    /// Returns today's purchase count stored on the scene record, or 0 when the scene has no record
    /// yet.
    /// </summary>
    public int GetHaveBuySceneTimes(int sceneID)
    {
        PostInfo postInfo = this.PLAYERSAVEINFO.sceneInfos.Find((PostInfo p) => p.id == sceneID);
        if (postInfo == null)
        {
            return 0;
        }
        else
        {
            return postInfo.intraday_buy_count;
        }
    }

    /// <summary>
    /// Only updates an existing record. When the scene was never recorded it returns false and
    /// changes nothing, unlike SetSceneInfo, which creates one.
    /// </summary>
    public bool SetBuySceneCount(int sceneID, int passNum, int buySceneCount)
    {
        PostInfo postInfo = this.PLAYERSAVEINFO.sceneInfos.Find((PostInfo p) => p.id == sceneID);
        if (postInfo == null)
        {
            return false;
        }
        postInfo.passNum = passNum;
        postInfo.intraday_buy_count = buySceneCount;
        return true;
    }

    /// <summary>
    /// Searches the card bag first and then equip slots 6 through 9, so a card that is currently
    /// equipped is still found. Returns null when neither holds it.
    /// </summary>
    public BaseItem FindCardFromBagByID(int id)
    {
        BaseItem baseItem = this.CardBagItems.Find((BaseItem i) => i.ID == id);
        if (baseItem == null)
        {
            for (int i = 6; i < 10; i++)
            {
                if (this.EquipItems[i] != null && this.EquipItems[i].ID == id)
                {
                    baseItem = this.EquipItems[i];
                    break;
                }
            }
        }
        return baseItem;
    }

    /// <summary>
    /// Uses the same pattern for the general bag and equip slot 10, the slot GetCurEquipFashionID
    /// reads.
    /// </summary>
    public BaseItem FindFashionEquipFromBagByID(int id)
    {
        BaseItem baseItem = this.Items.Find((BaseItem i) => i.ID == id);
        if (baseItem == null && this.EquipItems[10] != null && this.EquipItems[10].ID == id)
        {
            baseItem = this.EquipItems[10];
        }
        return baseItem;
    }

    /// <summary>
    /// Looks only in the general bag, so equipped items are not returned.
    /// </summary>
    public BaseItem FindItemFromBagByID(int id)
    {
        return this.Items.Find((BaseItem i) => i.ID == id);
    }

    /// <summary>
    /// Handles the server's confirmation of an equip swap. A result other than "ok" changes
    /// nothing.
    /// </summary>
    private void OnPlayerChangeEquipReply(PlayerChangeEquipMsgReply reply)
    {
        if (reply.result == "ok")
        {
            // A battle point of 0 or less leaves the current score untouched; RefreshBattleScore
            // runs later either way.
            if (reply.battlePpint > 0)
            {
                this.BATTLESCROE = (long)reply.battlePpint;
            }
            // Set when the removed item came from slot 10, so the fashion panel callback and the
            // passive skill update run only for that slot.
            bool fashionTakenOff = false;
            if (reply.tackOffEquipMongodbID != "-1")
            {
                // Searches slots 0 through 5 for the item being replaced, and moves the first
                // match back to the bag.
                for (int i = 0; i < 6; i++)
                {
                    if (this.EquipItems[i] != null)
                    {
                        Item item = this.EquipItems[i] as Item;
                        if (item.itemSaveInfo.mongodbID == reply.tackOffEquipMongodbID)
                        {
                            this.TackOffItem(item);
                            this.AddItem(item, true);
                            break;
                        }
                    }
                }
                if (this.EquipItems[10] != null)
                {
                    Item fashionItem = this.EquipItems[10] as Item;
                    if (fashionItem.itemSaveInfo.mongodbID == reply.tackOffEquipMongodbID)
                    {
                        fashionTakenOff = true;
                        this.TackOffItem(fashionItem);
                        this.AddItem(fashionItem, true);
                    }
                }
            }
            // The new item is removed from the bag before PutOnItem places it, so it never sits in
            // both the bag and a slot. The bag refresh between the two steps shows the bag without
            // it.
            BaseItem itemByMongodbID = this.GetItemByMongodbID(reply.putOnEquipMoneodbID);
            this.DeleteItem(itemByMongodbID);
            if (BagPanel.Instance && BagPanel.Instance.IsShow())
            {
                BagPanel.Instance.Refresh();
            }
            this.PutOnItem(itemByMongodbID, reply.putOnEquippanelPos);
            if (FashionEquipPanel.Instance && FashionEquipPanel.Instance.IsShow() && fashionTakenOff)
            {
                FashionEquipPanel.Instance.EquipFashionCallBack();
            }
            if (CardPanel.Instance && CardPanel.Instance.gameObject.activeSelf && itemByMongodbID.TYPE == ITEMTYPE.CARD)
            {
                CardPanel.Instance.OnServerReply(true, itemByMongodbID as Card);
            }
            this.RefreshBattleScore();
            if (fashionTakenOff)
            {
                this.UpdatePassivitySkill();
            }
            // Chooses the attribute panel layout from the item type: 3 for cards, 6 for the
            // slot-10 equip type, 0 otherwise.
            int type = 0;
            if (itemByMongodbID.TYPE == ITEMTYPE.CARD)
            {
                type = 3;
            }
            else
            {
                if (itemByMongodbID.TYPE == ITEMTYPE.FASHIONEQUIP)
                {
                    type = 6;
                }
            }
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowAttrPanel(type, itemByMongodbID);
            }
        }
    }

    /// <summary>
    /// Falls back to the configured fashion_birth_equip id when slot 10 is empty, so callers always
    /// get an id.
    /// </summary>
    public int GetCurEquipFashionID()
    {
        if (this.EquipItems[10] != null)
        {
            return this.EquipItems[10].ID;
        }
        return GameConfigManager.gameConfig.fashion_birth_equip;
    }

    /// <summary>
    /// Handles the server's confirmation that an equipped item was removed.
    /// </summary>
    private void OnPlayerTackOffEquipRepley(PlayerTackOffEquipMsgReply reply)
    {
        if (reply.result == "ok")
        {
            if (reply.battlePpint > 0)
            {
                this.BATTLESCROE = (long)reply.battlePpint;
            }
            BaseItem itemByMongodbID = this.GetItemByMongodbID(reply.tackOffEquipMongodbID);
            // TackOffItem returns the slot the item left, or -1. On -1 the handler stops before
            // the item is added to the bag or any panel is refreshed.
            int freedSlot = this.TackOffItem(itemByMongodbID);
            if (freedSlot == -1)
            {
                return;
            }
            this.AddItem(itemByMongodbID, true);
            if (NewEquipPanel.instance.gameObject.activeSelf)
            {
                // The freed slot index tells the equip panel which slot to redraw.
                NewEquipPanel.instance.RefreshInfo(freedSlot);
                ItemContainer.Instance.Refresh();
            }
            if (CardPanel.Instance && CardPanel.Instance.gameObject.activeSelf && itemByMongodbID.TYPE == ITEMTYPE.CARD)
            {
                CardPanel.Instance.OnServerReply(false, itemByMongodbID as Card);
            }
            this.RefreshBattleScore();
            // Cards use attribute layout 8 here; other types use 0.
            int type = 0;
            if (itemByMongodbID.TYPE == ITEMTYPE.CARD)
            {
                type = 8;
            }
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowAttrPanel(type, itemByMongodbID);
            }
        }
    }

    /// <summary>
    /// Handles the sell result. On success it shows the money gained, removes the item and sets the
    /// new total.
    /// </summary>
    private void OnPlayerSellItemReply(PlayerSellItemMsgReply reply)
    {
        if (reply.result == "ok")
        {
            int oldMoney = this.MONEY;
            // The gain is the server's new total minus the local balance, so it must be read
            // before SetMoney runs. For example, 1000 locally and 1250 in the reply shows 250.
            int moneyGain = reply.money - oldMoney;
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80106), moneyGain);
            NoticePanel.Instance.ShowNotice(stringBuilder.ToString(), 0);
            this.DeleteItem(reply.sellItemMongodbID);
            this.SetMoney(reply.money);
            BagPanel.Instance.Refresh();
        }
        else
        {
            // Each known failure code shows its own text. An unknown result shows nothing.
            if (reply.result == "noitem")
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80107), 0);
            }
            else
            {
                if (reply.result == "carditem")
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80108), 0);
                }
                else
                {
                    if (reply.result == "noitemdata")
                    {
                        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80109), 0);
                    }
                    else
                    {
                        if (reply.result == "negativesell")
                        {
                            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80110), 0);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks, without side effects, whether a row exists for the next advance level and whether
    /// its level, money and item 30003 requirements are met. The item is counted across all bags.
    /// With no row for the next level it returns false.
    /// </summary>
    public bool CanPlayerAdvLevel()
    {
        PlayerAdvLevel playerAdvLevel = DataTableManager.Instance.GetPlayerAdvLevel(this.AdvLevel + 1);
        if (playerAdvLevel == null)
        {
            return false;
        }
        if (this.LEVEL < playerAdvLevel.levelLimit)
        {
            return false;
        }
        if (this.MONEY < playerAdvLevel.money)
        {
            return false;
        }
        int itemNumByExcelID = this.GetItemNumByExcelID(30003);
        if (itemNumByExcelID < playerAdvLevel.stuffNum)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Runs the same checks as CanPlayerAdvLevel, shows the first unmet requirement as a notice,
    /// and sends the request when all pass. True means the request was sent, not that the server
    /// accepted it.
    /// </summary>
    public bool PlayerAdvLevel()
    {
        PlayerAdvLevel playerAdvLevel = DataTableManager.Instance.GetPlayerAdvLevel(this.AdvLevel + 1);
        if (playerAdvLevel == null)
        {
            return false;
        }
        if (this.LEVEL < playerAdvLevel.levelLimit)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80111), playerAdvLevel.levelLimit);
            NoticePanel.Instance.ShowNotice(stringBuilder.ToString(), 0);
            return false;
        }
        if (this.MONEY < playerAdvLevel.money)
        {
            StringBuilder stringBuilder2 = new StringBuilder();
            stringBuilder2.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80112), playerAdvLevel.money);
            NoticePanel.Instance.ShowNotice(stringBuilder2.ToString(), 0);
            return false;
        }
        int itemNumByExcelID = this.GetItemNumByExcelID(30003);
        if (itemNumByExcelID < playerAdvLevel.stuffNum)
        {
            StringBuilder stringBuilder3 = new StringBuilder();
            stringBuilder3.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80113), playerAdvLevel.stuffNum);
            NoticePanel.Instance.ShowNotice(stringBuilder3.ToString(), 0);
            return false;
        }
        PlayerAdvLevelMsg msgToSend = new PlayerAdvLevelMsg();
        NetworkManager.Instance.playerAdvLevel.SendMessage(msgToSend);
        return true;
    }

    /// <summary>
    /// Remaining challenges are the VIP daily allowance plus purchased ones minus those used, and
    /// at least one must remain. For example, 5 + 2 bought − 6 used leaves 1, so the result is
    /// true.
    /// </summary>
    public bool CanArena()
    {
        if (this.LEVEL < GameConfigManager.gameConfig.jjcjoinlevel)
        {
            return false;
        }
        int num = DataTableManager.Instance.GetVipDataByLevel(this.VipLevel).dailyJjcChallenge;
        num += this.JjcBuyCount;
        if (num - this.JjcCount < 1)
        {
            return false;
        }
        return true;
    }

    public bool CanCampaign()
    {
        if (this.LEVEL < GameConfigManager.gameConfig.openCampaignLevel)
        {
            return false;
        }
        // The daily allowance is the VIP campaign count plus purchased runs; it is later compared
        // with the passCampaign counter.
        long allowance = 0L;
        bool hasSceneWithRuns = false;
        VIPAward vipDataByLevel = DataTableManager.Instance.GetVipDataByLevel(this.VipLevel);
        allowance = (long)vipDataByLevel.dailycampaigncount + this.GetdailyLimitTimes("dailyBuyCampaign");
        if (DataTableManager.Instance != null)
        {
            int i = 0;
            // Campaign scene ids are read as 20000 plus an index, one per table entry. A scene
            // counts as available when its required main scene is passed and its id is at most one
            // past the campaign progress.
            while (i < DataTableManager.Instance.GetCampaignSceneTable().Count)
            {
                CampaignSceneData campaignSceneData = DataTableManager.Instance.GetCampaignSceneData(i + 20000);
                if (campaignSceneData != null && campaignSceneData.needScenePass <= this.MainProgerss && campaignSceneData.id <= this.CampaignProgerss + 1)
                {
                    // GetPassNum returns the table's passtimes for a scene with no record, so an
                    // unplayed but unlocked scene also counts as having runs left.
                    if (this.GetPassNum(campaignSceneData.id) > 0)
                    {
                        hasSceneWithRuns = true;
                        break;
                    }
                }
                i++;
            }
        }
        // Both conditions are needed: an available scene with runs left, and fewer campaign passes
        // today than the allowance.
        if (hasSceneWithRuns && allowance > this.GetdailyLimitTimes("passCampaign"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when there is at least one boss and the killed list is missing or shorter than the boss
    /// list. The lists are compared by count only.
    /// </summary>
    public bool CanCampaignBoss()
    {
        if (this.PPTL.bossIDList != null && this.PPTL.bossIDList.Count > 0 && (this.PPTL.bossKilledIDList == null || (this.PPTL.bossKilledIDList != null && this.PPTL.bossIDList.Count > this.PPTL.bossKilledIDList.Count)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Below a lkkitousenProcess of 20, the mode is always available once unlocked. From 20 on, it
    /// is available only while the boss mode has attempts left, as in CanLkkBoss.
    /// </summary>
    public bool CanThousand()
    {
        if (this.LEVEL < GameConfigManager.gameConfig.openThousandLevel)
        {
            return false;
        }
        if (this.PLAYERSAVEINFO.lkkitousenProcess < 20)
        {
            return true;
        }
        if (this.LEVEL >= GameConfigManager.gameConfig.openLkkBossLevel)
        {
            long allowance = GameConfigManager.gameConfig.dailyLkkBossNum + this.GetdailyLimitTimes("buyLkkBossNum");
            long leftTimes = allowance - this.GetdailyLimitTimes("lkkBossNum");
            if (leftTimes > 0L)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Attempts left are the configured daily boss count plus purchased ones minus those used. Any
    /// positive remainder allows entry.
    /// </summary>
    public bool CanLkkBoss()
    {
        if (this.LEVEL < GameConfigManager.gameConfig.openLkkBossLevel)
        {
            return false;
        }
        long allowance = GameConfigManager.gameConfig.dailyLkkBossNum + this.GetdailyLimitTimes("buyLkkBossNum");
        long leftTimes = allowance - this.GetdailyLimitTimes("lkkBossNum");
        if (leftTimes > 0L)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Asks the siege panel to refresh robbery data, then reads the saved flag. Without the panel,
    /// the flag is not read and the result is false.
    /// </summary>
    public bool HaveNewRobberyInfo()
    {
        if (SiegePanel.Instance != null)
        {
            SiegePanel.Instance.JustRefreshRobberyInfo();
            return PLAYERSAVEINFO.haveNewRobberyInfo;
        }
        return false;
    }

    /// <summary>
    /// With the siege panel present, it requests a refresh and returns false. Only without the
    /// panel does the saved haveNewOccupycity flag decide.
    /// </summary>
    public bool CanSiege()
    {
        if (this.LEVEL < GameConfigManager.gameConfig.openSiegeLevel)
        {
            return false;
        }
        if (SiegePanel.Instance != null)
        {
            SiegePanel.Instance.JustRefreshSiegeInfo();
            return false;
        }
        return this.PLAYERSAVEINFO.haveNewOccupycity;
    }

    /// <summary>
    /// Needs the friend-help switch on, the siege unlock level, and at least one help left
    /// according to GetCityHelpTimes.
    /// </summary>
    public bool CanHelpFriendCity()
    {
        bool switchState = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.FRIENDHHELP);
        if (!switchState)
        {
            return false;
        }
        if (this.LEVEL < GameConfigManager.gameConfig.openSiegeLevel)
        {
            return false;
        }
        if (this.GetCityHelpTimes() > 0L)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the VIP daily help allowance plus purchased helps minus helps used today. The result
    /// can be zero or negative once all are spent.
    /// </summary>
    public long GetCityHelpTimes()
    {
        VIPAward vipDataByLevel = DataTableManager.Instance.GetVipDataByLevel(this.VipLevel);
        long num = (long)vipDataByLevel.dailyMaxHelpFriend + this.GetdailyLimitTimes("dailyBuyHelpFriendTimes");
        return num - this.GetdailyLimitTimes("dailyHelpFriendTimes");
    }

    public bool CanBounty()
    {
        if (this.LEVEL < GameConfigManager.gameConfig.bountyLimitLevel)
        {
            return false;
        }
        if (this.BountyCount < 4)
        {
            return false;
        }
        return true;
    }

    public bool CanDebate()
    {
        if (this.LEVEL < GameConfigManager.gameConfig.openDebateLevel)
        {
            return false;
        }
        return false;
    }

    /// <summary>
    /// Requires the unlock level and the current hour inside the hunt window. A missing hunt reply,
    /// or a levelmax of 100 or more, also blocks it.
    /// </summary>
    public bool CanBossHit()
    {
        if (this.LEVEL < GameConfigManager.gameConfig.bosshunting_level)
        {
            return false;
        }
        if (this.IsBossHitTime())
        {
            if (this.PPTL.BHPReply == null || this.PPTL.BHPReply.levelmax >= 100)
            {
                return false;
            }
            // A negative BHPHutingNum means the earned count has not been worked out yet. It is
            // computed once and cached in PPTL, so later calls take the else branch.
            if (this.PPTL.BHPHutingNum < 0L)
            {
                DateTime curServersTime = ServersTimeManage.Instance.GetCurServersTime();
                DateTime huntBeginTime = new DateTime(curServersTime.Year, curServersTime.Month, curServersTime.Day, GameConfigManager.gameConfig.bosshunting_begintime, 0, 0);
                TimeSpan timeSpan = curServersTime - huntBeginTime;
                int addMinutes = GameConfigManager.gameConfig.bosshunting_addtime;
                this.PPTL.BHPHutingNum = (long)GameConfigManager.gameConfig.bosshunting_huntnum;
                // Adds one attempt for each full bosshunting_addtime minutes since the start hour.
                // For example, with 30 minutes and 65 minutes elapsed, secondsToNextAdd starts at 1800 − 3900
                // = −2100, then rises to −300 and 1500, adding 2.
                int secondsToNextAdd = addMinutes * 60 - (int)timeSpan.TotalSeconds;
                while (secondsToNextAdd <= 0)
                {
                    this.PPTL.BHPHutingNum += 1L;
                    secondsToNextAdd += addMinutes * 60;
                }
                // Attempts left are the earned count plus purchased hunts minus hunts used, and at
                // least one must remain.
                long leftTimes = this.PPTL.BHPHutingNum + this.GetdailyLimitTimes("dailyBuyBossHunting") - this.GetdailyLimitTimes("dailyBossHunting");
                if (leftTimes <= 0L)
                {
                    return false;
                }
                return true;
            }
            else
            {
                long leftTimes = this.PPTL.BHPHutingNum + this.GetdailyLimitTimes("dailyBuyBossHunting") - this.GetdailyLimitTimes("dailyBossHunting");
                if (leftTimes <= 0L)
                {
                    return false;
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// TeamKillNum, MyRank and MyJiFen are plain accessors over the fields filled in by
    /// OnGetMultiserverKofInfoMsgReply.
    /// </summary>
    public int TeamKillNum
    {
        get
        {
            return this.teamKillNum;
        }
        set
        {
            this.teamKillNum = value;
        }
    }

    public int MyRank
    {
        get
        {
            return this.myRank;
        }
        set
        {
            this.myRank = value;
        }
    }

    public int MyJiFen
    {
        get
        {
            return this.myJiFen;
        }
        set
        {
            this.myJiFen = value;
        }
    }

    /// <summary>
    /// Requests cross-server KOF info; the answer arrives in OnGetMultiserverKofInfoMsgReply.
    /// </summary>
    public void SendGetMultiserverKofInfoMsg()
    {
        GetMultiserverKofInfoMsg msgToSend = new GetMultiserverKofInfoMsg();
        NetworkManager.Instance.getMultiserverKofInfoMsg.SendMessage(msgToSend);
    }

    /// <summary>
    /// On success, stores points, rank and team kills. A kill count of 0 or below is stored as 0.
    /// </summary>
    public void OnGetMultiserverKofInfoMsgReply(GetMultiserverKofInfoMsgReply reply)
    {
        if (reply.result == "ok")
        {
            this.myJiFen = reply.point;
            this.myRank = reply.pointRank;
            if ((long)reply.teamKillNum > 0L)
            {
                this.TeamKillNum = reply.teamKillNum;
            }
            else
            {
                this.TeamKillNum = 0;
            }
        }
        // The panel is updated even when the result is not "ok", and then shows the values already
        // stored.
        if (CrossPkPanel.instance)
        {
            CrossPkPanel.instance.UpdatePlayerInfo();
        }
    }

    /// <summary>
    /// Needs the unlock level and a day for which IsCrossPKDay is true.
    /// </summary>
    public bool CanCrossPK()
    {
        if (this.LEVEL < GameConfigManager.gameConfig.multiserver_kof_open_level)
        {
            return false;
        }
        if (this.IsCrossPKDay())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when any reward row's killNum is reached and its id is not yet in the
    /// "multiserverKofGetAward" daily record.
    /// </summary>
    public bool CanGetCrossPKAward()
    {
        List<MultiServerKofData> list = new List<MultiServerKofData>();
        list = DataTableManager.Instance.multiServerKofData;
        for (int i = 0; i < list.Count; i++)
        {
            if (this.TeamKillNum >= list[i].killNum && !this.FindDailyLimitContent("multiserverKofGetAward", list[i].id))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the configured join count plus purchased attempts minus those used today, or 0 when
    /// Player.Instance is null.
    /// </summary>
    public long GetCrossPKAttackTimes()
    {
        if (Player.Instance != null)
        {
            return GameConfigManager.gameConfig.multiserver_kof_join_num + this.GetdailyLimitTimes("multiserverKofBuyNum") - this.GetdailyLimitTimes("multiserverKofNum");
        }
        return 0L;
    }

    /// <summary>
    /// Needs the unlock level. Outside the battle period it also needs a nonzero
    /// crossRankShowStatus. After that, either remaining multiserver_jjc_Count or an unclaimed rank
    /// award is enough.
    /// </summary>
    public bool CanCrossBattle()
    {
        int multiserver_jjc_Count = this.PLAYERSAVEINFO.multiserver_jjc_Count;
        if (this.LEVEL < GameConfigManager.gameConfig.openCrossBattleLevel)
        {
            return false;
        }
        if (!this.IsCrossBattleDay() && Player.instance.PPTL.crossRankShowStatus == 0)
        {
            return false;
        }
        if (multiserver_jjc_Count > 0 || this.CanGetCrossRankAward())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stores the table list in pointAwardList, then turns BHPBossCostSum divided by
    /// bosshunting_pointfix into points. A reached threshold that is not yet in pointaward makes a
    /// reward claimable.
    /// </summary>
    public bool CanGetBossRAward()
    {
        this.pointAwardList = DataTableManager.Instance.bossHuntPointAwardList;
        int num = (int)(this.PPTL.BHPBossCostSum / GameConfigManager.gameConfig.bosshunting_pointfix);
        // The loop stops at the first threshold not reached, so the table is expected in ascending
        // pointAward order.
        for (int i = 0; i < this.pointAwardList.Count; i++)
        {
            if (num >= this.pointAwardList[i].pointAward)
            {
                if (this.PPTL.BHPReply.pointaward.Contains(this.pointAwardList[i].pointAward))
                {
                    continue;
                }
                return true;
            }
            else
            {
                if (num < this.pointAwardList[i].pointAward)
                {
                    break;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Runs the same scan as CanGetBossRAward, but compares the server-wide serverlevelmax against
    /// levelAward thresholds and the levelaward claimed list. It has the same ascending-order
    /// expectation.
    /// </summary>
    public bool CanGetBossKAward()
    {
        this.levelAwardList = DataTableManager.Instance.bossHuntLevelAwardList;
        for (int i = 0; i < this.levelAwardList.Count; i++)
        {
            if (this.PPTL.BHPReply.serverlevelmax >= this.levelAwardList[i].levelAward)
            {
                if (this.PPTL.BHPReply.levelaward.Contains(this.levelAwardList[i].levelAward))
                {
                    continue;
                }
                return true;
            }
            else
            {
                if (this.PPTL.BHPReply.serverlevelmax < this.levelAwardList[i].levelAward)
                {
                    break;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when today's total bounty stars reach a row's starAward and that value is not yet in
    /// the "bountyStarAward" daily record.
    /// </summary>
    public bool CanGetBountyAward()
    {
        List<BountyTaskData> list = DataTableManager.Instance.bountyAwardList;
        for (int i = 0; i < list.Count; i++)
        {
            if (this.PLAYERSAVEINFO.daytotalfinishbountystarnum >= list[i].starAward && !this.FindDailyLimitContent("bountyStarAward", list[i].starAward))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks chapters 0 through NormalChapterNum − 1 for either a scene reward or a star reward,
    /// stopping at the first one found.
    /// </summary>
    public bool CanGetAnyAward()
    {
        for (int i = 0; i < GameConfigManager.gameConfig.NormalChapterNum; i++)
        {
            if (this.CanGetSceneAward(i) || this.CanGetSceneStarAward(i))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks campaign chapter types 0 through 7.
    /// </summary>
    public bool CanGetCampaignAnyAward()
    {
        for (int i = 0; i < 8; i++)
        {
            if (this.CanGetCamPaignSceneAward(i))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A scene qualifies when it is in the chapter, has been cleared (its id is not past
    /// MainProgerss) and has a reward row.
    /// </summary>
    public bool CanGetSceneAward(int chapterID)
    {
        Dictionary<int, SceneData> sceneDataTable = DataTableManager.Instance.GetSceneDataTable();
        foreach (KeyValuePair<int, SceneData> current in sceneDataTable)
        {
            SceneData tempData = current.Value;
            if (tempData.chapterType == chapterID)
            {
                if (tempData.id <= this.MainProgerss)
                {
                    SceneAwardData sceneAwardByID = DataTableManager.Instance.GetSceneAwardByID(tempData.id);
                    if (sceneAwardByID != null)
                    {
                        // List<int>.Find returns 0 when no id matches, so a result of 0 or below
                        // means the reward has not been claimed.
                        if (this.SceneAwardInfo.Find((int j) => j == tempData.id) <= 0)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Applies the same rule to campaign scenes, using CampaignProgerss as the cleared limit.
    /// </summary>
    public bool CanGetCamPaignSceneAward(int chapterID)
    {
        List<CampaignSceneData> tempTable = DataTableManager.Instance.GetCampaignSceneDatabyType(chapterID);
        for (int i = 0; i < tempTable.Count; i++)
        {
            if (tempTable[i].id <= this.CampaignProgerss)
            {
                SceneAwardData sceneAwardByID = DataTableManager.Instance.GetSceneAwardByID(tempTable[i].id);
                if (sceneAwardByID != null && this.SceneAwardInfo.Find((int j) => j == tempTable[i].id) <= 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The config value is a weekday bit mask read against server time, with Sunday as bit 0
    /// through Saturday as bit 6. For example, 65 (bits 0 and 6) is true only on Sunday and
    /// Saturday.
    /// </summary>
    public bool IsActiveDay()
    {
        DateTime curServersTime = ServersTimeManage.Instance.GetCurServersTime();
        int weekday = (int)curServersTime.DayOfWeek;
        int dayBit = GameConfigManager.gameConfig.transportationfood_day & 1 << weekday;
        return dayBit > 0;
    }

    public bool IsDebateDay()
    {
        DateTime curServersTime = ServersTimeManage.Instance.GetCurServersTime();
        int weekday = (int)curServersTime.DayOfWeek;
        int dayBit = GameConfigManager.gameConfig.bosshunting_day & 1 << weekday;
        return dayBit > 0;
    }

    /// <summary>
    /// Applies the same weekday mask test to bosshunting_day.
    /// </summary>
    public bool IsBossHitDay()
    {
        DateTime curServersTime = ServersTimeManage.Instance.GetCurServersTime();
        int weekday = (int)curServersTime.DayOfWeek;
        int dayBit = GameConfigManager.gameConfig.bosshunting_day & 1 << weekday;
        return dayBit > 0;
    }

    /// <summary>
    /// Only the hour is compared, which gives a half-open window: begin 20 with time 2 is true from
    /// 20:00 to 21:59.
    /// </summary>
    public bool IsBossHitTime()
    {
        DateTime curServersTime = ServersTimeManage.Instance.GetCurServersTime();
        int hour = curServersTime.Hour;
        return hour >= GameConfigManager.gameConfig.bosshunting_begintime && hour < GameConfigManager.gameConfig.bosshunting_begintime + GameConfigManager.gameConfig.bosshunting_time;
    }

    /// <summary>
    /// True from the window's end hour until midnight of the same server day, and false before the
    /// window starts.
    /// </summary>
    public bool IsBossHitResultTime()
    {
        DateTime curServersTime = ServersTimeManage.Instance.GetCurServersTime();
        int hour = curServersTime.Hour;
        if (hour >= GameConfigManager.gameConfig.bosshunting_begintime + GameConfigManager.gameConfig.bosshunting_time)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Blocked until the server has been open for multiserver_kof_open_day days. Weekdays are
    /// renumbered Monday 1 through Sunday 7; begin is inclusive and end is exclusive.
    /// </summary>
    public bool IsCrossPKDay()
    {
        int multiserver_kof_open_day = GameConfigManager.gameConfig.multiserver_kof_open_day;
        if (ServersTimeManage.Instance.OpenServerDay < multiserver_kof_open_day)
        {
            return false;
        }
        DateTime curServersTime = ServersTimeManage.Instance.GetCurServersTime();
        int weekday = (int)curServersTime.DayOfWeek;
        if (weekday == 0)
        {
            weekday = 7;
        }
        int multiserver_kof_begin_day = GameConfigManager.gameConfig.multiserver_kof_begin_day;
        int multiserver_kof_end_day = GameConfigManager.gameConfig.multiserver_kof_end_day;
        if (multiserver_kof_begin_day < multiserver_kof_end_day && weekday >= multiserver_kof_begin_day && weekday < multiserver_kof_end_day)
        {
            return true;
        }
        // When begin is after end, the period wraps over the week's end; for example, begin 6 and
        // end 2 covers Saturday, Sunday and Monday. Equal begin and end never match.
        if (multiserver_kof_begin_day > multiserver_kof_end_day)
        {
            if (weekday >= multiserver_kof_begin_day || weekday < multiserver_kof_end_day)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsCrossBattleShowDay()
    {
        // Only status 1 counts as a show day; every other value, including 0, gives false.
        if (this.PPTL.crossRankShowStatus == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Needs the cross rank switch on and crossRankOpstatus equal to the exact string "True". Any
    /// other spelling counts as closed.
    /// </summary>
    public bool IsCrossBattleDay()
    {
        bool switchState = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.CrossRankPanel);
        if (!switchState)
        {
            return false;
        }
        if (this.PPTL.crossRankOpstatus == "True")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// For a chapter that has an entry in ChapterAwardInfo, any threshold above the stored value
    /// that the chapter's stars reach is claimable. For example, stored 9, thresholds 9, 18 and 27,
    /// and 20 stars gives true through 18.
    /// </summary>
    public bool CanGetSceneStarAward(int chapterID)
    {
        List<ChapterAwardData> chapterAwardListByID = DataTableManager.Instance.GetChapterAwardListByID(chapterID);
        int chapterStar = this.GetChapterStar(chapterID);
        if (chapterID < this.ChapterAwardInfo.Count)
        {
            for (int i = 0; i < chapterAwardListByID.Count; i++)
            {
                if (this.ChapterAwardInfo[chapterID] < chapterAwardListByID[i].star && chapterStar >= chapterAwardListByID[i].star)
                {
                    return true;
                }
            }
        }
        else if (chapterAwardListByID != null && chapterAwardListByID.Count > 0 && chapterStar >= chapterAwardListByID[0].star)
        {
            // With no stored entry for the chapter, reaching the first threshold is enough.
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds a level-1 card that is in no bag (its mongodbID is null). Any active god weapon in
    /// the bag whose id matches the card's godweaponID is attached before Init; if several match,
    /// the last one wins.
    /// </summary>
    public BaseItem CreateTemporaryCard(int excelID)
    {
        Card card = new Card();
        card.itemSaveInfo.id = excelID;
        card.itemSaveInfo.cardLevel = 1;
        card.itemSaveInfo.mongodbID = null;
        CardData cardDataByID = DataTableManager.Instance.GetCardDataByID(excelID);
        List<GodWeaponSaveInfo> godweaponBag = this.PLAYERSAVEINFO.godweaponBag;
        for (int i = 0; i < godweaponBag.Count; i++)
        {
            if (cardDataByID != null && cardDataByID.godweaponID == godweaponBag[i].id && godweaponBag[i].activeState == 1)
            {
                card.godWeaponInfo = godweaponBag[i];
            }
        }
        card.Init();
        return card;
    }

    private void OnNewPlayerGuideReply(NewPlayerGuideMsgReply reply)
    {
    }

    private void OnAddGuideReply(AddGuideInfoMsgReply reply)
    {
    }

    private void OnLastPlayerGuideReply(LastPlayerGuideMsgReply reply)
    {
    }

    /// <summary>
    /// Handles an exchange: removes num of the spent item, then adds each granted item and queues
    /// it on the award panel.
    /// </summary>
    private void OnExchangeDealItemMsgReply(ExchangeDealItemMsgReply reply)
    {
        if (reply.result.Equals("ok"))
        {
            int num = reply.num;
            this.DeleteItem(reply.itemmongoid, num);
            TempItemInfos tempItemInfos = new TempItemInfos();
            // The granted items arrive as a JSON string and are parsed with JsonFx into
            // TempItemInfos.
            tempItemInfos = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.items);
            foreach (ItemSaveInfo current in tempItemInfos.items)
            {
                ItemData itemDataByID = DataTableManager.Instance.GetItemDataByID(current.id);
                Item item = null;
                // Integer division picks out ids 40000 to 49999, and only those are checked
                // against owned copies in the bag and slot 10.
                if (current.id / 10000 == 4)
                {
                    item = (this.FindFashionEquipFromBagByID(current.id) as Item);
                }
                else
                {
                    item = null;
                }
                if (itemDataByID != null)
                {
                    // An already owned one is shown as a single entry and is not added again.
                    if (item != null)
                    {
                        GetAwardPanel.Instance.SetItemToPanel(item.ID, 1, false, false, true, true, false);
                    }
                    else
                    {
                        // The count shown is the bag total after AddItem minus the total before,
                        // so merged stacks show the real gain. A result of 0 or less is shown as
                        // 1.
                        int numBefore = this.GetItemNumByExcelID(current.id);
                        this.AddItem(current);
                        int numAfter = this.GetItemNumByExcelID(current.id);
                        int gained = numAfter - numBefore;
                        if (gained <= 0)
                        {
                            gained = 1;
                        }
                        GetAwardPanel.Instance.SetItemToPanel(itemDataByID.id, gained, false, false, false, false, false);
                    }
                }
                else
                {
                    // Ids not in the item table are looked up as cards, and the haveCard flag of
                    // an owned copy is passed to the panel. The entry is added whether or not the
                    // card table has it.
                    CardData cardDataByID = DataTableManager.Instance.GetCardDataByID(current.id);
                    if (cardDataByID != null)
                    {
                        Card card = this.FindCardFromBagByID(current.id) as Card;
                        if (card != null)
                        {
                            GetAwardPanel.Instance.SetItemToPanel(cardDataByID.id, 1, true, card.haveCard, false, false, false);
                        }
                        else
                        {
                            GetAwardPanel.Instance.SetItemToPanel(cardDataByID.id, 1, true, false, false, false, false);
                        }
                    }
                    this.AddItem(current);
                }
            }
            if (BagPanel.Instance != null)
            {
                BagPanel.Instance.Refresh();
            }
            // If the spent item still has stock after the deduction, the consume panel is reopened
            // with the updated number.
            BaseItem itemByMongodbID = this.GetItemByMongodbID(reply.itemmongoid);
            int leftNum = 0;
            if (itemByMongodbID != null)
            {
                leftNum = itemByMongodbID.itemSaveInfo.curNum;
            }
            if (leftNum > 0 && ConsumePanel.Instance)
            {
                ConsumePanel.Instance.Show();
                ConsumePanel.Instance.UpdateCurNumText();
            }
            // The award panel is shown last, after every granted entry has been queued.
            GetAwardPanel.Instance.ShowAwardPanel();
        }
    }
}
