using System;


using UnityEngine;

/// <summary>
/// 悬赏对话数据
/// 对应表bountydialog.bytes
/// </summary>
public class BountyDialogData : BaseData {
    // 伙伴动作文件 
    private int animation;

    // 伙伴头像文件 
    private int icon;

    // 伙伴名称 
    private int name;

    // 悬赏伙伴对话数组 语言列表对应表words_bounty.bytes
    private string dialogArr;
}
/// <summary>
/// 悬赏任务数据
/// 对应表bountytask.bytes
/// </summary>
public class BountyTaskData : BaseData {
    // 悬赏任务名称 
    public int name;

    // 伙伴忠诚度出现条件 
    public int condition;

    // 伙伴头像 
    public int icon;

    // 伙伴动作模型 
    public int ani;

    // 伙伴品质 
    public byte quality;

    // 对话类型（对应数据表bountydialog） 
    public int dialog;

    // 该忠诚度伙伴每天可悬赏次数 
    public int conch;

    // 悬赏跳转界面 
    public float moneyCoefficient;

    // 第一种奖励物品对应数据表
    public int awardType;

    // 该次悬赏获得的道具/将魂/武将
    public int item;

    // 道具数量/将魂数量 
    public int itemNum;

    // 悬赏权重 
    public int weight;

    #region 星级奖励
    /// <summary>
    /// 悬赏星级奖励对应的积分
    /// </summary>
    public int starAward;
    /// <summary>
    /// 星级奖励物品ID
    /// </summary>
    public int starItemID;
    /// <summary>
    /// 星级奖励物品数量
    /// </summary>
    public int starItemNum;
    #endregion
}
/// <summary>
/// 悬赏任务数据（扩展）
/// </summary>
public class BountyAwardDataEx : BountyTaskData, IComparable<BountyAwardDataEx> {

    public BountyAwardDataEx(BountyTaskData btData, int st)
    {
        starAward = btData.starAward;
        starItemID = btData.starItemID;
        starItemNum = btData.starItemNum;
        state = st;
    }

    /// <summary>
    /// 悬赏任务开启状态
    /// </summary>
    public int state;

    public int CompareTo(BountyAwardDataEx other) {
        if (this.state > other.state)
            return 1;
        else if (this.state < other.state)
            return -1;
        else
            return this.starAward.CompareTo(other.starAward);
    }
}
