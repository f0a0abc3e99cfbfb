/// <summary>
/// Two-column row pairing a point value with an item count.
/// </summary>
public class CitySiegeMoneyExchange : BaseData
{
    public int point;
    public int itemnum;
}
