/*
 * Holds two table rows. LuckyTurntableData holds lucky and luxury draw probabilities and rewards,
 * plus two rank-range reward blocks (rank and sprank) with three award slots each.
 * LuckyTurntableTimeData holds a begin and an end time. The accessor methods map a 0-based index
 * onto the 1-suffixed slot fields.
 */
using UnityEngine;

///<summary>
//抽奖转盘表数据结构
///</summary>
public class LuckyTurntableData : BaseData
{

	public int luckyProb;
	public int luckyItemID;
	public int luckyItemNum;
	public int luxuryProb;
	public int luxuryItemID;
	public int luxuryItemNum;
	public int rankStart;
	public int rankEnd;
	public int rankAwardType1;
	public int rankItemID1;
	public int rankItemNum1;
	public int rankAwardType2;
	public int rankItemID2;
	public int rankItemNum2;
	public int rankAwardType3;
	public int rankItemID3;
	public int rankItemNum3;
	public int sprankStart;
	public int sprankEnd;
	public int sprandAwardType1;
	public int sprankItemID1;
	public int sprankItemNum1;
	public int sprandAwardType2;
	public int sprankItemID2;
	public int sprankItemNum2;
	public int sprandAwardType3;
	public int sprankItemID3;
	public int sprankItemNum3;

	/// <summary>
	/// 获得道具ID
	/// </summary>
	/// <param name="i">i为0时，取奖励1，i为1时，取奖励2，i为2时，取奖励3</param>
	public int GetRankAwardId(int i)
	{
        // Indexes 0, 1 and 2 select slots 1, 2 and 3; any other index returns -1.
        if (i == 0)
        {
            return this.rankItemID1;
        }
        else if (i == 1)
        {
            return this.rankItemID2;
        }
        else if (i == 2)
        {
            return this.rankItemID3;
        }
        return -1;
	}

	/// <summary>
	/// 获得道具数量
	/// </summary>
	/// <param name="i">i为0时，取奖励1，i为1时，取奖励2，i为2时，取奖励3</param>
	public int GetRankAwardNum(int i)
	{
        // Uses the same index mapping for counts, so an out-of-range index gives -1.
        if (i == 0)
        {
            return this.rankItemNum1;
        }
        else if (i == 1)
        {
            return this.rankItemNum2;
        }
        else if (i == 2)
        {
            return this.rankItemNum3;
        }
        return -1;
	}
	
	/// <summary>
	/// 获得道具ID
	/// </summary>
	/// <param name="i">i为0时，取奖励1，i为1时，取奖励2，i为2时，取奖励3</param>
	public int GetSpRankAwardId(int i)
	{
        // Uses the same mapping over the sprank item IDs, returning -1 outside 0–2.
        if (i == 0)
        {
            return this.sprankItemID1;
        }
        else if (i == 1)
        {
            return this.sprankItemID2;
        }
        else if (i == 2)
        {
            return this.sprankItemID3;
        }
        return -1;
    }
	
	/// <summary>
	/// 获得道具数量
	/// </summary>
	/// <param name="i">i为0时，取奖励1，i为1时，取奖励2，i为2时，取奖励3</param>
	public int GetSpRankAwardNum(int i)
	{
        // Uses the same mapping over the sprank item counts, returning -1 outside 0–2.
        if (i == 0)
        {
            return this.sprankItemNum1;
        }
        else if (i == 1)
        {
            return this.sprankItemNum2;
        }
        else if (i == 2)
        {
            return this.sprankItemNum3;
        }
        return -1;
	}
}

/// <summary>
/// Row holding the turntable's begin and end time values.
/// </summary>
public class LuckyTurntableTimeData : BaseData
{
	public int beginTime;
	public int endTime;
}
