/// <summary>
/// 节日信息
/// </summary>
public class HolidayDateData : BaseData
{
    public int StartDate;
    public int EndDate;
    public string Des;
    /// <summary>
    /// dropitem1ID and dropitem2ID are numbered from 1, not 0.
    /// </summary>
    public int dropitem1ID;
    public int dropitem2ID;
    public int GetDay;
}//end of class HolidayDateData
