/// <summary>
/// Shape row for a fashion item: a skinnedname string, three icon ids and a talk icon string.
/// </summary>
public class FashionEquipShapeData : BaseData
{
    public string skinnedname;
    public int manicons0;
    public int maniconm0;
    public int maniconb0;
    public string talkicon0;
    /// <summary>
    /// Starts both strings at string.Empty rather than null and the icon ids at -1.
    /// </summary>
    public FashionEquipShapeData()
    {
        skinnedname = string.Empty;
        manicons0 = -1;
        maniconm0 = -1;
        maniconb0 = -1;
        talkicon0 = string.Empty;
    }
}
