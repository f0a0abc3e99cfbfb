/// <summary>
/// Links a groupid to a composeitemid, one link per row.
/// </summary>
public class ComposeRecipeData : BaseData
{
    public int groupid;
    public int composeitemid;
}
