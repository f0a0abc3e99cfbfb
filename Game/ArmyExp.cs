/// <summary>
/// 名将等级.
/// 对应表 armyexp.bytes
/// </summary>
public class ArmyExp : BaseData {
    /// <summary>
    /// 等级.
    /// </summary>
    public int level;

    /// <summary>
    /// 下级所需名望.
    /// </summary>
    public int needexp;
}
