/*
 * Holiday award rows and a sortable copy that adds a claim state. HolidayAwardData describes one
 * award: the holiday, the behaviour type, a required count, a claim count and four award type, id
 * and count triples. HolidayAwardDataEx copies every field plus id and adds state. Sorting a list
 * of Ex entries orders them by state, then by id.
 */
using System;


/// <summary>
/// 节日临时行为量表--完成每日登陆行为数量,每日充值行为数量,每日消费行为数量,每日竞技场行为数量,
/// </summary>
public class HolidayAwardData : BaseData
{
    public int holidayId;       //对应的节日
    public int type;            //行为类型 --具体见HolidayBehaviorType(活动系统类型表)
    public int AwardType;       //课程类型 1，表示新手奖励，2.表示其他类型奖励,3.表示累计登陆奖励 
    public int necessaryNum;    //要达到的数量
    public int obtainTime;      //领取的次数
    /// <summary>
    /// Four award triples, awardTypeN, awardIDN and awardNumN, numbered 1 to 4.
    /// </summary>
    public int awardType1;      //奖励类型1
    public int awardID1;        //奖励ID1
    public int awardNum1;       //奖励数量
    public int awardType2;      //奖励类型2
    public int awardID2;        //奖励ID2
    public int awardNum2;       //奖励数量
    public int awardType3;      //奖励类型3
    public int awardID3;        //奖励ID3
    public int awardNum3;       //奖励数量
    public int awardType4;      //奖励类型4
    public int awardID4;        //奖励ID4
    public int awardNum4;       //奖励数量
    public int des;             //描述
    public sbyte seleteMod;     //0 : seleteNum是表示奖励数量(默认) 1 : selcteNum是表示权重
    public int finishPanel;
}//end of class HolidayAwardData


/// <summary>
/// Sortable holiday award entry; state is a plain int whose values this class does not define.
/// </summary>
public class HolidayAwardDataEx : HolidayAwardData, System.IComparable<HolidayAwardDataEx>
{
    //数据
    public int state;


    /// <summary>
    /// Copies id and all nineteen fields declared in HolidayAwardData from data, then stores st as
    /// state.
    /// </summary>
    public HolidayAwardDataEx(HolidayAwardData data,int st)
    {
        id = data.id;//活动id
        holidayId = data.holidayId;//对应的节日
        type = data.type;
        AwardType = data.AwardType;
        necessaryNum = data.necessaryNum;
        obtainTime = data.obtainTime;
        awardType1 = data.awardType1;
        awardID1 = data.awardID1;
        awardNum1 = data.awardNum1;
        awardType2 = data.awardType2;
        awardID2 = data.awardID2;
        awardNum2 = data.awardNum2;
        awardType3 = data.awardType3;
        awardID3 = data.awardID3;
        awardNum3 = data.awardNum3;
        awardType4 = data.awardType4;
        awardID4 = data.awardID4;
        awardNum4 = data.awardNum4;
        des = data.des;
        seleteMod = data.seleteMod;
        finishPanel = data.finishPanel;


        state = st;
    }
    /// <summary>
    /// Ascending state, then ascending id: entries with (state, id) of (3, 9), (1, 7) and (1, 4)
    /// sort as (1, 4), (1, 7), (3, 9).
    /// </summary>
    public int CompareTo(HolidayAwardDataEx other)
    {
        if (state > other.state)
        {
            return 1;
        }
        else if (state < other.state)
        {
            return -1;
        }

        return id.CompareTo(other.id);
    }


};//end of class HolidayAwardDataEx
