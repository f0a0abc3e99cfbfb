/// <summary>
/// Four effect id and value slots, with a subtraction operator that returns the difference slot by
/// slot.
/// </summary>
public class EquipAppendData : BaseData
{
    public int effectid0;
    public int effectvalue0;
    public int effectid1;
    public int effectvalue1;
    public int effectid2;
    public int effectvalue2;
    public int effectid3;
    public int effectvalue3;


    /// <summary>
    /// Builds a new object and changes neither operand; the id and effect ids come from data1, and
    /// values are subtracted by slot position, not matched by effect id. Example: effectvalue0 of
    /// 50 minus 20 gives 30. A null operand throws NullReferenceException.
    /// </summary>
    public static EquipAppendData operator -(EquipAppendData data1, EquipAppendData data2)
    {
        EquipAppendData data = new EquipAppendData
        {
            id = data1.id,
            effectid0 = data1.effectid0,
            effectvalue0 = data1.effectvalue0 - data2.effectvalue0,
            effectid1 = data1.effectid1,
            effectvalue1 = data1.effectvalue1 - data2.effectvalue1,
            effectid2 = data1.effectid2,
            effectvalue2 = data1.effectvalue2 - data2.effectvalue2,
            effectid3 = data1.effectid3,
            effectvalue3 = data1.effectvalue3 - data2.effectvalue3,
        };

        return data;
    }
}
