/*
 * Wraps one item's saved record (itemSaveInfo) and its static table row (itemData), and derives
 * the item's level, advance, god and star-upgrade attributes from tables held by DataTableManager.
 * One of the Init overloads must run first. It fetches the row, fills baseAttr, advAttr, godAttr,
 * starAttr and starLvAttr, and for fashion equipment copies gifts and skills from the fashion
 * table. The star-upgrade helpers chain together: GetEquipAddStar turns accumulated exp into an
 * added-star count, starNum splits the exp table into step counts per tier, and GetAllStarAttr and
 * GetNowStarAttr multiply or sum per-tier values from the equipment star table. Static helpers map
 * advance level to god level, and ItemSort orders BaseItem instances.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Item : BaseItem
{
    /// <summary>
    /// Table row for this item. It stays null until an Init overload runs, and every table-backed
    /// property reads through it.
    /// </summary>
    private ItemData itemData;
    /// <summary>
    /// Invoked by the CURNUM setter after every write, including clamped writes and writes that
    /// leave the count unchanged.
    /// </summary>
    public Action OnChangeCurnum;

    //时装数据
    public FashionData    fashionData;     //时装数据

    #region 物品属性

    /// <summary>
    /// Init rebuilds baseAttr from the row's four base columns and advAttr from three of its
    /// advance columns. godAttr is replaced only for rows of star 7 or more that have a god
    /// attribute id; otherwise it keeps its current object.
    /// </summary>
    public AttrData[]     baseAttr = new AttrData[4];      //等级属性
    public AttrData[]     advAttr = new AttrData[3];       //进阶属性
    public AttrData       godAttr = new AttrData();        //神器属性
    /// <summary>
    /// Under Init(ItemSaveInfo), starAttr holds the accumulated totals of the two star-upgrade
    /// attributes; under Init(int) it holds the next tier's raw row values. starLvAttr holds the
    /// extra attribute summed over the earned tiers.
    /// </summary>
    public AttrData[]     starAttr = new AttrData[2];      //装备升星属性 1  2
    public AttrData       starLvAttr = new AttrData();     //装备升星属性 3
    
    #endregion

    /// <summary>
    /// 升星获得的属性点
    /// </summary>
    public int[] allStarAattr = new int[2];
	
    
	// 时装赠送技能 类型 数量
    public int[] Fgift = new int[2];
    /// <summary>
    /// Fgift and FgiftValue are paired by index and filled from the fashion row's innatesSkill0/1
    /// and innatesVal0/1.
    /// </summary>
    public int[] FgiftValue = new int[2];

    // 时装技能
    public int[] Fskill = new int[4];
    /// <summary>
    /// Fskill and FskillActiveLevel are paired by index and filled from the fashion row's skill0–3
    /// and activeLevel0–3.
    /// </summary>
    public int[] FskillActiveLevel = new int[4];

    //升星经验表
    private List<QuenchStarExpData> quenchStarExpDataList = new List<QuenchStarExpData>();

    #region 类型

    public override ITEMTYPE TYPE
    {
        get { return itemData.itemType; }
    }

    #endregion

    public override int ID
    {
        get { return itemData.id; }
    }

    public int NAME
    {
        get { return itemData.name; }
    }

    public int SUITID
    {
        get { return itemData.suitID; }
    }

    public int MAXNUM
    {
        get { return itemData.num; }
    }

    public int ICON
    {
        get { return itemData.icon; }
    }

    public int DES
    {
        get { return itemData.description; }
    }

    public int QUALITY
    {
        get { return itemData.quality; }
    }

    public int STAR
    {
        get { return itemData.star; }
    }

    public int BASELEVEL
    {
        get { return itemSaveInfo.baseLevel; }
        set { itemSaveInfo.baseLevel = value; }
    }
    
    
    public int ADVLEVEL
    {
        get { return itemSaveInfo.advLevel; }
        set { itemSaveInfo.advLevel = value; }
    }
    
    
    public int AuenchExp
    {
        get { return itemSaveInfo.auenchexp; }
        set { itemSaveInfo.auenchexp = value; }
    }

    /// <summary>
    /// The setter clamps values above MAXNUM: with MAXNUM 99, setting 120 stores 99. There is no
    /// lower bound, so zero or negative values are stored as given.
    /// </summary>
    public int CURNUM
    {
        get { return itemSaveInfo.curNum; }
        set
        {
            if (value <= MAXNUM)
            {
                itemSaveInfo.curNum = value;
            }
            else
            {
                itemSaveInfo.curNum = MAXNUM;
            }
            if (OnChangeCurnum != null)
            {
                OnChangeCurnum();
            }
        }
    }

    public int IntensifyCost
    {
        get { return itemSaveInfo.intensifyCost; }
        set { itemSaveInfo.intensifyCost = value; }
    }

    public string FTitle
    {
        // Resolves the fashion title text id through the text table. It is empty for non-fashion
        // items and before fashionData is set.
        get { return fashionData != null ? DataTableManager.Instance.GetTxtDataByID(fashionData.title) : string.Empty; }
    }

    public int FmaterialNum
    {
        get { return fashionData != null ? fashionData.scrapNum : 0; }
    }
    
    //进阶等级转换神器。等级数组
    public static int[] AdvLeve2GodLevel = new int[10] { 16, 21, 26, 31, 35, 39, 42, 45, 48, 50 };

    #region 初始化

    /// <summary>
    /// Rebuilds the item from the record it already holds, so itemSaveInfo must already be set.
    /// </summary>
    public bool Init()
    {
        return  Init(itemSaveInfo);
    }

    //初始化ItemData
    public bool Init(ItemSaveInfo itemInfo)
    {
        // The record is stored first because the row lookup and the god and star calculations
        // below all read itemSaveInfo.
        itemSaveInfo = itemInfo;
        ItemData data = DataTableManager.Instance.GetItemDataByID(itemSaveInfo.id);
        // An unknown ID logs an error and falls back to row 0, so the item still initializes with
        // that row's values instead of failing.
        if (data == null)
        {
            Debug.LogError("道具初始化失败道具ID:"+itemSaveInfo.id);
            data = DataTableManager.Instance.GetItemDataByID(0);
            
        }
        this.itemData = data;

        // Each slot gets a fresh AttrData. The int column is cast to ENUM_EFFECTTYPE and the two
        // float columns become value and valueAdd. The row's advAttr3 group is not read.
        AttrData attrData = new AttrData();
        attrData.type = (ENUM_EFFECTTYPE)itemData.baseAttr0;
        attrData.value = itemData.baseAttrVal0;
        attrData.valueAdd = itemData.baseAttrAdd0;
        baseAttr[0] = attrData;

        attrData = new AttrData();
        attrData.type = (ENUM_EFFECTTYPE)itemData.baseAttr1;
        attrData.value = itemData.baseAttrVal1;
        attrData.valueAdd = itemData.baseAttrAdd1;
        baseAttr[1] = attrData;

        attrData = new AttrData();
        attrData.type = (ENUM_EFFECTTYPE)itemData.baseAttr2;
        attrData.value = itemData.baseAttrVal2;
        attrData.valueAdd = itemData.baseAttrAdd2;
        baseAttr[2] = attrData;

        attrData = new AttrData();
        attrData.type = (ENUM_EFFECTTYPE)itemData.baseAttr3;
        attrData.value = itemData.baseAttrVal3;
        attrData.valueAdd = itemData.baseAttrAdd3;
        baseAttr[3] = attrData;

        attrData = new AttrData();
        attrData.type = (ENUM_EFFECTTYPE)itemData.advAttr0;
        attrData.value = itemData.advAttrVal0;
        attrData.valueAdd = itemData.advAttrAdd0;
        advAttr[0] = attrData;

        attrData = new AttrData();
        attrData.type = (ENUM_EFFECTTYPE)itemData.advAttr1;
        attrData.value = itemData.advAttrVal1;
        attrData.valueAdd = itemData.advAttrAdd1;
        advAttr[1] = attrData;

        attrData = new AttrData();
        attrData.type = (ENUM_EFFECTTYPE)itemData.advAttr2;
        attrData.value = itemData.advAttrVal2;
        attrData.valueAdd = itemData.advAttrAdd2;
        advAttr[2] = attrData;
        
        // This AttrData is assigned only inside the branch. For rows below star 7, or with godAttr
        // -1, godAttr is left as it was.
        attrData = new AttrData();
        if (itemData.star >= 7 && itemData.godAttr != -1)
        {
            GodAttrData godattrData = DataTableManager.Instance.GetGodAttrDataByID(itemData.godAttr);
            attrData.type = (ENUM_EFFECTTYPE)godattrData.attr;
            attrData.value = CalcGodAttr(godattrData, itemSaveInfo. advLevel);
            godAttr = attrData;
        }

        // Both star slots are reset so that items skipping the branch below carry empty star
        // attributes.
        starAttr[0] = new AttrData(); // 基础升星属性 1
        starAttr[1] = new AttrData(); // 基础升星属性 2

        // The integer division selects IDs 10000–19999, and the row star must also be 6 or more.
        // The star table is keyed by added star, row star and id/1000; for example, id 12345 gives
        // key 12.
        if (itemData.id/10000 == 1 && itemData.star >= 6)//武器类的
        {
            // This call must run before the lookups below, because they read the totals it writes
            // into allStarAattr.
            this.GetAllStarAttr(itemInfo.auenchexp);
            // Looks up the row for the next added star (current + 1): with 3 stars earned, tier 4
            // is requested.
            QuenchStarEquipData quenchStarequipData  =DataTableManager.Instance.GeQuenchStarEquipDataBySIT(GetEquipAddStar(itemInfo.auenchexp)+ 1, itemData.star, itemData.id/1000);
            if (quenchStarequipData != null)
            {
                attrData = new AttrData();
                attrData.type = (ENUM_EFFECTTYPE)quenchStarequipData.attribId1;
                attrData.value = allStarAattr[0];
                starAttr[0] = attrData;

                attrData = new AttrData();
                attrData.type = (ENUM_EFFECTTYPE)quenchStarequipData.attribId2;
                attrData.value = allStarAattr[1];
                starAttr[1] = attrData;
                
                attrData = new AttrData();
                attrData.type = (ENUM_EFFECTTYPE)quenchStarequipData.addattribId;
                attrData.value = this.GetNowStarAttr(GetEquipAddStar(itemInfo.auenchexp));
                starLvAttr = attrData;
            }
            else
            {
                // When no row exists for the next tier, the row for the current added star
                // supplies the attribute types instead. If that row is also missing, the star
                // slots stay empty.
                QuenchStarEquipData quenchStarEquipDataOne = DataTableManager.Instance.GeQuenchStarEquipDataBySIT(GetEquipAddStar(itemInfo.auenchexp), itemData.star, itemData.id/1000);
                if (quenchStarEquipDataOne != null)
                {
                    attrData = new AttrData();
                    attrData.type = (ENUM_EFFECTTYPE)quenchStarEquipDataOne.attribId1;
                    attrData.value = allStarAattr[0];
                    starAttr[0] = attrData;

                    attrData = new AttrData();
                    attrData.type = (ENUM_EFFECTTYPE)quenchStarEquipDataOne.attribId2;
                    attrData.value = allStarAattr[1];
                    starAttr[1] = attrData;
                    
                    attrData = new AttrData();
                    attrData.type = (ENUM_EFFECTTYPE)quenchStarEquipDataOne.addattribId;
                    attrData.value = this.GetNowStarAttr(GetEquipAddStar(itemInfo.auenchexp));
                    starLvAttr = attrData;
                }
            }
        }

        IntensifyWeapon();

        // Fashion data is loaded after every attribute is set, so a missing fashion row returns
        // false with the attribute fields already filled.
        if (itemData.itemType == ITEMTYPE.FASHIONEQUIP)//时装相应数据
        {
            FashionData f = DataTableManager.Instance.GetFashionDataByID(itemSaveInfo.id);
            if (f == null)
            {
                Debug.LogWarning("Can't find this fashionEquip Info "+itemSaveInfo.id);
                return false;
            }
            fashionData = f;
	        Fgift[0] = f.innatesSkill0;
            FgiftValue[0] = f.innatesVal0;
	        Fgift[1] = f.innatesSkill1;
            FgiftValue[1] = f.innatesVal1;

	        Fskill[0] = f.skill0;
	        FskillActiveLevel[0] = f.activeLevel0;
	        Fskill[1] = f.skill1;
	        FskillActiveLevel[1] = f.activeLevel1;
            Fskill[2] = f.skill2;
	        FskillActiveLevel[2] = f.activeLevel2;
            Fskill[3] = f.skill3;
	        FskillActiveLevel[3] = f.activeLevel3;
        }

        return true;
    }


    /// <summary>
    /// Builds the item from a bare table ID without replacing itemSaveInfo. The god and star
    /// branches still read itemSaveInfo.advLevel and auenchexp, so a record must be present
    /// whenever those branches run.
    /// </summary>
    public bool Init(int itemID)
    {
        ItemData data = DataTableManager.Instance.GetItemDataByID(itemID);
        if (data == null)
        {
            Debug.LogError("道具初始化失败道具ID:" + itemID);
            data = DataTableManager.Instance.GetItemDataByID(0);

        }
        this.itemData = data;

        AttrData attrData = new AttrData();
        attrData.type = (ENUM_EFFECTTYPE) itemData.baseAttr0;
        attrData.value = itemData.baseAttrVal0;
        attrData.valueAdd = itemData.baseAttrAdd0;
        baseAttr[0] = attrData;

        attrData = new AttrData();
        attrData.type =(ENUM_EFFECTTYPE) itemData.baseAttr1;
        attrData.value = itemData.baseAttrVal1;
        attrData.valueAdd = itemData.baseAttrAdd1;
        baseAttr[1] = attrData;

        attrData = new AttrData();
        attrData.type =(ENUM_EFFECTTYPE) itemData.baseAttr2;
        attrData.value = itemData.baseAttrVal2;
        attrData.valueAdd = itemData.baseAttrAdd2;
        baseAttr[2] = attrData;

        attrData = new AttrData();
        attrData.type =(ENUM_EFFECTTYPE) itemData.baseAttr3;
        attrData.value = itemData.baseAttrVal3;
        attrData.valueAdd = itemData.baseAttrAdd3;
        baseAttr[3] = attrData;

        attrData = new AttrData();
        attrData.type =(ENUM_EFFECTTYPE) itemData.advAttr0;
        attrData.value = itemData.advAttrVal0;
        attrData.valueAdd = itemData.advAttrAdd0;
        advAttr[0] = attrData;

        attrData = new AttrData();
        attrData.type =(ENUM_EFFECTTYPE) itemData.advAttr1;
        attrData.value = itemData.advAttrVal1;
        attrData.valueAdd = itemData.advAttrAdd1;
        advAttr[1] = attrData;

        attrData = new AttrData();
        attrData.type =(ENUM_EFFECTTYPE) itemData.advAttr2;
        attrData.value = itemData.advAttrVal2;
        attrData.valueAdd = itemData.advAttrAdd2;
        advAttr[2] = attrData;

        attrData = new AttrData();
        if (itemData.star >= 7 && itemData.godAttr != -1)
        {
            GodAttrData godattrData = DataTableManager.Instance.GetGodAttrDataByID(itemData.godAttr);
            attrData.type = (ENUM_EFFECTTYPE)godattrData.attr;
            attrData.value = CalcGodAttr(godattrData, itemSaveInfo.advLevel);
            godAttr = attrData;
        }

        starAttr[0] = new AttrData(); // 基础升星属性 1
        starAttr[1] = new AttrData(); // 基础升星属性 2

        if (itemData.id / 10000 == 1 && itemData.star >= 6) //武器类的
        {
            // Unlike the record-based overload, the star slots take the next tier's per-step
            // attribValue1/2 instead of accumulated totals. There is no fallback when that row is
            // missing.
            QuenchStarEquipData quenchStarEquipData = DataTableManager.Instance.GeQuenchStarEquipDataBySIT(
                GetEquipAddStar(itemSaveInfo.auenchexp) + 1, itemData.star, itemData.id/1000);
            if (quenchStarEquipData != null)
            {
                attrData = new AttrData();
                attrData.type = (ENUM_EFFECTTYPE)quenchStarEquipData.attribId1;
                attrData.value = quenchStarEquipData.attribValue1;
                starAttr[0] = attrData;

                attrData = new AttrData();
                attrData.type = (ENUM_EFFECTTYPE)quenchStarEquipData.attribId2;
                attrData.value = quenchStarEquipData.attribValue2;
                starAttr[1] = attrData;

                attrData = new AttrData();
                attrData.type = (ENUM_EFFECTTYPE)quenchStarEquipData.addattribId;
                attrData.value = this.GetNowStarAttr(GetEquipAddStar(itemSaveInfo.auenchexp));
                starLvAttr = attrData;
            }
        }

        IntensifyWeapon();

        if (itemData.itemType == ITEMTYPE.FASHIONEQUIP)//时装相应数据
        {
            // The fashion row is looked up by the ID passed in, not by the saved record's ID.
            FashionData f = DataTableManager.Instance.GetFashionDataByID(itemID);
            if (f == null)
            {
                Debug.LogWarning("Can't find this fashionEquip Info " + itemSaveInfo.id);
                return false;
            }
            fashionData = f;
            Fgift[0] = f.innatesSkill0;
            FgiftValue[0] = f.innatesVal0;
            Fgift[1] = f.innatesSkill1;
            FgiftValue[1] = f.innatesVal1;

            Fskill[0] = f.skill0;
            FskillActiveLevel[0] = f.activeLevel0;
            Fskill[1] = f.skill1;
            FskillActiveLevel[1] = f.activeLevel1;
            Fskill[2] = f.skill2;
            FskillActiveLevel[2] = f.activeLevel2;
            Fskill[3] = f.skill3;
            FskillActiveLevel[3] = f.activeLevel3;
        }

        return true;
    }


    #endregion
    
    #region 属性计算
    
    /// <summary>
    /// 计算当前神器属性
    /// </summary>
    /// <param name="godData">神器属性</param>
    /// <param name="advLevel">物品进阶等级</param>
    /// <returns>当前进阶下神器属性加成</returns>
    public int CalcGodAttr(GodAttrData godData, int advLevel)
    {
        // Returns 0 below star 7 or below advance level 16, the first threshold in
        // AdvLeve2GodLevel. Otherwise, advance 33 maps to god level 3 (16, 21, 26 and 31 are
        // reached, 35 is not), so the result is level0+level1+level2+level3.
        if (itemData.star < 7 || advLevel < 16)
        {
            return 0;
        }
        int godLevel = Item.GetGodLevel(advLevel);
        return CalcGodAttrByIndex(godData, godLevel);
     }

    /// <summary>
    /// 根据神器等级计算神器属性
    /// <param name="godData">神器属性</param>
    /// <param name="index">神器等级（0 开始）</param>
    /// <returns>神器属性</returns>
    /// </summary>
    public static int CalcGodAttrByIndex(GodAttrData godData, int index)
    {
        // Returns the running total of the per-level columns from level0 up to index. Any index
        // outside 0–9, including the -1 that GetGodLevel can return, yields 0.
        int[] level = { godData.level0, godData.level1, godData.level2, godData.level3, godData.level4,
                          godData.level5, godData.level6, godData.level7, godData.level8, godData.level9 };
        if (index < 0 || index >= level.Length)
        {
            return 0;
        }
        int curAttr = 0;
        for (int i = 0; i <= index; ++i)
        {
            curAttr += level[i];
        }

        return curAttr;
    }

    /// <summary>
    /// 根据神器等级计算神器面板用属性
    /// <param name="godData">神器属性</param>
    /// <param name="index">神器等级（0 开始）</param>
    /// <returns>神器属性</returns>
    /// </summary>
    public static int CalcGodAttrPrefabByIndex(GodAttrData godData, int index)
    {
        // Same range check as CalcGodAttrByIndex.
        int[] level = { godData.level0, godData.level1, godData.level2, godData.level3, godData.level4,
                          godData.level5, godData.level6, godData.level7, godData.level8, godData.level9 };
        if (index < 0 || index >= level.Length)
        {
            return 0;
        }
        int curAttr = 0;
        for (int i = 0; i <= index; ++i)
        {
            // The loop overwrites instead of adding, so the result is the single column at index;
            // for example, index 2 returns level2 alone.
            curAttr = level[i];
        }

        return curAttr;
    }

 	/// <summary>
 	/// 根据进阶获得神器等级
 	/// </summary>
 	/// <param name="advLevel">进阶等级</param>
 	/// <returns></returns>
    public static int GetGodLevel(int advLevel)
    {
        // Scans the thresholds in ascending order and keeps the last index reached, stopping at
        // the first threshold above advLevel. An advLevel of 20 gives 0, 50 or more gives 9, and
        // anything below 16 stays -1.
        int godLevel = -1;
        for (int i = 0; i < AdvLeve2GodLevel.Length; ++i)
        {
            if (advLevel >= AdvLeve2GodLevel[i])
            {
                godLevel = i;
            }
            else
            {
                break;
            }
        }
        return godLevel;
    }

    /// <summary>
    /// 根据神器等级求最小进阶等级
    /// </summary>
    /// <param name="godLevel">神器等级为<= 9</param>
    /// <returns>进阶等级</returns>
    public static int GetAdvLeveByGodLevel(int godLevel)
    {
        // Inverse of GetGodLevel: god level 2 returns 26, the lowest advance level that reaches
        // it. A level outside 0–9 returns -1.
        if (godLevel < 0 || godLevel >= AdvLeve2GodLevel.Length)
        {
            return -1;
        }
        return AdvLeve2GodLevel[godLevel];
    }
    #endregion

    #region 同一类型的道具比较

    /// <summary>
    /// 根据升星经验计算升星星级
    /// </summary>
    /// <returns>星级</returns>
    
    public int GetEquipAddStar(int starExp)
    {
        // Reloads the whole star exp table into the field on every call. Rows are then read by ID
        // from 1 to Count, so the table's IDs must run 1..Count.
        quenchStarExpDataList = DataTableManager.Instance.GetAllQuenchStarExpData();
        int star = -1;
        // Below the first row's exp no star is earned. At or above the last row's exp, the result
        // is Count.
        if (starExp < DataTableManager.Instance.GetQuenchStarExpDataByID(1).exp)
        {
            return 0;
        }
        if(starExp >= DataTableManager.Instance.GetQuenchStarExpDataByID(quenchStarExpDataList.Count).exp)
        {
            return quenchStarExpDataList.Count;
        }

        // Finds the row whose exp is at or below starExp while the next row's exp is above it, and
        // returns that row's star. With exps 100, 300 and 600, a starExp of 350 matches row 2, 50
        // returns 0, and 700 returns 3. The result is -1 only if no pair matches.
        for (int i = 1; i <= quenchStarExpDataList.Count+1; i++)
        {
            QuenchStarExpData quenchStarExpData = DataTableManager.Instance.GetQuenchStarExpDataByID(i);
            QuenchStarExpData quenchStarExpNext = DataTableManager.Instance.GetQuenchStarExpDataByID(i + 1);
            if (quenchStarExpData.exp <= starExp && starExp < quenchStarExpNext.exp)
            {
                return quenchStarExpData.star;
            }
        }
        return star;
    }

    /// <summary>
    /// 获得升星表中每个星级的个数
    /// </summary>
    public int[] starNum()
    {
        // Converts cumulative exp thresholds into upgrade steps per tier, in list order (index 0
        // is the first tier). Exps 100 and 300 with oneUpExp 20 and 50 give 100/20 = 5 and
        // (300-100)/50 = 4. Integer division drops any remainder.
        List<QuenchStarExpData> quenchStarExpList = new List<QuenchStarExpData>();
        quenchStarExpList = DataTableManager.Instance.GetAllQuenchStarExpData();
        int[] starNum = new int[quenchStarExpList.Count];
        for (int i = 0; i < starNum.Length; i++)
        {
            if (i == 0)
            {
                starNum[i] = quenchStarExpList[i].exp/ quenchStarExpList[i].oneUpExp;          
            }
            else
            {
                starNum[i] = (quenchStarExpList[i].exp - quenchStarExpList[i-1].exp) / quenchStarExpList[i].oneUpExp;          
            }
        }

        return starNum;
    }

    /// <summary>
    /// 根据不同星的个数来计算出增加的属性
    /// </summary>
    /// <param name="sumExp">当前总经验</param>

    public void GetAllStarAttr(int sumExp)
    {
        // Both totals are zeroed on every call, so a sumExp of 0 leaves them at 0.
        int star = 0;
        allStarAattr[0] = 0;
        allStarAattr[1] = 0;
        if (sumExp == 0)
        {
            return ;
        }
        star = GetEquipAddStar(sumExp);
        int[] starCount = starNum();
        // At full star, every tier contributes its full step count times its per-step values. An
        // attribute id of -1 marks an unused column and adds nothing.
        if (star >= starCount.Length)//已满星
        {
            for (int i = 0; i < starCount.Length;i++)
            {
                QuenchStarEquipData quenchStarEquipDataTwo = DataTableManager.Instance.GeQuenchStarEquipDataBySIT(i+1, itemData.star, itemData.id/1000);
                if (quenchStarEquipDataTwo.attribId1 != -1)
                {
                    allStarAattr[0] += starCount[i] * quenchStarEquipDataTwo.attribValue1;
                }
                if (quenchStarEquipDataTwo.attribId2 != -1)
                {
                    allStarAattr[1] += starCount[i] * quenchStarEquipDataTwo.attribValue2;
                }
            }
                
        }
        else //un满星
        {
            // Below full star, the partial tier's steps are the exp past row star's threshold
            // divided by the next row's oneUpExp. When no row exists with ID star (the star 0
            // case), all of sumExp counts. With the table above, sumExp 200 and row 1 having star
            // 1, tier 1 adds its 5 steps and tier 2 adds (200-100)/50 = 2 steps.
            QuenchStarExpData quenchStarExpNext = DataTableManager.Instance.GetQuenchStarExpDataByID(star + 1);
            //begin 这边不能使用下标从0开始的方式来拿到quenchStarExpData的表  
            QuenchStarExpData quenchStarExpData = DataTableManager.Instance.GetQuenchStarExpDataByID(star);
            int starCountNum = 0;
            if (quenchStarExpData == null)
            {
                starCountNum = sumExp / quenchStarExpNext.oneUpExp;
            }
            else
            {
                starCountNum = (sumExp - quenchStarExpData.exp) / quenchStarExpNext.oneUpExp;
            }
            //end
            QuenchStarEquipData quenchStarEquipData = DataTableManager.Instance.GeQuenchStarEquipDataBySIT(star + 1, itemData.star, itemData.id/1000);
            // Completed tiers 1..star each add their full count from starNum.
            for (int i = 0; i < star; i++)
            {
                QuenchStarEquipData quenchStarEquipDataOne = DataTableManager.Instance.GeQuenchStarEquipDataBySIT(i + 1, itemData.star, itemData.id/1000);
                if (quenchStarEquipDataOne.attribId1!= -1)
                {
                    allStarAattr[0] += starCount[i] * quenchStarEquipDataOne.attribValue1;
                }
                if (quenchStarEquipDataOne.attribId2 != -1)
                {
                    allStarAattr[1] += starCount[i] * quenchStarEquipDataOne.attribValue2;
                }
            }
            // The partial tier adds nothing when the equipment star table has no row for tier star
            // + 1.
            if (quenchStarEquipData != null && quenchStarEquipData.attribId1 != -1)
            {
                allStarAattr[0] += starCountNum * quenchStarEquipData.attribValue1;
            }
            if (quenchStarEquipData != null && quenchStarEquipData.attribId2 != -1)
            {
                allStarAattr[1] += starCountNum * quenchStarEquipData.attribValue2;
            }

        }
    }

    /// <summary>
    /// 根据强化的等级计算出当前增加的额外属性
    /// </summary>
    /// <param name="star">当前星级</param>
    public int GetNowStarAttr(int star)
    {
        // Adds the addattribValue of every tier from star down to 1 whose row exists and whose
        // addattribId is not -1. For star 3 with values 10, 20 and 30, the result is 60; a star of
        // 0 or less returns 0.
        int NowStarAttr = 0;
        for (int i = star; i >0; i--)
        {
            QuenchStarEquipData quenchStarEquipData = DataTableManager.Instance.GeQuenchStarEquipDataBySIT(i, itemData.star, itemData.id / 1000);
            if (quenchStarEquipData!=null && quenchStarEquipData.addattribId != -1)
            {
                NowStarAttr += quenchStarEquipData.addattribValue;
            }
        }
        return NowStarAttr;
    }
    public static int ItemSort(BaseItem a, BaseItem b)
    {
        // This is a comparison for sorting, where a positive result places a after b. A missing
        // table row on either side returns 1.
        ItemData itemAData = DataTableManager.Instance.GetItemDataByID(a.itemSaveInfo.id);
        ItemData itemBData = DataTableManager.Instance.GetItemDataByID(b.itemSaveInfo.id);

        if (itemAData == null || itemBData == null)
        {
            return 1;
        }

        // Across categories, an item a goes after anything. An equipment a goes before an item b
        // and after the rest. A stuff a goes after a card scrap b and before the rest. Any other a
        // goes first.
        if (!a.IsSameCategory(b))
        {
            if (a.IsItem())
            {
                return 1;
            }
            else if (a.IsEquip())
            {
                if (b.IsItem())
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            else if (a.IsStuff())
            {
                if (b.IsCardScrap())
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }

        // Items sort by value, then by ID, both ascending.
        if (a.IsItem()) 
        {
            if (itemAData.value > itemBData.value)
            {
                return 1;
            }
            else if (itemAData.value < itemBData.value)
            {
                return -1;
            }

            if (itemAData.id > itemBData.id)
            {
                return 1;
            }
            else if (itemAData.id < itemBData.id)
            {
                return -1;
            }
            return 0;
        }
        else if (a.IsEquip())
        {
            // Equipment sorts by row star ascending, then by itemType descending (a lower type
            // goes later), then by quality and ID ascending.
            if (itemAData.star > itemBData.star)
            {
                return 1;
            }
            else if (itemAData.star < itemBData.star)
            {
                return -1;
            }

            if (itemAData.itemType < itemBData.itemType)
            {
                return 1;
            }
            else if (itemAData.itemType > itemBData.itemType)
            {
                return -1;
            }

            if (itemAData.quality > itemBData.quality)
            {
                return 1;
            }
            else if (itemAData.quality < itemBData.quality)
            {
                return -1;
            }

            if (itemAData.id > itemBData.id)
            {
                return 1;
            }
            else if (itemAData.id < itemBData.id)
            {
                return -1;
            }
        }
        else if (a.IsStuff())
        {
            // Stuff sorts by value, then by ID, both ascending.
            if (itemAData.value > itemBData.value)
            {
                return 1;
            }
            else if (itemAData.value < itemBData.value)
            {
                return -1;
            }
            if (itemAData.id > itemBData.id)
            {
                return 1;
            }
            else if (itemAData.id < itemBData.id)
            {
                return -1;
            }
            return 0;
        }
        
        // Same-category pairs with no rule above compare as equal.
        return 0;
    }
    #endregion

    /// <summary>
    /// Called by both Init overloads after the star slots are set. Its body is empty, so it changes
    /// no state.
    /// </summary>
    private void IntensifyWeapon()
    {

    }
}
