/// <summary>
/// Named on/off flag record: a name string with a boolean state.
/// </summary>
public class SwitchData : BaseData
{
    public string name;
    public bool state;
}
