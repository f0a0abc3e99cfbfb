/// <summary>
/// 数据表行的基类：每一行都有表内唯一的 id.
/// </summary>
public class BaseData
{
    public int id;
}
