/// <summary>
/// 全身精炼附加属性表.
/// </summary>
public class RefineAppendData : BaseData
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
    /// Subtracts the four effect values slot by slot. The id and the effect ids come from data1
    /// only, and data2's effect ids are ignored, so the result only makes sense when both rows list
    /// the same effects in the same slots. For example, 120 minus 80 gives 40 in that slot.
    /// </summary>
    public static RefineAppendData operator -(RefineAppendData data1, RefineAppendData data2)
    {
        RefineAppendData data = new RefineAppendData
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
