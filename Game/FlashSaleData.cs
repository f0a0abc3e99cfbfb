/// <summary>
/// Flash sale event row with begindate and stopdate ints, a text string and ten groupid slots
/// numbered 0 to 9.
/// </summary>
public class FlashSaleData : BaseData
{
    public int begindate;
    public int stopdate;
    public string text;
    public int groupid0;
    public int groupid1;
    public int groupid2;
    public int groupid3;
    public int groupid4;
    public int groupid5;
    public int groupid6;
    public int groupid7;
    public int groupid8;
    public int groupid9;
}
