/// <summary>
/// 人物（主角、怪物、PK 对手）属性表，按 excelid 查.
/// </summary>
public class PersonData : BaseData
{
    public int excelid;
    public int name;
    public string name1 = string.Empty;
    public string prefabName;
    public int type;
    public int nation;
    public int level;
    /// <summary>
    /// hpmax is a long while the other stats are int, so maximum HP can exceed the int range.
    /// </summary>
    public long hpmax;
    public int hppotnum;
    public int atk;
    public int pdef;
    public int mdef;
    public int ratehit;
    public int ratedog;
    public int luckrate_a;
    public int luckrate_s;
    public int luckvalue;
    public int patkadd;
    public int patksub;
    public int matkadd;
    public int matksub;
    public int realatkadd;
    public int realatksub;
    public int damageDeepen;
    public int damageReduction;
    public int damageToPEnhance;
    public int damagefromPReduce;
    public bool stn;
    public int skill0;
    public int skilllevel0;
    public int skill1;
    public int skilllevel1;
    public int skill2;
    public int skilllevel2;
    public int skill3;
    public int skilllevel3;
    public int skill4;
    public int skilllevel4;

    /// <summary>
    /// MemberwiseClone makes a shallow copy. Every field here is a value type or an immutable
    /// string, so editing the clone leaves the source row unchanged.
    /// </summary>
    public PersonData Clone()
    {
        return (PersonData)MemberwiseClone();
    }
}
