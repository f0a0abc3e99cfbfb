/*
 * Recomputes a player's stat bonuses by pushing effects into PersonAddEffect and PersonSubEffect,
 * and manages the inventory and currency totals. Equipment, cards, fashion, rank, title and
 * destiny bonuses are each read from DataTableManager rows and applied either as a full set or as
 * a delta. The deltas are taken against state kept on the player: the equipAppendLv,
 * intensifyAppendeLv and refineAppendeLv tiers and FashionActiveList. Each later refresh needs
 * that state to match what was last applied. Bag queries filter Items into the shared TempItems
 * buffer. Incoming rewards either raise currency counters or update or create item entries.
 */
using UnityEngine;

using System.Collections.Generic;
using System;

//此Class为玩家信息Class，包含玩家自身信息、道具和雇员


public partial class Player : SGPerson
{
    //减去卡牌属性加成
    private void SubCardAttr(int pos1, int pos2 = -1)
    {
        // Removes everything AddCardAttr would have granted for the card in slot pos1. pos2 is
        // only forwarded to GetGiftAddHP, so the max HP portion is reduced by the same scaled
        // amount it was granted with.
        Card tempCard = EquipItems[pos1] as Card;
        //基本属性
        for (int i = 0; i < 4; i++)
        {
            // Only the first four advanced attributes are used. Any attribute that is not max HP
            // is subtracted at its raw table value.
            float value = tempCard.advAttr[i].value;
            if (tempCard.advAttr[i].type == ENUM_EFFECTTYPE.EFFECT_MAXHP)
            {
                // (10000 + x) / 10000 treats x as a per-ten-thousand bonus. For example, value
                // 1000 with a gift bonus of 500 gives 1000 * 10500 / 10000 = 1050.
                value = tempCard.advAttr[i].value * (10000 + GetGiftAddHP(tempCard.nation, pos2)) * 1.0f / 10000;
                // Only 7-star cards get a second HP multiplier. It sums EFFECT_USERHPPERCENT
                // values from the gifts unlocked so far, which are the first cardAdvLevel entries
                // of gift.
                if (tempCard.STAR == 7)
                {
                    int addValue = 0;
                    for (int m = 0; m < tempCard.cardAdvLevel; m++)
                    {
                        AdvAttrData giftData = DataTableManager.Instance.GetAdvAttrDataTable(tempCard.gift[m]);
                        if (giftData == null)
                        {
                            // A gift id with no table row adds nothing to the multiplier and is
                            // skipped.
                            continue;
                        }

                        if (giftData.effect == (int)ENUM_EFFECTTYPE.EFFECT_USERHPPERCENT)
                        {
                            addValue += (int)giftData.value;
                        }


                    }
                    // The second multiplier compounds on the first. For example, 1050 with
                    // addValue 200 gives 1050 * 10200 / 10000 = 1071.
                    value *= (10000 + addValue) * 1.0f / 10000;

                }
            }

            PersonSubEffect(tempCard.advAttr[i].type, value, true);
        }

        // Each advancement level unlocks one gift, so gifts 0 to cardAdvLevel-1 have been applied
        // to the player and must be taken back.
        if (tempCard.cardAdvLevel > 0)
        {
            //减去赠品的效果
            AdvAttrData advAttrData = null;
            for (int i = 0; i < tempCard.cardAdvLevel; i++)
            {
                advAttrData = DataTableManager.Instance.GetAdvAttrDataTable(tempCard.gift[i]);
                if (advAttrData == null)
                {
                    continue;
                }
                // Card-only effects were never added to the player as stats, so they are skipped
                // here. Subtracting them would push player stats below their true value.
                if (SubEffect.IsCardEffect((ENUM_EFFECTTYPE)advAttrData.effect) == true)
                {
                    continue;
                }
                else
                {
                    // The gift's flat table value is removed, mirroring how it was granted.
                    PersonSubEffect((ENUM_EFFECTTYPE)advAttrData.effect, advAttrData.value, true);
                }
            }
        }
    }

    /// <summary>
    /// 增加刷新卡牌属性
    /// </summary>
    /// <param name="pos"></param>
    public void AddRefreshCardAttr(int pos)
    {
        // Strips every other equipped card from slots CARD1 to CARD4, passing pos so their HP is
        // computed under the new card's context. Empty slots and the slot being refreshed are left
        // alone.
        for (int i = (int)EQUIPMENTPOS.CARD1; i <= (int)EQUIPMENTPOS.CARD4; i++)
        {
            if (i == pos)
            {
                continue;
            }
            if (EquipItems[i] == null)
            {
                continue;
            }
            //减去其它卡牌数值
            SubCardAttr(i, pos);
        }

        //逻辑是这样，先去掉其它卡牌的属性，然后加上自动装备中最新的卡牌属性，再重新加上其它卡牌的属性
        for (int i = (int)EQUIPMENTPOS.CARD1; i <= (int)EQUIPMENTPOS.CARD4; i++)
        {
            if (i == pos)
            {
                continue;
            }
            if (EquipItems[i] == null)
            {
                continue;
            }
            //增加
            AddCardAttr(i);

        }
    }


    /// <summary>
    /// 刷新卡牌数值，固定刷新其它格子里的卡牌数值
    /// </summary>
    /// <param name="pos"></param>
    public void SubRefreshCardAttr(int pos)
    {
        // Same two-pass strip-and-restore as AddRefreshCardAttr, but the pos context goes to the
        // add pass instead of the subtract pass. The two methods are meant for opposite directions
        // of a card change at pos.
        for (int i = (int)EQUIPMENTPOS.CARD1; i <= (int)EQUIPMENTPOS.CARD4; i++)
        {
            if (i == pos)
            {
                continue;
            }
            if (EquipItems[i] == null)
            {
                continue;
            }
            //减去其它卡牌数值
            SubCardAttr(i);
        }
        //逻辑是这样，先去掉其它卡牌的属性，然后加上自动装备中最新的卡牌属性，再重新加上其它卡牌的属性
        for (int i = (int)EQUIPMENTPOS.CARD1; i <= (int)EQUIPMENTPOS.CARD4; i++)
        {
            if (i == pos)
            {
                continue;
            }
            if (EquipItems[i] == null)
            {
                continue;
            }
            // The re-add takes pos, so HP bonuses that depend on the changed slot are rebuilt
            // around it.
            AddCardAttr(i, pos);

        }
    }

    //刷新玩家装备属性
    public void RefreshEquipAttr()
    {
      
        // Walks every equip slot and only adds effects; nothing is subtracted here. Calling it
        // twice without clearing stats in between doubles the equipment bonuses.
        for (int i = 0; i < (int)EQUIPMENTPOS.MAXNUM; i++)
        {
            if (EquipItems[i] == null)
            {
                continue;
            }
            //装备的几种判断
            if (EquipItems[i].TYPE == ITEMTYPE.CARD)
            {
                // Cards in any slot are routed to AddCardAttr and skip all item-attribute logic
                // below.
                AddCardAttr(i);
                continue;
            }

            // The fashion slot has four base attributes scaled by BASELEVEL, plus up to four
            // Fskill effects. It has no advanced, star or god attributes.
            if (i == (int)EQUIPMENTPOS.FASHIONEQUIP)
            {//时装
                Item itemInfo = EquipItems[i] as Item;
                for (int j = 0; j < 4; j++)
                {
                    // Per-level growth. For example, value 100, valueAdd 5 and BASELEVEL 3 add 100
                    // + 3 * 5 = 115.
                    PersonAddEffect(itemInfo.baseAttr[j].type, itemInfo.baseAttr[j].value + itemInfo.BASELEVEL * itemInfo.baseAttr[j].valueAdd, true);
                }
                AdvAttrData fskillTable = null;
                for (int j = 0; j < 4; j++)
                {
                    // Skill j unlocks once the item's base level reaches FskillActiveLevel[j].
                    // Missing rows and card-only effects are skipped.
                    if (itemInfo.BASELEVEL >= itemInfo.FskillActiveLevel[j])
                    {
                        fskillTable = DataTableManager.Instance.GetAdvAttrDataTable(itemInfo.Fskill[j]);
                        if (fskillTable == null)
                        {
                            continue;
                        }
                        else if (SubEffect.IsCardEffect((ENUM_EFFECTTYPE)fskillTable.effect) == true)
                        {
                            continue;
                        }
                        else
                        {
                            PersonAddEffect((ENUM_EFFECTTYPE)fskillTable.effect, fskillTable.value, true);
                        }
                    }
                }

            }
            else
            {
                Item itemInfo = EquipItems[i] as Item;
                //基本属性
                for (int j = 0; j < 4; j++)
                {
                    // Base attributes grow with BASELEVEL, while the three advanced attributes
                    // below grow with ADVLEVEL using the same value + level * valueAdd form.
                    PersonAddEffect(itemInfo.baseAttr[j].type, itemInfo.baseAttr[j].value + itemInfo.BASELEVEL * itemInfo.baseAttr[j].valueAdd, true);
                }
                //进阶属性
                for (int j = 0; j < 3; j++)
                {
                    PersonAddEffect(itemInfo.advAttr[j].type, itemInfo.advAttr[j].value + itemInfo.ADVLEVEL * itemInfo.advAttr[j].valueAdd, true);
                }
                //超阶属性
                if (itemInfo.STAR >= 6)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        PersonAddEffect(itemInfo.starAttr[j].type, itemInfo.starAttr[j].value, true);
                    }
                    PersonAddEffect(itemInfo.starLvAttr.type, itemInfo.starLvAttr.value, true);
                }

                GodAttrData godAttrData = new GodAttrData();
                // A god attribute applies only when the item's table row has a godAttr id other
                // than -1. Its amount comes from CalcGodAttr using the item's saved advLevel.
                if (DataTableManager.Instance.GetItemDataByID(itemInfo.itemSaveInfo.id).godAttr != -1)//自动出的装备
                {
                    godAttrData = DataTableManager.Instance.GetGodAttrDataByID(DataTableManager.Instance.GetItemDataByID(itemInfo.itemSaveInfo.id).godAttr);

                    PersonAddEffect(itemInfo.godAttr.type, itemInfo.CalcGodAttr(godAttrData, itemInfo.itemSaveInfo.advLevel), true);
                }

                // Keeps an open equipment panel in sync slot by slot. A hidden or missing panel is
                // skipped.
                if (NewEquipPanel.instance != null && NewEquipPanel.instance.gameObject.activeSelf)
                {
                    NewEquipPanel.instance.RefreshInfo(i);

                }
            }

        }
    }


    //刷新玩家阶级属性
    public void RefreshPlayerAdevAttr()
    {
        PlayerAdvLevel playerData = null;
        AdvAttrData advData = null;

        // Rank bonuses are cumulative: every rank from 1 up to AdvLevel contributes its own row.
        // AdvLevel 0 adds nothing, and missing rows are skipped.
        for (int i = 1; i <= AdvLevel; i++)
        {
            playerData = DataTableManager.Instance.GetPlayerAdvLevel(i);
            if (playerData != null)
            {
                advData = DataTableManager.Instance.GetAdvAttrDataTable(playerData.advAttr);
                if (advData != null)
                    PersonAddEffect((ENUM_EFFECTTYPE)advData.effect, advData.value, true);

            }
        }
    }
    //刷新玩家补正属性
    public void RefreshEquipAppendAttr(bool bInit)
    {
        //装备补正
        int equipMinLv = 8;
        //强化补正
        int intensifyMinLv = 200;//10强化
                                 //精炼补正
        int refineMinLv = 40;

        //获取最小的星级
        for (int i = 0; i < 6; i++)
        {
            // Finds the lowest star, base level and advanced level across the first six equip
            // slots. The start values 8, 200 and 40 act as caps, so a higher minimum is clamped to
            // them.
            Item itemInfo = EquipItems[i] as Item;
            if (itemInfo != null)
            {
                if (itemInfo.STAR < equipMinLv)
                {
                    equipMinLv = itemInfo.STAR;
                }
                if (itemInfo.BASELEVEL < intensifyMinLv)
                {
                    intensifyMinLv = itemInfo.BASELEVEL;
                }
                if (itemInfo.ADVLEVEL < refineMinLv)
                {
                    refineMinLv = itemInfo.ADVLEVEL;
                }
            }
            else
            {
                //不是6件都装上了，直接取消属性加成
                equipMinLv = 0;
                // With any of the six slots empty, all three minimums drop to zero, so the
                // tiers below move to zero and the bonuses applied so far are taken back.
                intensifyMinLv = 0;
                refineMinLv = 0;
                break;
            }
        }
        // The init call records the current minimums as the applied tiers. The else branch at the
        // end then adds those tiers in full, so it must run before any delta call.
        if (bInit)
        {
            equipAppendLv = equipMinLv;
            // Strength tiers go in steps of ten. For example, a minimum of 37 is stored as 30.
            intensifyAppendeLv = intensifyMinLv / 10 * 10;
            refineAppendeLv = refineMinLv;
        }

        // Delta mode: each of the three tiers is compared with the stored level, and only the
        // difference is applied, so the bonuses on the player move from the old tier to the new
        // one.
        if (!bInit)
        {
            //如果装备星级最小值，与原最小值不相等，则进行计算
            if (equipMinLv != equipAppendLv)
            {

                // Either row may be missing. Both present means add new minus old, only the new
                // row means add it whole, and only the old row means subtract it.
                EquipAppendData tempEAD = DataTableManager.Instance.GetEquipAppendDataByID(equipMinLv);

                EquipAppendData nowEAD = DataTableManager.Instance.GetEquipAppendDataByID(equipAppendLv);

                if (tempEAD != null)
                {
                    if (nowEAD != null)
                    {
                        // The per-field difference between the two tiers is added. A negative
                        // difference lowers stats when the minimum drops.
                        EquipAppendData tempValue = tempEAD - nowEAD;
                        equipAppendLv = equipMinLv;
                        int[] starAttr = new int[4] { tempValue.effectid0, tempValue.effectid1, tempValue.effectid2, tempValue.effectid3 };
                        int[] starAttrValue = new int[4] { tempValue.effectvalue0, tempValue.effectvalue1, tempValue.effectvalue2, tempValue.effectvalue3 };
                        for (int j = 0; j < 4; j++)
                        {
                            // An effect id of -1 marks an unused column in the row.
                            if (starAttr[j] != -1)
                            {
                                PersonAddEffect((ENUM_EFFECTTYPE)starAttr[j], starAttrValue[j], true);
                            }
                        }
                    }
                    else
                    {
                        equipAppendLv = equipMinLv;
                        int[] starAttr = new int[4] { tempEAD.effectid0, tempEAD.effectid1, tempEAD.effectid2, tempEAD.effectid3 };
                        int[] starAttrValue = new int[4] { tempEAD.effectvalue0, tempEAD.effectvalue1, tempEAD.effectvalue2, tempEAD.effectvalue3 };
                        for (int j = 0; j < 4; j++)
                        {
                            if (starAttr[j] != -1)
                            {
                                PersonAddEffect((ENUM_EFFECTTYPE)starAttr[j], starAttrValue[j], true);
                            }
                        }
                    }

                }
                else
                {
                    if (nowEAD != null)
                    {
                        // The new minimum has no row, so the previous tier's bonus is removed
                        // entirely and the stored level still moves to the new minimum.
                        equipAppendLv = equipMinLv;
                        int[] starAttr = new int[4] { nowEAD.effectid0, nowEAD.effectid1, nowEAD.effectid2, nowEAD.effectid3 };
                        int[] starAttrValue = new int[4] { nowEAD.effectvalue0, nowEAD.effectvalue1, nowEAD.effectvalue2, nowEAD.effectvalue3 };
                        for (int j = 0; j < 4; j++)
                        {
                            if (starAttr[j] != -1)
                            {
                                PersonSubEffect((ENUM_EFFECTTYPE)starAttr[j], starAttrValue[j], true);
                            }
                        }
                    }
                }
            }

            //强化计算
            int tempIntenLv = intensifyMinLv / 10 * 10; //清掉个位，不管
            if (tempIntenLv != intensifyAppendeLv)
            {
                IntensifyAppendData tempEAD = DataTableManager.Instance.GetIntensifyAppendDataByID(tempIntenLv);

                IntensifyAppendData nowEAD = DataTableManager.Instance.GetIntensifyAppendDataByID(intensifyAppendeLv);

                if (tempEAD != null)
                {
                    if (nowEAD != null)
                    {
                        // Same new-minus-old delta as the star tier, using strength rows.
                        IntensifyAppendData tempValue = tempEAD - nowEAD;
                        intensifyAppendeLv = tempIntenLv;
                        int[] starAttr = new int[4] { tempValue.effectid0, tempValue.effectid1, tempValue.effectid2, tempValue.effectid3 };
                        int[] starAttrValue = new int[4] { tempValue.effectvalue0, tempValue.effectvalue1, tempValue.effectvalue2, tempValue.effectvalue3 };
                        for (int j = 0; j < 4; j++)
                        {
                            if (starAttr[j] != -1)
                            {
                                PersonAddEffect((ENUM_EFFECTTYPE)starAttr[j], starAttrValue[j], true);
                            }
                        }
                    }
                    else
                    {
                        intensifyAppendeLv = tempIntenLv;
                        int[] starAttr = new int[4] { tempEAD.effectid0, tempEAD.effectid1, tempEAD.effectid2, tempEAD.effectid3 };
                        int[] starAttrValue = new int[4] { tempEAD.effectvalue0, tempEAD.effectvalue1, tempEAD.effectvalue2, tempEAD.effectvalue3 };
                        for (int j = 0; j < 4; j++)
                        {
                            if (starAttr[j] != -1)
                            {
                                PersonAddEffect((ENUM_EFFECTTYPE)starAttr[j], starAttrValue[j], true);
                            }
                        }
                    }

                }
                else
                {
                    if (nowEAD != null)
                    {
                        // No row exists for the new strength tier, so the old tier's bonus is
                        // removed.
                        intensifyAppendeLv = tempIntenLv;
                        int[] starAttr = new int[4] { nowEAD.effectid0, nowEAD.effectid1, nowEAD.effectid2, nowEAD.effectid3 };
                        int[] starAttrValue = new int[4] { nowEAD.effectvalue0, nowEAD.effectvalue1, nowEAD.effectvalue2, nowEAD.effectvalue3 };
                        for (int j = 0; j < 4; j++)
                        {
                            if (starAttr[j] != -1)
                            {
                                PersonSubEffect((ENUM_EFFECTTYPE)starAttr[j], starAttrValue[j], true);
                            }
                        }
                    }
                }

            }

            //精炼计算
            RefineAppendData tempEAD2 = null;
            // Refine rows are sparse. The loop keeps, for each level, the last existing row with
            // id at or below it, meaning the highest reached tier. For example, with rows 5 and 10
            // and level 12, it picks row 10.
            RefineAppendData nowEAD2 = null;
            for (int i = 2; i <= 40; i++)
            {
                RefineAppendData refineAppData = DataTableManager.Instance.GetRefineAppendDataByID(i);
                if (refineMinLv >= i)
                {
                    if (refineAppData != null)
                    {
                        tempEAD2 = refineAppData;
                    }
                }
                if (refineAppendeLv >= i)
                {
                    if (refineAppData != null)
                    {
                        nowEAD2 = refineAppData;
                    }
                }
                // Stops once both levels are below i, since no later row can apply to either.
                if (refineMinLv < i && refineAppendeLv < i)
                {
                    break;
                }
            }
            // Unlike strength, the raw refine levels are compared. A level change that stays
            // inside one tier can still yield the same two rows, making the delta zero.
            if (refineMinLv != refineAppendeLv)
            {
                if (tempEAD2 != null)
                {
                    if (nowEAD2 != null)
                    {
                        // Adds the difference between the highest tier reached by the new minimum
                        // and by the old stored level.
                        RefineAppendData tempValue = tempEAD2 - nowEAD2;
                        refineAppendeLv = refineMinLv;
                        int[] starAttr = new int[4] { tempValue.effectid0, tempValue.effectid1, tempValue.effectid2, tempValue.effectid3 };
                        int[] starAttrValue = new int[4] { tempValue.effectvalue0, tempValue.effectvalue1, tempValue.effectvalue2, tempValue.effectvalue3 };
                        for (int j = 0; j < 4; j++)
                        {
                            if (starAttr[j] != -1)
                            {
                                PersonAddEffect((ENUM_EFFECTTYPE)starAttr[j], starAttrValue[j], true);
                            }
                        }
                    }
                    else
                    {
                        refineAppendeLv = refineMinLv;
                        int[] starAttr = new int[4] { tempEAD2.effectid0, tempEAD2.effectid1, tempEAD2.effectid2, tempEAD2.effectid3 };
                        int[] starAttrValue = new int[4] { tempEAD2.effectvalue0, tempEAD2.effectvalue1, tempEAD2.effectvalue2, tempEAD2.effectvalue3 };
                        for (int j = 0; j < 4; j++)
                        {
                            if (starAttr[j] != -1)
                            {
                                PersonAddEffect((ENUM_EFFECTTYPE)starAttr[j], starAttrValue[j], true);
                            }
                        }
                    }

                }
                else
                {
                    if (nowEAD2 != null)
                    {
                        // No tier row is reached at the new minimum, so the whole old tier's bonus
                        // is taken back.
                        refineAppendeLv = refineMinLv;
                        int[] starAttr = new int[4] { nowEAD2.effectid0, nowEAD2.effectid1, nowEAD2.effectid2, nowEAD2.effectid3 };
                        int[] starAttrValue = new int[4] { nowEAD2.effectvalue0, nowEAD2.effectvalue1, nowEAD2.effectvalue2, nowEAD2.effectvalue3 };
                        for (int j = 0; j < 4; j++)
                        {
                            if (starAttr[j] != -1)
                            {
                                PersonSubEffect((ENUM_EFFECTTYPE)starAttr[j], starAttrValue[j], true);
                            }
                        }
                    }
                }

            }


        }
        else
        {
            // Init branch: adds the full rows for the recorded star and strength tiers, which the
            // earlier delta calls assume are already applied.
            EquipAppendData tempEAD = DataTableManager.Instance.GetEquipAppendDataByID(equipAppendLv);
            if (tempEAD != null)
            {
                int[] starAttr = new int[4] { tempEAD.effectid0, tempEAD.effectid1, tempEAD.effectid2, tempEAD.effectid3 };
                int[] starAttrValue = new int[4] { tempEAD.effectvalue0, tempEAD.effectvalue1, tempEAD.effectvalue2, tempEAD.effectvalue3 };
                for (int j = 0; j < 4; j++)
                {
                    if (starAttr[j] != -1)
                    {
                        PersonAddEffect((ENUM_EFFECTTYPE)starAttr[j], starAttrValue[j], true);
                    }
                }
            }
            IntensifyAppendData inteEAD = DataTableManager.Instance.GetIntensifyAppendDataByID(intensifyAppendeLv);
            if (inteEAD != null)
            {
                int[] starAttr = new int[4] { inteEAD.effectid0, inteEAD.effectid1, inteEAD.effectid2, inteEAD.effectid3 };
                int[] starAttrValue = new int[4] { inteEAD.effectvalue0, inteEAD.effectvalue1, inteEAD.effectvalue2, inteEAD.effectvalue3 };
                for (int j = 0; j < 4; j++)
                {
                    if (starAttr[j] != -1)
                    {
                        PersonAddEffect((ENUM_EFFECTTYPE)starAttr[j], starAttrValue[j], true);
                    }
                }
            }

            //精炼计算
            RefineAppendData refineData = null;
            // Same highest-row-at-or-below scan as the delta path, here for the recorded refine
            // level only.
            for (int i = 2; i <= 40; i++)
            {

                RefineAppendData refineAppData = DataTableManager.Instance.GetRefineAppendDataByID(i);
                if (refineAppendeLv >= i)
                {

                    if (refineAppData != null)
                    {
                        refineData = refineAppData;
                    }
                }
                if (refineAppendeLv < i)
                {
                    break;
                }

            }
            if (refineData != null)
            {
                int[] starAttr = new int[4] { refineData.effectid0, refineData.effectid1, refineData.effectid2, refineData.effectid3 };
                int[] starAttrValue = new int[4] { refineData.effectvalue0, refineData.effectvalue1, refineData.effectvalue2, refineData.effectvalue3 };
                for (int j = 0; j < 4; j++)
                {
                    if (starAttr[j] != -1)
                    {
                        PersonAddEffect((ENUM_EFFECTTYPE)starAttr[j], starAttrValue[j], true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 刷新时装基本属性(全身套装属性)
    /// </summary>
    public void RefreshFashionEquipInbornAttr()
    {
        // GetBag fills the shared TempItems list. Every ID-based lookup below reads from this
        // snapshot of fashion items.
        List<BaseItem> bag = GetBag(ITEMTYPE.FASHIONEQUIP);
        // Undo pass: each fashion id recorded as active has its two Fgift effects removed. The id
        // is looked up in the equip slot first and in the bag otherwise.
        for (int i = 0; i < FashionActiveList.Count; i++)
        {
            Item itemInfo = null;
            if (EquipItems[(int)EQUIPMENTPOS.FASHIONEQUIP] != null && EquipItems[(int)EQUIPMENTPOS.FASHIONEQUIP].ID == FashionActiveList[i])
            {
                itemInfo = EquipItems[(int)EQUIPMENTPOS.FASHIONEQUIP] as Item;

            }
            else
            {
                itemInfo = bag.Find(info => { return info.ID ==FashionActiveList[i]; }) as Item;
            }

            if (itemInfo != null)
            {
                for (int j = 0; j < 2; j++)
                {
                    AdvAttrData fgiftTable = DataTableManager.Instance.GetAdvAttrDataTable(itemInfo.Fgift[j]);
                    if (fgiftTable == null)
                    {
                        continue;
                    }
                    else if (SubEffect.IsCardEffect((ENUM_EFFECTTYPE)fgiftTable.effect) == true)
                    {
                        continue;
                    }
                    else
                    {
                        PersonSubEffect((ENUM_EFFECTTYPE)fgiftTable.effect, fgiftTable.value, true);
                    }
                }

            }

        }

        // The active list is rebuilt from scratch below, so it always names exactly the items
        // whose gifts are on the player.
        FashionActiveList.Clear();

        // The equipped fashion is checked first, then every bag fashion. Each one that qualifies
        // adds its non-card Fgift effects and records its id.
        if (EquipItems[(int)EQUIPMENTPOS.FASHIONEQUIP] != null && IsFashionEquipInbornAttrCanUse(EquipItems[(int)EQUIPMENTPOS.FASHIONEQUIP].ID))
        {
            Item itemInfo = EquipItems[(int)EQUIPMENTPOS.FASHIONEQUIP] as Item;               
            for (int j = 0; j < 2; j++)
            {
                AdvAttrData fgiftTable = DataTableManager.Instance.GetAdvAttrDataTable(itemInfo.Fgift[j]);
                if (fgiftTable == null)
                {
                    continue;
                }
                else if (SubEffect.IsCardEffect((ENUM_EFFECTTYPE)fgiftTable.effect) == true)
                {
                    continue;
                }
                else
                {
                    PersonAddEffect((ENUM_EFFECTTYPE)fgiftTable.effect, fgiftTable.value, true);
                }

            }
            FashionActiveList.Add(itemInfo.ID);
        }

        for (int i = 0; i < bag.Count; i++)
        {
            if (IsFashionEquipInbornAttrCanUse(bag[i].ID))
            {             
                Item itemInfo = bag[i] as Item;
                for (int j = 0; j < 2; j++)
                {                   
                    AdvAttrData fgiftTable = DataTableManager.Instance.GetAdvAttrDataTable(itemInfo.Fgift[j]);
                    if (fgiftTable == null)
                    {
                        continue;
                    }
                    else if (SubEffect.IsCardEffect((ENUM_EFFECTTYPE)fgiftTable.effect) == true)
                    {
                        continue;
                    }
                    else
                    {
                        PersonAddEffect((ENUM_EFFECTTYPE)fgiftTable.effect, fgiftTable.value, true);
                    }

                }

                FashionActiveList.Add(itemInfo.ID);
            }
        }
    }

    /// <summary>
    /// 判断时装装备的基本属性是否生效
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool IsFashionEquipInbornAttrCanUse(int id)
    {
        Item info = null;
        // Looks in the fashion slot first and in the bag otherwise. An id found in neither place
        // never qualifies.
        if (EquipItems[(int)EQUIPMENTPOS.FASHIONEQUIP] != null &&EquipItems[(int)EQUIPMENTPOS.FASHIONEQUIP].ID == id)
        {
            info = EquipItems[(int)EQUIPMENTPOS.FASHIONEQUIP] as Item;
        }
        else
        {
            info = FindItemFromBagByID(id) as Item;
        }

        if (info != null)
        {
            // Male-style pieces never carry the set bonus themselves, so a pair's bonus is only
            // ever recorded under the non-male piece.
            if (info.fashionData.fashionStyle == (int)FASHIONSTYLE.MALE)
            {
                return false;
            }

            // A piece with no partner (pairFashionID -1) qualifies alone. Otherwise its partner
            // must be found among bag fashion equipment.
            if (info.fashionData.pairFashionID == -1)
            {
                return true;
            }
            else
            {
                if (FindFashionEquipFromBagByID(info.fashionData.pairFashionID) != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 判断套装是否已经有激活的效果
    /// </summary>
    public bool IsFashionEquipInbornAttrHaveUse(int id)
    {
        // Maps any piece of a set to the id that would appear in FashionActiveList: a female piece
        // uses its own id, and other styles use their partner's id. Unknown ids return false.
        FashionData data = DataTableManager.Instance.GetFashionDataByID(id);
        if (data != null)
        {
            int pairID = -1;
            if(data.fashionStyle == (int)FASHIONSTYLE.FEMALE)
            {
                pairID = id;
            }
            else
            {
                pairID = data.pairFashionID;
            }

            for (int i = 0; i < FashionActiveList.Count; i++)
            {
                if (FashionActiveList[i] == pairID)
                {
                    return true;
                }
            }

            return false;
        }
        return false;
    }

    //刷新称号属性
    public void RefreshTitleAttr()
    {

        List<int> titleIdList = new List<int>();
        // Every equipped title contributes up to eight attribute ids, with -1 meaning unused.
        // ClearTitleAttr walks the same data with subtraction, so both must see the same
        // titleEquipList to cancel out.
        titleIdList = PLAYERSAVEINFO.titleEquipList;
        if (titleIdList.Count > 0)
        {
            for (int i = 0; i < titleIdList.Count; i++)
            {
                TitleAttrData temTitleAttrData = DataTableManager.Instance.GetTitleAttrDataID(titleIdList[i]);
                int[] starAttr = new int[8] { temTitleAttrData.attrID1, temTitleAttrData.attrID2, temTitleAttrData.attrID3, temTitleAttrData.attrID4
                , temTitleAttrData.attrID5, temTitleAttrData.attrID6, temTitleAttrData.attrID7, temTitleAttrData.attrID8 };
                for (int j = 0; j < starAttr.Length; j++)
                {
                    if (starAttr[j] != -1)
                    {
                        // Missing rows are logged as errors and card-only effects are logged and
                        // skipped. Neither changes stats.
                        AdvAttrData tempttrData = DataTableManager.Instance.GetAdvAttrDataTable(starAttr[j]);
                        if (tempttrData != null && SubEffect.IsCardEffect((ENUM_EFFECTTYPE)tempttrData.effect) == false)
                        {
                            PersonAddEffect((ENUM_EFFECTTYPE)tempttrData.effect, tempttrData.value, true);
                        }
                        else if (tempttrData == null)
                        {
                            Debug.LogError("advAttrData为空！id:" + starAttr[j]);
                        }
                        else
                        {
                            Debug.Log("称号添加advAttrData为卡牌专属属性！id:" + starAttr[j]);
                        }
                    }
                }

            }
        }
    }

    //清除称号属性
    public void ClearTitleAttr()
    {

        List<int> titleIdList = new List<int>();
        // Mirror of RefreshTitleAttr. Run it before titleEquipList changes, otherwise it removes
        // the bonuses of the new titles instead of the old ones.
        titleIdList = PLAYERSAVEINFO.titleEquipList;
        if (titleIdList.Count > 0)
        {
            for (int i = 0; i < titleIdList.Count; i++)
            {
                TitleAttrData temTitleAttrData = DataTableManager.Instance.GetTitleAttrDataID(titleIdList[i]);
                int[] starAttr = new int[8] { temTitleAttrData.attrID1, temTitleAttrData.attrID2, temTitleAttrData.attrID3, temTitleAttrData.attrID4
                , temTitleAttrData.attrID5, temTitleAttrData.attrID6, temTitleAttrData.attrID7, temTitleAttrData.attrID8 };
                for (int j = 0; j < starAttr.Length; j++)
                {
                    if (starAttr[j] != -1)
                    {
                        AdvAttrData tempttrData = DataTableManager.Instance.GetAdvAttrDataTable(starAttr[j]);
                        if (tempttrData != null && SubEffect.IsCardEffect((ENUM_EFFECTTYPE)tempttrData.effect) == false)
                        {
                            PersonSubEffect((ENUM_EFFECTTYPE)tempttrData.effect, tempttrData.value, true);
                        }
                        else if (tempttrData == null)
                        {
                            Debug.LogError("advAttrData为空！id:" + starAttr[j]);
                        }
                        else
                        {
                            Debug.Log("称号添加advAttrData为卡牌专属属性！id:" + starAttr[j]);
                        }
                    }
                }

            }
        }
    }

    //刷新天命属性
    public void RefreshDestinyAttr()
    {

        List<DestinyTypeInfo> destinyTypeInfoList = new List<DestinyTypeInfo>();
        // Each destiny entry maps, through its id and current level, to one level row whose
        // advAttrId names the effect to add.
        destinyTypeInfoList = PLAYERSAVEINFO.destinyList;
        if (destinyTypeInfoList.Count > 0)
        {
            for (int i = 0; i < destinyTypeInfoList.Count; i++)
            {
                List<DestinyInfo> destinyInfoList = new List<DestinyInfo>();
                destinyInfoList = destinyTypeInfoList[i].destinyInfoList;
                if (destinyInfoList.Count > 0)
                {
                    for (int j = 0; j < destinyInfoList.Count; j++)
                    {

                        // The row depends on the current level. ClearDestinyAttr must run before a
                        // level changes, or it subtracts the new level's effect instead of the one
                        // that was added.
                        DestinyLevelData levelData = DataTableManager.Instance.GetDestinyLevelDataByDidAndLv(destinyInfoList[j].destinyId, destinyInfoList[j].destinyLevel);
                        AdvAttrData tempttrData = DataTableManager.Instance.GetAdvAttrDataTable(levelData.advAttrId);

                        if (tempttrData != null && SubEffect.IsCardEffect((ENUM_EFFECTTYPE)tempttrData.effect) == false)
                        {
                            PersonAddEffect((ENUM_EFFECTTYPE)tempttrData.effect, tempttrData.value, true);
                        }
                        else if (tempttrData == null)
                        {
                            Debug.LogError("advAttrData为空！id:" + levelData.advAttrId);
                        }
                        else
                        {
                            Debug.Log("天命添加advAttrData为卡牌专属属性！id:" + levelData.advAttrId);
                        }
                    }
                }

            }
        }
    }

    //清除天命属性
    public void ClearDestinyAttr()
    {

        List<DestinyTypeInfo> destinyTypeInfoList = new List<DestinyTypeInfo>();
        // Mirror of RefreshDestinyAttr that subtracts the same per-level effects.
        destinyTypeInfoList = PLAYERSAVEINFO.destinyList;
        if (destinyTypeInfoList.Count > 0)
        {
            for (int i = 0; i < destinyTypeInfoList.Count; i++)
            {
                List<DestinyInfo> destinyInfoList = new List<DestinyInfo>();
                destinyInfoList = destinyTypeInfoList[i].destinyInfoList;
                if (destinyInfoList.Count > 0)
                {
                    for (int j = 0; j < destinyInfoList.Count; j++)
                    {

                        DestinyLevelData levelData = DataTableManager.Instance.GetDestinyLevelDataByDidAndLv(destinyInfoList[j].destinyId, destinyInfoList[j].destinyLevel);
                        AdvAttrData tempttrData = DataTableManager.Instance.GetAdvAttrDataTable(levelData.advAttrId);

                        if (tempttrData != null && SubEffect.IsCardEffect((ENUM_EFFECTTYPE)tempttrData.effect) == false)
                        {
                            PersonSubEffect((ENUM_EFFECTTYPE)tempttrData.effect, tempttrData.value, true);
                        }
                        else if (tempttrData == null)
                        {
                            Debug.LogError("advAttrData为空！id:" + levelData.advAttrId);
                        }
                        else
                        {
                            Debug.Log("天命添加advAttrData为卡牌专属属性！id:" + levelData.advAttrId);
                        }
                    }
                }

            }
        }
    }


    /// <summary>
    /// Drops the player to level 1 with rank 0 and no experience, then recomputes stats through
    /// RefreshAttr, so rank bonuses from RefreshPlayerAdevAttr no longer apply.
    /// </summary>
    public void ResetLevel()
    {
        LEVEL = 1;
        AdvLevel = 0;
        EXP = 0;
        RefreshAttr();
    }
    /// <summary>
    /// 取包裹信息
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<BaseItem> GetBag(ENUM_BAGTYPE type)
    {

        // Returns a filtered view of Items for a bag tab. Except for cards, the result is the
        // shared TempItems list, so the next GetBag call clears and overwrites it.
        switch (type)
        {
            case ENUM_BAGTYPE.BAGTYPE_GOODS:
                {
                    TempItems.Clear();
                    foreach (BaseItem info in Items)
                    {
                        Item itemInfo = info as Item;
                        // The goods tab shows everything except card scraps and fashion equipment.
                        if (itemInfo.TYPE != ITEMTYPE.CARDSCRAP && itemInfo.TYPE != ITEMTYPE.FASHIONEQUIP)
                        {
                            TempItems.Add(info);
                        }
                    }
                    return TempItems;
                }
            case ENUM_BAGTYPE.BAGTYPE_EQUIP:
                {
                    TempItems.Clear();
                    foreach (BaseItem info in Items)
                    {
                        Item itemInfo = info as Item;
                        // The range filters here and below rely on the declaration order of
                        // ITEMTYPE: every type between the two bounds is included.
                        if (itemInfo.TYPE >= ITEMTYPE.WEAPONHAT && itemInfo.TYPE <= ITEMTYPE.RING)
                        {
                            TempItems.Add(info);
                        }
                    }
                    return TempItems;
                }
            case ENUM_BAGTYPE.BAGTYPE_ITEM:
                {
                    TempItems.Clear();
                    foreach (BaseItem info in Items)
                    {
                        Item itemInfo = info as Item;
                        // The item tab takes three single types plus every type from CARDEXCLUSIVE
                        // to BATTLECHEST.
                        if (itemInfo.TYPE == ITEMTYPE.SPECIALITEMBEGIN || itemInfo.TYPE == ITEMTYPE.MEDIC || itemInfo.TYPE == ITEMTYPE.SELECTITEM 
                            || (itemInfo.TYPE >= ITEMTYPE.CARDEXCLUSIVE && itemInfo.TYPE <= ITEMTYPE.BATTLECHEST))
                        {
                            TempItems.Add(info);
                        }
                    }
                    return TempItems;
                }
            case ENUM_BAGTYPE.BAGTYPE_STUFF:
                {
                    TempItems.Clear();
                    foreach (BaseItem info in Items)
                    {
                        Item itemInfo = info as Item;
                        if (itemInfo.TYPE >= ITEMTYPE.EXPSTAGE && itemInfo.TYPE <= ITEMTYPE.LUCKYPOINT)
                        {
                            TempItems.Add(info);
                        }
                    }
                    return TempItems;
                }
            case ENUM_BAGTYPE.BAGTYPE_CARD:
                // Cards come from their own list, which is returned directly rather than copied
                // into TempItems. Unhandled bag types return null.
                return CardBagItems;
            default:
                return null;
        }

    }


    /// <summary>
    /// 取包裹信息根据道具类型
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<BaseItem> GetBag(ITEMTYPE type)
    {
        // Exact-type filter over Items into the same shared TempItems buffer. An unmatched type
        // gives an empty list.
        TempItems.Clear();
        foreach (BaseItem info in Items)
        {
            if (info.TYPE == type)
            {
                TempItems.Add(info);
            }
        }
        return TempItems;

    }
    /// <summary>
    /// 叠加    return true;叠加道具包放得下
    /// </summary>
    /// <param name="tempItem"></param>
    /// <returns></returns>
    bool Replenish(Item tempItem, List<BaseItem> itemBag, List<ItemSaveInfo> itemSaveBag, int bagMaxNum = int.MaxValue)
    {
        // Free room in existing stacks is counted only for stackable items (MAXNUM above 1) and
        // only across stacks with the same ID.
        int stackableSpace = 0;
        if (tempItem.MAXNUM > 1)
        {
            foreach (Item item in Items)
            {
                if (item.ID == tempItem.ID)
                {
                    stackableSpace += item.MAXNUM - item.CURNUM;
                }
            }
        }
        // Merging happens when free room is at least the incoming count. For
        // example, stacks of 90 and 95 with MAXNUM 99 give room 13: adding 10 or 13 merges, but
        // adding 14 falls to the new-entry branch.
        if (stackableSpace >= tempItem.CURNUM)
        {
            stackableSpace = tempItem.CURNUM;
            foreach (Item item in Items)
            {
                if (item.ID == tempItem.ID)
                {

                    int stackRoom = item.MAXNUM - item.CURNUM;
                    // Stacks are topped up in order. In the example, the first stack takes 9 and
                    // becomes 99, then the second takes the last 1 and becomes 96.
                    if (stackRoom < stackableSpace)
                    {
                        item.CURNUM = item.MAXNUM;
                        stackableSpace -= stackRoom;
                    }
                    else
                    {
                        item.CURNUM += stackableSpace;
                        return true;
                    }
                }
            }
        }
        else
        {
            // A new entry needs at least one free slot, counted as bagMaxNum minus Items.Count. On
            // success the item and its save info are appended to the given lists.
            if (bagMaxNum - Items.Count < 1)
            {

                Debug.LogWarning("道具包满");
                return false;
            }
            itemSaveBag.Add(tempItem.itemSaveInfo);
            itemBag.Add(tempItem);
            return true;
        }
        // Reached only if the merge loop ends without placing the whole count.
        Debug.LogWarning("添加道具-未知异常");
        return false;
    }



    /// <summary>
    /// 创建道具并添加
    /// </summary>
    /// <param name="id"></param>
    /// <param name="num"></param>
    public void CreateAddItem(int id, int num)
    {
        // The count is written into the new item's save info before AddItem, so it enters the bag
        // already holding num.
        BaseItem tempItem = CreateItem(id);
        if (tempItem != null)
        {
            tempItem.itemSaveInfo.curNum = num;
            AddItem(tempItem, false);
        }
        else
        {
            Debug.LogWarning("Cant add item. id" + id);
        }
    }
    /// <summary>
    /// 增加新道具
    /// </summary>
    /// <param name="info"></param>
    public void AddItem(ItemSaveInfo info)
    {
        // Currency and point ids never become items: curNum is added to the matching counter.
        // KofPoint is kept on the player rather than in PLAYERSAVEINFO.
        if (info.id == (int)ITEMID.MONEY)     //增加钱
        {
            PLAYERSAVEINFO.money += info.curNum;
        }
        else if (info.id == (int)ITEMID.GOLD)    //增加钻石
        {
            PLAYERSAVEINFO.gold += info.curNum;
        }
        else if (info.id == (int)ITEMID.JJCMONEY)    //增加拍卖币
        {
            PLAYERSAVEINFO.jjcMoney += info.curNum;
        }
        else if (info.id == (int)ITEMID.BOUNTYMONEY)    //增加英雄币
        {
            PLAYERSAVEINFO.bountyMoney += info.curNum;
        }
        else if (info.id == (int)ITEMID.LKBONUSPOINT)    //联考积分
        {
            PLAYERSAVEINFO.lkkitousenPoint += info.curNum;
        }
        else if (info.id == (int)ITEMID.LUCKYDRAWPOINT)    //幸运抽卡点数
        {
            PLAYERSAVEINFO.luckydrawPoint += info.curNum;
        }
        else if (info.id == (int)ITEMID.ARMYPOINT)    //军令点数
        {
            PLAYERSAVEINFO.armyPoint += info.curNum;
        }
        else if (info.id == (int)ITEMID.SILVERNPOTE)    //银券
        {
            PLAYERSAVEINFO.silvernote += info.curNum;
        }
        else if (info.id == (int)ITEMID.GROUPPRUCHASECOUPON)    //团购券
        {
            PLAYERSAVEINFO.groupPruchaseCoupon += info.curNum;
        }
        else if (info.id == (int)ITEMID.KOFPOINT)    //KOF 积分
        {
            KofPoint += info.curNum;
        }
        else if (info.id == (int)ITEMID.WARCONTRIBUTION)    //战争贡献
        {
            PLAYERSAVEINFO.warcontribution += info.curNum;
        }
        else if (info.id / 10000 != 2 && DataTableManager.Instance.GetItemDataByID(info.id) != null && DataTableManager.Instance.GetItemDataByID(info.id).itemType == ITEMTYPE.CARDSCRAP)
        {
            //判断有没有这张卡，有就不新增碎片卡牌
            List<BaseItem> tempList = GetItemByExcelID(info.id);
            if (tempList.Count > 0)
            {
                //更新已有的卡牌
                UpdateItemSaveInfo(tempList[0], info);
                return;
            }

            BaseItem tempItem = CreateItem(info);
            if (tempItem != null)
            {
                AddItem(tempItem, false);
            }
            else
            {
                Debug.LogWarning("Cant add item. id" + info.id);
            }
        }
        else
        {
            // Other items are matched by mongodbID, so a repeated entry with the same ID updates
            // the existing item rather than duplicating it.
            BaseItem tempItem = GetItemByMongodbID(info.mongodbID);
            if (tempItem != null)
            {
                UpdateItemSaveInfo(tempItem, info);
                return;
            }

            BaseItem tempItem2 = CreateItem(info);
            if (tempItem2 != null)
            {
                AddItem(tempItem2, false);
            }
            else
            {
                Debug.LogWarning("Cant add item. id" + info.id);
            }
        }
    }
    /// <summary>
    /// Despite its name, this overwrites each currency or point total with num instead of adding to
    /// it. Ids that are not currencies are ignored.
    /// </summary>
    public void AddMoneyNum(int id, int num)
    {

        if (id == (int)ITEMID.MONEY)     //增加钱
        {
            PLAYERSAVEINFO.money = num;
        }
        else if (id == (int)ITEMID.GOLD)    //增加钻石
        {
            PLAYERSAVEINFO.gold = num;
        }
        else if (id == (int)ITEMID.JJCMONEY)    //增加拍卖币
        {
            PLAYERSAVEINFO.jjcMoney = num;
        }
        else if (id == (int)ITEMID.BOUNTYMONEY)    //增加英雄币
        {
            PLAYERSAVEINFO.bountyMoney = num;
        }
        else if (id == (int)ITEMID.LKBONUSPOINT)    //联考积分
        {
            PLAYERSAVEINFO.lkkitousenPoint = num;
        }
        else if (id == (int)ITEMID.LUCKYDRAWPOINT)    //幸运抽卡点数
        {
            PLAYERSAVEINFO.luckydrawPoint = num;
        }
        else if (id == (int)ITEMID.ARMYPOINT)    //军令点数
        {
            PLAYERSAVEINFO.armyPoint = num;
        }
        else if (id == (int)ITEMID.SILVERNPOTE)    //银券
        {
            PLAYERSAVEINFO.silvernote = num;
        }
        else if (id == (int)ITEMID.GROUPPRUCHASECOUPON)    //团购券
        {
            PLAYERSAVEINFO.groupPruchaseCoupon = num;
        }
        else if (id == (int)ITEMID.KOFPOINT)    //KOF 积分
        {
            KofPoint = num;
        }
        else if (id == (int)ITEMID.WARCONTRIBUTION)    //战争贡献
        {
            PLAYERSAVEINFO.warcontribution = num;
        }
    }

}
