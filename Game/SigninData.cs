/// <summary>
/// Holds thirty numbered award/amount pairs as flat int fields, award1 with num1 through award30
/// with num30, and turns a zero-based slot index into the matching field. GetAward and GetNum share
/// the same index mapping, so calling both with one index yields a matched pair. Neither keeps
/// state or changes any field, and both answer -1 for any index outside 0 to 29.
/// </summary>
public class SigninData : BaseData
{
    /// <summary>
    /// Each awardN pairs with the numN that follows it, and the switches in GetNum and GetAward
    /// address slot N as index N-1. Adding a slot therefore means adding a field pair and a case to
    /// both switches.
    /// </summary>
    public int award1;
    public int num1;
    public int award2;
    public int num2;
    public int award3;
    public int num3;
    public int award4;
    public int num4;
    public int award5;
    public int num5;
    public int award6;
    public int num6;
    public int award7;
    public int num7;
    public int award8;
    public int num8;
    public int award9;
    public int num9;
    public int award10;
    public int num10;
    public int award11;
    public int num11;
    public int award12;
    public int num12;
    public int award13;
    public int num13;
    public int award14;
    public int num14;
    public int award15;
    public int num15;
    public int award16;
    public int num16;
    public int award17;
    public int num17;
    public int award18;
    public int num18;
    public int award19;
    public int num19;
    public int award20;
    public int num20;
    public int award21;
    public int num21;
    public int award22;
    public int num22;
    public int award23;
    public int num23;
    public int award24;
    public int num24;
    public int award25;
    public int num25;
    public int award26;
    public int num26;
    public int award27;
    public int num27;
    public int award28;
    public int num28;
    public int award29;
    public int num29;
    public int award30;
    public int num30;

    /// <summary>
    /// Maps the zero-based index to the one-based field by a plain switch: index 0 reads num1,
    /// index 9 reads num10 and index 29 reads num30.
    /// </summary>
    public int GetNum(int index)
    {
        int result;
        switch (index)
        {
            case 0:
                result = this.num1;
                break;
            case 1:
                result = this.num2;
                break;
            case 2:
                result = this.num3;
                break;
            case 3:
                result = this.num4;
                break;
            case 4:
                result = this.num5;
                break;
            case 5:
                result = this.num6;
                break;
            case 6:
                result = this.num7;
                break;
            case 7:
                result = this.num8;
                break;
            case 8:
                result = this.num9;
                break;
            case 9:
                result = this.num10;
                break;
            case 10:
                result = this.num11;
                break;
            case 11:
                result = this.num12;
                break;
            case 12:
                result = this.num13;
                break;
            case 13:
                result = this.num14;
                break;
            case 14:
                result = this.num15;
                break;
            case 15:
                result = this.num16;
                break;
            case 16:
                result = this.num17;
                break;
            case 17:
                result = this.num18;
                break;
            case 18:
                result = this.num19;
                break;
            case 19:
                result = this.num20;
                break;
            case 20:
                result = this.num21;
                break;
            case 21:
                result = this.num22;
                break;
            case 22:
                result = this.num23;
                break;
            case 23:
                result = this.num24;
                break;
            case 24:
                result = this.num25;
                break;
            case 25:
                result = this.num26;
                break;
            case 26:
                result = this.num27;
                break;
            case 27:
                result = this.num28;
                break;
            case 28:
                result = this.num29;
                break;
            case 29:
                result = this.num30;
                break;
            // Indexes below 0 or above 29 land here, so GetNum(30) or GetNum(-1) returns -1
            // without throwing. A stored num of -1 would look the same to the caller.
            default:
                result = -1;
                break;
        }
        return result;
    }

    /// <summary>
    /// Uses the same offset as GetNum, so GetAward(4) reads award5 and pairs with GetNum(4), which
    /// reads num5.
    /// </summary>
    public int GetAward(int index)
    {
        int result;
        switch (index)
        {
            case 0:
                result = this.award1;
                break;
            case 1:
                result = this.award2;
                break;
            case 2:
                result = this.award3;
                break;
            case 3:
                result = this.award4;
                break;
            case 4:
                result = this.award5;
                break;
            case 5:
                result = this.award6;
                break;
            case 6:
                result = this.award7;
                break;
            case 7:
                result = this.award8;
                break;
            case 8:
                result = this.award9;
                break;
            case 9:
                result = this.award10;
                break;
            case 10:
                result = this.award11;
                break;
            case 11:
                result = this.award12;
                break;
            case 12:
                result = this.award13;
                break;
            case 13:
                result = this.award14;
                break;
            case 14:
                result = this.award15;
                break;
            case 15:
                result = this.award16;
                break;
            case 16:
                result = this.award17;
                break;
            case 17:
                result = this.award18;
                break;
            case 18:
                result = this.award19;
                break;
            case 19:
                result = this.award20;
                break;
            case 20:
                result = this.award21;
                break;
            case 21:
                result = this.award22;
                break;
            case 22:
                result = this.award23;
                break;
            case 23:
                result = this.award24;
                break;
            case 24:
                result = this.award25;
                break;
            case 25:
                result = this.award26;
                break;
            case 26:
                result = this.award27;
                break;
            case 27:
                result = this.award28;
                break;
            case 28:
                result = this.award29;
                break;
            case 29:
                result = this.award30;
                break;
            // Out-of-range indexes give -1 here as well, so a caller gets the same sentinel from
            // both lookups for the same bad index.
            default:
                result = -1;
                break;
        }
        return result;
    }
}
