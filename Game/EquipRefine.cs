/// <summary>
/// 玩家装备精炼配置类
/// </summary>
public class EquipRefine : BaseData
{
    /// <summary>
    /// Six material slots, 0 to 5, each an itemN and a numN sharing the digit.
    /// </summary>
    public int item0;
    public int num0;
    public int item1;
    public int num1;
    public int item2;
    public int num2;
    public int item3;
    public int num3;
    public int item4;
    public int num4;
    public int item5;
    public int num5;
}
