/// <summary>
/// Drop row listing up to ten item id and count pairs, with every field starting at -1 rather than
/// 0.
/// </summary>
public class DropAllItemData : BaseData
{
    /// <summary>
    /// itemidN pairs with numN for N from 0 to 9; a pair that is never assigned holds -1 in both
    /// fields.
    /// </summary>
    public int itemid0 = -1;
    public int num0 = -1;
    public int itemid1 = -1;
    public int num1 = -1;
    public int itemid2 = -1;
    public int num2 = -1;
    public int itemid3 = -1;
    public int num3 = -1;
    public int itemid4 = -1;
    public int num4 = -1;
    public int itemid5 = -1;
    public int num5 = -1;
    public int itemid6 = -1;
    public int num6 = -1;
    public int itemid7 = -1;
    public int num7 = -1;
    public int itemid8 = -1;
    public int num8 = -1;
    public int itemid9 = -1;
    public int num9 = -1;
}
