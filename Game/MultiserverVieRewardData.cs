/*
 * Carries the current round, the enemy list and the ids of awards already taken. Both lists start
 * empty rather than null when the object is constructed.
 */
using System.Collections.Generic;

/// <summary>
/// 论剑（沙场）信息：当前轮次、对手列表和已领取的奖励.
/// </summary>
public class MultiserverVieRewardData
{
    public int curRound;
    public List<MultiserverVieRewardEnemyInfo> enemyList = new List<MultiserverVieRewardEnemyInfo>();
    public List<int> getawardList = new List<int>();
}
