/*
 * Keeps the player's live bags, equipment slots and save record in step. Items and cards are added
 * to or removed from both the in-memory lists (Items, CardBagItems, EquipItems) and the matching
 * PLAYERSAVEINFO lists, keyed by mongodbID. Equipping runs in two steps: SendChangeItem2Server
 * picks a slot and sends a change message, while PutOnItem and TackOffItem update the slot array
 * and add or subtract the item's stats, so those two must use matching formulas. InvokeEnergy
 * turns elapsed server time into regenerated energy, siege tokens, plunders and bounty counts,
 * using second offsets from tempStartTime that the Set methods restart when a value drops below
 * its cap. The remaining methods read or upsert daily-limit, achievement and activity-award
 * records by name, and build items from a table ID or from save info.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class Player : SGPerson
{
    /// <summary>
    /// Routes an item into the right bag by its type and returns true when it was stacked or
    /// placed. Ordinary items and card scraps go through Replenish. Cards and fashion gear have
    /// their own rules. unEquip true means the item is coming back from a slot: it rejoins only the
    /// live list, and no save record is added. A null item returns false.
    /// </summary>
    public bool AddItem(BaseItem item, bool unEquip = false)
    {
        if (item == null)
            return false;
        bool replenish = false;
        switch (item.TYPE)
        {
            case ITEMTYPE.WEAPON:
            case ITEMTYPE.HELMET:
            case ITEMTYPE.ARMOR:
            case ITEMTYPE.SHOSE:
            case ITEMTYPE.JEWELRY:
            case ITEMTYPE.TALISMAN:
            case ITEMTYPE.SPECIALITEMBEGIN:
            case ITEMTYPE.MEDIC:
            case ITEMTYPE.SELECTITEM:
            case ITEMTYPE.DEAL_BEGIN:
            case ITEMTYPE.DEAL_HELMET:
            case ITEMTYPE.DEAL_ARMOR:
            case ITEMTYPE.DEAL_SHOSE:
            case ITEMTYPE.DEAL_JEWELRY:
            case ITEMTYPE.DEAL_TALISMAN:
            case ITEMTYPE.DEAL_CARD:
            case ITEMTYPE.DEAL_STUFF:
            case ITEMTYPE.DEAL_CARDSCRAP:
            case ITEMTYPE.STUFFITEMBEGIN:
            case ITEMTYPE.RECIPE:
            case ITEMTYPE.STONE:
            case ITEMTYPE.USERITEM:
                Item pItem = (Item)item;
                // Replenish gets both the live bag and the save list, and its result is what
                // AddItem returns for all of these types.
                replenish = Replenish(pItem, Items, PLAYERSAVEINFO.items);
                break;
            case ITEMTYPE.CARDSCRAP:
                Item pcard = (Item)item;
                replenish = Replenish(pcard, Items, PLAYERSAVEINFO.items);
                // Card scraps also redraw the card panel's list, but only when that panel exists
                // and is showing.
                if (CardPanel.Instance != null && CardPanel.Instance.IsShow())
                    CardPanel.Instance.UpdateCardList();
                break;
            case ITEMTYPE.CARD:

                // A card taken off a slot goes straight back into the live card bag, with no new
                // save record.
                if (unEquip)
                {
                    this.CardBagItems.Add(item);
                }
                else
                {
                    // Cards are matched by table ID, not by mongodbID, so this path adds a new bag
                    // entry only when no card with that ID is present.
                    BaseItem bagCard = this.FindCardFromBagByID(item.ID);
                    Card loadCard = bagCard as Card;
                    if (loadCard != null)
                    {   //切换卡牌到卡包
                        // A copy of a card already owned (haveCard) is not added as a second card.
                        // CreateAddItem instead grants that card's scrap item, in the quantity
                        // loadCard.stoneConvert.
                        if (loadCard.haveCard)
                        {   //已穿戴
                            int cardScrapID = DataTableManager.Instance.FindCardScrapID(item.ID);
                            if (loadCard != null)
                                CreateAddItem(cardScrapID, loadCard.stoneConvert);
                        }
                        else
                        {   //未穿戴
                            // An entry for this ID that is not owned is kept as the same object
                            // and takes a clone of the incoming card's save info.
                            PLAYERSAVEINFO.cardBagItems.RemoveAll(equip => equip.mongodbID == bagCard.itemSaveInfo.mongodbID);
                            UpdateItemSaveInfo(bagCard, item.itemSaveInfo);
                            PLAYERSAVEINFO.cardBagItems.Add(bagCard.itemSaveInfo);
                        }
                    }
                    else
                    {    //卡包里不存在
                        // A card ID not yet in the bag adds both its save record and the card
                        // itself.
                        PLAYERSAVEINFO.cardBagItems.Add(item.itemSaveInfo);
                        this.CardBagItems.Add(item);
                    }

                    // InitCardList runs whenever the panel exists. The visible list is redrawn
                    // only when the panel is showing.
                    if (CardPanel.Instance != null)
                    {
                        CardPanel.Instance.InitCardList();
                        if (CardPanel.Instance.IsShow())
                            CardPanel.Instance.UpdateCardList();
                    }
                }
                // Every card branch reports success, including the scrap conversion.
                replenish = true;
                break;
            case ITEMTYPE.FASHIONEQUIP:
                Item equip = (Item)item;
                // Fashion gear coming back from a slot only rejoins the live list. replenish is
                // never set on any fashion branch, so AddItem returns false for fashion gear.
                if (unEquip)
                {
                    Items.Add(equip);
                }
                else if (FindFashionEquipFromBagByID(item.ID) != null)//已有装备
                {
                    // Owning this fashion piece already turns the new copy into
                    // fashion_intensify_material, scrapNum of them, taken from its fashion table
                    // row. Nothing is granted when the row is missing.
                    FashionData fashionDTable = DataTableManager.Instance.GetFashionDataByID(item.ID);
                    if (fashionDTable != null)
                    {
                        CreateAddItem(GameConfigManager.gameConfig.fashion_intensify_material, fashionDTable.scrapNum);
                    }
                }
                else//占装备栏
                {
                    PLAYERSAVEINFO.items.Add(item.itemSaveInfo);
                    Items.Add(item);
                    // Inborn fashion attributes are refreshed after the piece has joined Items.
                    RefreshFashionEquipInbornAttr();
                }
                break;
            default:
                // Any other type is rejected with a logged error and a false result.
                Debug.LogError(((Item)item).NAME + ":can't find current bag type");
                replenish = false;
                break;
        }
        return replenish;
    }

    /// <summary>
    /// 删除物品（消耗：没有"玩家背包"只有"临时背包"，星石，材料随身附带，删除道具）
    /// </summary>
    /// <param name="mongoID"></param>
    //功能：根据道具对象从玩家背包移除一个道具
    public void DeleteItem(string mongoID)
    {
        // The lookup covers equipped slots, the card bag and the item bag. An unknown mongodbID
        // does nothing.
        BaseItem temp = this.GetItemByMongodbID(mongoID);
        if (temp != null)
        {
            DeleteItem(temp);
        }
    }

    /// <summary>
    /// 根据id删除num数量的道具
    /// </summary>
    /// <param name="mongoID"></param>
    /// <param name="num"></param>
    public void DeleteItem(string mongoID, int num)
    {
        BaseItem temp = this.GetItemByMongodbID(mongoID);
        if (temp != null)
        {
            // Removing exactly the stack's count deletes the entry. Otherwise only the count
            // shrinks, for example curNum 5 with num 2 leaves 3.
            if (temp.itemSaveInfo.curNum == num)
            {
                DeleteItem(temp);
            }
            else
            {
                Item tempItem = temp as Item;
                if (tempItem != null)
                {
                    // Only Item stacks carry a count. A Card with a num other than its curNum is
                    // left unchanged.
                    tempItem.CURNUM -= num;
                }
            }
        }
    }

    /// <summary>
    /// Removes one item from its save list and its live list: cards use the card bag lists, every
    /// other listed type uses the item lists. Equipped slots are not touched here, so equipped gear
    /// should be taken off first.
    /// </summary>
    public void DeleteItem(BaseItem item)
    {
        switch (item.TYPE)
        {
            case ITEMTYPE.WEAPON:
            case ITEMTYPE.HELMET:
            case ITEMTYPE.ARMOR:
            case ITEMTYPE.SHOSE:
            case ITEMTYPE.JEWELRY:
            case ITEMTYPE.TALISMAN:
            case ITEMTYPE.SPECIALITEMBEGIN:
            case ITEMTYPE.MEDIC:
            case ITEMTYPE.SELECTITEM:
            case ITEMTYPE.DEAL_BEGIN:
            case ITEMTYPE.DEAL_HELMET:
            case ITEMTYPE.DEAL_ARMOR:
            case ITEMTYPE.DEAL_SHOSE:
            case ITEMTYPE.DEAL_JEWELRY:
            case ITEMTYPE.DEAL_TALISMAN:
            case ITEMTYPE.DEAL_CARD:
            case ITEMTYPE.DEAL_STUFF:
            case ITEMTYPE.DEAL_CARDSCRAP:
            case ITEMTYPE.STUFFITEMBEGIN:
            case ITEMTYPE.RECIPE:
            case ITEMTYPE.STONE:
            case ITEMTYPE.USERITEM:
            case ITEMTYPE.CARDSCRAP:
            case ITEMTYPE.FASHIONEQUIP:
                // RemoveAll drops every save record with this mongodbID, while List.Remove drops
                // only the first matching reference from the live list.
                PLAYERSAVEINFO.items.RemoveAll(equip => equip.mongodbID == item.itemSaveInfo.mongodbID);
                this.Items.Remove(item);
                break;
            case ITEMTYPE.CARD:
                // Card save records are removed by mongodbID in the same way, from cardBagItems.
                PLAYERSAVEINFO.cardBagItems.RemoveAll(equip => equip.mongodbID == item.itemSaveInfo.mongodbID);
                this.CardBagItems.Remove(item);
                break;
            default:
                Debug.LogError(((Item)item).NAME + ":can't find current bag type");
                break;
        }
    }

    /// <summary>
    /// Removes the card's save record but keeps its in-memory entry. That entry is reset to an
    /// unowned level-1 state with no experience, advancement, skill or costs. AddItem later finds
    /// this leftover entry by ID and fills it through UpdateItemSaveInfo.
    /// </summary>
    public void DeleteCard(Card card)
    {
        //删除卡
        PLAYERSAVEINFO.cardBagItems.RemoveAll(equip => equip.mongodbID == card.itemSaveInfo.mongodbID);//删item保存信息
        for (int i = 0; i < this.CardBagItems.Count; i++)
        {
            if (CardBagItems[i].ID == card.ID && CardBagItems[i] != null)
            {//删内存item信息
                ((Card)CardBagItems[i]).haveCard = false;
                ((Card)CardBagItems[i]).cardLevel = 1;
                ((Card)CardBagItems[i]).cardExp = 0;
                ((Card)CardBagItems[i]).cardAdvLevel = 0;
                ((Card)CardBagItems[i]).cardSkillLevel = 0;
                ((Card)CardBagItems[i]).IntensifyCost = 0;
                ((Card)CardBagItems[i]).TrainCost1 = 0;
                ((Card)CardBagItems[i]).TrainCost2 = 0;
                // Only the first entry with this card ID is reset.
                break;
            }
        }
    }

    /// <summary>
    /// The item takes info.Clone() rather than info itself. A null item is ignored.
    /// </summary>
    public void UpdateItemSaveInfo(BaseItem item, ItemSaveInfo info)
    {
        if (item == null)
            return;
        item.itemSaveInfo = info.Clone();
    }

    //功能：根据道具数据找到可以推下去的位置
    public int FindEquipPos(ITEMTYPE type)
    {
        // Maps an item type to its EquipItems slot: 0 weapon, 1 armor, 2 jewelry, 3 helmet, 4
        // shoes, 5 talisman, 6 to 9 cards, 10 fashion. Cards take the first empty slot from 6 to
        // 9. A return of -1 means there is no slot, either because all card slots are full or
        // because the type cannot be equipped.
        switch (type)
        {
            case ITEMTYPE.WEAPON:
                return 0;
            case ITEMTYPE.HELMET:
                return 3;
            case ITEMTYPE.ARMOR:
                return 1;
            case ITEMTYPE.SHOSE:
                return 4;
            case ITEMTYPE.JEWELRY:
                return 2;
            case ITEMTYPE.TALISMAN:
                return 5;
            case ITEMTYPE.FASHIONEQUIP:
                return 10;
            case ITEMTYPE.CARD:
                for (int i = 6; i < 10; i++)
                {
                    if (EquipItems[i] == null)
                        return i;
                }
                break;
        }
        return -1;
    }

    //功能：根据道具数据找到可以推下去的位置
    public int FindEquipPos(BaseItem item)
    {
        // Shortcut that uses the item's own TYPE.
        return FindEquipPos(item.TYPE);
    }

    /// <summary>
    /// Reverse of FindEquipPos for slots 0 to 5 only. Card slots, the fashion slot and any other
    /// number all give SPECIALITEMBEGIN.
    /// </summary>
    public ITEMTYPE GetItemTypeByPos(int pos)
    {
        switch (pos)
        {
            case 0:
                return ITEMTYPE.WEAPON;
            case 1:
                return ITEMTYPE.ARMOR;
            case 2:
                return ITEMTYPE.JEWELRY;
            case 3:
                return ITEMTYPE.HELMET;
            case 4:
                return ITEMTYPE.SHOSE;
            case 5:
                return ITEMTYPE.TALISMAN;
            default:
                return ITEMTYPE.SPECIALITEMBEGIN;
        }
    }

    /// <summary>
    /// Asks the server to put item on and returns the chosen slot, or -1 when nothing was sent.
    /// With pos -1 the slot comes from FindEquipPos. Whatever sits in that slot now is named as the
    /// piece to take off, or "-1" when the slot is empty. No local slot or stat is changed here.
    /// </summary>
    public int SendChangeItem2Server(BaseItem item, int pos = -1)
    {
        int gotoPos = pos;
        if (gotoPos == -1)
            gotoPos = FindEquipPos(item);
        if (gotoPos != -1)
        {
            if (item.TYPE == ITEMTYPE.CARD)
            {
                // Card slots 6 to 9 map to CardUnLockLevel entries 0 to 3. For example, slot 8
                // checks CardUnLockLevel[2], and a player below that level gets a notice showing
                // the level and a -1 result.
                int cardPos = gotoPos - 6;
                if (LEVEL < PlayerStaticParam.CardUnLockLevel[cardPos])
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80103), PlayerStaticParam.CardUnLockLevel[cardPos]);
                    NoticePanel.Instance.ShowNotice(sb.ToString(),0);
                    return -1;
                }
            }
            Messages.PlayerChangeEquipMsg msg = new Messages.PlayerChangeEquipMsg();
            msg.putOnEquipMoneodbID = item.itemSaveInfo.mongodbID;
            msg.putOnEquippanelPos = gotoPos;
            BaseItem equip = EquipItems[gotoPos];
            msg.tackOffEquipMongodbID = equip == null ? "-1" : EquipItems[gotoPos].itemSaveInfo.mongodbID;
            // Asking to put an item into the slot it already occupies sends nothing and returns
            // -1.
            if (msg.putOnEquipMoneodbID == msg.tackOffEquipMongodbID)
                return -1;
            MessageDispatcher.instance.SendMessage(msg);
        }
        else
        {
            // When no slot is found, cards show a player notice and other types only log an error.
            // Either way the method returns -1.
            if (item.TYPE == ITEMTYPE.CARD)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80104), 0);
            }
            else
                Debug.LogError("Can't find ItemPos. Need a Warning Message");
        }
        return gotoPos;
    }

    /// <summary>
    /// 发送出售装备
    /// </summary>
    /// <param name="item"></param>
    public void SendSellItem2Server(BaseItem item)
    {
        // Sends a sell request keyed by mongodbID. The bag is not changed locally here, and a null
        // item sends nothing.
        if (item == null)
            return;
        Messages.PlayerSellItemMsg msg = new Messages.PlayerSellItemMsg();
        msg.sellItemMongodbID = item.itemSaveInfo.mongodbID;
        MessageDispatcher.instance.SendMessage(msg);
    }

    public void SendTackOffEquip2Server(BaseItem item)
    {
        // Sends only the take-off request. The local slot and stats are left to TackOffItem.
        if (item == null)
            return;
        Messages.PlayerTackOffEquipMsg msg = new Messages.PlayerTackOffEquipMsg();
        msg.tackOffEquipMongodbID = item.itemSaveInfo.mongodbID;
        MessageDispatcher.instance.SendMessage(msg);
    }

    /// <summary>
    /// 正常穿戴道具
    /// </summary>
    /// <param name="item"></param>
    /// <param name="pos"></param>
    public void PutOnItem(BaseItem item, int pos)
    {
        // Places item in slot pos, stores pos as its panelPos, appends its save info to the
        // equipped save list, and then adds its stats. pos is not checked here, so the caller must
        // pass a valid slot. Each stat added here must be subtracted with the same formula in
        // TackOffItem, or the totals drift after re-equipping.
        if (item == null)
            return;
        this.EquipItems[pos] = item;
        item.itemSaveInfo.panelPos = pos;
        PLAYERSAVEINFO.equipItems.Add(item.itemSaveInfo);
        switch (item.TYPE)
        {
            case ITEMTYPE.CARD:
                // Card stats are added by slot through AddCardAttr. When isHaveGiftAddHP holds for
                // the card, AddRefreshCardAttr also runs for that slot.
                AddCardAttr(pos);
                if (isHaveGiftAddHP((Card)item))
                    AddRefreshCardAttr(pos);
                break;
            case ITEMTYPE.FASHIONEQUIP:
                Item fashionequip = (Item)item;
                for (int i = 0; i < 4; i++)
                {
                    // Each of the four base attributes scales with level as value + BASELEVEL *
                    // valueAdd. For example, value 100, valueAdd 10 and BASELEVEL 3 give 130.
                    PersonAddEffect(fashionequip.baseAttr[i].type, fashionequip.baseAttr[i].value + (fashionequip.BASELEVEL) * fashionequip.baseAttr[i].valueAdd, true);
                }
                AdvAttrData cardAdvAttr = null;
                for (int i = 0; i < 4; i++)
                {
                    // Each of the four fashion skills counts once BASELEVEL reaches its
                    // FskillActiveLevel. Skills with no table row, or with a card-type effect, are
                    // skipped. The rest add a flat table value.
                    if (fashionequip.BASELEVEL >= fashionequip.FskillActiveLevel[i])
                    {
                        cardAdvAttr = DataTableManager.Instance.GetAdvAttrDataTable(fashionequip.Fskill[i]);
                        if (cardAdvAttr == null)
                            continue;
                        if (SubEffect.IsCardEffect((ENUM_EFFECTTYPE)cardAdvAttr.effect))
                            continue;
                        PersonAddEffect((ENUM_EFFECTTYPE)cardAdvAttr.effect, cardAdvAttr.value, true);
                    }
                }
                break;
            default:
                Item equip = (Item)item;
                for (int i = 0; i < 4; i++)
                {
                    // Regular gear uses the same base formula as fashion gear.
                    PersonAddEffect(equip.baseAttr[i].type, equip.baseAttr[i].value + (equip.BASELEVEL) * equip.baseAttr[i].valueAdd, true);
                }

                for (int i = 0; i < 3; i++)
                {
                    // The three advanced attributes scale with ADVLEVEL in the same way, as value
                    // + ADVLEVEL * valueAdd.
                    PersonAddEffect(equip.advAttr[i].type, equip.advAttr[i].value + (equip.ADVLEVEL) * equip.advAttr[i].valueAdd, true);
                }

                // Star attributes apply only to gear of star 6 or more that has some AuenchExp.
                // They add two fixed star values plus a level bonus derived from auenchexp.
                if (equip.STAR >= 6 && equip.AuenchExp > 0)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        PersonAddEffect(equip.starAttr[i].type, equip.allStarAattr[i], true);
                    }
                    PersonAddEffect(equip.starLvAttr.type, equip.GetNowStarAttr(equip.GetEquipAddStar(equip.itemSaveInfo.auenchexp)), true);
                }

                // The new GodAttrData is replaced by the table row on the next steps. The added
                // value comes from CalcGodAttr with the item's advLevel.
                GodAttrData godAttrSum = new GodAttrData();
                ItemData cItem = DataTableManager.Instance.GetItemDataByID(equip.itemSaveInfo.id);
                godAttrSum = DataTableManager.Instance.GetGodAttrDataByID(cItem.godAttr);
                PersonAddEffect(equip.godAttr.type, equip.CalcGodAttr(godAttrSum, equip.itemSaveInfo.advLevel), true);

                // Only regular gear refreshes the open equipment panel: appended attributes first,
                // then the info for this slot.
                if (NewEquipPanel.instance != null && NewEquipPanel.instance.gameObject.activeSelf)
                {   //刷新数值
                    RefreshEquipAppendAttr(false);
                    NewEquipPanel.instance.RefreshInfo(pos);
                }
                break;
        }
    }

    /// <summary>
    /// 正常脱下道具
    /// </summary>
    /// <param name="item"></param>
    public int TackOffItem(BaseItem item)
    {
        // Reverses PutOnItem for the item's recorded slot and returns that slot. An item not in a
        // slot (panelPos below 0) shows a notice and returns -1 without changing anything.
        if (item == null)
            return -1;
        int pos = item.itemSaveInfo.panelPos;
        if (pos < 0)
        {
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80105), 0);
            }
            return -1;
        }
        switch (item.TYPE)
        {
            case ITEMTYPE.CARD:
                // Card stats come off by slot through SubCardAttr, with the extra refresh removal
                // under the same isHaveGiftAddHP condition used when equipping.
                SubCardAttr(pos);
                if (item.TYPE == ITEMTYPE.CARD && isHaveGiftAddHP((Card)item))
                    SubRefreshCardAttr(pos);
                break;
            case ITEMTYPE.FASHIONEQUIP:
                Item fashionequip = (Item)item;
                for (int i = 0; i < 4; i++)
                {
                    PersonSubEffect(fashionequip.baseAttr[i].type, fashionequip.baseAttr[i].value + (fashionequip.BASELEVEL) * fashionequip.baseAttr[i].valueAdd, true);
                }

                AdvAttrData cardAdvAttr = null;
                for (int i = 0; i < 4; i++)
                {
                    // Uses the same activation test as PutOnItem, so it subtracts the skills that
                    // were added, as long as BASELEVEL has not changed while the piece was worn.
                    if (fashionequip.BASELEVEL >= fashionequip.FskillActiveLevel[i])
                    {
                        cardAdvAttr = DataTableManager.Instance.GetAdvAttrDataTable(fashionequip.Fskill[i]);
                        if (cardAdvAttr == null)
                            continue;
                        if (SubEffect.IsCardEffect((ENUM_EFFECTTYPE)cardAdvAttr.effect))
                            continue;
                        PersonSubEffect((ENUM_EFFECTTYPE)cardAdvAttr.effect, cardAdvAttr.value, true);
                    }
                }
                break;
            default:
                Item equip = (Item)item;
                for (int i = 0; i < 4; i++)
                {
                    // Base and advanced attributes are subtracted with the exact formulas
                    // PutOnItem added.
                    PersonSubEffect(equip.baseAttr[i].type, equip.baseAttr[i].value + (equip.BASELEVEL) * equip.baseAttr[i].valueAdd, true);
                }
                for (int i = 0; i < 3; i++)
                {
                    PersonSubEffect(equip.advAttr[i].type, equip.advAttr[i].value + (equip.ADVLEVEL) * equip.advAttr[i].valueAdd, true);
                }

                // Star attributes come off under the same star-6 and AuenchExp test used when they
                // went on.
                if (equip.STAR >= 6 && equip.AuenchExp > 0)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        PersonSubEffect(equip.starAttr[i].type, equip.allStarAattr[i], true);
                    }
                    PersonSubEffect(equip.starLvAttr.type, equip.GetNowStarAttr(equip.GetEquipAddStar(equip.itemSaveInfo.auenchexp)), true);
                }

                //神器属性
                GodAttrData godAttrSum = new GodAttrData();
                ItemData cItem = DataTableManager.Instance.GetItemDataByID(equip.itemSaveInfo.id);
                // The god attribute is subtracted only when the item's table row has a god
                // attribute ID of 0 or more.
                if (cItem.godAttr >= 0)
                {
                    godAttrSum = DataTableManager.Instance.GetGodAttrDataByID(cItem.godAttr);
                    PersonSubEffect(equip.godAttr.type, equip.CalcGodAttr(godAttrSum, equip.itemSaveInfo.advLevel), true);
                }
                break;
        }
        // The slot is cleared only after the stat subtraction. Save entries are then removed by
        // mongodbID, and panelPos goes back to -1 so that a second take-off is refused.
        this.EquipItems[pos] = null;
        PLAYERSAVEINFO.equipItems.RemoveAll(equip => equip.mongodbID == item.itemSaveInfo.mongodbID);
        item.itemSaveInfo.panelPos = -1;
        return pos;
    }

    /// <summary>
    /// Stores the new energy. When energy drops from at or above the max to below it, the
    /// regeneration clock restarts now, stored as whole seconds since tempStartTime. Below the cap
    /// the clock keeps running, so partial progress toward the next point is kept.
    /// </summary>
    public void SetEnergy(int energy)
    {
        if (this.Energy >= this.GetEnergyMax() && energy < this.GetEnergyMax())
        {
            energyUsedTicks = (long)(ServersTimeManage.Instance.GetCurServersTime() - tempStartTime).TotalSeconds;
        }
        PLAYERSAVEINFO.energy = energy;
    }
    #region 体力计时器
    /// <summary>
    /// Regenerates four capped counters from server time. For each one, the last recovery moment is
    /// rebuilt as tempStartTime plus the stored seconds (one second is 10,000,000 ticks). Whole
    /// recovery intervals since then are granted, capped at the max, and the stored seconds then
    /// move to now, so any leftover part of an interval is dropped.
    /// </summary>
    private void InvokeEnergy()//, 城池攻击令，掠夺次数
    {
        if (Energy < GetEnergyMax())
        {
            DateTime oldTime = new DateTime(energyUsedTicks * TimeSpan.TicksPerSecond + tempStartTime.Ticks);
            TimeSpan span = ServersTimeManage.Instance.GetCurServersTime() - oldTime;
            // Example: add_energy_time 6 gives 360-second intervals. 1000 seconds elapsed yields 2
            // points, and with Energy 48 of a max of 50 the cap branch sets it to 50.
            int theoryReplyCount = (int)span.TotalSeconds / (GameConfigManager.gameConfig.add_energy_time * 60);//恢复次数
            if (theoryReplyCount >= 1)
            {
                if (theoryReplyCount + Energy >= GetEnergyMax())
                {
                    SetEnergy(GetEnergyMax());
                }
                else
                {
                    SetEnergy(Energy + theoryReplyCount);//体力自动恢复
                }
                // The clock moves only after a grant. With less than one interval elapsed the old
                // start stays, so the time keeps adding up.
                energyUsedTicks = (long)(ServersTimeManage.Instance.GetCurServersTime() - tempStartTime).TotalSeconds;
            }
        }

        //城池攻击令

        if (CitySiegeToken < GameConfigManager.gameConfig.citysiegetokenmaxnum)
        {
            // Siege tokens follow the same pattern with citysiegetokenrecovertime and
            // citysiegetokenmaxnum.
            DateTime oldTime = new DateTime(siegeUsdTicks * TimeSpan.TicksPerSecond + tempStartTime.Ticks);
            TimeSpan span = ServersTimeManage.Instance.GetCurServersTime() - oldTime;
            int theoryReplyCount = (int)span.TotalSeconds / (GameConfigManager.gameConfig.citysiegetokenrecovertime * 60);//恢复次数
            if (theoryReplyCount >= 1)
            {
                if (theoryReplyCount + CitySiegeToken >= GameConfigManager.gameConfig.citysiegetokenmaxnum)
                {
                    SetCitySiegeToken(GameConfigManager.gameConfig.citysiegetokenmaxnum);
                }
                else
                {
                    SetCitySiegeToken(CitySiegeToken + theoryReplyCount);
                }
                siegeUsdTicks = (long)(ServersTimeManage.Instance.GetCurServersTime() - tempStartTime).TotalSeconds;
            }
        }

        if (CitySiegePlunder < GameConfigManager.gameConfig.citysiegeplundermaxnum)
        {
            // Plunder counts follow the same pattern with citysiegeplunderrecovertime and
            // citysiegeplundermaxnum.
            DateTime oldTime = new DateTime(siegePlunderTicks * TimeSpan.TicksPerSecond + tempStartTime.Ticks);
            TimeSpan span = ServersTimeManage.Instance.GetCurServersTime() - oldTime;
            int theoryReplyCount = (int)span.TotalSeconds / (GameConfigManager.gameConfig.citysiegeplunderrecovertime * 60);//恢复次数
            if (theoryReplyCount >= 1)
            {
                if (theoryReplyCount + CitySiegePlunder >= GameConfigManager.gameConfig.citysiegeplundermaxnum)
                {
                    this.SetSiegePlunderNum(GameConfigManager.gameConfig.citysiegeplundermaxnum);
                }
                else
                {
                    this.SetSiegePlunderNum(CitySiegePlunder + theoryReplyCount);
                }
                siegePlunderTicks = (long)(ServersTimeManage.Instance.GetCurServersTime() - tempStartTime).TotalSeconds;
            }
        }

        // Bounty counts use the same pattern. The cap test is written the other way round but
        // gives the same result: below the max the points are added, otherwise the count is set to
        // the max.
        if (BountyCount < GameConfigManager.gameConfig.bountyTokenCountMax)
        {
            DateTime oldTime = new DateTime(bountyUsdTicks * TimeSpan.TicksPerSecond + tempStartTime.Ticks);
            TimeSpan span = ServersTimeManage.Instance.GetCurServersTime() - oldTime;
            int theoryReplyCount = (int)span.TotalSeconds / (GameConfigManager.gameConfig.bountyTokenCountResumeTime * 60);//恢复次数
            if (theoryReplyCount >= 1)
            {
                if ((theoryReplyCount + BountyCount) < GameConfigManager.gameConfig.bountyTokenCountMax)
                {
                    SetBountyCount(BountyCount + theoryReplyCount);
                }
                else
                {
                    SetBountyCount(GameConfigManager.gameConfig.bountyTokenCountMax);
                }
                bountyUsdTicks = (long)(ServersTimeManage.Instance.GetCurServersTime() - tempStartTime).TotalSeconds;
            }
        }
    }
    #endregion
    /// <summary>
    /// Applies the same cap-crossing rule as SetEnergy to siegeUsdTicks, and at that moment also
    /// records siegeBeginTime from Unity's realtimeSinceStartup.
    /// </summary>
    public void SetCitySiegeToken(int token)
    {
        if (CitySiegeToken >= GameConfigManager.gameConfig.citysiegetokenmaxnum && token < GameConfigManager.gameConfig.citysiegetokenmaxnum)
        {
            siegeBeginTime = UnityEngine.Time.realtimeSinceStartup;
            siegeUsdTicks = (long)(ServersTimeManage.Instance.GetCurServersTime() - tempStartTime).TotalSeconds;
        }
        PLAYERSAVEINFO.citySiegeTokenNum = token;
    }

    /// <summary>
    /// Applies the same cap-crossing clock restart as SetEnergy to siegePlunderTicks.
    /// </summary>
    public void SetSiegePlunderNum(int num)
    {
        if (CitySiegePlunder >= GameConfigManager.gameConfig.citysiegeplundermaxnum && num < GameConfigManager.gameConfig.citysiegeplundermaxnum)
        {
            siegePlunderTicks = (long)(ServersTimeManage.Instance.GetCurServersTime() - tempStartTime).TotalSeconds;
        }

        PLAYERSAVEINFO.citySiegePlunderNum = num;
    }

    /// <summary>
    /// 切换近远程武器
    /// </summary>
    /// <param name="type"></param>
    public void ChangeWeapon(ENUM_WEAPONTYPE type)
    {
        // Picking the current weapon type again does nothing. Otherwise the local type is changed
        // before PlayerState switches, so the switch sees the new type.
        if (type == this.PLAYERLOCALINFO.WeaponType)
            return;
        this.PLAYERLOCALINFO.WeaponType = type;
        PlayerState.Instance.ChangeWeapon(false);
    }

    /// <summary>
    /// Daily-limit lookups scan dailyLimitList by behaviorName and use the first match. A missing
    /// name gives null here, and 0 or false in the getters below.
    /// </summary>
    public DailyLimitAtom GetDailyLimitData(string name)
    {
        foreach (DailyLimitAtom infoData in PLAYERSAVEINFO.dailyLimitList)
        {
            if (infoData.behaviorName == name)
                return infoData;
        }
        return null;
    }

    public long GetdailyLimitTimes(string name)//获取已进行次数
    {
        foreach (DailyLimitAtom infoData in PLAYERSAVEINFO.dailyLimitList)
        {
            if (infoData.behaviorName == name)
                return infoData.time;
        }
        return 0;
    }

    public int GetdailyLimitAward(string name)
    {
        foreach (DailyLimitAtom infoData in PLAYERSAVEINFO.dailyLimitList)
        {
            if (infoData.behaviorName == name)
                return infoData.award;
        }
        return 0;
    }

    public bool FindDailyLimitContent(string name, int content)//获取当日一次性随机记录
    {
        foreach (DailyLimitAtom infoData in PLAYERSAVEINFO.dailyLimitList)
        {
            if (infoData.behaviorName == name)
                return infoData.FindContent(content);
        }
        return false;
    }

    /// <summary>
    /// Adds content to the entry with this name, and creates the entry when the name is new.
    /// </summary>
    public void AddDailyLimitContent(string name, int content)//添加当日一次性随机记录
    {
        foreach (DailyLimitAtom infoData in PLAYERSAVEINFO.dailyLimitList)
        {
            if (infoData.behaviorName == name)
            {
                infoData.content.Add(content);
                return;
            }
        }
        DailyLimitAtom tmp = new DailyLimitAtom();
        if (tmp != null)
        {
            tmp.behaviorName = name;
            tmp.content.Add(content);
            PLAYERSAVEINFO.dailyLimitList.Add(tmp);
        }
    }

    public int GetDailyLimitContent2(string name, int content)//获取当日一次性随机记录
    {
        foreach (DailyLimitAtom infoData in PLAYERSAVEINFO.dailyLimitList)
        {
            if (infoData.behaviorName == name)
                return infoData.GetContent2(content);
        }
        return 0;
    }

    /// <summary>
    /// content2 holds [name, value] pairs. A pair with contentName gets its value replaced,
    /// otherwise a new pair is appended. For example, [[7, 2]] updated with (7, 5) becomes [[7,
    /// 5]], and (8, 1) appends [8, 1]. A new entry for an unknown name starts with time 1 and award
    /// 0.
    /// </summary>
    public void UpdateDailyLimitContent2(string name, int contentName, int contentValue)
    {
        foreach (DailyLimitAtom infoData in PLAYERSAVEINFO.dailyLimitList)
        {
            if (infoData.behaviorName == name)
            {
                foreach(List<int> infolist in infoData.content2)
                {
                    if (infolist.Count == 2 && infolist[0] == contentName)
                    {
                        infolist[1] = contentValue;
                        return;
                    }
                }
                List<int> tmplist = new List<int>();
                tmplist.Add(contentName);
                tmplist.Add(contentValue);
                infoData.content2.Add(tmplist);
                return;
            }
        }
        DailyLimitAtom tmpData = new DailyLimitAtom();
        tmpData.behaviorName = name;
        tmpData.time = 1;
        tmpData.award = 0;
        tmpData.content2 = new List<List<int> >();
        List<int> tmplist2 = new List<int>();
        tmplist2.Add(contentName);
        tmplist2.Add(contentValue);
        tmpData.content2.Add(tmplist2);
        PLAYERSAVEINFO.dailyLimitList.Add(tmpData);

    }

    /// <summary>
    /// Sets the count for name, and its award unless award is -1. Unknown names get a new entry.
    /// </summary>
    public void SetdailyLimitTimes(string name, long times, int award = -1)
    {
        foreach (DailyLimitAtom infoData in PLAYERSAVEINFO.dailyLimitList)
        {
            if (infoData.behaviorName == name)
            {
                infoData.time = times;
                if(award != -1)
                    infoData.award = award;
                return;
            }
        }
        DailyLimitAtom tmp = new DailyLimitAtom();
        if (tmp != null)
        {
            tmp.behaviorName = name;
            tmp.time = times;
            if(award != -1)
                tmp.award = award;
            PLAYERSAVEINFO.dailyLimitList.Add(tmp);
        }
    }
    /// <summary>
    /// 获取成就数据
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public int GetAchieveAward(string name)
    {
        // Achievement lookups mirror the daily-limit ones over achievementList, with a missing
        // name reading as 0.
        foreach (AchievementAtom infoData in PLAYERSAVEINFO.achievementList)
        {
            if (infoData.behaviorName == name)
                return infoData.award;
        }
        return 0;
    }
    /// <summary>
    /// 获取成就获取奖励次数
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public long GetAchieveTimes(string name)//获取已进行次数
    {
        foreach (AchievementAtom infoData in PLAYERSAVEINFO.achievementList)
        {
            if (infoData.behaviorName == name)
                return infoData.time;
        }
        return 0;
    }

    /// <summary>
    /// Upserts by name: it overwrites time and award, or appends a new entry.
    /// </summary>
    public void UpdateAchieveInfo(string name, long times, int awards)
    {
        foreach (AchievementAtom infoData in PLAYERSAVEINFO.achievementList)
        {
            if (infoData.behaviorName == name)
            {
                infoData.time = times;
                infoData.award = awards;
                return;
            }
        }
        AchievementAtom tmp = new AchievementAtom();
        if (tmp != null)
        {
            tmp.behaviorName = name;
            tmp.time = times;
            tmp.award = awards;
            PLAYERSAVEINFO.achievementList.Add(tmp);
        }
    }

    /// <summary>
    /// Same upsert as UpdateAchieveInfo, applied to dailyLimitList.
    /// </summary>
    public void UpdateLimitInfo(string name, long times, int awards)
    {
        foreach (DailyLimitAtom infoData in PLAYERSAVEINFO.dailyLimitList)
        {
            if (infoData.behaviorName == name)
            {
                infoData.time = times;
                infoData.award = awards;
                return;
            }
        }
        DailyLimitAtom tmp = new DailyLimitAtom();
        if (tmp != null)
        {
            tmp.behaviorName = name;
            tmp.time = times;
            tmp.award = awards;
            PLAYERSAVEINFO.dailyLimitList.Add(tmp);
        }
    }

    /// <summary>
    /// 领取活动奖励
    /// </summary>
    /// <param name="activeName"></param>
    /// <param name="schedule"></param>
    /// <returns></returns>
    public bool IsHaveGetActivityAward(string activeName, int schedule)
    {
        // True only when this exact pair of activity name and schedule flag has been recorded.
        foreach (ActivityAwardFlag info in PLAYERSAVEINFO.activityawardflaglist)
        {
            if (info.activityname == activeName && info.flag == schedule)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Appends a record without checking for an existing one, so duplicates are not prevented here.
    /// </summary>
    public void AddOneActivityAward(string activeName, int schedule)
    {
        ActivityAwardFlag afflag = new ActivityAwardFlag();
        afflag.activityname = activeName;
        afflag.flag = schedule;
        this.PLAYERSAVEINFO.activityawardflaglist.Add(afflag);
    }

    #region 创建或透传道具
    //用于充值返回后，创建一个线下道具
    //或者进入游戏创建
    public BaseItem CreateItem(int id)
    {
        BaseItem newItem;
        // The ten-thousands part of the ID picks the class: id / 10000 == 2 builds a Card,
        // anything else builds an Item. For example, 20015 gives 2 and builds a Card, while 105
        // gives 0 and builds an Item. A new GUID string becomes the mongodbID, and null is
        // returned when Init fails.
        int type = id / 10000;
        if (type == 2)//卡牌
        {
            Card temp = new Card();
            temp.itemSaveInfo.id = id;
            temp.itemSaveInfo.cardLevel = 1;//只要这个值，其他都在init里实现
            temp.itemSaveInfo.mongodbID = System.Guid.NewGuid().ToString();//随机生成一个ID
            if (!temp.Init())
            {
                temp = null;
            }
            newItem = temp;
        }
        else
        {
            Item temp = new Item();
            temp.itemSaveInfo.id = id;
            temp.itemSaveInfo.baseLevel = 0;
            temp.itemSaveInfo.advLevel = 0;
            temp.itemSaveInfo.mongodbID = System.Guid.NewGuid().ToString();
            if (!temp.Init())
            {
                temp = null;
            }
            newItem = temp;
        }
        return newItem;
    }

    public BaseItem CreateItem(ItemSaveInfo info)
    {
        BaseItem newItem;
        // Rebuilds an item from saved info, copying only the listed fields before Init. Cards keep
        // their level, experience, advancement, skill, ownership and partner levels. Items keep
        // their levels, mongodbID and count. Returns null when Init fails.
        int type = info.id / 10000;
        if (type == 2)//卡牌
        {
            Card temp = new Card();
            temp.itemSaveInfo.id = info.id;
            temp.itemSaveInfo.mongodbID = info.mongodbID;
            temp.itemSaveInfo.cardLevel = info.cardLevel;
            temp.itemSaveInfo.cardExp = info.cardExp;
            temp.itemSaveInfo.cardAdvLevel = info.cardAdvLevel;
            temp.itemSaveInfo.cardSkillLevel = info.cardSkillLevel;
            temp.itemSaveInfo.haveCard = info.haveCard;
            temp.itemSaveInfo.patrnerLevel0 = info.patrnerLevel0;
            temp.itemSaveInfo.patrnerLevel1 = info.patrnerLevel1;
            temp.itemSaveInfo.patrnerLevel2 = info.patrnerLevel2;
            temp.itemSaveInfo.patrnerLevel3 = info.patrnerLevel3;

            if (!temp.Init())
            {
                temp = null;
            }
            newItem = temp;
        }
        else
        {
            Item temp = new Item();
            temp.itemSaveInfo.id = info.id;
            temp.itemSaveInfo.baseLevel = info.baseLevel;
            temp.itemSaveInfo.advLevel = info.advLevel;
            temp.itemSaveInfo.mongodbID = info.mongodbID;
            temp.itemSaveInfo.curNum = info.curNum;
            if (!temp.Init())
            {
                temp = null;
            }
            newItem = temp;
        }
        return newItem;
    }
    #endregion

    /// <summary>
    /// 通过道具ItemID使用道具
    /// </summary>
    /// <param name="excelID"></param>
    /// <param name="num"></param>
    //外部道具影响玩家类型一般用这个（连带cd）
    public void UsedItemByExcelID(int excelID, int num)
    {
        // Spends num of a table ID across every stack with that ID, through UsedItems. A stack
        // large enough takes the rest and ends the loop. A smaller stack is spent completely
        // before the next stack is tried.
        List<BaseItem> myItems = this.Items.FindAll(x => x.ID == excelID);
        myItems.Sort(
            delegate(BaseItem left, BaseItem right)
            {
                Item litem = left as Item;
                Item ritem = right as Item;
                return ritem.CURNUM.CompareTo(litem.CURNUM);
            }
            );
        foreach (BaseItem baseItem in myItems)
        {
            Item item = baseItem as Item;
            if (item.CURNUM >= num)
            {
                this.UsedItems(item, num);
                break;
            }
            else
            {
                int used = item.CURNUM;
                this.UsedItems(item, used);
                num -= used;
            }
        }
    }

    public void MinusItemNum(int excelID, int num)
    {
        // Takes num of a table ID straight off the counts, without any use effect. A larger stack
        // is reduced, an equal one is deleted, and a smaller one is deleted with its count taken
        // off num. For example, with stacks 3 and 5 visited in that order and num 6, the 3-stack
        // is deleted, num becomes 3, and the 5-stack is left at 2.
        List<BaseItem> myItems = this.Items.FindAll(x => x.ID == excelID);
        myItems.Sort(
            delegate(BaseItem left, BaseItem right)
            {
                Item litem = left as Item;
                Item ritem = right as Item;
                return ritem.CURNUM.CompareTo(litem.CURNUM);
            }
            );
        foreach (BaseItem baseItem in myItems)
        {
            Item item = baseItem as Item;
            if (item.CURNUM > num)
            {
                item.CURNUM -= num;
                break;
            }
            else if (item.CURNUM == num)
            {
                DeleteItem(item);
                break;
            }
            else
            {
                DeleteItem(item);
                num -= item.CURNUM;
            }
        }
    }

    //主动消耗道具（针对：材料物品，对其没有cd和BUFF直接影响，只是提供一个索引）
    public bool UsedItems(Item item, int num)
    {
        // Only item types whose enum value is from 10 to 36 are consumed, and only when the stack
        // holds at least num. Each unit goes through UsedItem, and callers get false on every
        // path.
        if ((int)item.TYPE >= 10 && (int)item.TYPE <= 36)
        {
            if (item.CURNUM < num)
                return false;
            for (int i = 0; i < num; i++)
            {
                this.UsedItem(item);
            }
        }
        return false;
    }

    //主动消耗道具（针对：材料物品，对其没有cd和BUFF直接影响，只是提供一个索引）
    public bool UsedItem(Item item)
    {
        // Takes one unit. The last unit deletes the item and refreshes ItemContainer at once,
        // otherwise CURNUM drops by one. Always returns true.
        if (item.CURNUM == 1)
        {//这是致命的冲突，在背包的时候点击道具触发这里，bagInfo.UpdateInfo刷新（直接销毁了item）
            //如果不全统一，设计上这里可以绕开bagInfo刷新一次，只是依赖刷新，脆弱的实现饿绕的拙计
            this.DeleteItem(item);
            ItemContainer.Instance.Refresh();
        }
        else
        {
            item.CURNUM--;
        }
        return true;
    }

    #region 道具ID获取道具
    //从单人背包id统一查找
    public BaseItem GetItemByMongodbID(string mongodbID)
    {
        // A new list is built so that AddRange leaves the source lists unchanged. The search runs
        // through equipped slots, then the card bag, then items, and returns the first match or
        // null. Empty equipment slots are null, hence the null check.
        List<BaseItem> newEquipItems = new List<BaseItem>(this.EquipItems);
        newEquipItems.AddRange(this.CardBagItems);
        newEquipItems.AddRange(this.Items);
        return newEquipItems.Find(item =>
        {
            if (item != null)
                return item.itemSaveInfo.mongodbID == mongodbID;
            else
                return false;
        });
    }
    #endregion
}
