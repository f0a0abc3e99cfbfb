/*
 * Daily task row extended with progress and claim fields and a sort order. The constructor copies
 * the task's configuration, while schedule, couldGet and awardTimes start at 0 and are public for
 * the caller to set. Sorting then puts entries with couldGet 1 first and breaks ties by awardTimes
 * and id.
 */
using System;

public class DailyTaskDataEx : DailyTaskData, System.IComparable<DailyTaskDataEx>
{
    //数据
    public long schedule;       //进度
    public int couldGet; //可以领取的礼包，未领取 -1/已领取 0/可以领取 1
    /// <summary>
    /// awardTimes takes part only in ordering entries whose couldGet is not 1.
    /// </summary>
    public int awardTimes;

    /// <summary>
    /// Copies id and every field declared in DailyTaskData; schedule, couldGet and awardTimes are
    /// not touched here and stay 0.
    /// </summary>
    public DailyTaskDataEx(DailyTaskData p)
    {
        id = p.id;
        name = p.name;
        describe = p.describe;
        level = p.level;
        behaviorName = p.behaviorName;
        times = p.times;
        score = p.score;
        awardType0 = p.awardType0;
        item0 = p.item0;
        num0 = p.num0;
        awardType1 = p.awardType1;
        item1 = p.item1;
        num1 = p.num1;
        awardType2 = p.awardType2;
        item2 = p.item2;
        num2 = p.num2;
        finishPanel = p.finishPanel;
    }//end of DailyTaskDataEx

    /// <summary>
    /// Orders by couldGet descending, so 1 comes before 0 and 0 before -1.
    /// </summary>
    public int CompareTo(DailyTaskDataEx other)
    {
        if (couldGet > other.couldGet)
        {
            return -1;
        }
        else if (couldGet < other.couldGet)
        {
            return 1;
        }

        // Among entries with couldGet 1, id alone decides.
        if (couldGet == 1)
        {
            return id.CompareTo(other.id);
        }
        else
        {
            // Otherwise, if both awardTimes are nonzero, id decides; if at least one is 0, the
            // smaller awardTimes goes first. Example: 0 against 3 returns -1, so the entry with 0
            // comes first; 0 against 0 falls through to id.
            if (awardTimes != 0 && other.awardTimes != 0)
            {
                return id.CompareTo(other.id);
            }
            else if (awardTimes > other.awardTimes)
            {
                return 1;
            }
            else if (awardTimes < other.awardTimes)
            {
                return -1;
            }

            return id.CompareTo(other.id);
        }
    }
}
