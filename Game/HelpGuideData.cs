/// <summary>
/// Help guide row with text ids, a type icon and nine guide slots, guide0 to guide8.
/// </summary>
public class HelpGuideData : BaseData
{
    public int text;
    public int typetxtid;
    public int typeicon;
    public int guide0;
    public int guide1;
    public int guide2;
    public int guide3;
    public int guide4;
    public int guide5;
    public int guide6;
    public int guide7;
    public int guide8;
}
