/*
 * Holds award and save-data types: an extended award that adds a state and sorts by it, plus
 * serializable records for friend requests, month cards and red packets.
 */
using UnityEngine;
using System;


public class MultiserverJJCAwardEx : MultiserverJJCAward, IComparable<MultiserverJJCAwardEx>
{
    public int state;
    public int awardType = 3;

    /// <summary>
    /// Copies the id and the first history rank award fields from data, and stores st as the state.
    /// </summary>
    public MultiserverJJCAwardEx(MultiserverJJCAward data, int st)
    {
        id = data.id;
        state = st;
        historyRankIndex = data.historyRankIndex;
        historyRankType = data.historyRankType;
        historyRanawardType1 = data.historyRanawardType1;
        historyRanawardID1   = data.historyRanawardID1;
        historyRanawardNum1  = data.historyRanawardNum1; 
    }
    /// <summary>
    /// Maps index 0, 1 or 2 to the matching award id; any other index gives -1.
    /// </summary>
    public int GetRankAwardId(int i)
    {
        if (i == 0)
            return awardID1;
        if (i == 1)
            return awardID2;
        if (i == 2)
            return awardID3;

        return -1;
    }
    /// <summary>
    /// Uses the same indexing as GetRankAwardId, returning -1 outside 0 to 2.
    /// </summary>
    public int GetRankAwardNum(int i)
    {
        if (i == 0)
            return awardNum1;
        if (i == 1)
            return awardNum2;
        if (i == 2)
            return awardNum3;
        return -1;
    }

    /// <summary>
    /// Sorts by state ascending, then by id, so state 1 with id 5 comes before state 2 with id 1.
    /// </summary>
    public int CompareTo(MultiserverJJCAwardEx dataex)
    {
        if (state > dataex.state)
            return 1;
        else if(state < dataex.state)
            return  -1;
        else
            return id.CompareTo(dataex.id);

    }

	
}

[Serializable]
public class FriendRequestSaveInfo
{
    public string userID;
    public string mongoID;

    /// <summary>
    /// Starts as an empty string rather than null.
    /// </summary>
    public string userName = string.Empty;
}

[Serializable]
public class MonthCardInfo
{
    public int type;
    public int durationofdate;
    public int awardFlag;
}

[Serializable]
public class RedPacketInfo
{
    public int panelPos;
    public int dataId;
}
