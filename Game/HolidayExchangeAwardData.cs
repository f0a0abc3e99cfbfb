/// <summary>
/// Holiday exchange row: one currency cost given as a type, id and count, four award triples
/// numbered 1 to 4, a float discountNum and an sbyte selectMod. Unlike HolidayAwardData, it has no
/// necessaryNum, AwardType, des or finishPanel, and it carries the currency cost instead.
/// </summary>
public class HolidayExchangeAwardData : BaseData
{
    public int holidayId;       //对应的节日
    public int type;            //行为类型 --具体见HolidayBehaviorType(活动系统类型表)
    public int obtainTime;      //领取的次数
    public int NeedawardType1;  //需要的货币类型
    public int NeedawardID1;    //需要的货币ID
    public int NeedawardNum1;   //需要的货币数量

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
    public float discountNum;	//折扣数
    public sbyte selectMod;     //0 : selcteNum是表示奖励数量(默认) 1 : selcteNum是表示权重
}
