/// <summary>
/// Intensify row holding level, quality and exp, and four increase attribute id and value pairs
/// numbered 1 to 4.
/// </summary>
public class godweaponIntensifyData : BaseData
{
    public int level;
    public int quality;
    public int exp;
    public int increaseArributeID1;
    public int increaseArributeValue1;
    public int increaseArributeID2;
    public int increaseArributeValue2;
    public int increaseArributeID3;
    public int increaseArributeValue3;
    public int increaseArributeID4;
    public int increaseArributeValue4;
}
