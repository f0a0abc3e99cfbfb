/// <summary>
/// VIP 购买次数价格表：第 n 次购买落在 grade 档位时的花费 cost.
/// </summary>
public class VIPCostData : BaseData
{
    /// <summary>
    /// Twenty cost/grade pairs numbered 0 to 19, kept as separate fields rather than an array, so
    /// any lookup must choose the field by its suffix.
    /// </summary>
    public int cost0;
    public int grade0;
    public int cost1;
    public int grade1;
    public int cost2;
    public int grade2;
    public int cost3;
    public int grade3;
    public int cost4;
    public int grade4;
    public int cost5;
    public int grade5;
    public int cost6;
    public int grade6;
    public int cost7;
    public int grade7;
    public int cost8;
    public int grade8;
    public int cost9;
    public int grade9;
    public int cost10;
    public int grade10;
    public int cost11;
    public int grade11;
    public int cost12;
    public int grade12;
    public int cost13;
    public int grade13;
    public int cost14;
    public int grade14;
    public int cost15;
    public int grade15;
    public int cost16;
    public int grade16;
    public int cost17;
    public int grade17;
    public int cost18;
    public int grade18;
    public int cost19;
    public int grade19;
}

/// <summary>
/// VIP 福利表：五个奖励.
/// </summary>
public class VipWelfareData : BaseData
{
    /// <summary>
    /// Five award slots numbered 0 to 4, each made of a type, an item and a count, again held as
    /// separate fields and matched by suffix.
    /// </summary>
    public int awardType0;
    public int item0;
    public int num0;
    public int awardType1;
    public int item1;
    public int num1;
    public int awardType2;
    public int item2;
    public int num2;
    public int awardType3;
    public int item3;
    public int num3;
    public int awardType4;
    public int item4;
    public int num4;
}
