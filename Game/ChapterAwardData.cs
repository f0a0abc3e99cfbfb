/// <summary>
/// Reward row with chapter and star fields, gold, money and five item and count pairs matched by
/// digit.
/// </summary>
public class ChapterAwardData : BaseData
{
    public int chapter;
    public int star;
    public int gold;
    public int money;

    public int item0;
    public int num0;
    public int item1;
    public int num1;
    public int item2;
    public int num2;
    public int item3;
    public int num3;
    public int item4;
    public int num4;
}
