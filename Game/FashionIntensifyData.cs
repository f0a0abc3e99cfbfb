/// <summary>
/// Five material pairs, count first and then id, for the prefixes lan, zi, cheng, hong and jin.
/// </summary>
public class FashionIntensifyData : BaseData
{
    public int lanmaterialNum;
    public int lanMaterialID;
    public int zimaterialNum;
    public int ziMaterialID;
    public int chengmaterialNum;
    public int chengMaterialID;
    public int hongmaterialNum;
    public int hongMaterialID;
    public int jinmaterialNum;
    public int jinMaterialID;
}
