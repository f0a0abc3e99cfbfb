/// <summary>
/// Text resource record holding a single string, text0, alongside the inherited id.
/// </summary>
public class TxtResData : BaseData
{
    public string text0;
}
