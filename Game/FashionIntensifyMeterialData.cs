/// <summary>
/// Plain holder pairing a material count with its id, both starting at 0.
/// </summary>
public class FashionIntensifyMeterialData
{
    public FashionIntensifyMeterialData()
    {
        nNum = 0;
        nExcelID = 0;
    }
    public int nNum;//材料数量
    public int nExcelID;//材料ID,对应材料数量
}
