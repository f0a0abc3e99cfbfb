/*
 * Pairs a static card table row (cardData, found in Init by the save record's id) with the card's
 * mutable save record (itemSaveInfo), and turns both into four combat attribute totals. Init must
 * run first: it copies skills, partner suit rows and gifts, then calls ResetAttr. ResetAttr layers
 * base stats, advance level, partner bonuses, card level, star multiplier, awakening, training and
 * god-weapon bonuses into advAttr. ResetGodWeaponAttr and GetGodIntensifyLevelByExp supply the
 * god-weapon part and hand their arrays to Player.Instance.PPTL. GetExp raises the level,
 * recomputes the attributes around an unequip and re-equip, and may advance the new-player guide.
 * CompareTo orders cards for listing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// IComparable&lt;Card&gt; lets a List&lt;Card&gt;.Sort call CompareTo to order the cards.
/// </summary>
public class Card : BaseItem, System.IComparable<Card>
{
    /// <summary>
    /// Holds null until Init finds a matching row. Every table-backed property below dereferences
    /// it.
    /// </summary>
    private CardData cardData;

    /// <summary>
    /// Read by GetExp and CompareTo. Nothing in this class assigns it.
    /// </summary>
    public bool isEquip = false;
    /// <summary>
    /// Assigned only in ResetAttr. It is reset to false whenever the card has a god weapon ID other
    /// than -1, and set to true once an active save record has been applied.
    /// </summary>
    public bool godWeaponState = false; //是否已激活神兵

    /// <summary>
    /// Three base values taken from the table columns baseAttrVal0 to 2, with the advance-level
    /// ldr, war and lnt added in ResetAttr. Index 0 feeds the hp slot; indexes 1 and 2 feed the
    /// attack and defence slots.
    /// </summary>
    public float[] baseAttrVal = new float[3] { 0, 0, 0 };

    /// <summary>
    /// The four attribute totals ResetAttr produces. Slots 0 to 3 are built from the hp, atk, pdef
    /// and mdef columns of each table in that order.
    /// </summary>
    public AttrData[] advAttr = new AttrData[4];
    /// <summary>
    /// Three skill IDs copied from the table row in Init.
    /// </summary>
    public int[] skill = new int[3];
    /// <summary>
    /// Four suit rows looked up in Init. ResetAttr calls GetAttrID on every entry whose partner
    /// level is above zero.
    /// </summary>
    public SuitData[] patrner = new SuitData[4] { null, null, null, null };
    /// <summary>
    /// Fifteen gift values copied in order from gift0 to gift14 in Init.
    /// </summary>
    public int[] gift = new int[15];
    /// <summary>
    /// Rebuilt in ResetAttr as godWeaponAdvAttr[i] plus the flat star value in godWeaponStarAttr[4
    /// + i].
    /// </summary>
    public AttrData[] addGodWeaponAttr = new AttrData[4]; //神兵激活附加属性
    /// <summary>
    /// Filled by ResetGodWeaponAttr from the weapon row's four attributes, scaled by the intensify
    /// level.
    /// </summary>
    public AttrData[] godWeaponAdvAttr = new AttrData[4];   //神兵品阶属性
    /// <summary>
    /// Slots 0 to 3 are summed into the percentage bonuses in ResetAttr. Slots 4 to 7 are added as
    /// flat values through addGodWeaponAttr.
    /// </summary>
    public AttrData[] godWeaponStarAttr = new AttrData[8];  //神兵星级属性
    /// <summary>
    /// Stays -1 until ResetGodWeaponAttr applies an active record, then holds its star level.
    /// </summary>
    public int godWeaponLevel = -1;   //神兵星级
    /// <summary>
    /// The god weapon record that the parameterless ResetAttr passes on. A fresh instance is used
    /// until something replaces it.
    /// </summary>
    public GodWeaponSaveInfo godWeaponInfo = new GodWeaponSaveInfo();
    /// <summary>
    /// One intensify list per weapon quality. Each GetGodIntensifyLevelByExp call overwrites all
    /// three from DataTableManager, so these hold no state of their own.
    /// </summary>
    private List<godweaponIntensifyData> godweaponIntensifyDataList1 = new List<godweaponIntensifyData>();
    private List<godweaponIntensifyData> godweaponIntensifyDataList2 = new List<godweaponIntensifyData>();
    private List<godweaponIntensifyData> godweaponIntensifyDataList3 = new List<godweaponIntensifyData>();

    /// <summary>
    /// The read-only properties from here through valuable forward to the table row. They throw
    /// NullReferenceException if read before a successful Init.
    /// </summary>
    public override int ID
    {
        get
        {
            return cardData.id;
        }
    }
    public override ITEMTYPE TYPE
    {
        get
        {
            return cardData.itemType;
        }
    }
    public int icon
    {
        get
        {
            return cardData.icon;
        }
    }
    public int name
    {
        get
        {
            return cardData.name;
        }
    }
    public byte attackType
    {
        get
        {
            return cardData.attackType;
        }
    }
    public int quality
    {
        get
        {
            return cardData.quality;
        }
    }
    public int description
    {
        get
        {
            return cardData.description;
        }
    }
    public int STAR
    {
        get
        {
            return cardData.star;
        }
    }
    public int PointCost
    {
        get
        {
            return cardData.pointCost;
        }
    }
	public int SkillPoint
	{
		get
		{
			return cardData.skillpoint;
		}
	}
    public int nation
    {
        get
        {
            return cardData.nation;
        }
    }
	public int levelMax
	{
		get
		{
			return cardData.levelMax;
		}
	}
	public int advLevelMax
	{
		get
		{
			return cardData.advLevelMax;
		}
	}
	public int stoneNeed
	{
		get
		{
			return cardData.stoneNeed;
		}
	}
	public int stoneConvert
	{
		get
		{
			return cardData.stoneConvert;
		}
	}
	public int superSkill
	{
		get
		{
			return cardData.superskillid;
		}
	}
    public string cardAudio
    {
        get
        {
            return cardData.audio;
        }
    }
    public int cardType
    {
        get
        {
            return cardData.cardType;
        }
    }
    public int dpInTips
    {
        get
        {
            return cardData.dpInTips;
        }
    }
    public int godWeapon
    {
        get
        {
            return cardData.godweaponID;
        }
    }
    public int valuable
    {
        get
        {
            return cardData.value;
        }
    }
    /// <summary>
    /// The properties from here on read and write itemSaveInfo directly. No setter calls ResetAttr,
    /// so advAttr stays as it was until ResetAttr runs again.
    /// </summary>
    public int cardLevel
    {
        get
        {
            return itemSaveInfo.cardLevel;
        }
        set
        {
            itemSaveInfo.cardLevel = value;
        }
    }
    public int cardExp
    {
        get
        {
            return itemSaveInfo.cardExp;
        }
        set
        {
            itemSaveInfo.cardExp = value;
        }
    }
	public int cardAdvLevel
	{
		get
		{
			return itemSaveInfo.cardAdvLevel;
		}
		set
		{
			itemSaveInfo.cardAdvLevel = value;
		}
	}
    public int cardSkillLevel
    {
        get
        {
            return itemSaveInfo.cardSkillLevel;
        }
        set
        {
            itemSaveInfo.cardSkillLevel = value;
        }
    }
    public bool haveCard
    {
        get
        {
            return itemSaveInfo.haveCard;
        }
        set
        {
            itemSaveInfo.haveCard = value;
        }
    }
	/// <summary>
	/// Read-only view of the record's panelPos. CompareTo orders equipped cards by it in ascending
	/// order.
	/// </summary>
	public int equipPos
	{
		get
		{
			return itemSaveInfo.panelPos;
		}
	}
    /// <summary>
    /// These three cost properties pass straight through to the save record, with no checks.
    /// </summary>
    public int IntensifyCost
    {
        get { return itemSaveInfo.intensifyCost; }
        set { itemSaveInfo.intensifyCost = value; }
    }
    public int TrainCost1
    {
        get { return itemSaveInfo.trainCost1; }
        set { itemSaveInfo.trainCost1 = value; }
    }
    public int TrainCost2
    {
        get { return itemSaveInfo.trainCost2; }
        set { itemSaveInfo.trainCost2 = value; }
    }

    /// <summary>
    /// Pre-allocates every AttrData so that ResetAttr and ResetGodWeaponAttr can write type and
    /// value into the slots without null checks.
    /// </summary>
    public Card()
    {
        for (int i = 0; i < 4; i++)
        {
            advAttr[i] = new AttrData();
        }
        for (int i = 0; i < 4; i++)
        {
            godWeaponAdvAttr[i] = new AttrData();
            addGodWeaponAttr[i] = new AttrData();
        }
        for (int i = 0; i < 8; i++)
        {
            godWeaponStarAttr[i] = new AttrData();
        }
    }

    /// <summary>
    /// Re-runs the full setup against the record the card already holds.
    /// </summary>
    public bool Init()
    {
        return Init(itemSaveInfo);
    }
    public bool Init(ItemSaveInfo cardInfo)
    {
        // The record is stored before the lookup. After a failed lookup the new record is kept
        // while cardData keeps its previous value, which is null on a new card.
        itemSaveInfo = cardInfo;

        // Returns false and logs the id when the table has no row for it. Callers must check the
        // result before using the card.
        CardData data = DataTableManager.Instance.GetCardDataByID(itemSaveInfo.id);
        if (data == null)
        {
            Debug.LogWarning("Can't find this Card Info " + itemSaveInfo.id.ToString());
            return false;
        }
        else
        {
            cardData = data;
            skill[0] = cardData.skill0;
            skill[1] = cardData.skill1;
            skill[2] = cardData.skill2;

            // A suit lookup may give null for an ID it cannot find. ResetAttr later calls
            // GetAttrID on an entry only when that partner's level is above zero.
            patrner[0] = DataTableManager.Instance.GetSuitDataByID(cardData.patrner0);
            patrner[1] = DataTableManager.Instance.GetSuitDataByID(cardData.patrner1);
            patrner[2] = DataTableManager.Instance.GetSuitDataByID(cardData.patrner2);
            patrner[3] = DataTableManager.Instance.GetSuitDataByID(cardData.patrner3);

            gift[0] = cardData.gift0;
            gift[1] = cardData.gift1;
            gift[2] = cardData.gift2;
            gift[3] = cardData.gift3;
            gift[4] = cardData.gift4;
            gift[5] = cardData.gift5;
            gift[6] = cardData.gift6;
            gift[7] = cardData.gift7;
            gift[8] = cardData.gift8;
            gift[9] = cardData.gift9;
            gift[10] = cardData.gift10;
            gift[11] = cardData.gift11;
            gift[12] = cardData.gift12;
            gift[13] = cardData.gift13;
            gift[14] = cardData.gift14;
            // Runs last, because ResetAttr reads cardData and the patrner array filled just above.
            ResetAttr();

            return true;
        }
    }

    /// <summary>
    /// The count comes from the player, keyed by this card's ID. CompareTo and ShouldHide depend on
    /// it.
    /// </summary>
    public int StoneNum()
    {
        return Player.Instance.GetStoneNumByCardID(ID);
    }

    /// <summary>
    /// Computes advAttr from explicit values, so a caller can preview other levels without changing
    /// the save record. tempPatrnerLevel must hold at least four entries. The step order matters:
    /// only the flat parts added before the star step are multiplied by the star, and all
    /// percentages are applied last.
    /// </summary>
    public void ResetAttr(int tempLevel, int tempStar, int tempAdvLevel, int tempSkillLevel, int[] tempPatrnerLevel, GodWeaponSaveInfo godWeaponInfo = null)
    {
        // With no table manager, it returns without touching any attribute.
        if (DataTableManager.Instance == null)
        {
            return;
        }
        baseAttrVal[0] = cardData.baseAttrVal0;
        baseAttrVal[1] = cardData.baseAttrVal1;
        baseAttrVal[2] = cardData.baseAttrVal2;

        // The base formula is hp = base0 × 3, defences = base1 × 0.2 and base2 × 0.2. For example,
        // base values 10, 20 and 30 with attackType 1 give 30, 10, 4 and 6.
        advAttr[0].type = ENUM_EFFECTTYPE.EFFECTTYPE_BEGIN;
        advAttr[0].value = baseAttrVal[0] * 3.0f;
        advAttr[1].type = ENUM_EFFECTTYPE.EFFECTTYPE_ATK_A_2;

        // attackType 1 takes attack from base value 1; attackType 2 takes it from base value 2.
        if (attackType == 1)
        {
            advAttr[1].value = baseAttrVal[1] * 0.5f;
        }
        else if (attackType == 2)
        {
            advAttr[1].value = baseAttrVal[2] * 0.5f;
        }
        advAttr[2].type = ENUM_EFFECTTYPE.EFFECTTYPE_PDEF_A_4;
        advAttr[2].value = baseAttrVal[1] * 0.2f;
        advAttr[3].type = ENUM_EFFECTTYPE.EFFECTTYPE_MDEF_A_6;
        advAttr[3].value = baseAttrVal[2] * 0.2f;

        // The advance row adds ldr, war and lnt to the base values and then rewrites the four
        // slots with the row's flat stats on top. For example, base0 10 + ldr 5 with hp 100 gives
        // 100 + 15 × 3 = 145.
        if (tempAdvLevel > 0)
        {
            CardAdvLevel cardVal = DataTableManager.Instance.GetCardAdvLevel(tempAdvLevel);
            if (cardVal != null)
            {
                baseAttrVal[0] += cardVal.ldr;
                baseAttrVal[1] += cardVal.war;
                baseAttrVal[2] += cardVal.lnt;

                advAttr[0].value = cardVal.hp + baseAttrVal[0] * 3.0f;
                if (attackType == 1)
                {
                    advAttr[1].value = cardVal.atk + baseAttrVal[1] * 0.5f;
                }
                else if (attackType == 2)
                {
                    advAttr[1].value = cardVal.atk + baseAttrVal[2] * 0.5f;
                }
                advAttr[2].value = cardVal.pdef + baseAttrVal[1] * 0.2f;
                advAttr[3].value = cardVal.mdef + baseAttrVal[2] * 0.2f;
            }
        }

        // The percentage accumulators are in units of 1/10000. They are applied once, at the end,
        // to every flat source gathered before that point.
        float hpPercent = 0.0f;
        float atkPercent = 0.0f;
        float pdefPercent = 0.0f;
        float mdefPercent = 0.0f;
        // Each partner with a level above zero looks up an attribute row through its suit data.
        // Effect 1 adds to hp, 3 to atk, 5 to pdef and 7 to mdef. Any other effect except 769 is
        // ignored.
        for (int i = 0; i < 4; i++)
        {
            if (tempPatrnerLevel[i] > 0)
            {
                AdvAttrData attrData = DataTableManager.Instance.GetAdvAttrDataTable(patrner[i].GetAttrID(tempPatrnerLevel[i]));
                if (attrData != null)
                {
                    if (attrData.effect == 1)
                    {
                        hpPercent += attrData.value;
                    }
                    else if (attrData.effect == 3)
                    {
                        atkPercent += attrData.value;
                    }
                    else if (attrData.effect == 5)
                    {
                        pdefPercent += attrData.value;
                    }
                    else if (attrData.effect == 7)
                    {
                        mdefPercent += attrData.value;
                    }
                    else if (attrData.effect == 769)
                    {
                        pdefPercent += attrData.value;
                        mdefPercent += attrData.value;
                    }
                }
            }
        }
        // A level below 1 is logged and adds no level stats. The other steps still run.
        if (tempLevel < 1)
        {
            Debug.LogError("武将等级有误，ID：" + ID + "，Level：" + tempLevel);
        }
        else
        {
            // Each level stat is multiplied by this card's own coefficients, advAttrVal0 to 3. For
            // example, level hp 200 × coefficient 1.5 adds 300.
            CardLevel levelData = DataTableManager.Instance.GetCardLevel(tempLevel);
            if (levelData != null)
            {
                advAttr[0].value += levelData.hp * this.cardData.advAttrVal0;
                advAttr[1].value += levelData.atk * this.cardData.advAttrVal1;
                advAttr[2].value += levelData.pdef * this.cardData.advAttrVal2;
                advAttr[3].value += levelData.mdef * this.cardData.advAttrVal3;
            }
        }

        // Star 5 multiplies by 1.4, star 6 by 2 and star 7 by 8. Any other star leaves the value
        // at 1. For example, an hp of 500 at star 6 becomes 1000.
        float starmul = 1.0f;
        if( tempStar == 5 )
        {
            starmul = 1.4f;
        }
        else if( tempStar == 6)
        {
            starmul = 2.0f;
        }
        else if (tempStar == 7)
        {
            starmul = 8.0f;
        }
        advAttr[0].value *= starmul;
        advAttr[1].value *= starmul;
        advAttr[2].value *= starmul;
        advAttr[3].value *= starmul;

        // Awakening adds flat stats after the star multiplier, so they are not scaled by it. Its
        // percentage columns join the final percentage step.
        if (tempSkillLevel > 0)
        {
            CardAwakeData awakeData = DataTableManager.Instance.GetCardAwakeData(tempSkillLevel);
            if (awakeData != null)
            {
                advAttr[0].value += awakeData.hp;
                advAttr[1].value += awakeData.atk;
                advAttr[2].value += awakeData.pdef;
                advAttr[3].value += awakeData.mdef;
                hpPercent += awakeData.hpPer;
                atkPercent += awakeData.atkPer;
                pdefPercent += awakeData.pdefPer;
                mdefPercent += awakeData.mdefPer;
            }
        }
        // Trained values are added flat, after the star multiplier and before the percentages.
        advAttr[0].value += itemSaveInfo.trainHP;
        advAttr[1].value += itemSaveInfo.trainATK;
        advAttr[2].value += itemSaveInfo.trainPDEF;
        advAttr[3].value += itemSaveInfo.trainMDEF;

        //神兵百分比加成属性
        int weaponID = cardData.godweaponID;
        // A weapon ID of -1 means the card has no god weapon. When the parameter is left null, the
        // state stays false and the god-weapon steps are skipped.
        if (weaponID != -1)
        {
            godWeaponState = false;
            if(godWeaponInfo!=null && godWeaponInfo.activeState == 1)
            {
                // Must run before the loop below, which reads the arrays this call fills.
                ResetGodWeaponAttr(godWeaponInfo);

                godWeaponState = true;
                for (int i = 0; i < 4; i++)
                {
                    // A new AttrData is created on every call, replacing the object allocated in
                    // the constructor.
                    addGodWeaponAttr[i] = new AttrData();
                    addGodWeaponAttr[i].type = this.godWeaponAdvAttr[i].type;
                    addGodWeaponAttr[i].value = this.godWeaponAdvAttr[i].value + this.godWeaponStarAttr[4 + i].value;
                }
                // Star slots 0 to 3 feed the same percentage pool as the partner and awakening
                // bonuses.
                hpPercent += godWeaponStarAttr[0].value;
                atkPercent += godWeaponStarAttr[1].value;
                pdefPercent += godWeaponStarAttr[2].value;
                mdefPercent += godWeaponStarAttr[3].value;

                advAttr[0].value += addGodWeaponAttr[0].value;
                advAttr[1].value += addGodWeaponAttr[1].value;
                advAttr[2].value += addGodWeaponAttr[2].value;
                advAttr[3].value += addGodWeaponAttr[3].value;
            }
        }

        // Applies each pool once. For example, an hp of 1000 with an hpPercent of 500 becomes 1000
        // + 1000 × 500 / 10000 = 1050.
        advAttr[0].value += advAttr[0].value * hpPercent / 10000.0f;
        advAttr[1].value += advAttr[1].value * atkPercent / 10000.0f;
        advAttr[2].value += advAttr[2].value * pdefPercent / 10000.0f;
        advAttr[3].value += advAttr[3].value * mdefPercent / 10000.0f;
    }
    /// <summary>
    /// Uses the current save values, the partner levels from the record and the card's own god
    /// weapon record.
    /// </summary>
    public void ResetAttr()
    {
        ResetAttr(cardLevel, STAR, cardAdvLevel, cardSkillLevel, GetPatrnerLevel(), godWeaponInfo);
    }
    /// <summary>
    /// Does nothing unless the weapon row exists and the record's activeState is 1.
    /// </summary>
    public void ResetGodWeaponAttr(GodWeaponSaveInfo info)
    {
        int weaponID = cardData.godweaponID;
        godweaponData godWeaponData = DataTableManager.Instance.GetgodweaponDataByID(weaponID);
        if (godWeaponData != null)
        {
            if (info.activeState == 1)
            {
                // The star level is stored even if no star row is found later.
                int starLevel = info.starLevel;
                godWeaponLevel = starLevel;
                int SoulPoint = info.intensifyExp;
                int quality = info.quality;
                // Intensify experience is turned into a level. A level of 0, or -1 for an
                // unhandled quality, makes the per-level loop below run zero times.
                int intensifyLevel = GetGodIntensifyLevelByExp(quality, SoulPoint);
                godWeaponAdvAttr[0].type = (ENUM_EFFECTTYPE)godWeaponData.attributeID1;
                // Each base value is scaled as value + value × factor × level. For example, 100
                // with a factor of 0.1 at level 3 gives 130.
                godWeaponAdvAttr[0].value = godWeaponData.attributeValue1 + godWeaponData.attributeValue1 * GameConfigManager.gameConfig.godWeaponInsentifyAddAtributeFacor*intensifyLevel;
                godWeaponAdvAttr[1].type = (ENUM_EFFECTTYPE)godWeaponData.attributeID2;
                godWeaponAdvAttr[1].value =godWeaponData.attributeValue2+godWeaponData.attributeValue2 * GameConfigManager.gameConfig.godWeaponInsentifyAddAtributeFacor*intensifyLevel;
                godWeaponAdvAttr[2].type = (ENUM_EFFECTTYPE)godWeaponData.attributeID3;
                godWeaponAdvAttr[2].value = godWeaponData.attributeValue3+godWeaponData.attributeValue3 * GameConfigManager.gameConfig.godWeaponInsentifyAddAtributeFacor*intensifyLevel;
                godWeaponAdvAttr[3].type = (ENUM_EFFECTTYPE)godWeaponData.attributeID4;
                godWeaponAdvAttr[3].value = godWeaponData.attributeValue4+godWeaponData.attributeValue4 * GameConfigManager.gameConfig.godWeaponInsentifyAddAtributeFacor * intensifyLevel;

                // Adds each intensify row from level 1 up to the current level. A column counts
                // only when its attribute ID equals that slot's type, and missing rows are
                // skipped.
                for (int i = 1; i < intensifyLevel+1; i++)
                {
                    godweaponIntensifyData intensifyData = DataTableManager.Instance.GetgodweaponIntensifyDataByQualityAndLV(quality, i);
                    if (intensifyData != null)
                    {
                        if (intensifyData.increaseArributeID1 == (int)godWeaponAdvAttr[0].type)
                        {
                            godWeaponAdvAttr[0].value += intensifyData.increaseArributeValue1;
                        }
                        if (intensifyData.increaseArributeID2 == (int)godWeaponAdvAttr[1].type)
                        {
                            godWeaponAdvAttr[1].value += intensifyData.increaseArributeValue2;
                        }
                        if (intensifyData.increaseArributeID3 == (int)godWeaponAdvAttr[2].type)
                        {
                            godWeaponAdvAttr[2].value += intensifyData.increaseArributeValue3;
                        }
                        if (intensifyData.increaseArributeID4 == (int)godWeaponAdvAttr[3].type)
                        {
                            godWeaponAdvAttr[3].value += intensifyData.increaseArributeValue4;
                        }
                    }
                }

                // The eight star slots are reset to fixed types with zero values, so the rows
                // below start from scratch on every call.
                godWeaponStarAttr[0].type = ENUM_EFFECTTYPE.EFFECTTYPE_HPMax_M_1;
                godWeaponStarAttr[0].value = 0;
                godWeaponStarAttr[1].type = ENUM_EFFECTTYPE.EFFECTTYPE_ATK_M_3;
                godWeaponStarAttr[1].value = 0;
                godWeaponStarAttr[2].type = ENUM_EFFECTTYPE.EFFECTTYPE_PDEF_M_5;
                godWeaponStarAttr[2].value = 0;
                godWeaponStarAttr[3].type = ENUM_EFFECTTYPE.EFFECTTYPE_MDEF_M_7;
                godWeaponStarAttr[3].value = 0;
                godWeaponStarAttr[4].type = ENUM_EFFECTTYPE.EFFECTTYPE_BEGIN;
                godWeaponStarAttr[4].value = 0;
                godWeaponStarAttr[5].type = ENUM_EFFECTTYPE.EFFECTTYPE_ATK_A_2;
                godWeaponStarAttr[5].value = 0;
                godWeaponStarAttr[6].type = ENUM_EFFECTTYPE.EFFECTTYPE_PDEF_A_4;
                godWeaponStarAttr[6].value = 0;
                godWeaponStarAttr[7].type = ENUM_EFFECTTYPE.EFFECTTYPE_MDEF_A_6;
                godWeaponStarAttr[7].value = 0;

                //根据品阶及star获取星级对应属性
                for (int i = 1; i < starLevel + 1; i++)
                {
                    // Sums the star rows from 1 up to starLevel for this quality. Each of the
                    // eight increase columns counts only when its ID matches the fixed type of its
                    // slot.
                    godweaponStarData startData = DataTableManager.Instance.GetgodweaponStarDataByQualityAndStar(quality,i);
                    if (startData != null)
                    {
                        if (startData.increaseArributeID1 == (int)godWeaponStarAttr[0].type)
                        {
                            godWeaponStarAttr[0].value += startData.increaseArributeValue1;
                        }
                        if (startData.increaseArributeID2 == (int)godWeaponStarAttr[1].type)
                        {
                            godWeaponStarAttr[1].value += startData.increaseArributeValue2;
                        }
                        if (startData.increaseArributeID3 == (int)godWeaponStarAttr[2].type)
                        {
                            godWeaponStarAttr[2].value += startData.increaseArributeValue3;
                        }
                        if (startData.increaseArributeID4 == (int)godWeaponStarAttr[3].type)
                        {
                            godWeaponStarAttr[3].value += startData.increaseArributeValue4;
                        }

                        if (startData.increaseArributeID5 == (int)godWeaponStarAttr[4].type)
                        {
                            godWeaponStarAttr[4].value += startData.increaseArributeValue5;
                        }
                        if (startData.increaseArributeID6 == (int)godWeaponStarAttr[5].type)
                        {
                            godWeaponStarAttr[5].value += startData.increaseArributeValue6;
                        }
                        if (startData.increaseArributeID7 == (int)godWeaponStarAttr[6].type)
                        {
                            godWeaponStarAttr[6].value += startData.increaseArributeValue7;
                        }
                        if (startData.increaseArributeID8 == (int)godWeaponStarAttr[7].type)
                        {
                            godWeaponStarAttr[7].value += startData.increaseArributeValue8;
                        }
                    }
                }
                // Array references are assigned, not copied, so later writes by this card show up
                // through PPTL. The last card to call this sets what PPTL holds.
                Player.Instance.PPTL.godWeaponAdvAttr = godWeaponAdvAttr;
                Player.Instance.PPTL.godWeaponStarAttr = godWeaponStarAttr;
            }

        }


    }

    /// <summary>
    /// Selects the list for the quality: Orange uses list 1, Red list 2 and Purple list 3. For
    /// example, with exp thresholds 100, 250 and 450 at levels 1 to 3, 50 gives 0, 300 gives 2 and
    /// 500 gives the top result.
    /// </summary>
    public int GetGodIntensifyLevelByExp(int quality,int intensifyExp) 
    {
        godweaponIntensifyDataList1 = DataTableManager.Instance.godweaponIntensifyDataList1;
        godweaponIntensifyDataList2 = DataTableManager.Instance.godweaponIntensifyDataList2;
        godweaponIntensifyDataList3 = DataTableManager.Instance.godweaponIntensifyDataList3;
        // Returned only when the quality matches none of the three handled values.
        int intensifyLevel = -1;
        if (quality == (int)GodWeaponQuality.GodWeaponQuality_Orange)
        {
            // Indexing [0] and Count - 1 requires a non-empty list. The scan below expects exp
            // values in ascending order.
            if (intensifyExp < DataTableManager.Instance.GetgodweaponIntensifyDataByID(godweaponIntensifyDataList1[0].id).exp)
            {
                return 0;
            }
            else if (intensifyExp >=DataTableManager.Instance.GetgodweaponIntensifyDataByID(godweaponIntensifyDataList1[godweaponIntensifyDataList1.Count-1].id).exp)
            {
                return godweaponIntensifyDataList1.Count;
            }
            else
            {
                // Finds the pair of neighbouring rows whose exp range [exp_i, exp_i+1) contains
                // the value, and returns the lower row's level.
                for (int i = 0; i < godweaponIntensifyDataList1.Count - 1; i++)
                {
                    godweaponIntensifyData intensifyData = DataTableManager.Instance.GetgodweaponIntensifyDataByID(godweaponIntensifyDataList1[i].id);
                    godweaponIntensifyData intensifyData1 = DataTableManager.Instance.GetgodweaponIntensifyDataByID(godweaponIntensifyDataList1[i + 1].id);
                    if (intensifyData.exp <= intensifyExp && intensifyExp < intensifyData1.exp)
                    {
                        return intensifyData.level;
                    }
                }
            }
        }
        else if (quality == (int)GodWeaponQuality.GodWeaponQuality_Red)
        {
            if (intensifyExp < DataTableManager.Instance.GetgodweaponIntensifyDataByID(godweaponIntensifyDataList2[0].id).exp)
            {
                return 0;
            }
            else if (intensifyExp >= DataTableManager.Instance.GetgodweaponIntensifyDataByID(godweaponIntensifyDataList2[godweaponIntensifyDataList2.Count - 1].id).exp)
            {
                return godweaponIntensifyDataList2[godweaponIntensifyDataList2.Count-1].level;
            }
            else
            {
                for (int i = 0; i < godweaponIntensifyDataList2.Count - 1; i++)
                {
                    godweaponIntensifyData intensifyData = DataTableManager.Instance.GetgodweaponIntensifyDataByID(godweaponIntensifyDataList2[i].id);
                    godweaponIntensifyData intensifyData1 = DataTableManager.Instance.GetgodweaponIntensifyDataByID(godweaponIntensifyDataList2[i + 1].id);
                    if (intensifyData.exp <= intensifyExp && intensifyExp < intensifyData1.exp)
                    {
                        return intensifyData.level;
                    }
                }
            }
        }
        else if (quality == (int)GodWeaponQuality.GodWeaponQuality_Purple)
        {
            if (intensifyExp < DataTableManager.Instance.GetgodweaponIntensifyDataByID(godweaponIntensifyDataList3[0].id).exp)
            {
                return 0;
            }
            else if (intensifyExp >= DataTableManager.Instance.GetgodweaponIntensifyDataByID(godweaponIntensifyDataList3[godweaponIntensifyDataList3.Count - 1].id).exp)
            {
                return godweaponIntensifyDataList3[godweaponIntensifyDataList3.Count - 1].level;
            }
            else
            {
                for (int i = 0; i < godweaponIntensifyDataList3.Count - 1; i++)
                {
                    godweaponIntensifyData intensifyData = DataTableManager.Instance.GetgodweaponIntensifyDataByID(godweaponIntensifyDataList3[i].id);
                    godweaponIntensifyData intensifyData1 = DataTableManager.Instance.GetgodweaponIntensifyDataByID(godweaponIntensifyDataList3[i + 1].id);
                    if (intensifyData.exp <= intensifyExp && intensifyExp < intensifyData1.exp)
                    {
                        return intensifyData.level;
                    }
                }
            }
        }
        return intensifyLevel;
    }
    /// <summary>
    /// Index 0 to 3 maps to the four stored partner levels. Any other index gives -1.
    /// </summary>
    public int GetPatrnerLevel(int index)
    {
        switch (index)
        {
            case 0:
                {
                    return itemSaveInfo.patrnerLevel0;
                }
            case 1:
                {
                    return itemSaveInfo.patrnerLevel1;
                }
            case 2:
                {
                    return itemSaveInfo.patrnerLevel2;
                }
            case 3:
                {
                    return itemSaveInfo.patrnerLevel3;
                }
        }
        return -1;
    }
    /// <summary>
    /// Always returns four entries, which matches the four-partner loop in ResetAttr.
    /// </summary>
    public int[] GetPatrnerLevel()
    {
        int[] tempLevel = new int[4];
        for (int i = 0; i < 4; i++)
        {
            tempLevel[i] = GetPatrnerLevel(i);
        }
        return tempLevel;
    }
  
    /// <summary>
    /// Sort order: first, unowned cards with enough stones to obtain, by higher star and then icon
    /// name; then equipped cards by slot; then owned cards by higher quality, then advance level,
    /// then icon name; last, the other unowned cards by stone progress, star and icon name. Only an
    /// equal ID returns 0 before the grouping.
    /// </summary>
    public int CompareTo(Card other)
    {
        if (ID == other.ID)
        {
            return 0;
        }

        // Both icon names are fetched up front for the tie-breaks. The icon table must return a
        // row for both cards.
        string icon1 = DataTableManager.Instance.GetIconDataByID(icon).name;
        string icon2 = DataTableManager.Instance.GetIconDataByID(other.icon).name;

		// A card that is not owned but has at least stoneNeed stones sorts ahead of every card
		// outside this group.
		if (!haveCard && StoneNum() >= cardData.stoneNeed)
		{
			if (!other.haveCard && other.StoneNum() >= other.cardData.stoneNeed)
			{
				if (STAR > other.STAR)
				{
					return -1;
				}
				else if (STAR < other.STAR)
				{
					return 1;
				}
				else
				{
					return icon1.CompareTo(icon2);
				}
			}
			else
			{
				return -1;
			}
		}
		else if (!other.haveCard && other.StoneNum() >= other.cardData.stoneNeed)
		{
			return 1;
		}
		else
		{
			if (isEquip && !other.isEquip)
			{
				return -1;
			}
			else if (!isEquip && other.isEquip)
			{
				return 1;
			}
			else if (isEquip && other.isEquip)
			{
				// Equipped cards sort by ascending slot. Equal slots return 1.
				if (equipPos < other.equipPos)
				{
					return -1;
				}
				else
				{
					return 1;
				}
			}
			else if (haveCard && !other.haveCard)
			{
				return -1;
			}
			else if (!haveCard && other.haveCard)
			{
				return 1;
			}
			else if (haveCard && other.haveCard)
			{
                // Among owned cards, higher quality comes first, then higher advance level.
                if (quality > other.quality)
                {
                    return -1;
                }
                else if (quality < other.quality)
                {
                    return 1;
                }
                else if (cardAdvLevel > other.cardAdvLevel)
				{
					return -1;
				}
				else if (cardAdvLevel < other.cardAdvLevel)
				{
					return 1;
				}
                return icon1.CompareTo(icon2);
			}
			else if (!haveCard && !other.haveCard)
			{
				// Stone progress is stones divided by stoneNeed. For example, 25 of 50 is 0.5, and
				// the larger ratio sorts first.
				float value1 = (float)StoneNum() / (float)cardData.stoneNeed;
				float value2 = (float)other.StoneNum() / (float)other.cardData.stoneNeed;
				if (value1 < value2)
				{
					return 1;
				}
				else if (value1 > value2)
				{
					return -1;
				}
				else if (STAR < other.STAR)
				{
					return 1;
				}
				else if (STAR > other.STAR)
				{
					return -1;
				}
				else
				{
					return icon1.CompareTo(icon2);
				}
			}
			else
			{
				Debug.LogError("武将信息有误，排序失败!");
				return 0;
			}
		}
    }

    private void LevelUp()
    {

    }

    /// <summary>
    /// Adds experience and may raise several levels in one call, capped by both the card's levelMax
    /// and the player's level.
    /// </summary>
    public void GetExp(int nExp)
    {
        // A hard limit: at level 100 or above no experience is taken.
        if (cardLevel >= 100)
        {
            return;
        }
        CardLevel ldata = DataTableManager.Instance.GetCardLevel(cardLevel);
        if(ldata==null)
        {
            return;
        }
        int oldLevel = cardLevel;
        int tempExp = nExp;
        // When Player.Instance is present, the cap is the lower of the card's levelMax and the
        // player's level.
        int limitLevel = levelMax;
        if (Player.Instance && limitLevel > Player.Instance.LEVEL)
        {
            limitLevel = Player.Instance.LEVEL;
        }
        // For example, with cardExp 30, nExp 250 and thresholds of 100 then 120 then 150: 250 - 70
        // leaves 180 at the next level, 180 - 120 leaves 60 at the level after, and 60 < 150 stops
        // the loop with cardExp 60.
        while (tempExp > 0 && cardLevel < limitLevel)
        {
            if (cardExp + tempExp < ldata.exp)
            {
                break;
            }
            else
            {
                // The threshold row is fetched again for the new level on each pass.
                tempExp -= (ldata.exp - cardExp);
                cardExp = 0;
                cardLevel++;

                ldata = DataTableManager.Instance.GetCardLevel(cardLevel);
            }
        }
        // The leftover experience is added to the current level's progress.
        cardExp += tempExp;
        // At the cap, progress is cleared, so surplus experience is lost.
        if (cardLevel >= limitLevel)
        {
            cardExp = 0;
        }

        // 如果升级		属性更新，这将影响部队总属性
        if (cardLevel != oldLevel)
        {
            LevelUp();
            // The card is removed from its slot while advAttr still holds the old values and is
            // put back at the slot returned by TackOffItem after ResetAttr. Keep this order when
            // changing the code.
            bool tempEquip = isEquip;
            int tempPos = -1;
            if (tempEquip)
            {
                tempPos = Player.Instance.TackOffItem(this);
            }
            ResetAttr();
            if (tempEquip)
            {
                Player.Instance.PutOnItem(this, tempPos);
            }

            //新手升级引导  开放升级提示
            if (Player.Instance.IsCardCouldAdvLevelUp(this, true) && Player.Instance.LEVEL >= GameConfigManager.gameConfig.openCardAddLevel &&
                !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_CardAddLevel))
            {
                // Only the first matching branch in this chain runs. If the current guide step is
                // at or before Step_Defend3, it is saved as LastPlayerGuide and sent before the
                // guide moves on.
                if (Player.Instance.NewPlayerGuide <=GuideStep.Step_Defend3)
                {
                    Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
                    Messages.LastPlayerGuideMsg lastMsg = new Messages.LastPlayerGuideMsg();
                    lastMsg.guideID = (int)Player.Instance.LastPlayerGuide;
                    NetworkManager.Instance.lastPlayerGuid.SendMessage(lastMsg);
                }
                // The new step is stored locally and then sent to the server in a
                // NewPlayerGuideMsg.
                Player.Instance.NewPlayerGuide = GuideStep.Step_CardAddLevel;

                Messages.NewPlayerGuideMsg  message= new Messages.NewPlayerGuideMsg();
                message.guideID = (int)Player.Instance.NewPlayerGuide;
                NetworkManager.Instance.newPlayerGuid.SendMessage(message);
            }
            else if (MainMenuPanel.Instance.IsCardCouldFeed(this,true) && Player.Instance.LEVEL >= GameConfigManager.gameConfig.openCardFeedLevel &&
                !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_CardFeed))
            {
                if (Player.Instance.NewPlayerGuide <= GuideStep.Step_Defend3)
                {
                    Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
                    Messages.LastPlayerGuideMsg lastMsg = new Messages.LastPlayerGuideMsg();
                    lastMsg.guideID = (int)Player.Instance.LastPlayerGuide;
                    NetworkManager.Instance.lastPlayerGuid.SendMessage(lastMsg);
                }
                Player.Instance.NewPlayerGuide = GuideStep.Step_CardFeed;

                Messages.NewPlayerGuideMsg message = new Messages.NewPlayerGuideMsg();
                message.guideID = (int)Player.Instance.NewPlayerGuide;
                NetworkManager.Instance.newPlayerGuid.SendMessage(message);
            }
            else if (Player.Instance.IsCardCouldAwake(this, true) && Player.Instance.LEVEL >= GameConfigManager.gameConfig.openCardAwakeLevel &&
                !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_CardAwake))
            {
                if (Player.Instance.NewPlayerGuide <= GuideStep.Step_Defend3)
                {
                    Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
                    Messages.LastPlayerGuideMsg lastMsg = new Messages.LastPlayerGuideMsg();
                    lastMsg.guideID = (int)Player.Instance.LastPlayerGuide;
                    NetworkManager.Instance.lastPlayerGuid.SendMessage(lastMsg);
                }
                Player.Instance.NewPlayerGuide = GuideStep.Step_CardAwake;

                Messages.NewPlayerGuideMsg message = new Messages.NewPlayerGuideMsg();
                message.guideID = (int)Player.Instance.NewPlayerGuide;
                NetworkManager.Instance.newPlayerGuid.SendMessage(message);
            }
        }
    }
    /// <summary>
    /// Hides a card only when it is not owned and the player has no stones for it.
    /// </summary>
    public bool ShouldHide()
    {   
        if (!haveCard && StoneNum() <= 0)
        {
            return true;
        }
        return false;
    }
}
