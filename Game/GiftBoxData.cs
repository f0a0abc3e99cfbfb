/// <summary>
/// 玩家礼包码数据类
/// </summary>
public class GiftBoxData : BaseData
{
    /// <summary>
    /// giftboxid is a string, kept apart from the row id inherited from BaseData.
    /// </summary>
    public string giftboxid;
    public int groupid;
    public int times;
    public int enddate;

    /// <summary>
    /// Three reward slots, each an itemIdN and an itemNumN.
    /// </summary>
    public int itemId0;
    public int itemNum0;
    public int itemId1;
    public int itemNum1;
    public int itemId2;
    public int itemNum2;
}
