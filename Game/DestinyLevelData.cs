/// <summary>
/// 玩家天命等级配置类
/// </summary>
public class DestinyLevelData : BaseData
{
    /// <summary>
    /// One table holds every destiny's levels, told apart by destinyId and destinyLevel.
    /// </summary>
    public int destinyId;
    public int destinyLevel;
    public int stuffNum;
    public int needDestiny;
    public int needDestinyLevel;

    public int advAttrId;
    public int description;
}//end of class DestinyLevelData
