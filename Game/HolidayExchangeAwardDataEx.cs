/*
 * Wraps an exchange award record with an int state and orders these entries by state, then by id.
 * The constructor copies every award field from the source record, so any field added to the base
 * type must also be copied here.
 */
using System;

public class HolidayExchangeAwardDataEx : HolidayExchangeAwardData, IComparable<HolidayExchangeAwardDataEx>
{
    public int state;

    public HolidayExchangeAwardDataEx(HolidayExchangeAwardData data, int st)
    {
        this.id = data.id;
        this.holidayId = data.holidayId;
        this.type = data.type;
        this.obtainTime = data.obtainTime;
        this.NeedawardType1 = data.NeedawardType1;
        this.NeedawardID1 = data.NeedawardID1;
        this.NeedawardNum1 = data.NeedawardNum1;
        this.awardType1 = data.awardType1;
        this.awardID1 = data.awardID1;
        this.awardNum1 = data.awardNum1;
        this.awardType2 = data.awardType2;
        this.awardID2 = data.awardID2;
        this.awardNum2 = data.awardNum2;
        this.awardType3 = data.awardType3;
        this.awardID3 = data.awardID3;
        this.awardNum3 = data.awardNum3;
        this.awardType4 = data.awardType4;
        this.awardID4 = data.awardID4;
        this.awardNum4 = data.awardNum4;
        this.discountNum = data.discountNum;
        this.selectMod = data.selectMod;

        this.state = st;
    }

    public int CompareTo(HolidayExchangeAwardDataEx other)
    {
        // A lower state sorts first, and a null other throws because its state is read.
        if (state > other.state)
        {
            return 1;
        }
        else if (state < other.state)
        {
            return -1;
        }

        // Equal states fall back to ascending id, e.g. ids 7 and 3 put 3 first.
        return id.CompareTo(other.id);
    }
}
