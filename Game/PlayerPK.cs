/*
 * Builds a battle opponent from a saved player record, a cross-server record, or a robot template
 * scaled from a battle-point number. Both normal Init overloads follow the same path: they place
 * equipment into fixed slots, copy bag items, read the costume's passive skill, run RefreshAttr,
 * and then fill HP to the final maximum. RefreshAttr rebuilds stats from level and advancement
 * tables, clears SUBEFFECT, and then adds bonuses in a fixed order. Those bonuses come from
 * equipment, advancement steps, full-set thresholds, costumes, destiny and titles. InitRobot skips
 * that pipeline and rolls attack, defences and HP directly from configured ranges.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerPK : SGPerson
{

    /// <summary>
    /// Lowest star level across equipment slots 0–5, written by RefreshEquipAppendAttr. It is 0
    /// when any of those slots is empty.
    /// </summary>
    public int equipAppendLv;

    /// <summary>
    /// Lowest base level across slots 0–5, rounded down to a multiple of 10. It is 0 when any of
    /// those slots is empty.
    /// </summary>
    public int intensifyAppendeLv;

    /// <summary>
    /// Lowest advancement level across slots 0–5. It is 0 when any of those slots is empty.
    /// </summary>
    public int refineAppendeLv;

    public PlayerSaveInfo playerSaveInfo = new PlayerSaveInfo();

    /// <summary>
    /// Equipment slots by panel position: 0–5 and 10 hold Item objects, and the other positions
    /// hold Card objects. Slot 10 is read as the worn costume throughout this class.
    /// </summary>
    public BaseItem[] EquipItems = new BaseItem[11];

    /// <summary>
    /// Bag items, used here for costumes in the bag and for finding the partner of a paired
    /// costume.
    /// </summary>
    public List<BaseItem> Items =  new List<BaseItem>();

    /// <summary>
    /// IDs of costumes whose inborn bonuses were applied on the last RefreshFashionEquipInbornAttr
    /// call. That call subtracts them again before it rebuilds the list.
    /// </summary>
    public List<int> FashionActiveList = new List<int>();

    /// <summary>
    /// Uses the custom name1 when it is non-empty, and otherwise looks up the text table with the
    /// numeric name ID. The setter writes only name1.
    /// </summary>
    public override string Name
    {
        get
        {
            if (this.PERSONDATA.name1 != string.Empty)
            {
                return this.PERSONDATA.name1;
            }
            return DataTableManager.Instance.GetTxtDataByID(this.PERSONDATA.name);
        }
        set
        {
            this.PERSONDATA.name1 = value;
        }
    }

    public override int LEVEL
    {
        get
        {
            return this.PERSONDATA.level;
        }
        set
        {
            this.PERSONDATA.level = value;
        }
    }

    /// <summary>
    /// Order matters here: items must be in their slots before UpdatePassivitySkill and RefreshAttr
    /// read them. HP is set after RefreshAttr, so the opponent starts at the hpmax that includes
    /// all equipment bonuses.
    /// </summary>
    public void Init(PlayerSaveInfo tempData)
    {
        this.playerSaveInfo = tempData;
        for (int i = 0; i < this.playerSaveInfo.equipItems.Count; i++)
        {
            ItemSaveInfo itemSaveInfo = this.playerSaveInfo.equipItems[i];
            // A negative panelPos means the record is not placed in a slot, so it is skipped.
            if (itemSaveInfo.panelPos >= 0)
            {
                // Positions 0–5 and 10 become Item objects, and any other non-negative position
                // becomes a Card. For example, panelPos 7 is built as a Card and stored at
                // EquipItems[7].
                if (itemSaveInfo.panelPos < 6 || itemSaveInfo.panelPos == 10)
                {
                    Item item = new Item();
                    item.Init(itemSaveInfo);
                    this.EquipItems[itemSaveInfo.panelPos] = item;
                }
                else
                {
                    Card card = new Card();
                    card.Init(itemSaveInfo);
                    this.EquipItems[itemSaveInfo.panelPos] = card;
                }
            }
        }
        for (int j = 0; j < this.playerSaveInfo.items.Count; j++)
        {
            Item bagItem = new Item();
            bagItem.Init(this.playerSaveInfo.items[j]);
            this.Items.Add(bagItem);
        }
        this.UpdatePassivitySkill();
        this.RefreshAttr();
        this.HP = this.personData.hpmax;
    }

    /// <summary>
    /// Copies the cross-server fields into the existing playerSaveInfo and then runs the same
    /// slotting and stat steps as the other Init. Bag items are not taken from kofPlayerInfo, so
    /// the second loop reads whatever items list playerSaveInfo already holds. advlevel is not
    /// copied either.
    /// </summary>
    public void Init(MultiserverKofPlayerInfo kofPlayerInfo)
    {
        this.playerSaveInfo.mongodbID = kofPlayerInfo.roleMongoId;
        this.playerSaveInfo.name = kofPlayerInfo.roleName;
        this.playerSaveInfo.level = kofPlayerInfo.roleLevel;
        // byte.Parse throws if roleSex is not a numeric string from 0 to 255.
        this.playerSaveInfo.sex = byte.Parse(kofPlayerInfo.roleSex);
        this.playerSaveInfo.weapontype = (ENUM_WEAPONTYPE)kofPlayerInfo.weaponType;
        this.playerSaveInfo.equipItems = kofPlayerInfo.equipItems;
        this.playerSaveInfo.destinyList = kofPlayerInfo.destinyList;
        this.playerSaveInfo.battleinfo.battle_point = kofPlayerInfo.battlePoint;
        this.playerSaveInfo.titleEquipList = kofPlayerInfo.titleList;
        for (int i = 0; i < this.playerSaveInfo.equipItems.Count; i++)
        {
            ItemSaveInfo itemSaveInfo = this.playerSaveInfo.equipItems[i];
            if (itemSaveInfo.panelPos >= 0)
            {
                if (itemSaveInfo.panelPos < 6 || itemSaveInfo.panelPos == 10)
                {
                    Item item = new Item();
                    item.Init(itemSaveInfo);
                    this.EquipItems[itemSaveInfo.panelPos] = item;
                }
                else
                {
                    Card card = new Card();
                    card.Init(itemSaveInfo);
                    this.EquipItems[itemSaveInfo.panelPos] = card;
                }
            }
        }
        for (int j = 0; j < this.playerSaveInfo.items.Count; j++)
        {
            Item bagItem = new Item();
            bagItem.Init(this.playerSaveInfo.items[j]);
            this.Items.Add(bagItem);
        }
        this.UpdatePassivitySkill();
        this.RefreshAttr();
        this.HP = this.personData.hpmax;
    }

    /// <summary>
    /// Rebuilds both passive skill lists from the costume in slot 10 only, so an empty slot 10
    /// leaves both lists empty.
    /// </summary>
    public void UpdatePassivitySkill()
    {
        this.passivityDefenseSkill.Clear();
        this.passivityAttackSkill.Clear();
        if (this.EquipItems[10] != null)
        {
            Item item = this.EquipItems[10] as Item;
            PassivitySkillInfo passivitySkillInfo = new PassivitySkillInfo();
            passivitySkillInfo.id = item.fashionData.passivityskill;
            passivitySkillInfo.level = item.fashionData.passivitylevel;
            passivitySkillInfo.probability = item.fashionData.passivityprobability;
            SkillData skillDataByID = DataTableManager.Instance.GetSkillDataByID(passivitySkillInfo.id);
            // The skill table decides the list: skilltype 1 goes to the attack passives and 2 to
            // the defence passives. Any other type, or a missing skill row, adds nothing.
            if (skillDataByID != null)
            {
                if (skillDataByID.skilltype == 1)
                {
                    this.passivityAttackSkill.Add(passivitySkillInfo);
                }
                else if (skillDataByID.skilltype == 2)
                {
                    this.passivityDefenseSkill.Add(passivitySkillInfo);
                }
            }
        }
    }

    /// <summary>
    /// Slots equipment for display without running RefreshAttr. Combat stats come only from
    /// battlepoint times a random factor per stat. Here only positions 0–5 become Items.
    /// </summary>
    public void InitRobot(PlayerSaveInfo tempData, long battlepoint)
    {
        this.playerSaveInfo = tempData;
        for (int i = 0; i < this.playerSaveInfo.equipItems.Count; i++)
        {
            ItemSaveInfo itemSaveInfo = this.playerSaveInfo.equipItems[i];
            if (itemSaveInfo.panelPos >= 0)
            {
                if (itemSaveInfo.panelPos < 6)
                {
                    Item item = new Item();
                    item.Init(itemSaveInfo);
                    this.EquipItems[itemSaveInfo.panelPos] = item;
                }
                else
                {
                    Card card = new Card();
                    card.Init(itemSaveInfo);
                    this.EquipItems[itemSaveInfo.panelPos] = card;
                }
            }
        }
        float atkLow = GameConfigManager.gameConfig.siegeRobot.atkLow;
        float atkHigh = GameConfigManager.gameConfig.siegeRobot.atkHigh;
        float pdefLow = GameConfigManager.gameConfig.siegeRobot.pdefLow;
        float pdefHigh = GameConfigManager.gameConfig.siegeRobot.pdefHigh;
        float mdefLow = GameConfigManager.gameConfig.siegeRobot.mdefLow;
        float mdefHigh = GameConfigManager.gameConfig.siegeRobot.mdefHigh;
        float hpLow = GameConfigManager.gameConfig.siegeRobot.hpLow;
        float hpHigh = GameConfigManager.gameConfig.siegeRobot.hpHigh;
        // Example: with battlepoint 10000 and a rolled factor of 0.05, atk becomes 500. The float
        // product is truncated toward zero by the int cast.
        this.personData.atk = (int)((float)battlepoint * UnityEngine.Random.Range(atkLow, atkHigh));
        this.personData.pdef = (int)((float)battlepoint * UnityEngine.Random.Range(pdefLow, pdefHigh));
        this.personData.mdef = (int)((float)battlepoint * UnityEngine.Random.Range(mdefLow, mdefHigh));
        this.personData.hpmax = (int)((float)battlepoint * UnityEngine.Random.Range(hpLow, hpHigh));
        // Writes the four rolled stats to the Unity error log.
        Debug.LogError(string.Concat(new object[]
        {
            "atk ",
            this.personData.atk,
            " def ",
            this.personData.pdef,
            " mdf ",
            this.personData.mdef,
            " hp ",
            this.personData.hpmax
        }));
        // HP starts full at the rolled hpmax.
        this.HP = this.personData.hpmax;
    }

    /// <summary>
    /// Resets to the level and advancement base, clears the accumulated effects, and then adds each
    /// bonus source. Each source adds through PersonAddEffect, so it must run after ClearEffect, or
    /// bonuses from the previous refresh would remain.
    /// </summary>
    public void RefreshAttr()
    {
        this.InitAttributeByLevel(this.playerSaveInfo.level, this.playerSaveInfo.advlevel);
        this.SUBEFFECT.ClearEffect();
        this.RefreshEquipAttr();
        this.RefreshPlayerAdevAttr();
        this.RefreshEquipAppendAttr();
        this.RefreshFashionEquipInbornAttr();
        this.RefreshDestinyAttr();
        this.RefreshTitleAttr();
    }

    /// <summary>
    /// Builds a fresh PersonData from the level table and the advancement table. Both rows must
    /// exist, because they are dereferenced without a null check.
    /// </summary>
    private void InitAttributeByLevel(int level, int advLevel)
    {
        this.dataTable = new PersonData();
        this.dataTable.nation = 4;
        PlayerLevel playerLevel = DataTableManager.Instance.GetPlayerLevel(level);
        PlayerAdvLevel playerAdvLevel = DataTableManager.Instance.GetPlayerAdvLevel(advLevel);
        this.dataTable.type = 0;
        this.dataTable.level = level;
        // Example: level hp 1000, adv hp 200 and ldr 10 give 1000 + 200 + 30 = 1230.
        int hp = playerLevel.hp + playerAdvLevel.hp + (int)((float)playerAdvLevel.ldr * 3f);
        this.HP = hp;
        this.dataTable.hpmax = hp;
        // war adds half its value to attack and a fifth to physical defence. Each part is
        // truncated, so war 15 adds 7 atk and 3 pdef.
        this.dataTable.atk = playerLevel.atk + playerAdvLevel.atk + (int)((float)playerAdvLevel.war * 0.5f);
        this.dataTable.pdef = playerLevel.pdef + playerAdvLevel.pdef + (int)((float)playerAdvLevel.war * 0.2f);
        this.dataTable.mdef = playerLevel.mdef + playerAdvLevel.mdef + (int)((float)playerAdvLevel.lnt * 0.2f);
        this.dataTable.ratehit = playerLevel.ratehit;
        this.dataTable.ratedog = playerLevel.ratedog;
        this.dataTable.luckrate_a = playerLevel.luckrate;
        this.dataTable.luckvalue = playerLevel.luckvalue;
        // type stays 0 when there is no local Player. Otherwise it is 10 when this record's name
        // matches the local player's name, and 11 when it does not.
        if (Player.Instance)
        {
            if (!Player.Instance.Name.Equals(this.playerSaveInfo.name))
            {
                this.dataTable.type = 11;
            }
            else
            {
                this.dataTable.type = 10;
            }
        }
        // PERSONDATA receives a clone of dataTable, and that clone is the object later bonus steps
        // add effects to.
        this.PERSONDATA = this.dataTable.Clone();
    }

    /// <summary>
    /// Adds stats from every filled slot of the 11. Cards, costumes and regular equipment each take
    /// a different branch according to the item's TYPE.
    /// </summary>
    public void RefreshEquipAttr()
    {
        for (int i = 0; i < 11; i++)
        {
            if (this.EquipItems[i] != null)
            {
                switch (this.EquipItems[i].TYPE)
                {
                    case ITEMTYPE.CARD:
                    {
                        Card card = (Card)this.EquipItems[i];
                        // Each card contributes its four advancement attributes without level
                        // scaling.
                        for (int j = 0; j < 4; j++)
                        {
                            this.PersonAddEffect(card.advAttr[j].type, card.advAttr[j].value, true);
                        }
                        if (card.cardAdvLevel > 0)
                        {
                            AdvAttrData advAttrData = null;
                            // Each reached card advancement level k unlocks gift[k]. A card at
                            // cardAdvLevel 2 therefore adds gift[0] and gift[1], skipping missing
                            // rows and effects that SubEffect marks as card-only.
                            for (int k = 0; k < card.cardAdvLevel; k++)
                            {
                                advAttrData = DataTableManager.Instance.GetAdvAttrDataTable(card.gift[k]);
                                if (advAttrData != null && !SubEffect.IsCardEffect((ENUM_EFFECTTYPE)advAttrData.effect))
                                {
                                    this.PersonAddEffect((ENUM_EFFECTTYPE)advAttrData.effect, advAttrData.value, true);
                                }
                            }
                        }
                        break;
                    }
                    case ITEMTYPE.FASHIONEQUIP:
                    {
                        Item item = (Item)this.EquipItems[i];
                        for (int l = 0; l < 4; l++)
                        {
                            // Costume base attributes scale with base level. Example: value 100,
                            // valueAdd 5 and BASELEVEL 10 give 150.
                            this.PersonAddEffect(item.baseAttr[l].type, item.baseAttr[l].value + item.BASELEVEL * item.baseAttr[l].valueAdd, true);
                        }
                        break;
                    }
                    default:
                    {
                        Item equipItem = (Item)this.EquipItems[i];
                        for (int m = 0; m < 4; m++)
                        {
                            // Regular equipment adds four base attributes scaled by BASELEVEL and
                            // three advancement attributes scaled by ADVLEVEL.
                            this.PersonAddEffect(equipItem.baseAttr[m].type, equipItem.baseAttr[m].value + equipItem.BASELEVEL * equipItem.baseAttr[m].valueAdd, true);
                        }
                        for (int n = 0; n < 3; n++)
                        {
                            this.PersonAddEffect(equipItem.advAttr[n].type, equipItem.advAttr[n].value + equipItem.ADVLEVEL * equipItem.advAttr[n].valueAdd, true);
                        }
                        // Star bonuses apply only from 6 stars up, and only once the opponent's
                        // level reaches the configured equipAddStar_open_level.
                        if (equipItem.STAR >= 6 && this.LEVEL >= GameConfigManager.gameConfig.equipAddStar_open_level)
                        {
                            for (int num = 0; num < 2; num++)
                            {
                                this.PersonAddEffect(equipItem.starAttr[num].type, equipItem.allStarAattr[num], true);
                            }
                            // The star-level attribute value is derived from the item's auenchexp
                            // through GetEquipAddStar and then GetNowStarAttr.
                            this.PersonAddEffect(equipItem.starLvAttr.type, equipItem.GetNowStarAttr(equipItem.GetEquipAddStar(equipItem.itemSaveInfo.auenchexp)), true);
                        }
                        GodAttrData godAttr = new GodAttrData();
                        // The god attribute row is looked up through the item table entry for this
                        // item ID. The item table entry is dereferenced without a null check.
                        ItemData itemDataByID = DataTableManager.Instance.GetItemDataByID(equipItem.itemSaveInfo.id);
                        godAttr = DataTableManager.Instance.GetGodAttrDataByID(itemDataByID.godAttr);
                        this.PersonAddEffect(equipItem.godAttr.type, equipItem.CalcGodAttr(godAttr, equipItem.itemSaveInfo.advLevel), true);
                        // When the equipment panel is open, its entry for slot i is refreshed as
                        // each regular item is processed.
                        if (NewEquipPanel.instance != null && NewEquipPanel.instance.gameObject.activeSelf)
                        {
                            NewEquipPanel.instance.RefreshInfo(i);
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Advancement bonuses are cumulative: every step from 1 to advlevel adds its own attribute.
    /// advlevel 3 therefore applies the rows for 1, 2 and 3, and advlevel 0 adds nothing.
    /// </summary>
    public void RefreshPlayerAdevAttr()
    {
        for (int i = 1; i <= this.playerSaveInfo.advlevel; i++)
        {
            PlayerAdvLevel playerAdvLevel = DataTableManager.Instance.GetPlayerAdvLevel(i);
            if (playerAdvLevel != null)
            {
                AdvAttrData advAttrDataTable = DataTableManager.Instance.GetAdvAttrDataTable(playerAdvLevel.advAttr);
                if (advAttrDataTable != null)
                {
                    this.PersonAddEffect((ENUM_EFFECTTYPE)advAttrDataTable.effect, advAttrDataTable.value, true);
                }
            }
        }
    }

    /// <summary>
    /// Gives full-set bonuses from the weakest of the six main pieces. The starting values 8, 200
    /// and 40 act as ceilings, because each one only goes down to a lower item value.
    /// </summary>
    public void RefreshEquipAppendAttr()
    {
        int minStar = 8;
        int minBaseLevel = 200;
        int minAdvLevel = 40;
        for (int i = 0; i < 6; i++)
        {
            Item item = this.EquipItems[i] as Item;
            if (item != null)
            {
                if (item.STAR < minStar)
                {
                    minStar = item.STAR;
                }
                if (item.BASELEVEL < minBaseLevel)
                {
                    minBaseLevel = item.BASELEVEL;
                }
                if (item.ADVLEVEL < minAdvLevel)
                {
                    minAdvLevel = item.ADVLEVEL;
                }
            }
            else
            {
                // A single empty main slot resets all three set levels to 0 and returns before any
                // set bonus is applied.
                this.equipAppendLv = 0;
                this.intensifyAppendeLv = 0;
                this.refineAppendeLv = 0;
                return;
            }
        }
        this.equipAppendLv = minStar;
        // Integer division rounds the base level down to a multiple of 10. Example: base levels
        // 57, 63 and so on give a minimum of 57, which becomes 50.
        this.intensifyAppendeLv = minBaseLevel / 10 * 10;
        this.refineAppendeLv = minAdvLevel;
        EquipAppendData equipAppendDataByID = DataTableManager.Instance.GetEquipAppendDataByID(this.equipAppendLv);
        if (equipAppendDataByID != null)
        {
            int[] appendEffectIDs = new int[]
            {
                equipAppendDataByID.effectid0,
                equipAppendDataByID.effectid1,
                equipAppendDataByID.effectid2,
                equipAppendDataByID.effectid3
            };
            int[] appendEffectValues = new int[]
            {
                equipAppendDataByID.effectvalue0,
                equipAppendDataByID.effectvalue1,
                equipAppendDataByID.effectvalue2,
                equipAppendDataByID.effectvalue3
            };
            // An effect ID of -1 marks an unused column, so that column is skipped.
            for (int j = 0; j < 4; j++)
            {
                if (appendEffectIDs[j] != -1)
                {
                    this.PersonAddEffect((ENUM_EFFECTTYPE)appendEffectIDs[j], appendEffectValues[j], true);
                }
            }
        }
        IntensifyAppendData intensifyAppendDataByID = DataTableManager.Instance.GetIntensifyAppendDataByID(this.intensifyAppendeLv);
        if (intensifyAppendDataByID != null)
        {
            int[] intensifyEffectIDs = new int[]
            {
                intensifyAppendDataByID.effectid0,
                intensifyAppendDataByID.effectid1,
                intensifyAppendDataByID.effectid2,
                intensifyAppendDataByID.effectid3
            };
            int[] intensifyEffectValues = new int[]
            {
                intensifyAppendDataByID.effectvalue0,
                intensifyAppendDataByID.effectvalue1,
                intensifyAppendDataByID.effectvalue2,
                intensifyAppendDataByID.effectvalue3
            };
            for (int k = 0; k < 4; k++)
            {
                if (intensifyEffectIDs[k] != -1)
                {
                    this.PersonAddEffect((ENUM_EFFECTTYPE)intensifyEffectIDs[k], intensifyEffectValues[k], true);
                }
            }
        }
        RefineAppendData refineAppendData = null;
        // Keeps the row for the highest level from 2 up to refineAppendeLv, with 40 as the limit.
        // A row is kept only when the star-set row was found. With refineAppendeLv below 2, no
        // refine bonus is applied.
        for (int l = 2; l <= 40; l++)
        {
            RefineAppendData refineAppendDataByID = DataTableManager.Instance.GetRefineAppendDataByID(l);
            if (this.refineAppendeLv >= l && equipAppendDataByID != null)
            {
                refineAppendData = refineAppendDataByID;
            }
            if (this.refineAppendeLv < l)
            {
                break;
            }
        }
        if (refineAppendData != null)
        {
            int[] refineEffectIDs = new int[]
            {
                refineAppendData.effectid0,
                refineAppendData.effectid1,
                refineAppendData.effectid2,
                refineAppendData.effectid3
            };
            int[] refineEffectValues = new int[]
            {
                refineAppendData.effectvalue0,
                refineAppendData.effectvalue1,
                refineAppendData.effectvalue2,
                refineAppendData.effectvalue3
            };
            for (int m = 0; m < 4; m++)
            {
                if (refineEffectIDs[m] != -1)
                {
                    this.PersonAddEffect((ENUM_EFFECTTYPE)refineEffectIDs[m], refineEffectValues[m], true);
                }
            }
        }
    }

    /// <summary>
    /// Recomputes the inborn bonuses from costumes. It first subtracts the bonuses recorded in
    /// FashionActiveList, then clears that list, then adds bonuses for the worn costume and for
    /// each bag costume that qualifies. Each added costume ID is recorded, so the next call can
    /// undo the right set.
    /// </summary>
    public void RefreshFashionEquipInbornAttr()
    {
        List<BaseItem> bagCostumes = new List<BaseItem>();
        for (int i = 0; i < this.Items.Count; i++)
        {
            if (this.Items[i].TYPE == ITEMTYPE.FASHIONEQUIP)
            {
                bagCostumes.Add(this.Items[i]);
            }
        }
        for (int j = 0; j < this.FashionActiveList.Count; j++)
        {
            Item item = null;
            // The previously active costume is looked for in slot 10 first and then among bag
            // costumes. An ID that is found nowhere is not subtracted.
            if (this.EquipItems[10] != null && this.EquipItems[10].ID == this.FashionActiveList[j])
            {
                item = (this.EquipItems[10] as Item);
            }
            else
            {
                item = (bagCostumes.Find((BaseItem info) => info.ID == this.FashionActiveList[j]) as Item);
            }
            if (item != null)
            {
                // Each costume has two inborn gifts in Fgift. Gifts whose effect SubEffect marks
                // as card-only are excluded from both subtraction and addition.
                for (int k = 0; k < 2; k++)
                {
                    AdvAttrData advAttrDataTable = DataTableManager.Instance.GetAdvAttrDataTable(item.Fgift[k]);
                    if (advAttrDataTable != null && !SubEffect.IsCardEffect((ENUM_EFFECTTYPE)advAttrDataTable.effect))
                    {
                        this.PersonSubEffect((ENUM_EFFECTTYPE)advAttrDataTable.effect, advAttrDataTable.value, true);
                    }
                }
            }
        }
        this.FashionActiveList.Clear();
        // The worn costume qualifies on the same test as bag costumes, through
        // IsFashionEquipInbornAttrCanUse.
        if (this.EquipItems[10] != null && this.IsFashionEquipInbornAttrCanUse(this.EquipItems[10].ID))
        {
            Item wornCostume = this.EquipItems[10] as Item;
            for (int l = 0; l < 2; l++)
            {
                AdvAttrData advAttrDataTable2 = DataTableManager.Instance.GetAdvAttrDataTable(wornCostume.Fgift[l]);
                if (advAttrDataTable2 != null && !SubEffect.IsCardEffect((ENUM_EFFECTTYPE)advAttrDataTable2.effect))
                {
                    this.PersonAddEffect((ENUM_EFFECTTYPE)advAttrDataTable2.effect, advAttrDataTable2.value, true);
                }
            }
            this.FashionActiveList.Add(wornCostume.ID);
        }
        for (int m = 0; m < bagCostumes.Count; m++)
        {
            if (this.IsFashionEquipInbornAttrCanUse(bagCostumes[m].ID))
            {
                Item bagCostume = bagCostumes[m] as Item;
                for (int n = 0; n < 2; n++)
                {
                    AdvAttrData advAttrDataTable3 = DataTableManager.Instance.GetAdvAttrDataTable(bagCostume.Fgift[n]);
                    if (advAttrDataTable3 != null && !SubEffect.IsCardEffect((ENUM_EFFECTTYPE)advAttrDataTable3.effect))
                    {
                        this.PersonAddEffect((ENUM_EFFECTTYPE)advAttrDataTable3.effect, advAttrDataTable3.value, true);
                    }
                }
                this.FashionActiveList.Add(bagCostume.ID);
            }
        }
    }

    /// <summary>
    /// Returns false for a costume with fashionStyle 1. Returns true when the costume has no pair
    /// (pairFashionID -1), or when its pair is worn in slot 10 or sits in the bag. Also returns
    /// false when the ID is found neither in slot 10 nor in the bag.
    /// </summary>
    public bool IsFashionEquipInbornAttrCanUse(int id)
    {
        Item item = null;
        if (this.EquipItems[10] != null && this.EquipItems[10].ID == id)
        {
            item = (this.EquipItems[10] as Item);
        }
        else
        {
            item = (this.FindItemFromBagByID(id) as Item);
        }
        if (item != null)
        {
            if (item.fashionData.fashionStyle == 1)
            {
                return false;
            }
            if (item.fashionData.pairFashionID == -1)
            {
                return true;
            }
            if ((this.EquipItems[10] != null && this.EquipItems[10].ID == item.fashionData.pairFashionID) || this.FindItemFromBagByID(item.fashionData.pairFashionID) != null)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Returns the first bag item with this ID, or null when none matches.
    /// </summary>
    private BaseItem FindItemFromBagByID(int id)
    {
        return this.Items.Find((BaseItem i) => i.ID == id);
    }

    /// <summary>
    /// Adds one attribute per learned destiny entry, using the row for that destiny's ID and level.
    /// A null or empty destiny list adds nothing.
    /// </summary>
    public void RefreshDestinyAttr()
    {
        List<DestinyTypeInfo> destinyTypes = new List<DestinyTypeInfo>();
        destinyTypes = this.playerSaveInfo.destinyList;
        if (destinyTypes != null && destinyTypes.Count > 0)
        {
            for (int i = 0; i < destinyTypes.Count; i++)
            {
                List<DestinyInfo> destinyInfos = new List<DestinyInfo>();
                destinyInfos = destinyTypes[i].destinyInfoList;
                if (destinyInfos.Count > 0)
                {
                    for (int j = 0; j < destinyInfos.Count; j++)
                    {
                        DestinyLevelData destinyLevelDataByDidAndLv = DataTableManager.Instance.GetDestinyLevelDataByDidAndLv(destinyInfos[j].destinyId, destinyInfos[j].destinyLevel);
                        // The level row is dereferenced without a null check. The attribute is
                        // skipped, with a log line, when its row is missing or its effect is
                        // card-only.
                        AdvAttrData advAttrDataTable = DataTableManager.Instance.GetAdvAttrDataTable(destinyLevelDataByDidAndLv.advAttrId);
                        if (advAttrDataTable != null && !SubEffect.IsCardEffect((ENUM_EFFECTTYPE)advAttrDataTable.effect))
                        {
                            this.PersonAddEffect((ENUM_EFFECTTYPE)advAttrDataTable.effect, advAttrDataTable.value, true);
                        }
                        else if (advAttrDataTable == null)
                        {
                            // Logs the missing attribute ID at error level.
                            Debug.LogError("advAttrData为空！id:" + destinyLevelDataByDidAndLv.advAttrId);
                        }
                        else
                        {
                            // Logs at normal level, because a card-only effect is an expected
                            // skip.
                            Debug.Log("天命添加advAttrData为卡牌专属属性！id:" + destinyLevelDataByDidAndLv.advAttrId);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each equipped title can carry up to eight attribute IDs, and -1 marks an empty one.
    /// titleEquipList must not be null, because Count is read directly.
    /// </summary>
    public void RefreshTitleAttr()
    {
        List<int> list = new List<int>();
        list = this.playerSaveInfo.titleEquipList;
        if (list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                TitleAttrData titleAttrDataID = DataTableManager.Instance.GetTitleAttrDataID(list[i]);
                // The title row is dereferenced without a null check.
                int[] attrIDs = new int[]
                {
                    titleAttrDataID.attrID1,
                    titleAttrDataID.attrID2,
                    titleAttrDataID.attrID3,
                    titleAttrDataID.attrID4,
                    titleAttrDataID.attrID5,
                    titleAttrDataID.attrID6,
                    titleAttrDataID.attrID7,
                    titleAttrDataID.attrID8
                };
                for (int j = 0; j < attrIDs.Length; j++)
                {
                    if (attrIDs[j] != -1)
                    {
                        AdvAttrData advAttrDataTable = DataTableManager.Instance.GetAdvAttrDataTable(attrIDs[j]);
                        if (advAttrDataTable != null && !SubEffect.IsCardEffect((ENUM_EFFECTTYPE)advAttrDataTable.effect))
                        {
                            this.PersonAddEffect((ENUM_EFFECTTYPE)advAttrDataTable.effect, advAttrDataTable.value, true);
                        }
                        else if (advAttrDataTable == null)
                        {
                            Debug.LogError("advAttrData为空！id:" + attrIDs[j]);
                        }
                        else
                        {
                            Debug.Log("称号添加advAttrData为卡牌专属属性！id:" + attrIDs[j]);
                        }
                    }
                }
            }
        }
    }

}
