/// <summary>
/// Row tying the prefeb and effect strings to a Damageid.
/// </summary>
public class DropBuffData : BaseData
{
    public string prefeb;
    public string effect;
    public int Damageid;
}
