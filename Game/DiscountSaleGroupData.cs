/// <summary>
/// Sale group row: a costgold value, a float discount, an exchangecount and four item and count
/// pairs.
/// </summary>
public class DiscountSaleGroupData : BaseData
{
    public int costgold;
    public float discount;
    public int exchangecount;
    public int item0;
    public int num0;
    public int item1;
    public int num1;
    public int item2;
    public int num2;
    public int item3;
    public int num3;
}
