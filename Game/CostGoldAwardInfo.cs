/// <summary>
/// One step of an award group: its index, a costnum value, four item and count pairs and a txt id.
/// </summary>
public class CostGoldAwardInfo : BaseData
{
    public int awardgroup;
    public int index;
    public int costnum;
    public int item0;
    public int num0;
    public int item1;
    public int num1;
    public int item2;
    public int num2;
    public int item3;
    public int num3;
    public int txt;
}
