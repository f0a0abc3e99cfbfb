/*
 * Scene singleton, set in Awake, holding one boss-hunt round's token, boss level, HP lost,
 * participation reward and lucky drop for other code.
 */
using UnityEngine;

//全民乱斗(讨伐财神)数据
public class BossHuntingManage : MonoBehaviour {

    public static BossHuntingManage instance;

    [HideInInspector]
    public int token;
    [HideInInspector]
    public int bosslevel;      //本次BOSS等级
    [HideInInspector]
    public long costhp;        //BOSS已损失的血量
    [HideInInspector]
    public OpenEmailGetItem iteminfo;  //参与奖励
    [HideInInspector]
    public Messages.TempItems.TempItem luckyItems;  //幸运掉落

    void Awake()
    {
        instance = this;
    }
}
