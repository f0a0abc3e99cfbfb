/// <summary>
/// 战斗常量.
/// </summary>
public static class DataConstAPI
{
    //觉醒点上限（与 SiegeBattlePanel 的 12 相同）
    public const int MAXMAGIC = 12;
}
