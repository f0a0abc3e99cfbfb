/// <summary>
/// 装备淬星属性表：按淬星星级、装备星级、装备类型（id/1000）查.
/// </summary>
public class QuenchStarEquipData : BaseData
{
    /// <summary>
    /// star, itemstar and itemtype are the three lookup keys named in the summary.
    /// </summary>
    public int star;
    public int itemstar;
    public int itemtype;
    /// <summary>
    /// Each row gives two attribute id/value pairs plus one additional id/value pair.
    /// </summary>
    public int attribId1;
    public int attribValue1;
    public int attribId2;
    public int attribValue2;
    public int addattribId;
    public int addattribValue;
}

/// <summary>
/// 装备淬星经验表（id 即星级）.
/// </summary>
public class QuenchStarExpData : BaseData
{
    /// <summary>
    /// castType1, castItemID1 and castNum1 describe a single cost entry per row.
    /// </summary>
    public int star;
    public int exp;
    public int oneUpExp;
    public int castType1;
    public int castItemID1;
    public int castNum1;
}
