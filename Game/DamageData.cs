/// <summary>
/// Damage and buff configuration row with six attribute slots, each an attribute type and a long
/// min and max value. GetEffectValueByType finds the slot whose attribute matches the requested
/// effect type and returns a value inside that slot's range, scaled by a random fraction supplied
/// by the caller. The method keeps no state and reads only this row's fields.
/// </summary>
public class DamageData : BaseData
{
    public int calctype;
    public int buffactiontype;
    public int bufferhitodds;

    public int buffid;
    public int nation;
    public int cardid;
    public int bufftime;
    public int bufflevel;
    public int buffinterval;
    public string buffeffect;

    /// <summary>
    /// baseAttrN is compared with (int)eType; baseAttrMinValN and baseAttrMaxValN give that slot's
    /// range, for N from 0 to 5.
    /// </summary>
    public int baseAttr0;
    public long baseAttrMinVal0;
    public long baseAttrMaxVal0;

    public int baseAttr1;
    public long baseAttrMinVal1;
    public long baseAttrMaxVal1;

    public int baseAttr2;
    public long baseAttrMinVal2;
    public long baseAttrMaxVal2;

    public int baseAttr3;
    public long baseAttrMinVal3;
    public long baseAttrMaxVal3;

    public int baseAttr4;
    public long baseAttrMinVal4;
    public long baseAttrMaxVal4;

    public int baseAttr5;
    public long baseAttrMinVal5;
    public long baseAttrMaxVal5;

    //在某个值的范围内，随机出一个数值
    public long GetEffectValueByType(ENUM_EFFECTTYPE eType, float randomValue)
    {
        long minValue = 0;
        long maxValue = 0;

        // Slots are tried in order from 0 to 5 and the first match wins, so if a type is listed
        // twice only its lower slot is ever used.
        if (baseAttr0 == (int)eType)
        {
            minValue = baseAttrMinVal0;
            maxValue = baseAttrMaxVal0;
        }
        else if (baseAttr1 == (int)eType)
        {
            minValue = baseAttrMinVal1;
            maxValue = baseAttrMaxVal1;
        }
        else if (baseAttr2 == (int)eType)
        {
            minValue = baseAttrMinVal2;
            maxValue = baseAttrMaxVal2;
        }
        else if (baseAttr3 == (int)eType)
        {
            minValue = baseAttrMinVal3;
            maxValue = baseAttrMaxVal3;
        }
        else if (baseAttr4 == (int)eType)
        {
            minValue = baseAttrMinVal4;
            maxValue = baseAttrMaxVal4;
        }
        else if (baseAttr5 == (int)eType)
        {
            minValue = baseAttrMinVal5;
            maxValue = baseAttrMaxVal5;
        }

        // Covers both the case where no slot matches and a slot whose range is 0 to 0; either way
        // the result is 0.
        if (minValue == 0 && maxValue == 0)
        {
            return 0;
        }

        // Picks a point in the range linearly, and the cast truncates toward zero. Example: min
        // 100, max 200 and randomValue 0.25 give 100 + 25 = 125. randomValue is not clamped, so a
        // value outside 0 to 1 gives a result outside the range.
        return (minValue + (long)((maxValue - minValue) * randomValue));
    }
} //end of class DamageData
