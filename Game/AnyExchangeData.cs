using UnityEngine;

/// <summary>
/// 兑换数据
/// 对应表anyexchange.bytes
/// </summary>
public class AnyExchangeData : BaseData {
    // 兑换类型（0表示海市，1表示队长令）
    public byte type;

    // 消耗货币类型
    public byte conchType;

    // 消耗货币数量
    public int conchNum;

    // 物品ID
    public int item;

    // 物品数量
    public int itemNum;

    // 兑换次数
    public int exchangeTime;

    // 需要等级
    public int needLevel;
    
    // 消耗货币类型
    public int  conchType2;

    // 消耗货币数量
    public int conchNum2;
}
