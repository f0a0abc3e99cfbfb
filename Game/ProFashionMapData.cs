/// <summary>
/// 时装对应两种职业外形.
/// </summary>
public class ProFashionMapData : BaseData
{
    public int proShapeID0;
    public int proShapeID1;
}
