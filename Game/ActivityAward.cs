/*
 * Holds one activity reward row with four type/item/count reward slots, plus an extended copy that
 * adds awardState and sorts by it. A serializable name/flag pair sits alongside them.
 */
using System;

using UnityEngine;

/// <summary>
/// 活动数据.
/// 对应activityaward.bytes
/// </summary>
public class ActivityAwardData : BaseData {
    //活动  
    public string activityname;
    //条件
    public int condition;
    //奖励

    public int awardType0;
    public int item0;
    public int num0;

    public int awardType1;
    public int item1;
    public int num1;

    public int awardType2;
    public int item2;
    public int num2;

    public int awardType3;
    public int item3;
    public int num3;
}

/// <summary>
/// 活动数据（扩展）.
/// </summary>
public class ActivityAwardDataEx : ActivityAwardData, IComparable<ActivityAwardDataEx> {
    //奖励状态   0：未达到，没有确定领取（为0时，感叹号为淡橙色） 1：可领取，没有确定领取（为1时，感叹号为深橙色） 2：已经确定领取(为2时移动到界面底部)
    public int awardState;

    #region 构造函数
    /// <summary>
    /// Copies id, activityname, condition and all four reward slots. awardState is not set here, so
    /// it starts at 0.
    /// </summary>
    public ActivityAwardDataEx(ActivityAwardData p) {
        id = p.id;
        activityname = p.activityname;
        condition = p.condition;
        awardType0 = p.awardType0;
        item0 = p.item0;
        num0 = p.num0;
        awardType1 = p.awardType1;
        item1 = p.item1;
        num1 = p.num1;
        awardType2 = p.awardType2;
        item2 = p.item2;
        num2 = p.num2;
        awardType3 = p.awardType3;
        item3 = p.item3;
        num3 = p.num3;
    }
    #endregion

    #region 排序
    /// <summary>
    /// Sorts by ascending awardState, then by id. An entry in state 2 therefore sorts after every
    /// entry in states 0 and 1, and entries with equal states follow id order.
    /// </summary>
    public int CompareTo(ActivityAwardDataEx other) {
        if (awardState > other.awardState) return 1;
        if (awardState < other.awardState) return -1;
        return id.CompareTo(other.id);
    }

    #endregion
}

[Serializable]
public class ActivityAwardFlag {
    public string activityname;
    public int flag;
}
