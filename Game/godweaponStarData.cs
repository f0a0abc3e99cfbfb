/// <summary>
/// Star row holding star, quality and needlevel, three cast item type, id and count triples, and
/// eight increase attribute id and value pairs.
/// </summary>
public class godweaponStarData : BaseData
{
    public int star;
    public int quality;
    public int needlevel;
    /// <summary>
    /// castItemTypeN, castItemIDN and castItemNumN share N, from 1 to 3.
    /// </summary>
    public int castItemType1;
    public int castItemID1;
    public int castItemNum1;
    public int castItemType2;
    public int castItemID2;
    public int castItemNum2;
    public int castItemType3;
    public int castItemID3;
    public int castItemNum3;
    /// <summary>
    /// increaseArributeIDN pairs with increaseArributeValueN for N from 1 to 8.
    /// </summary>
    public int increaseArributeID1;
    public int increaseArributeValue1;
    public int increaseArributeID2;
    public int increaseArributeValue2;
    public int increaseArributeID3;
    public int increaseArributeValue3;
    public int increaseArributeID4;
    public int increaseArributeValue4;
    public int increaseArributeID5;
    public int increaseArributeValue5;
    public int increaseArributeID6;
    public int increaseArributeValue6;
    public int increaseArributeID7;
    public int increaseArributeValue7;
    public int increaseArributeID8;
    public int increaseArributeValue8;
}
