/// <summary>
/// Coupon exchange row: coupon and gold amounts, a per-player limit and an overall maxnum.
/// </summary>
public class GroupPurchaseCouponExchangeData: BaseData
{
    public int coupon;
    public int gold;
    public int singleplayermaxnum;
    public int maxnum;
}
