/*
 * Title record with eight attribute ids, a duration in days, and icon and text ids.
 * TitleAttrDataEx adds a state and an ordering by state, then id.
 */
using System;

public class TitleAttrData : BaseData
{
    public int attrID1;
    public int attrID2;
    public int attrID3;
    public int attrID4;
    public int attrID5;
    public int attrID6;
    public int attrID7;
    public int attrID8;
    public int duartionDay;
    public int titleIcon;
    public int describeID;
    public int reachWayID;
    public int getWayID;
    public int titleItemID;
}

public class TitleAttrDataEx : TitleAttrData, IComparable<TitleAttrDataEx>
{
    public int titleState;
    /// <summary>
    /// Copies every declared field of the source plus its id as int values, so later changes to the
    /// source do not reach this copy.
    /// </summary>
    public TitleAttrDataEx(TitleAttrData data, int state)
    {
        titleState = state;
        attrID1 = data.attrID1;
        attrID2 = data.attrID2;
        attrID3 = data.attrID3;
        attrID4 = data.attrID4;
        attrID5 = data.attrID5;
        attrID6 = data.attrID6;
        attrID7 = data.attrID7;
        attrID8 = data.attrID8;
        duartionDay = data.duartionDay;
        titleIcon = data.titleIcon;
        describeID = data.describeID;
        reachWayID = data.reachWayID;
        getWayID = data.getWayID;
        id = data.id;
        titleItemID = data.titleItemID;
    }
    /// <summary>
    /// Lower titleState sorts first, and equal states fall back to id ascending. For example,
    /// states 0, 0, 1 with ids 9, 3, 1 order as id 3, id 9, id 1.
    /// </summary>
    public int CompareTo(TitleAttrDataEx other)
    {
        if (this.titleState > other.titleState) { return 1; }
        if (this.titleState < other.titleState) { return -1; }
        return id.CompareTo(other.id);
    }
}
