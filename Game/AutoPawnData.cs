/// <summary>
/// 自动出售信息
/// 对应表autopawn.bytes
/// </summary>
class AutoPawnData : BaseData {
    public int itemid;          // 道具ID
    public int num;             // 道具出现数量
    public int pricemin;        // 道具价格最小值
    public int pricemax;        // 道具价格最大值
    public int weight;          // 自动出售权重
    public int levelmin;        // 武器、防具、武魂等装备等级最小值
    public int levelmax;        // 武器、防具、武魂等装备等级最大值
}
