/// <summary>
/// 固定资产（货币类）的物品ID
/// </summary>
public enum StaticAssetsName
{
    MONEYID = CommonItemID.money,           //方孔钱
    JJCID = CommonItemID.jjcPoint,          //竞技场积分
    JJCZXID = CommonItemID.CitySiegePoint,  //攻城战勋
    GOLDID = CommonItemID.gold,             //元宝
    SILVERID = CommonItemID.silvernote,     //银券
}
