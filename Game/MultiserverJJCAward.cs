/*
 * Table row of rank-range awards: a rank type with start and end indexes, three award slots (type,
 * ID, count) and one history award slot. The accessors map index 0–2 to slots 1–3 and return -1
 * otherwise. They do not reach the history slot.
 */
using UnityEngine;

public class MultiserverJJCAward : BaseData
{
		public int rankType;
		public int rankStartIndex;
		public int rankEndIndex;
		public int awardType1;
		public int awardID1;
		public int awardNum1;
		public int awardType2;
		public int awardID2;
		public int awardNum2;
		public int awardType3;
		public int awardID3;
		public int awardNum3;
		public int historyRankType;
		public int historyRankIndex;
		public int historyRanawardType1;
		public int historyRanawardID1;
		public int historyRanawardNum1;
		
		/// <summary>
		/// 获得道具ID
		/// </summary>
		/// <param name="i">i为0时，取奖励1，i为1时，取奖励2，i为2时，取奖励3</param>
		public int GetRankAwardId(int i)
		{
			// Index 0, 1 or 2 returns awardID1, awardID2 or awardID3.
			if(i == 0)
			{
				return this.awardID1;
			}
			else if(i == 1)
			{
				return this.awardID2;
			}
			else if(i == 2)
			{
				return this.awardID3;
			}
			return -1;
		}
		
		/// <summary>
		/// 获得道具数量
		/// </summary>
		/// <param name="i">i为0时，取奖励1，i为1时，取奖励2，i为2时，取奖励3</param>
		public int GetRankAwardNum(int i)
		{
			// Index 0, 1 or 2 returns awardNum1, awardNum2 or awardNum3, and -1 for anything else.
			if(i == 0)
			{
				return this.awardNum1;
			}
			else if(i == 1)
			{
				return this.awardNum2;
			}
			else if(i == 2)
			{
				return this.awardNum3;
			}
			return -1;
		}
}
