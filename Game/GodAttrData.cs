/// <summary>
/// Row mapping an attr id to ten per-level values, level0 to level9.
/// </summary>
public class GodAttrData : BaseData
{
    public int attr;
    public int level0;
    public int level1;
    public int level2;
    public int level3;
    public int level4;
    public int level5;
    public int level6;
    public int level7;
    public int level8;
    public int level9;
}
