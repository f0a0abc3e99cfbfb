/// <summary>
/// Schedules an award group with a type, start and end date ints and the awardgroup id.
/// </summary>
public class CostGoldAwardDate : BaseData
{
    public int type;
    public int startdate;
    public int enddate;
    public int awardgroup;
}
