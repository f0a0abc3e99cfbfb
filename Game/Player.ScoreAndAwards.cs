/*
 * Computes the player's card and nation bonuses, battle score, and scene money and experience from
 * config and data tables. It applies server award JSON to currencies and inventory, feeding each
 * gain to GetAwardPanel as a before/after difference. It also answers reminder questions (upgrade
 * possible, reward unclaimed, shop refresh due) and resets daily counters. All of it reads and
 * writes shared Player state: EquipItems over the TACTIC_SITE_ARMOR_1..TACTIC_SITE_FRIEND_4 range,
 * PLAYERSAVEINFO, PLAYERLOCALINFO and PPTL. Many results depend on that state being current, so
 * awards and resets must have been applied before the checks are read.
 */
using UnityEngine;
using Messages;
using JsonFx.Json;
using System;
using System.Collections.Generic;

public partial class Player : SGPerson
{

    #region 卡片套装
    /// <summary>
    /// Returns true if any of the card's first cardAdvLevel gifts carries the life-addition effect
    /// for the card's own nation; gift rows missing from the table are skipped.
    /// </summary>
    bool isHaveGiftAddHP(Card card)
    {
        for (int i = 0; i < card.cardAdvLevel; ++i)
        {
            // The effect type depends only on the card's nation, so it is the same on every pass
            // of the loop.
            ENUM_EFFECTTYPE effectType = GetTypeByNation(card.nation, (int)ENUM_EFFECT_TYPE_COUNT.EFFECT_TYPE_LIFE_EFFECT_ADDITION);

            AdvAttrData advData = DataTableManager.Instance.GetAdvAttrDataTable(card.gift[i]);
            if (advData == null)
            {
                continue;
            }

            if ((int)effectType == advData.effect)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Effect types are grouped in blocks of 100 per nation, offset by one. For example, nation 2
    /// with index 5 gives (2 + 1) * 100 + 5 = 305.
    /// </summary>
    public ENUM_EFFECTTYPE GetTypeByNation(int nation, int index)
    {
        int type = ((nation + 1) * 100) + index;
        return (ENUM_EFFECTTYPE)type;
    }

    /// <summary>
    /// Sums the HP bonus of every unlocked gift on every equipped card whose effect matches the
    /// life addition of the given nation. The default pos of -1 matches no slot; passing a slot
    /// index leaves that slot's card out of the total.
    /// </summary>
    public int GetGiftAddHP(int nation, int pos = -1)
    {
        int addHP = 0;

        for (int eIndex = (int)TACTIC_SITE.TACTIC_SITE_ARMOR_1;
            eIndex <= (int)TACTIC_SITE.TACTIC_SITE_FRIEND_4;
            ++eIndex)
        {
            if (pos == eIndex)
            {
                continue;
            }
            if (EquipItems[eIndex] != null)
            {
                Card card = (Card)EquipItems[eIndex];
                // Only the first cardAdvLevel entries of card.gift count as unlocked, so gift must
                // hold at least that many entries.
                for (int i = 0; i < card.cardAdvLevel; ++i)
                {
                    // The effect is keyed by the nation argument, not by card.nation, so cards of
                    // any nation can contribute.
                    ENUM_EFFECTTYPE effectType = GetTypeByNation(nation, (int)ENUM_EFFECT_TYPE_COUNT.EFFECT_TYPE_LIFE_EFFECT_ADDITION);

                    AdvAttrData advData = DataTableManager.Instance.GetAdvAttrDataTable(card.gift[i]);
                    if (advData == null)
                    {
                        continue;
                    }

                    if ((int)effectType == advData.effect)
                    {
                        addHP += (int)advData.value;
                    }
                }
            }
        }
        return addHP;
    }
    #endregion

    #region 国家效果
    /// <summary>
    /// Applies nation bonuses in two passes over nations NATION_WU..NATION_MAKA. The first adds a
    /// flat attack amount per equipped card of each nation. The second scales the result by an HP
    /// percentage in units of 1/10000 per card of each nation.
    /// </summary>
    public int NationAddAttr(int value)
    {
        for (int nation = (int)ENUM_NATION_TYPE.NATION_WU; nation <= (int)ENUM_NATION_TYPE.NATION_MAKA; ++nation)
        {
            ENUM_EFFECTTYPE effectType = GetTypeByNation(nation, (int)ENUM_EFFECT_TYPE_COUNT.EFFECT_TYPE_NATION_ATK_ADDITION);
            // Effect values come from SUBEFFECT, so the result reflects whatever effects are
            // active when this is called.
            float add = SUBEFFECT.GetEffectValue(effectType);

            int count = 0;
            for (int eIndex = (int)TACTIC_SITE.TACTIC_SITE_ARMOR_1;
                eIndex <= (int)TACTIC_SITE.TACTIC_SITE_FRIEND_4;
                ++eIndex)
            {
                Card card = (Card)EquipItems[eIndex];
                if (card != null && card.nation == nation)
                {
                    ++count;
                }
            }
            // The float bonus is cast to int before it is multiplied by the number of matching
            // cards.
            value += (int)add * count;
        }

        for (int nation = (int)ENUM_NATION_TYPE.NATION_WU; nation <= (int)ENUM_NATION_TYPE.NATION_MAKA; ++nation)
        {
            ENUM_EFFECTTYPE effectType = GetTypeByNation(nation, (int)ENUM_EFFECT_TYPE_COUNT.EFFECT_TYPE_NATION_HP_ADDITION);
            float add = SUBEFFECT.GetEffectValue(effectType);

            int count = 0;
            for (int eIndex = (int)TACTIC_SITE.TACTIC_SITE_ARMOR_1;
                eIndex <= (int)TACTIC_SITE.TACTIC_SITE_FRIEND_4;
                ++eIndex)
            {
                Card card = (Card)EquipItems[eIndex];
                if (card != null && card.nation == nation)
                {
                    ++count;
                }
            }
            // add is in units of 1/10000. For example, value 1000, add 500 and two matching cards
            // give 1000 * (11000 / 10000) = 1100. The float result is truncated after each nation.
            value = (int)(value * ((10000 + add * count) / 10000));
        }

        return value;
    }

    /// <summary>
    /// Maps an attribute type and a site type to an ENUM_EFFECT_TYPE_COUNT index, which can then be
    /// passed to GetTypeByNation. Weapon sites always yield the weapon attack addition. Other sites
    /// yield friend HP-max for DEF and friend attack for anything else.
    /// </summary>
    int GetNationType(int aType, int eType)
    {
        if (eType == (int)ENUM_TACTIC_TYPE.TACTIC_WEAPON)
        {
            if (aType == (int)ENUM_ATTR_TYPE.ATTR_TYPE_ATK)
            {
                return (int)ENUM_EFFECT_TYPE_COUNT.EFFECT_TYPE_NATION_WEAPON_ATK_ADDITION;
            }
            else
            {
                return (int)ENUM_EFFECT_TYPE_COUNT.EFFECT_TYPE_NATION_WEAPON_ATK_ADDITION;
            }
        }
        else
        {
            if (aType == (int)ENUM_ATTR_TYPE.ATTR_TYPE_ATK)
            {
                return (int)ENUM_EFFECT_TYPE_COUNT.EFFECT_TYPE_NATION_FRIEND_ATK_ADDITION;
            }
            else if (aType == (int)ENUM_ATTR_TYPE.ATTR_TYPE_DEF)
            {
                return (int)ENUM_EFFECT_TYPE_COUNT.EFFECT_TYPE_NATION_FRIEND_HPMAX_ADDITION;
            }
            else
            {
                return (int)ENUM_EFFECT_TYPE_COUNT.EFFECT_TYPE_NATION_FRIEND_ATK_ADDITION;
            }
        }
    }
    #endregion

    #region 兵法，军师，羁绊效果
    /// <summary>
    /// Adds every additive effect first, then applies each multiplicative effect in turn, so the
    /// percentages act on the boosted value. For example, value 100 with additive effects worth 20
    /// gives 120, and a 1500 multiplier then gives 120 * 1.15 = 138. The value is truncated to int
    /// after every step.
    /// </summary>
    public int GetAddAttr(int value, ENUM_EFFECTTYPE[] aEffects, ENUM_EFFECTTYPE[] mEffects)
    {
        for (int i = 0; i < aEffects.Length; i++)
        {
            value += (int)SUBEFFECT.GetEffectValue(aEffects[i]);
        }

        for (int i = 0; i < mEffects.Length; i++)
        {
            // Multipliers compound. Two 1000 entries give about 1.21x, not 1.2x, apart from
            // truncation.
            value = (int)(value * ((10000 + SUBEFFECT.GetEffectValue(mEffects[i])) / 10000));
        }
        return value;
    }
    #endregion

    #region 战斗力
    public void RefreshBattleScore()
    {
        BATTLESCROE = CalcBattleScore(ATK, PDEF, MDEF, (int)HPMax, RATEHIT, RATEDOG, LUCKRATE_A, LUCKRATE_S);
    }

    /// <summary>
    /// Battle score is a weighted sum of the flat stats, times one plus the weighted rate stats,
    /// times c9 raised to the player's LEVEL. All weights come from GameConfigManager.gameConfig.
    /// </summary>
    public long CalcBattleScore(int inATK, int inPDEF, int inMDEF, int inHPMax,
        int inRATEHIT, int inRATEDOG, int inLUCKRATE_A, int inLUCKRATE_S)
    {
        float c1 = GameConfigManager.gameConfig.playerbattleC1;
        float c2 = GameConfigManager.gameConfig.playerbattleC2;
        float c3 = GameConfigManager.gameConfig.playerbattleC3;
        float c4 = GameConfigManager.gameConfig.playerbattleC4;
        float c5 = GameConfigManager.gameConfig.playerbattleC5;
        float c6 = GameConfigManager.gameConfig.playerbattleC6;
        float c7 = GameConfigManager.gameConfig.playerbattleC7;
        float c8 = GameConfigManager.gameConfig.playerbattleC8;
        float c9 = GameConfigManager.gameConfig.playerbattleC9;

        // Rate stats are stored in units of 1/10000. Dividing by coe turns 2500 into 0.25 before
        // it is weighted by its constant.
        float coe = 10000f;
        float addition = (inATK * c1 + inPDEF * c2 + inMDEF * c3 + inHPMax * c4)
            * (1 + inRATEHIT / coe * c5 + inRATEDOG / coe * c6 + inLUCKRATE_A / coe * c7 + inLUCKRATE_S / coe * c8);

        // With c9 = 1.01 and LEVEL = 10 the level factor is about 1.105, so an addition of 1000
        // scores about 1104.
        return (int)(Mathf.Pow(c9, LEVEL) * addition);
    }
    #endregion
    #region 扩战

    /// <summary>
    /// Only raises the VIP level. Equal or lower values return without changes. Every level in
    /// between is passed through VIPLevelChange in ascending order, so each step compares adjacent
    /// table rows. For example, going from 2 to 5 processes 3, 4 and 5.
    /// </summary>
    public void SetVIPLevel(int vipLevel)
    {
        if(vipLevel <= VipLevel)
        {
            return;
        }
        for (int i = VipLevel + 1; i <= vipLevel; ++i)
        {
            VIPLevelChange(i);
        }
        // The stored level is written only after every intermediate step has run.
        PLAYERSAVEINFO.vipLevel = vipLevel;
    }
    #endregion

    #region 体力

    /// <summary>
    /// Energy cap comes from the VIP table row for the current level, falling back to 60 when the
    /// row is missing.
    /// </summary>
    public int GetEnergyMax()
    {
        VIPAward vipData = DataTableManager.Instance.GetVipDataByLevel(VipLevel);
        if (vipData == null)
        {
            return 60;
        }
        return vipData.energyMax;
    }

    /// <summary>
    /// When the energy cap rises and the player's energy sat at or above the old cap but below the
    /// new one, energy can build up again. energyUsedTicks is then set to the seconds between
    /// tempStartTime and the current server time. A missing row for this level or the one below
    /// makes the step do nothing.
    /// </summary>
    void VIPLevelChange(int vipLevel)
    {

        VIPAward vipData = DataTableManager.Instance.GetVipDataByLevel(vipLevel);
        VIPAward vipBeforeData = DataTableManager.Instance.GetVipDataByLevel(vipLevel - 1);
        if(vipData == null || vipBeforeData == null)
        {
            return;
        }

        int currentEnergty = Energy;
        int beforeMax = vipBeforeData.energyMax;
        int curentMax = vipData.energyMax;
        if (currentEnergty >= beforeMax && currentEnergty < curentMax)
        {
            energyUsedTicks = (long)(ServersTimeManage.Instance.GetCurServersTime() - tempStartTime).TotalSeconds;
        }
    }
    #endregion

    #region Equip Card Suit
    /// <summary>
    /// Applies a server reply describing one card. A known card, found by mongodbID, is updated in
    /// place. An unknown one is added as a new item. A null deserialization result is ignored.
    /// </summary>
    public void ReponseCardSuit(string value)
    {
        ItemSaveInfo curReplyItem = JsonReader.Deserialize<ItemSaveInfo>(value);

        if (curReplyItem != null)
        {
            Card cardItem = GetItemByMongodbID(curReplyItem.mongodbID) as Card;

            if (cardItem != null)
            {
                // An equipped card is taken off first, and its slot is remembered, so its data can
                // be updated while it is unequipped.
                bool isTakOff = cardItem.isEquip;
                int pos = -1;
                if (isTakOff)
                {
                    pos = TackOffItem(cardItem);
                }
                #region 更新消息内容	
                UpdateItemSaveInfo(cardItem, curReplyItem);
                #endregion
                // ResetAttr runs after the save info is copied in, so that the card's attributes
                // are rebuilt from the new values.
                cardItem.ResetAttr();
                if (isTakOff)
                {
                    //穿上铠甲
                    PutOnItem(cardItem, pos);
                    RefreshBattleScore();
                }
            }
            else
            {
                AddItem(curReplyItem);
            }
        }
    }
    #endregion

    #region Compose and recast

    /// <summary>
    /// True once guide progress reaches GUIDE_END_5 and the equip bag holds five unupgraded items
    /// of the same star (0 to 3) with quality between ID_SEGMENT_ITEM_COPPER and
    /// ID_SEGMENT_ITEM_GANLAN. For example, four star-2 items and one star-1 item give false, and a
    /// fifth star-2 item gives true.
    /// </summary>
    public bool CouldCompose()
    {
        if (MainProgerss < (int)GUIDE_ENDTYPE.GUIDE_END_5)
        {
            return false;
        }
        List<BaseItem> bagEquip = GetBag(ENUM_BAGTYPE.BAGTYPE_EQUIP);
        // Fewer than five bag items can never form a group, so the scan is skipped.
        if (bagEquip.Count < 5)
        {
            return false;
        }
        // Counts per star. Only indices 0 to 3 are reached, because the star check below filters
        // out everything else.
        int[] numComStar = new int[10];
        foreach (BaseItem iter in bagEquip)
        {
            Item curItem = iter as Item;
            // Items with any advance or base level are excluded from composing.
            if ((curItem.ADVLEVEL > 0) || (curItem.BASELEVEL > 0))
            {
                continue;
            }
            int type = curItem.QUALITY;
            if ((type < (int)ID_SEGMENT.ID_SEGMENT_ITEM_COPPER) ||
                (type > (int)ID_SEGMENT.ID_SEGMENT_ITEM_GANLAN))
            {
                continue;
            }
            if ((curItem.STAR >= 4) || (curItem.STAR < 0))
            {
                continue;
            }
            numComStar[curItem.STAR]++;
            if (numComStar[curItem.STAR] >= 5)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True once guide progress reaches GUIDE_END_5 and the equip bag holds any item in the
    /// COPPER..GANLAN quality range that has an advance or base level above zero and a star of at
    /// most 4.
    /// </summary>
    public bool CouldRecast()
    {
        if (MainProgerss < (int)GUIDE_ENDTYPE.GUIDE_END_5)
        {
            return false;
        }
        List<BaseItem> bagEquip = GetBag(ENUM_BAGTYPE.BAGTYPE_EQUIP);
        if (bagEquip.Count < 1)
        {
            return false;
        }
        foreach (BaseItem iter in bagEquip)
        {
            Item curItem = iter as Item;
            int type = curItem.QUALITY;
            // Items outside the quality range fall into this empty branch and are passed over.
            if ((type < (int)ID_SEGMENT.ID_SEGMENT_ITEM_COPPER) ||
                (type > (int)ID_SEGMENT.ID_SEGMENT_ITEM_GANLAN))
            {
            }
            else if ((curItem.ADVLEVEL > 0) || (curItem.BASELEVEL > 0))
            {
                if (curItem.STAR <= 4)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    #region CardAdvLevelUp

    /// <summary>
    /// Scans the equipped slots and reports whether any card passes IsCardCouldAdvLevelUp and is
    /// flagged isEquip.
    /// </summary>
    public bool IsHaveAdvLevelUpCard(bool IsGuide = false)
    {
        for (int i = (int)TACTIC_SITE.TACTIC_SITE_ARMOR_1; i <= (int)TACTIC_SITE.TACTIC_SITE_FRIEND_4; i++)
        {
            Card cardItem = EquipItems[i] as Card;
            if (cardItem == null)
            {
                continue;
            }

            if (IsCardCouldAdvLevelUp(cardItem, IsGuide) && cardItem.isEquip)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The cost of the next advance level is the next table row minus the current one. Level 0 uses
    /// a fresh CardAdvLevel, so the full next row is charged. Stone, material and money costs are
    /// scaled by the card_adv_factor entry whose star matches the card.
    /// </summary>
    public bool IsCardCouldAdvLevelUp(Card cardItem, bool IsGuide = false)
    {
        if (cardItem == null)
        {
            return false;
        }

        CardAdvLevel curCardAdvLevel = new CardAdvLevel();
        if (cardItem.cardAdvLevel > 0)
        {
            curCardAdvLevel = DataTableManager.Instance.GetCardAdvLevel(cardItem.cardAdvLevel);
        }

        // No row for the next level means the card is already at the table's last level.
        CardAdvLevel nextCardAdvLevel = DataTableManager.Instance.GetCardAdvLevel(cardItem.cardAdvLevel + 1);
        if (nextCardAdvLevel == null)
        {
            return false;
        }

        CardAdvLevel dynamicCardAdvLevel = nextCardAdvLevel - curCardAdvLevel;
        List<Card_adv_factor> factor = GameConfigManager.gameConfig.card_adv_factor;
        // For example, a stone difference of 20 with factor 1.5 requires (int)30 = 30 stones.
        double starFactor = factor.Find(x => { return x.star == cardItem.STAR; }).factor;
        // Requires the card's level to reach the next row's levelLimit and its advance level to
        // stay below the card's own advLevelMax.
        if ((cardItem.cardLevel >= nextCardAdvLevel.levelLimit)
             && (cardItem.cardAdvLevel < cardItem.advLevelMax))
        {
            // In guide mode only the level gates apply, so the guide can proceed without the
            // player holding the resources.
            if (IsGuide)
            {
                return true;
            }
            if (
                (MONEY >= (int)(dynamicCardAdvLevel.money * starFactor)) &&
                (cardItem.StoneNum() >= (int)(dynamicCardAdvLevel.stoneNum * starFactor)) &&
                (GetItemNumByExcelID(30003) >= (int)(dynamicCardAdvLevel.stuffNum * starFactor))
               )
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region CardAwake

    /// <summary>
    /// Same scan as IsHaveAdvLevelUpCard, but using the awake check.
    /// </summary>
    public bool IsHaveAwakeCard(bool IsGuide = false)
    {
        for (int i = (int)TACTIC_SITE.TACTIC_SITE_ARMOR_1; i <= (int)TACTIC_SITE.TACTIC_SITE_FRIEND_4; i++)
        {
            Card cardItem = EquipItems[i] as Card;
            if (cardItem == null)
            {
                continue;
            }

            if (IsCardCouldAwake(cardItem, IsGuide) && cardItem.isEquip)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Awake levels stop at 180. The step cost is the next awake row minus the current one, and
    /// level 0 uses an empty CardAwakeData. Stone, material and money costs are scaled by the
    /// card_awake_factor for the card's star, and the material is excel ID 30007.
    /// </summary>
    public bool IsCardCouldAwake(Card cardItem, bool IsGuide = false)
    {
        if (cardItem == null)
        {
            return false;
        }

        List<Card_awake_factor> factor = GameConfigManager.gameConfig.card_awake_factor;
        double starFactor = factor.Find(x => { return x.star == cardItem.STAR; }).factor;


        CardAwakeData curCardAwakeData = new CardAwakeData();
        if (cardItem.cardSkillLevel > 0)
        {
            curCardAwakeData = DataTableManager.Instance.GetCardAwakeData(cardItem.cardSkillLevel);
        }

        CardAwakeData nextCardAwakeData = new CardAwakeData();
        // At level 180 the next row stays a fresh object. The level check below then fails on the
        // 180 bound.
        if (cardItem.cardSkillLevel < 180)
        {
            nextCardAwakeData = DataTableManager.Instance.GetCardAwakeData(cardItem.cardSkillLevel + 1);
        }

        CardAwakeData dynamicCardAwakeData = nextCardAwakeData - curCardAwakeData;

        if ((cardItem.cardLevel >= nextCardAwakeData.levelLimit) &&
            (cardItem.cardSkillLevel < 180))
        {
            if (IsGuide)
            {
                return true;
            }
            if (
                (MONEY >= (int)(dynamicCardAwakeData.money * starFactor)) &&
                (cardItem.StoneNum() >= (int)(dynamicCardAwakeData.stoneNum * starFactor)) &&
                (GetItemNumByExcelID(30007) >= (int)(dynamicCardAwakeData.stuffNum * starFactor))
               )
            {
                return true;
            }
        }
        return false;
    }
   
    #endregion

    #region GetAward

    /// <summary>
    /// Parses a list of typed awards in which every currency value is the new absolute total, not
    /// an increment. The panel therefore shows the new total minus the old one. For example, MONEY
    /// 500 and a money value of "800" show 300. Types not listed below are ignored, null entries
    /// are skipped, and a non-numeric value makes int.Parse throw.
    /// </summary>
    public void GetAward(string getItems, bool add2Show = false, bool showScrap = false)
    {
        TempOpenEmailGetItem temp = new TempOpenEmailGetItem();
        temp = JsonReader.Deserialize<TempOpenEmailGetItem>(getItems);
        for (int i = 0; i < temp.getitems.Length; i++)
        {
            if (temp.getitems[i] != null)
            {
                if (temp.getitems[i].type == "money")
                {
                    int money = int.Parse(temp.getitems[i].value);
                    int oldNum = MONEY;
                    SetMoney(money);
                    if (add2Show)
                    {
                        // Negative ids tell GetAwardPanel which currency icon to use: -1 money, -2
                        // gold, -3 arena points, -4 city-siege points, -5 silver notes, -9
                        // lucky-draw points, -10 bounty money.
                        GetAwardPanel.Instance.SetItemToPanel(-1,
                            money - oldNum, false, false, false, false, false);
                    }
                }
                else if (temp.getitems[i].type == "jjcpoint")
                {
                    int oldNum = JjcPoint;
                    JjcPoint = int.Parse(temp.getitems[i].value);
                    if (add2Show)
                    {
                        GetAwardPanel.Instance.SetItemToPanel(-3,
                            JjcPoint - oldNum, false, false, false, false, false);
                    }
                }
                else if (temp.getitems[i].type == "item")
                {
                    TempItemInfos tempIteminfo = new TempItemInfos();
                    // An item award carries a nested JSON list of ItemSaveInfo in its value
                    // string.
                    tempIteminfo = JsonReader.Deserialize<TempItemInfos>(temp.getitems[i].value);
                    foreach (ItemSaveInfo value in tempIteminfo.items)
                    {
                        // The count is read before and after AddItem, so the panel shows the real
                        // increase even when the item stacks onto existing ones.
                        int curCount = GetItemNumByExcelID(value.id);

                        AddItem(value);

                        int afterCount = GetItemNumByExcelID(value.id);

                        if (add2Show)
                        {
                            GetAwardPanel.Instance.SetItemToPanel(value.id, afterCount - curCount,
                                false, false, false, false, false);
                        }
                    }
                }
                else if (temp.getitems[i].type == "citysiegepoint")
                {
                    int oldNum = CITYSIEGGEMONEY;
                    CITYSIEGGEMONEY = int.Parse(temp.getitems[i].value);
                    if (add2Show)
                    {
                        GetAwardPanel.Instance.SetItemToPanel(-4, CITYSIEGGEMONEY - oldNum,
                            false, false, false, false, false);
                    }
                }
                else if (temp.getitems[i].type == "gold")
                {
                    int gold = int.Parse(temp.getitems[i].value);
                    int oldNum = GOLD;

                    SetGold(gold);
                    if (add2Show)
                    {
                        GetAwardPanel.Instance.SetItemToPanel(-2, gold - oldNum,
                            false, false, false, false, false);
                    }
                }
                else if (temp.getitems[i].type == "silvernote")
                {
                    int score = int.Parse(temp.getitems[i].value);
                    int oldNum = SILVER;
                    SetSilver(score);
                    if (add2Show)
                    {
                        GetAwardPanel.Instance.SetItemToPanel(-5, score - oldNum,
                            false, false, false, false, false);
                    }
                }
                else if (temp.getitems[i].type == "bountymoney")
                {
                    int bountymoney = int.Parse(temp.getitems[i].value);
                    int oldNum = BountyMoney;
                    SetBountyMoney(bountymoney);
                    if (add2Show)
                    {
                        GetAwardPanel.Instance.SetItemToPanel(-10, bountymoney - oldNum,
                            false, false, false, false, false);
                    }
                }
                else if (temp.getitems[i].type == "luckydrawpoint")
                {
                    int point = int.Parse(temp.getitems[i].value);
                    int oldNum = LuckyDrawPoint;
                    LuckyDrawPoint = point;
                    if (add2Show)
                    {
                        GetAwardPanel.Instance.SetItemToPanel(-9, point - oldNum,
                            false, false, false, false, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike GetAward, curNum is added to the stored currency rather than replacing it. Ids 1 to 8
    /// are currencies, mapped to the same panel icons as GetAward, with -11 for lkkitousen and -12
    /// for army points. Any other id is added as an inventory item. An empty string or a null item
    /// array applies nothing.
    /// </summary>
    public void GetAward1(string items, bool needShow)
    {
        TempItemInfos temp = new TempItemInfos();
        if (items != string.Empty)
        {
            temp = JsonReader.Deserialize<TempItemInfos>(items);
            if (temp.items != null)
            {
                for (int i = 0; i < temp.items.Length; i++)
                {
                    if (temp.items[i].id == 1)
                    {
                        int oldNum = Player.Instance.MONEY;
                        // The save-info field is changed directly, and the panel amount is taken
                        // as the getter's value after minus before.
                        Player.Instance.PLAYERSAVEINFO.money += temp.items[i].curNum;
                        int newNum = Player.Instance.MONEY;

                        if (needShow)
                        {
                            GetAwardPanel.Instance.SetItemToPanel(-1, newNum - oldNum,
                                false, false, false, false, false);
                        }
                    }
                    else if (temp.items[i].id == 2)
                    {
                        int oldNum = Player.Instance.GOLD;
                        Player.Instance.PLAYERSAVEINFO.gold += temp.items[i].curNum;
                        int newNum = Player.Instance.GOLD;
                        if (needShow)
                        {
                            GetAwardPanel.Instance.SetItemToPanel(-2, newNum - oldNum,
                                false, false, false, false, false);
                        }
                    }
                    else if (temp.items[i].id == 3)
                    {
                        int oldNum = Player.Instance.JjcPoint;
                        Player.Instance.PLAYERSAVEINFO.jjcMoney += temp.items[i].curNum;
                        int newNum = Player.Instance.JjcPoint;
                        if (needShow)
                        {
                            GetAwardPanel.Instance.SetItemToPanel(-3, newNum - oldNum,
                                false, false, false, false, false);
                        }
                    }
                    else if (temp.items[i].id == 4)
                    {
                        int oldNum = Player.Instance.BountyMoney;
                        Player.Instance.PLAYERSAVEINFO.bountyMoney += temp.items[i].curNum;
                        int newNum = Player.Instance.BountyMoney;
                        if (needShow)
                        {
                            GetAwardPanel.Instance.SetItemToPanel(-10, newNum - oldNum,
                                false, false, false, false, false);
                        }
                    }
                    else if (temp.items[i].id == 5)
                    {
                        int oldNum = Player.Instance.LkkitousenPoint;
                        Player.Instance.PLAYERSAVEINFO.lkkitousenPoint += temp.items[i].curNum;
                        int newNum = Player.Instance.LkkitousenPoint;

                        if (needShow)
                        {
                            GetAwardPanel.Instance.SetItemToPanel(-11, newNum - oldNum,
                                false, false, false, false, false);
                        }
                    }
                    else if (temp.items[i].id == 6)
                    {
                        int oldNum = Player.Instance.LuckyDrawPoint;
                        Player.Instance.PLAYERSAVEINFO.luckydrawPoint += temp.items[i].curNum;
                        int newNum = Player.Instance.LuckyDrawPoint;
                        if (needShow)
                        {
                            GetAwardPanel.Instance.SetItemToPanel(-9, newNum - oldNum,
                                false, false, false, false, false);
                        }
                    }
                    else if (temp.items[i].id == 7)
                    {
                        int oldNum = Player.Instance.ArmyPoint;
                        Player.Instance.PLAYERSAVEINFO.armyPoint += temp.items[i].curNum;
                        int newNum = Player.Instance.ArmyPoint;
                        if (needShow)
                        {
                            GetAwardPanel.Instance.SetItemToPanel(-12, newNum - oldNum,
                                false, false, false, false, false);
                        }
                    }
                    else if (temp.items[i].id == 8)
                    {
                        int oldNum = Player.Instance.SILVER;
                        Player.Instance.PLAYERSAVEINFO.silvernote += temp.items[i].curNum;
                        int newNum = Player.Instance.SILVER;
                        if (needShow)
                        {
                            GetAwardPanel.Instance.SetItemToPanel(-5, newNum - oldNum,
                                false, false, false, false, false);
                        }
                    }
                    else
                    {
                        int curCount = GetItemNumByExcelID(temp.items[i].id);

                        AddItem(temp.items[i]);

                        int afterCount = GetItemNumByExcelID(temp.items[i].id);

                        if (needShow)
                        {
                            GetAwardPanel.Instance.SetItemToPanel(temp.items[i].id, afterCount - curCount,
                                false, false, false, false, false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every entry is treated as an inventory item, with no currency ids, and is always shown on
    /// the award panel. An empty string does nothing.
    /// </summary>
    public void HolidayAward(string holidayitem)
    {
        TempItemInfos tempIteminfo = new TempItemInfos();
        if (holidayitem != string.Empty)
        {
            tempIteminfo = JsonReader.Deserialize<TempItemInfos>(holidayitem);
            for (int i = 0; i < tempIteminfo.items.Length; i++)
            {
                int curCount = Player.instance.GetItemNumByExcelID(tempIteminfo.items[i].id);

                AddItem(tempIteminfo.items[i]);

                int afterCount = GetItemNumByExcelID(tempIteminfo.items[i].id);

                GetAwardPanel.Instance.SetItemToPanel(tempIteminfo.items[i].id, afterCount - curCount,
                     false, false, false, false, false);

            }
        }
    }

    #endregion

    #region 场景发放金钱和经验
    public float GetSceneDropMoney()
    {
        return GetSceneDropMoney(LEVEL);
    }

    /// <summary>
    /// The money formula is (a1 * a2^n + a3 * n + a4 * n^2) * (a5 * a6^(n-1) + a7 * a8^(n-1)). For
    /// example, with a1 = 10, a2 = 1, a3 = 5, a4 = 0, a5 = 1, a6 = 1, a7 = 0 and n = 3, the result
    /// is (10 + 15) * 1 = 25.
    /// </summary>
    public float GetSceneDropMoney(int level)
    {
        float a1 = GameConfigManager.gameConfig.sceneMoneyC1;
        float a2 = GameConfigManager.gameConfig.sceneMoneyC2;
        float a3 = GameConfigManager.gameConfig.sceneMoneyC3;
        float a4 = GameConfigManager.gameConfig.sceneMoneyC4;
        float a5 = GameConfigManager.gameConfig.sceneMoneyC5;
        float a6 = GameConfigManager.gameConfig.sceneMoneyC6;
        float a7 = GameConfigManager.gameConfig.sceneMoneyC7;
        float a8 = GameConfigManager.gameConfig.sceneMoneyC8;

        int n = level;

        float money = (a1 * Mathf.Pow(a2, n) + n*a3 + Mathf.Pow(n, 2) * a4)
            * (a5 * Mathf.Pow(a6, n - 1) + a7 * Mathf.Pow(a8, n - 1));

        return money;
    }

    public float GetSceneExp()
    {
        return GetSceneExp(LEVEL);
    }

    /// <summary>
    /// Experience is the PlayerLevel row's exp times (e1 * e2^(n-1) + e3 * e4^(n-1)), and is 0 when
    /// the row is missing. e1..e4 read config fields sceneExpC5..C8. For example, with exp 1000, e1
    /// = 0.1, e2 = 1 and e3 = 0, the result is 100.
    /// </summary>
    public float GetSceneExp(int level)
    {
        PlayerLevel playerlevel = DataTableManager.Instance.GetPlayerLevel(level);
        if(playerlevel == null)
        {
            return 0;
        }
        float e1 = GameConfigManager.gameConfig.sceneExpC5;
        float e2 = GameConfigManager.gameConfig.sceneExpC6;
        float e3 = GameConfigManager.gameConfig.sceneExpC7;
        float e4 = GameConfigManager.gameConfig.sceneExpC8;
        int n = level;
        float lvUpExp = playerlevel.exp;

        return lvUpExp * (e1 * Mathf.Pow(e2, n - 1) + e3 * Mathf.Pow(e4, n - 1));
    }
    #endregion

    #region Friend

    /// <summary>
    /// Linear scan with case-sensitive string Equals. The same pattern is used by the three lookups
    /// below.
    /// </summary>
    public bool IsMyFriend(string testMongoID)
    {
        foreach (FriendSaveInfo friend in FriendList)
        {
            if (friend.mongoID.Equals(testMongoID))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsMyFriendByName(string testName)
    {
        foreach (FriendSaveInfo friend in FriendList)
        {
            if (friend.name.Equals(testName))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks pending friend requests rather than the friend list.
    /// </summary>
    public bool TestRequest(string testMongoID)
    {
        foreach (FriendRequestSaveInfo request in FriendRequestList)
        {
            if (request.mongoID.Equals(testMongoID))
            {
                return true;
            }
        }
        return false;
    }

    public bool TestRequestByName(string testName)
    {
        foreach (FriendRequestSaveInfo request in FriendRequestList)
        {
            if (request.userName.Equals(testName))
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Reminder checks

    /// <summary>
    /// Returns 0 when the queried level is not the player's current VIP level. It returns 2 when
    /// the vipWelfare daily-limit record shows an award at or above the current level, meaning
    /// already claimed, and 1 otherwise. A missing record counts as unclaimed.
    /// </summary>
    public int GetWelfwardState(int vipLevel)
    {
        DailyLimitAtom welfareLimit = GetDailyLimitData("vipWelfare");
        if (vipLevel != VipLevel)
        {
            return 0;
        }
        if (welfareLimit != null && welfareLimit.award >= VipLevel)
        {
            return 2;
        }
        return 1;
    }

    /// <summary>
    /// The shop refreshes on even local hours, and lastGoWanderShopTime holds the hour of the last
    /// visit. A stored hour later than the current one means the day has rolled over. Otherwise the
    /// next boundary is (last / 2 + 1) * 2. For example, a last visit at 13 gives 14, and a last
    /// visit at 14 gives 16.
    /// </summary>
    public bool IsHaveNewRefresh()
    {
        int nowHour = DateTime.Now.Hour;
        if (PLAYERLOCALINFO.lastGoWanderShopTime > nowHour)
        {
            return true;
        }
        return nowHour >= (PLAYERLOCALINFO.lastGoWanderShopTime / 2 + 1) * 2;
    }

    /// <summary>
    /// Same even-hour rule as IsHaveNewRefresh, applied to the weapon shop's last-visit hour.
    /// </summary>
    public bool IsHaveNewVieRefresh()
    {
        int nowHour = DateTime.Now.Hour;
        if (PLAYERLOCALINFO.lastGoVieWeaponShopTime > nowHour)
        {
            return true;
        }
        return nowHour >= (PLAYERLOCALINFO.lastGoVieWeaponShopTime / 2 + 1) * 2;
    }

    /// <summary>
    /// freeshakemoneytreeTime is in seconds since 1970-01-01. A free shake is available once server
    /// time passes that moment plus freeCDTime and fewer than 3 shakes, counted as total minus
    /// paid, have been used today. The ServersTimeManage null check comes first, so a missing
    /// instance returns false before it is used.
    /// </summary>
    public bool IsHaveFreeShake()
    {
        DateTime startTime = new DateTime(1970, 1, 1);
        DateTime lastFreeShakeTime = new DateTime(PLAYERSAVEINFO.freeshakemoneytreeTime * TimeSpan.TicksPerSecond + startTime.Ticks);
        long tollCount = GetdailyLimitTimes("tollMoneyTree");
        long totalCount = GetdailyLimitTimes("moneyTree");

        return ServersTimeManage.Instance != null
            && ServersTimeManage.Instance.GetCurServersTime() >= lastFreeShakeTime + freeCDTime
            && totalCount - tollCount < 3;
    }

    /// <summary>
    /// lastsignintime is in seconds since 1970-01-01. Any sign-in dated before the server's today
    /// counts as unclaimed.
    /// </summary>
    public bool IsHaveNotGetVipAward()
    {
        DateTime startTime = new DateTime(1970, 1, 1);
        DateTime lastSignInTime = new DateTime(PLAYERSAVEINFO.lastsignintime * TimeSpan.TicksPerSecond + startTime.Ticks);
        return lastSignInTime.Date < ServersTimeManage.Instance.GetCurServersTime().Date;
    }

    /// <summary>
    /// Month-card types 4 and 5 are checked. A card with days remaining whose awardFlag is not 1
    /// has a daily reward waiting. ResetMonthCard clears the flag each day.
    /// </summary>
    public bool IsHaveGetAward()
    {
        MonthCardInfo monthCard = PLAYERSAVEINFO.monthcardlist.Find(x => x.type == 4);
        if (monthCard != null && monthCard.durationofdate != 0 && monthCard.awardFlag != 1)
        {
            return true;
        }

        monthCard = PLAYERSAVEINFO.monthcardlist.Find(x => x.type == 5);
        if (monthCard != null && monthCard.durationofdate != 0 && monthCard.awardFlag != 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True while more loop-sign days have been signed than have been claimed.
    /// </summary>
    public bool IsHaveLoopSingAward()
    {
        return PLAYERSAVEINFO.loopsigndays > PLAYERSAVEINFO.loopsigngetawarddays;
    }

    /// <summary>
    /// Looks for any award in the current single-purchase group that is finished but not yet
    /// collected. The three methods below of the same shape do this for their own group.
    /// </summary>
    public bool IsHaveBuyGoldSingleAward()
    {
        List<BuyGoldAwardInfo> awardList = DataTableManager.Instance.GetAllBuyGoldAwardByGroup(PPTL.bGSAwareGroup);
        foreach (BuyGoldAwardInfo award in awardList)
        {
            if (PPTL.IsBGSAwardFinish(award.index) && !PPTL.IsBGSAwardGet(award.index))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A start date different from the one stored locally marks the event as new to this player.
    /// </summary>
    public bool IsNewBuyGoldSingleActive()
    {
        return PLAYERLOCALINFO.lastBGSingleTime != PPTL.bGSAwardStartDate;
    }

    public bool IsHaveBuyGoldAccumulateAward()
    {
        List<BuyGoldAwardInfo> awardList = DataTableManager.Instance.GetAllBuyGoldAwardByGroup(PPTL.bGAAwardGroup);
        foreach (BuyGoldAwardInfo award in awardList)
        {
            if (PPTL.IsBGAAwardFinish(award.index) && !PPTL.IsBGAAwardGet(award.index))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsNewBuyGoldAccumulateActive()
    {
        return PLAYERLOCALINFO.lastBGAccumulateTime != PPTL.bGAAwardStartDate;
    }

    public bool IsHaveCostGoldDailyAward()
    {
        List<CostGoldAwardInfo> awardList = DataTableManager.Instance.GetAllCostGoldAwardByGroup(PPTL.cGDAwareGroup);
        foreach (CostGoldAwardInfo award in awardList)
        {
            if (PPTL.IsCGDAwardFinish(award.index) && !PPTL.IsCGDAwardGet(award.index))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsNewCostGoldDailyActive()
    {
        return PLAYERLOCALINFO.lastCGDailyTime != PPTL.cGDAwardStartDate;
    }

    public bool IsHaveCostGoldAccumulateAward()
    {
        List<CostGoldAwardInfo> awardList = DataTableManager.Instance.GetAllCostGoldAwardByGroup(PPTL.cGAAwardGroup);
        foreach (CostGoldAwardInfo award in awardList)
        {
            if (PPTL.IsCGAAwardFinish(award.index) && !PPTL.IsCGAAwardGet(award.index))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsNewCostGoldAccumulateActive()
    {
        return PLAYERLOCALINFO.lastCGAccumulateTime != PPTL.cGAAwardStartDate;
    }
    #endregion

    #region Bag

    /// <summary>
    /// Bag capacity is fixed at 400, and the bag counts as full once fewer than 50 slots remain.
    /// For example, 351 items leave 49 empty slots, so the result is true.
    /// </summary>
    public bool BagFull()
    {
        return BagEmptyNum() < 50;
    }

    public int BagEmptyNum()
    {
        return 400 - Items.Count;
    }
    #endregion

    #region 每日/每月任务更新

    /// <summary>
    /// Restores each scene's daily pass count from its table row and clears its buy count. A scene
    /// with no row keeps its passNum, but its buy count is still reset.
    /// </summary>
    void ResetSceneCount()
    {
        for (int i = 0; i < PLAYERSAVEINFO.sceneInfos.Count; ++i)
        {
            SceneInfoData data = DataTableManager.Instance.GetSceneInfoData(PLAYERSAVEINFO.sceneInfos[i].id);
            if(data != null)
            {
                PLAYERSAVEINFO.sceneInfos[i].passNum = data.passtimes;
            }
            PLAYERSAVEINFO.sceneInfos[i].intraday_buy_count = 0;
        }
    }

    void ResetJjcCount()
    {
        JjcCount = 0;
        JjcBuyCount = 0;
    }

    /// <summary>
    /// Clears every daily-limit record along with its version and score counters.
    /// </summary>
    void ResetDailyLimit()
    {
        PLAYERSAVEINFO.dailyLimitList.Clear();
        DailyLimitVersion = 0;
        DailyLimitScore = 0;
    }
    
    void ResetEatBun()
    {
        PLAYERSAVEINFO.eatbunsflag = 0;
    }

    void ResetLuckyDraw()
    {
        PLAYERSAVEINFO.goldLuckyDraw.freeCount = 0;
    }

    void ResetLkkitousen()
    {
        // A new list replaces the old buff list instead of clearing it, so anything still holding
        // the old list is unaffected.
        PPTL.lkkBuffList = new List<AttrData>();
        PLAYERSAVEINFO.lkkitousenRefreshCount = 0;
    }

    /// <summary>
    /// Each daily reset uses up one day of every month card, stopping at zero, and clears awardFlag
    /// so that the card's reward can be claimed again.
    /// </summary>
    void ResetMonthCard()
    {
        for (int i = 0; i < PLAYERSAVEINFO.monthcardlist.Count; ++i)
        {
            --PLAYERSAVEINFO.monthcardlist[i].durationofdate;
            if (PLAYERSAVEINFO.monthcardlist[i].durationofdate < 0)
            {
                PLAYERSAVEINFO.monthcardlist[i].durationofdate = 0;
            }
            PLAYERSAVEINFO.monthcardlist[i].awardFlag = 0;
        }
    }

    void ResetBountyNum()
    {
        PLAYERSAVEINFO.daytotalfinishbountynum = 0;
        PLAYERSAVEINFO.daytotalfinishbountystarnum = 0;

        // Progress indexes are cleared together with the saved daily totals so the two stay
        // consistent.
        bountyStarIndex = 0;
        bountyFinishIndex = 0;
    }

    void ResetFriendPkCount()
    {
        FriendPKCount = 0;
        BuyFriendPK = 0;

        FriendPKList.Clear();
    }

    void ResetActivityAward()
    {
        PLAYERSAVEINFO.activityawardflaglist.Clear();
    }

    /// <summary>
    /// Clears the whole dailyLimitList, but unlike ResetDailyLimit it leaves DailyLimitVersion and
    /// DailyLimitScore untouched.
    /// </summary>
    void ResetDailySceneLimit()
    {
        PLAYERSAVEINFO.dailyLimitList.Clear();
    }

    /// <summary>
    /// Clears the whole dailyLimitList, the same as ResetDailySceneLimit.
    /// </summary>
    void ResetAwmyWarLimit()
    {
        PLAYERSAVEINFO.dailyLimitList.Clear();
    }

    #endregion
}
