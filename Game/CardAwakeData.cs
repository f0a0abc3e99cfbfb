/// <summary>
/// Holds one awakening table row, looked up by a card's skill level. Card.ResetAttr adds its flat
/// hp, atk, pdef and mdef and puts its four percentages, in units of 1/10000, into the final step.
/// The minus operator subtracts every stat and percentage field, including skillPer; for example,
/// atkPer 300 minus 100 gives 200. level, levelLimit, stuffNum, stoneNum and money are copied from
/// the left operand.
/// </summary>
public class CardAwakeData : BaseData
{
    public int level;
    public int levelLimit;
    public int stuffNum;
    public int stoneNum;
    public int money;
    public int hp;
    public int atk;
    public int pdef;
    public int mdef;
    public int hpPer;
    public int atkPer;
    public int pdefPer;
    public int mdefPer;
    public int skillPer;

    public static CardAwakeData operator -(CardAwakeData data1, CardAwakeData data2)
    {
        CardAwakeData data = new CardAwakeData();
        data.level = data1.level;
        data.levelLimit = data1.levelLimit;
        data.stuffNum = data1.stuffNum;
        data.stoneNum = data1.stoneNum;
        data.money = data1.money;
        data.hp = data1.hp - data2.hp;
        data.atk = data1.atk - data2.atk;
        data.pdef = data1.pdef - data2.pdef;
        data.mdef = data1.mdef - data2.mdef;
        data.hpPer = data1.hpPer - data2.hpPer;
        data.atkPer = data1.atkPer - data2.atkPer;
        data.pdefPer = data1.pdefPer - data2.pdefPer;
        data.mdefPer = data1.mdefPer - data2.mdefPer;
        data.skillPer = data1.skillPer - data2.skillPer;
        return data;
    }
}
