/*
 * Records for a maze event. There is an open window given by start and end date ints, an entry
 * pointing at unit data by UnitDataID, and unit data with award, icon and description ids. The
 * award table has point, round, normal-rank and special-rank tiers, each with up to three
 * type/amount pairs. SurpriseOfMazeAwardEx copies one tier of an award row together with a type
 * and a state, so that rows can be sorted by state and index.
 */
using System;
using JsonFx.Json;
using UnityEngine;

public class SurpriseOfMazeOpenData : BaseData
{
    public int startDate;
    public int endDate;
}

public class SurpriseOfMazeData : BaseData
{
    public int UnitDataID;
}

public class SurpriseOfMazeUnitData : BaseData
{
    public int awardID;
    public string icon;
    public int des;
}

public class SurpriseOfMazeAward : BaseData
{
    public int awardpointIndex = 0;
    public int awardpointType1;
    public int awardpointNum1 = 0;
    public int awardpointType2;
    public int awardpointNum2 = 0;
    public int awardpointType3;
    public int awardpointNum3 = 0;

    public int awardRoundIndex = 0;
    public int awardRoundType1;
    public int awardRoundNum1 = 0;
    public int awardRoundType2;
    public int awardRoundNum2 = 0;
    public int awardRoundType3;
    public int awardRoundNum3 = 0;

    public int awardNormalRankS = 0;
    public int awardNormalRankE = 0;
    public int awardNormalRankType1;
    public int awardNormalRankNum1 = 0;
    public int awardNormalRankType2;
    public int awardNormalRankNum2 = 0;
    public int awardNormalRankType3;
    public int awardNormalRankNum3 = 0;

    public int awardSpRankS = 0;
    public int awardSpRankE = 0;
    public int awardSpRankType1;
    public int awardSpRankNum1 = 0;
    public int awardSpRankType2;
    public int awardSpRankNum2 = 0;
    public int awardSpRankType3;
    public int awardSpRankNum3 = 0;

    /// <summary>
    /// The rank getters take a zero-based slot: 0 reads the first pair, 2 reads the third, and any
    /// other value returns -1.
    /// </summary>
    public int GetRankAwardId(int i)
    {
        if (i == 0) return awardNormalRankType1;
        if (i == 1) return awardNormalRankType2;
        if (i == 2) return awardNormalRankType3;
        return -1;
    }
    public int GetRankAwardNum(int i)
    {
        if (i == 0) return awardNormalRankNum1;
        if (i == 1) return awardNormalRankNum2;
        if (i == 2) return awardNormalRankNum3;
        return -1;
    }
    public int GetSpRankAwardId(int i)
    {
        if (i == 0) return awardSpRankType1;
        if (i == 1) return awardSpRankType2;
        if (i == 2) return awardSpRankType3;
        return -1;
    }
    public int GetSpRankAwardNum(int i)
    {
        if (i == 0) return awardSpRankNum1;
        if (i == 1) return awardSpRankNum2;
        if (i == 2) return awardSpRankNum3;
        return -1;
    }
}

public class SurpriseOfMazeAwardEx : SurpriseOfMazeAward, IComparable<SurpriseOfMazeAwardEx>
{
    public int awardType;
    public int state;
    /// <summary>
    /// Only the tier chosen by type is copied, along with id: type 1 copies the point fields and
    /// type 2 the round fields. Rank fields are never copied, so every uncopied field keeps its
    /// declared default of 0.
    /// </summary>
    public SurpriseOfMazeAwardEx(SurpriseOfMazeAward data, int type, int st)
    {
        id = data.id;
        awardType = type;
        state = st;
        switch (type)
        {
            case 1:
                {
                    awardpointIndex = data.awardpointIndex;
                    awardpointType1 = data.awardpointType1;
                    awardpointNum1 = data.awardpointNum1;
                    awardpointType2 = data.awardpointType2;
                    awardpointNum2 = data.awardpointNum2;
                    awardpointType3 = data.awardpointType3;
                    awardpointNum3 = data.awardpointNum3;
                    break;
                }
            case 2:
                {
                    awardRoundIndex = data.awardRoundIndex;
                    awardRoundType1 = data.awardRoundType1;
                    awardRoundNum1 = data.awardRoundNum1;
                    awardRoundType2 = data.awardRoundType2;
                    awardRoundNum2 = data.awardRoundNum2;
                    awardRoundType3 = data.awardRoundType3;
                    awardRoundNum3 = data.awardRoundNum3;
                    break;
                }
            // Any other type copies no tier and only logs the bad type. The object is still built
            // with id, awardType and state set.
            default:
                {
                    Debug.Log("SurpriseOfMazeAwardEx 初始化错误！type:" + type);
                    break;
                }
        }
    }

    /// <summary>
    /// Unlike the rank getters, these never return -1: any id other than 0 or 1, including 5 or -1,
    /// reads the third pair.
    /// </summary>
    public int GetSOMPointAwardId(int id)
    {
        if (id == 0) return awardpointType1;
        if (id == 1) return awardpointType2;
        return awardpointType3;
    }
    public int GetSOMPointAwardNum(int id)
    {
        if (id == 0) return awardpointNum1;
        if (id == 1) return awardpointNum2;
        return awardpointNum3;
    }

    public int GetSOMRoundAwardId(int id)
    {
        if (id == 0) return awardRoundType1;
        if (id == 1) return awardRoundType2;
        return awardRoundType3;
    }
    public int GetSOMRoundAwardNum(int id)
    {
        if (id == 0) return awardRoundNum1;
        if (id == 1) return awardRoundNum2;
        return awardRoundNum3;
    }

    /// <summary>
    /// Sorts by state ascending first. Only on equal state does it compare indexes, picking the
    /// point or round index by this object's awardType, with unknown types using the point index.
    /// Example: with equal state, type 2, and round indexes 4 and 7, the result is -1.
    /// </summary>
    public int CompareTo(SurpriseOfMazeAwardEx dataex)
    {
        if (this.state > dataex.state) { return 1; }
        if (this.state < dataex.state) { return -1; }
        switch (this.awardType)
        {
            case 1:
                return awardpointIndex.CompareTo(dataex.awardpointIndex);
            case 2:
                return awardRoundIndex.CompareTo(dataex.awardRoundIndex);
            default:
                return awardpointIndex.CompareTo(dataex.awardpointIndex);
        }
    }
}
