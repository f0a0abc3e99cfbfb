/// <summary>
/// 非Token购买.
/// </summary>
public class ArmyPointShopData : BaseData {
    #region 数据

    /// <summary>
    /// 物品ID.
    /// </summary>
    public int itemId;

    /// <summary>
    /// 物品数量.
    /// </summary>
    public int itemNum;

    /// <summary>
    /// 消耗军功.
    /// </summary>
    public int costPoint;

    /// <summary>
    /// 消耗金币.
    /// </summary>
    public int costGold;

    /// <summary>
    /// 可购买次数.
    /// </summary>
    public int buyNum;

    /// <summary>
    /// 开启等级.
    /// </summary>
    public int needLevel;

    #endregion
}

/// <summary>
/// 军团城折扣商店.
/// </summary>
public class ArmyDiscountShopData : BaseData {
    #region 数据

    /// <summary>
    /// 物品种类.
    /// </summary>
    public int itemType;

    /// <summary>
    /// 物品ID.
    /// </summary>
    public int itemId;

    /// <summary>
    /// 物品数量.
    /// </summary>
    public int itemNum;

    /// <summary>
    /// 市价.
    /// </summary>
    public int price;

    /// <summary>
    /// 花费.
    /// </summary>
    public int cost;

    /// <summary>
    /// 折扣.(百分比) 
    /// </summary>
    public int discount;

    /// <summary>
    /// 可兑换次数.
    /// </summary>
    public int armyNum;

    /// <summary>
    /// 可限兑换次数 公会建立几小时内购买的次数为上限.
    /// </summary>
    public int buyNum;

    /// <summary>
    /// 开启等级.
    /// </summary>
    public int needLevel;

    #endregion
}

/// <summary>
/// 军团城永久商店（材料兑换）.
/// </summary>
public class ArmyForeverShopData : BaseData {
    #region 数据

    /// <summary>
    /// 物品ID.
    /// </summary>
    public int itemId;

    /// <summary>
    /// 类型（永久商店1 or 军团商店2）.
    /// </summary>
    public int shoptype;

    /// <summary>
    /// 物品数量.
    /// </summary>
    public int itemNum;

    /// <summary>
    /// 消耗材料.
    /// </summary>
    public int cost;

    /// <summary>
    /// 消耗金币.
    /// </summary>
    public int costGold;

    /// <summary>
    /// 开启等级.
    /// </summary>
    public int needLevel;

    #endregion
}
