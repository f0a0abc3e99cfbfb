/// <summary>
/// 论剑过关奖励表.
/// </summary>
public class WarVieReaward : BaseData
{
    public int passAwardDropID;
}
