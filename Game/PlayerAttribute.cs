/// <summary>
/// 玩家货币类型编号（与 Player.GetMoneyNum 的编号一致）.
/// </summary>
public static class PlayerAttribute
{
    public const int GOLD = 2;
}
