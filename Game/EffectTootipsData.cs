/// <summary>
/// Row holding a prefixid and a suffixid for an effect tooltip.
/// </summary>
public class EffectTootipsData : BaseData
{
    public int prefixid;
    public int suffixid;
}
