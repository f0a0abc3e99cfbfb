/// <summary>
/// Single parameter row for city siege: a level limit, a float moneyCoefficient, a drop bag
/// reference and a group of fight-prefixed ids and amounts.
/// </summary>
public class CitySiegeParam : BaseData
{
    public int limitLevel;
    public float moneyCoefficient;
    public int dropBag;
    public int goldNum;
    public int fightShowCard;
    public int fightBossID;
    public int fightRecommend;
    public int fightGold;
    public int fightMoney;
    public int fightItemID;
    public int fightItemNum;
}
