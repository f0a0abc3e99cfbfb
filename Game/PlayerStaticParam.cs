//玩家固定参数
public class PlayerStaticParam
{
    //四个卡牌位(EquipItems 6~9)的解锁等级
    public static readonly int[] CardUnLockLevel = { 1, 3, 5, 10 };
}
