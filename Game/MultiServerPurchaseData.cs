/// <summary>
/// 多服团购表：人数达到 purchasenumN 时返还 couponN 代金券.
/// </summary>
public class MultiServerPurchaseData : BaseData
{
    public int itemid;
    public int itemnum;
    public int cost;
    public int costcoupon;
    public int recoupon;
    public float discount;
    public int exchangecount;
    /// <summary>
    /// The four tiers are separate numbered fields, so code reading tier N pairs purchasenumN with
    /// the couponN of the same suffix.
    /// </summary>
    public int purchasenum0;
    public int coupon0;
    public int purchasenum1;
    public int coupon1;
    public int purchasenum2;
    public int coupon2;
    public int purchasenum3;
    public int coupon3;
}
