/// <summary>
/// Record for a suit: name and description ids, a card id, and twenty-one attribute ids numbered 0
/// to 20. GetAttrID looks one up by a one-based level through a fixed switch and returns -1 when
/// the level has no slot. It reads fields only and changes nothing.
/// </summary>
public class SuitData : BaseData
{
    public int name;
    public int cardid;
    public int description;
    public int suitAttrID0;
    public int suitAttrID1;
    public int suitAttrID2;
    public int suitAttrID3;
    public int suitAttrID4;
    public int suitAttrID5;
    public int suitAttrID6;
    public int suitAttrID7;
    public int suitAttrID8;
    public int suitAttrID9;
    public int suitAttrID10;
    public int suitAttrID11;
    public int suitAttrID12;
    public int suitAttrID13;
    public int suitAttrID14;
    public int suitAttrID15;
    public int suitAttrID16;
    public int suitAttrID17;
    public int suitAttrID18;
    public int suitAttrID19;
    public int suitAttrID20;

    /// <summary>
    /// Unlike the zero-based lookups in SigninData, level here starts at 1: level 1 reads
    /// suitAttrID0, level 10 reads suitAttrID9 and level 21 reads suitAttrID20.
    /// </summary>
    public int GetAttrID(int level)
    {
        int result;
        switch (level)
        {
            case 1:
                result = this.suitAttrID0;
                break;
            case 2:
                result = this.suitAttrID1;
                break;
            case 3:
                result = this.suitAttrID2;
                break;
            case 4:
                result = this.suitAttrID3;
                break;
            case 5:
                result = this.suitAttrID4;
                break;
            case 6:
                result = this.suitAttrID5;
                break;
            case 7:
                result = this.suitAttrID6;
                break;
            case 8:
                result = this.suitAttrID7;
                break;
            case 9:
                result = this.suitAttrID8;
                break;
            case 10:
                result = this.suitAttrID9;
                break;
            case 11:
                result = this.suitAttrID10;
                break;
            case 12:
                result = this.suitAttrID11;
                break;
            case 13:
                result = this.suitAttrID12;
                break;
            case 14:
                result = this.suitAttrID13;
                break;
            case 15:
                result = this.suitAttrID14;
                break;
            case 16:
                result = this.suitAttrID15;
                break;
            case 17:
                result = this.suitAttrID16;
                break;
            case 18:
                result = this.suitAttrID17;
                break;
            case 19:
                result = this.suitAttrID18;
                break;
            case 20:
                result = this.suitAttrID19;
                break;
            case 21:
                result = this.suitAttrID20;
                break;
            // Level 0, negatives and anything above 21 fall here and return -1, so GetAttrID(0) is
            // a miss rather than suitAttrID0.
            default:
                result = -1;
                break;
        }
        return result;
    }
}
