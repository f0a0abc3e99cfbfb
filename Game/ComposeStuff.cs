/// <summary>
/// Material row giving an itemid its point value inside a groupid.
/// </summary>
public class ComposeStuff : BaseData
{
    public int itemid;
    public int point;
    public int groupid;
}
