/*
 * Holds the save record of one item, equipment piece or card as plain public fields, plus a
 * wrapper object for a list of such records.
 */
using System.Collections.Generic;

//物品、装备、卡牌的存档信息
public class ItemSaveInfo
{
    public int id;
    public string mongodbID;
    public int curNum;
    public int panelPos;            //装备位置，-1 为背包
    public int baseLevel;           //强化等级
    public int advLevel;            //精炼等级
    public int auenchexp;           //升星经验
    public string auenchcastinfo;
    public int intensifyCost;
    public int cardLevel;
    public int cardExp;
    public int cardAdvLevel;
    public int cardSkillLevel;
    public bool haveCard;
    public int patrnerLevel0;
    public int patrnerLevel1;
    public int patrnerLevel2;
    public int patrnerLevel3;
    public int trainHP;
    public int trainATK;
    public int trainPDEF;
    public int trainMDEF;
    public int trainCost1;
    public int trainCost2;

    /// <summary>
    /// MemberwiseClone makes a shallow copy. Every field is a value type or an immutable string, so
    /// the copy shares nothing that can change.
    /// </summary>
    public ItemSaveInfo Clone()
    {
        return (ItemSaveInfo)MemberwiseClone();
    }
}

/// <summary>
/// The list is created empty, so a newly built wrapper never holds a null list.
/// </summary>
public class ItemSaveInfoList
{
    public List<ItemSaveInfo> items = new List<ItemSaveInfo>();
}
