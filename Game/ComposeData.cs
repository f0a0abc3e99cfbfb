/// <summary>
/// Compose row with eight output item and point pairs, a refinestuff field and a money range given
/// by moneymin and moneymax.
/// </summary>
public class ComposeData : BaseData
{
    /// <summary>
    /// Each outputitemN shares its digit with pointN, from 0 to 7.
    /// </summary>
    public int outputitem0;
    public int point0;
    public int outputitem1;
    public int point1;
    public int outputitem2;
    public int point2;
    public int outputitem3;
    public int point3;
    public int outputitem4;
    public int point4;
    public int outputitem5;
    public int point5;
    public int outputitem6;
    public int point6;
    public int outputitem7;
    public int point7;
    public int refinestuff;
    public int moneymin;
    public int moneymax;
}
