/*
 * Daily behaviour award rows and a sortable copy that adds a claim state. DailyBehaviourAwardData
 * holds the behaviour name, week, finish count and two award type, item and count triples.
 * DailyBehaviourAwardDataEx copies every one of those fields plus id and stores a state. Sorting a
 * list of Ex entries orders them by state ascending, then by id.
 */
using System;

/// <summary>
/// 玩家日常活动配置类
/// </summary>
public class DailyBehaviourAwardData : BaseData
{
    public string behaviourName;
    public int week;
    public int finishnum;
    public int awardType_1;
    public int awardItemID_1;
    public int awardNum_1;
    public int awardType_2;
    public int awardItemID_2;
    public int awardNum_2;
    public int factor;
    public int finishPanel;
    public int word;
}//end of class DailyBehaviourAwardData


/// <summary>
/// Sortable award entry; state is set through the constructor and is the first sort key.
/// </summary>
public class DailyBehaviourAwardDataEx : DailyBehaviourAwardData, System.IComparable<DailyBehaviourAwardDataEx>
{
    //数据
    public int state; //状态 0-不可以领取 1-可以领取 2-已经领取


    /// <summary>
    /// Copies id and all twelve fields declared in DailyBehaviourAwardData from data, then stores
    /// st as state.
    /// </summary>
    public DailyBehaviourAwardDataEx(DailyBehaviourAwardData data, int st)
    {
        id = data.id;
        behaviourName = data.behaviourName;
        week = data.week;
        finishnum = data.finishnum;
        awardType_1 = data.awardType_1;
        awardItemID_1 = data.awardItemID_1;
        awardNum_1 = data.awardNum_1;
        awardType_2 = data.awardType_2;
        awardItemID_2 = data.awardItemID_2;
        awardNum_2 = data.awardNum_2;
        factor = data.factor;
        finishPanel = data.finishPanel;
        word = data.word;


        state = st;
    }
    /// <summary>
    /// Ascending by state, then by id: states 2, 0, 1 sort as 0, 1, 2, so claimed rows come last;
    /// equal states fall back to id order.
    /// </summary>
    public int CompareTo(DailyBehaviourAwardDataEx dateEx)
    {
        if (state > dateEx.state)
        {
            return 1;
        }
        else if (state < dateEx.state)
        {
            return -1;
        }

        return id.CompareTo(dateEx.id);
    }
}//end of class DailyBehaviourAwardDataEx
