/// <summary>
/// 充值表.
/// </summary>
public class PayData : BaseData
{
    public int type;
    public int commendStyle;
    /// <summary>
    /// This is a plain data row whose fields are filled from the pay table, with no logic of its
    /// own.
    /// </summary>
    public int cost;
    public int num;
    public string iconName;
    public int info;
    public int firstPayInfo;
    public int trebleChargeInfo;
    public string productIdentifier;
    public string productIdentifierxy;
}
