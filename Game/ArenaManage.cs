/*
 * Holds arena battle state as public fields on a Unity component that other code reaches through a
 * static instance; nothing here acts on the values.
 */
using UnityEngine;

public class ArenaManage : MonoBehaviour{

    [HideInInspector]
    public bool initJjcRankingList = false;    //初始化竞技场排名数据

    [HideInInspector]
    public bool arenaResult = false;   //竞技场战斗结果，当GM客户端返回服务器时，如果为true，向服务器发送Start_Response,并到竞技场结算界面
    [HideInInspector]
    public int battlePointChange = 0;  //竞技场战斗积分获得
    [HideInInspector]
    public int battleResult;      //竞技场战斗结果，0失败、1胜利
    [HideInInspector]
    public JJcRankingInfo attackedPlayer;   //被攻击的玩家

    [HideInInspector]
    public bool isNeedPlayEffect = false;

    public PlayerSaveInfo myPlayer = new PlayerSaveInfo();
    public PlayerSaveInfo beattackPlayer = new PlayerSaveInfo();
    [HideInInspector]
    public Messages.TempJJcRankingInfos rankingInfos = new Messages.TempJJcRankingInfos();

    /// <summary>
    /// Null until Awake runs; if several ArenaManage components exist, the last one to wake is the
    /// one kept.
    /// </summary>
    public static ArenaManage instance;
    
	void Awake () 
    {
        instance = this;
	}
    [HideInInspector]
    public bool isNeedShowExAward = false;
    [HideInInspector]
    public int exAwardId = 0;
    [HideInInspector]
    public int exAwardNum = 0;
}
