using UnityEngine;

/// <summary>
/// 区域数据.
/// 对应表area.bytes.
/// </summary>
public class AreaData : BaseData {
    /// <summary>
    /// 普通怪掉落序列（对应表 dropareanormal.bytes id）.
    /// </summary>
    public int normalDrop;

    /// <summary>
    /// 精英怪掉落序列（对应表 dropareahard.bytes id）.
    /// </summary>
    public int hardDrop;

    /// <summary>
    /// boss掉落序列（对应表 dropareaboss.bytes id）.
    /// </summary>
    public int bossDrop;

    /// <summary>
    /// 经验值.
    /// </summary>
    public int exp;

    /// <summary>
    /// 击杀精英怪限制.
    /// </summary>
    public int killBossLimit;
}
