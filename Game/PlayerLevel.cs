/// <summary>
/// 主角等级表（id 即等级）.
/// </summary>
public class PlayerLevel : BaseData
{
    /// <summary>
    /// Stat values for one level row; the class holds data only and has no logic.
    /// </summary>
    public int exp;
    public int hp;
    public int atk;
    public int pdef;
    public int mdef;
    public int ratehit;
    public int ratedog;
    public int luckrate;
    public int luckvalue;
}

/// <summary>
/// 主角进阶表（id 即进阶等级）.
/// </summary>
public class PlayerAdvLevel : BaseData
{
    /// <summary>
    /// Data only, like PlayerLevel; nothing here checks levelLimit, stuffNum or money.
    /// </summary>
    public int levelLimit;
    public int stuffNum;
    public int money;
    public int advAttr;
    public int hp;
    public int atk;
    public int pdef;
    public int mdef;
    public int ldr;
    public int war;
    public int lnt;
}
