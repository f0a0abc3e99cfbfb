/// <summary>
/// 节日掉落信息
/// </summary>
public class HolidayDateDropDate : BaseData
{
    /// <summary>
    /// holidayID is an sbyte, so holiday ids here range only from -128 to 127.
    /// </summary>
    public sbyte holidayID;     //对应的节日ID
    public sbyte dropBaheviorType1; //掉落物品类型
    public int dropitemID1;     //掉落物品ID1
    public int dropitemNum1;    //掉落个数1
    public float dropitemOdds1; //掉率
    /// <summary>
    /// The second drop repeats the first drop's type, id, count and odds layout.
    /// </summary>
    public sbyte dropBaheviorType2;
    public int dropitemID2;
    public int dropitemNum2;
    public float dropitemOdds2;
}
