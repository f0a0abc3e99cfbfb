
using UnityEngine;

public class JisiData : BaseData { //祭祀相关奖励
    public int jisilevel;//各档祭祀等级
    public int casttype;//祭祀方法 (0绿色扣人口，1红色扣积分）
    public int castnum;//祭祀消耗 
    public int addnum1;//祝福进度1
    public int addnum2;//祝福进度2
    public int addnum3;//祝福进度3
}

public class JisiAwardData : BaseData { //祈福分档奖励
    public int armylevel;//对应军团等级
    public int jisiProcess;//对应祈福度
    public int itemid1;//排名1的奖励
    public int itemnum1;//排名1的奖励
    public int itemid2;//排名2的奖励
    public int itemnum2;//排名2的奖励
    public int itemid3;//排名3的奖励
    public int itemnum3;//排名3的奖励
}
