/*
 * Holds one achievement table row, plus an extended copy that adds progress (schedule) and two
 * sort keys (couldGet, awardTimes). The extended type copies the row in its constructor and orders
 * entries through CompareTo.
 */
using System;

/// <summary>
/// 成就数据
/// 对应table：achievement.bytes
/// </summary>
public class AchievementData : BaseData {
    // 成就名称
    public int name;

    // 成就描述（包含怎么做）
    public int describe;

    // 所属成就组等级（排序）
    public int level;

    // 所属行为
    public string behaviorName;

    // 行为目标下标
    public int taskIndex;

    // 行为次数
    public int times;

    // 奖励0类型 物品
    public int awardType0;

    // 物品0 ID
    public int item0;

    // 物品0 数量
    public int num0;

    // 奖励1类型 物品
    public int awardType1;

    // 物品1 ID
    public int item1;

    // 物品1 数量
    public int num1;

    // 奖励2类型 物品
    public int awardType2;

    // 物品2 ID
    public int item2;

    // 物品2 数量
    public int num2;
}

/// <summary>
/// 成就数据（扩展）
/// </summary>
public class AchievementDataEx : AchievementData, IComparable<AchievementDataEx> {
    /// <summary>
    /// Copies id and the fifteen row fields. schedule, couldGet and awardTimes are not copied, so
    /// they stay 0 until assigned.
    /// </summary>
    public AchievementDataEx(AchievementData p) {
        id = p.id;
        name = p.name;
        describe = p.describe;
        level = p.level;
        behaviorName = p.behaviorName;
        taskIndex = p.taskIndex;
        times = p.times;
        awardType0 = p.awardType0;
        item0 = p.item0;
        num0 = p.num0;
        awardType1 = p.awardType1;
        item1 = p.item1;
        num1 = p.num1;
        awardType2 = p.awardType2;
        item2 = p.item2;
        num2 = p.num2;
    }
    //成就进度（当前进度）
    public long schedule;

    #region 排序
    public int couldGet;
    public int awardTimes;
	
    /// <summary>
    /// Higher couldGet sorts first. On a tie, id decides when couldGet is 1 or when both awardTimes
    /// are nonzero; otherwise lower awardTimes sorts first. Example: with couldGet 0 on both,
    /// awardTimes 0 sorts before awardTimes 2, and id decides only if those are equal.
    /// </summary>
    public int CompareTo(AchievementDataEx other)
    {
        if (couldGet > other.couldGet) return -1;
        if (couldGet < other.couldGet) return 1;
        if (couldGet == 1) return id.CompareTo(other.id);
        if (awardTimes != 0 && other.awardTimes != 0)
            return id.CompareTo(other.id);

        if (awardTimes > other.awardTimes)
            return 1;
        if (awardTimes < other.awardTimes)
            return -1;

        return id.CompareTo(other.id);
    }
    #endregion
}
