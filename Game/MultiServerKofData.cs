/*
 * Award rows hold up to four prizes as numbered item/num field pairs, and the two Get methods read
 * a slot by building the field name from the index. MultiServerKofDataEx copies a row and adds a
 * claim state, which its CompareTo uses as the main sort key.
 */
using System;

/// <summary>
/// 跨服 PK 奖励表：排名 rank 或击杀数 killNum 对应的奖励物品.
/// </summary>
public class MultiServerKofData : BaseData
{
    public int rank;
    public int killNum;
    /// <summary>
    /// -1 marks an empty prize slot, and GetItemID returns the same -1 for a slot that has no field
    /// at all.
    /// </summary>
    public int item0 = -1;
    public int num0;
    public int item1 = -1;
    public int num1;
    public int item2 = -1;
    public int num2;
    public int item3 = -1;
    public int num3;

    // 没有该格奖励时返回 -1
    public int GetItemID(int index)
    {
        // Looks up the public field named "item" plus the index, so index 2 reads item2. Indexes 4
        // or -1 find no field, so GetItemID gives -1 and GetItemNum gives 0.
        System.Reflection.FieldInfo field = GetType().GetField("item" + index);
        return field != null ? (int)field.GetValue(this) : -1;
    }

    public int GetItemNum(int index)
    {
        System.Reflection.FieldInfo field = GetType().GetField("num" + index);
        return field != null ? (int)field.GetValue(this) : 0;
    }
}

/// <summary>
/// 跨服 PK 奖励（带领取状态，按状态和 id 排序）.
/// </summary>
public class MultiServerKofDataEx : MultiServerKofData, IComparable<MultiServerKofDataEx>
{
    //奖励状态 0：可领取 1：未达成 2：已领取
    public int awardState;

    /// <summary>
    /// Every column is copied by hand, so a column added to MultiServerKofData has to be copied
    /// here too or it stays at its default.
    /// </summary>
    public MultiServerKofDataEx(MultiServerKofData p, int state)
    {
        id = p.id;
        rank = p.rank;
        killNum = p.killNum;
        item0 = p.item0;
        num0 = p.num0;
        item1 = p.item1;
        num1 = p.num1;
        item2 = p.item2;
        num2 = p.num2;
        item3 = p.item3;
        num3 = p.num3;
        awardState = state;
    }

    public int CompareTo(MultiServerKofDataEx other)
    {
        // State comes first, so a row with awardState 0 and id 9 sorts before one with awardState
        // 2 and id 1. The id only breaks ties between equal states.
        if (awardState != other.awardState) return awardState.CompareTo(other.awardState);
        return id.CompareTo(other.id);
    }
}

/// <summary>
/// 跨服 PK 积分商店表.
/// </summary>
public class MultiserverKofShopData : BaseData
{
    public int itemId;
    public int itemNum;
    public int costPoint;
    public int costStuff;
    public int costNum;
    public int buyNum;
}
