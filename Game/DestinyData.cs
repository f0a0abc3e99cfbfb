/// <summary>
/// 玩家天命配置类
/// </summary>
public class DestinyData : BaseData
{
    /// <summary>
    /// destinyName and destinyIcon are ints here, not strings.
    /// </summary>
    public int destinyName;
    public int destinyType;
    public int levelMax;
    public int destinyIcon;
    public int positionInPanel;

}//end of class DestinyData
