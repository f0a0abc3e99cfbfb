using System;

/// <summary>
/// 军团战数据.
/// 对应表 armywar.bytes
/// </summary>
public class ArmyWarData : BaseData {
    /// <summary>
    /// 等级.
    /// </summary>
    public int enemyLevel;

    /// <summary>
    /// 进度条时间 单位:s.
    /// </summary>
    public int time;

    /// <summary>
    /// 对手初始守军.
    /// </summary>
    public long armyNum;

    /// <summary>
    /// 军功.
    /// </summary>
    public int armyPoint;

    /// <summary>
    /// 军团经验.
    /// </summary>
    public int armyExp;

    /// <summary>
    /// 1/3处奖励触发时间点.
    /// </summary>
    public string frontTrigger;

    /// <summary>
    /// 1/3处事件类型1.
    /// </summary>
    public int frontAward1;

    /// <summary>
    /// 1/3处事件数量1.
    /// </summary>
    public int frontAward2;

    /// <summary>
    /// 1/3处事件类型2.
    /// </summary>
    public int frontAward3;

    /// <summary>
    /// 1/3处事件数量2.
    /// </summary>
    public int frontAward4;

    /// <summary>
    /// 2/3处奖励触发时间点.
    /// </summary>
    public string leftTrigger;

    /// <summary>
    /// 2/3处事件类型1.
    /// </summary>
    public int leftAward1;

    /// <summary>
    /// 2/3处事件数量1.
    /// </summary>
    public int leftAward2;

    /// <summary>
    /// 2/3处事件类型2.
    /// </summary>
    public int leftAward3;

    /// <summary>
    /// 2/3处事件数量2.
    /// </summary>
    public int leftAward4;

    /// <summary>
    /// 3/3处奖励触发时间点1.
    /// </summary>
    public string rightTrigger;

    /// <summary>
    /// 3/3处事件类型1.
    /// </summary>
    public int rightAward1;

    /// <summary>
    /// 3/3处事件数量1.
    /// </summary>
    public int rightAward2;

    /// <summary>
    /// 3/3处事件类型2.
    /// </summary>
    public int rightAward3;

    /// <summary>
    /// 3/3处事件数量2.
    /// </summary>
    public int rightAward4;

    /// <summary>
    /// 进度条处奖励触发时间点 进度条1/3.
    /// </summary>
    public string mainTrigger;

    /// <summary>
    /// 进度条处事件类型1.
    /// </summary>
    public int mainAward1;

    /// <summary>
    /// 进度条处事件数量1.
    /// </summary>
    public int mainAward2;

    /// <summary>
    /// 进度条处事件类型2.
    /// </summary>
    public int mainAward3;

    /// <summary>
    /// 进度条处事件数量2.
    /// </summary>
    public int mainAward4;

    /// <summary>
    /// 结束奖励触发时间点 结尾处掉落.
    /// </summary>
    public string backTrigger;

    /// <summary>
    /// 结束事件类型1.
    /// </summary>
    public int backAward1;

    /// <summary>
    /// 结束事件数量1.
    /// </summary>
    public int backAward2;

    /// <summary>
    /// 结束事件类型2.
    /// </summary>
    public int backAward3;

    /// <summary>
    /// 结束事件数量2.
    /// </summary>
    public int backAward4;

    /// <summary>
    /// 胜利奖励类型.
    /// </summary>
    public int award1;

    /// <summary>
    /// 胜利奖励数量1.
    /// </summary>
    public int award2;

    /// <summary>
    /// 胜利奖励数量2.
    /// </summary>
    public int award3;
}

/// <summary>
/// 军团战数据（扩展）.
/// </summary>
public class ArmyWarDataEx : ArmyWarData, IComparable<ArmyWarDataEx> {
    /// <summary>
    /// 领取状态 0：未达到 1：可领取 2：已经确定领取.
    /// </summary>
    public int awardState;

    #region 构造函数
    public ArmyWarDataEx(ArmyWarData data, int state) {
        awardState = state;
        enemyLevel = data.enemyLevel;
        award1 = data.award1;
        award2 = data.award2;
        award3 = data.award3;
        id = data.id;
    }
    #endregion

    #region 排序
    public int CompareTo(ArmyWarDataEx other) {
        if (awardState > other.awardState) return 1;
        if (awardState < other.awardState) return -1;
        return enemyLevel.CompareTo(other.enemyLevel);
    }

    #endregion
}
