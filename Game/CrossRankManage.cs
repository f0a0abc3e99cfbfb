/*
 * Holds the result and context of one ranked fight as public fields on a MonoBehaviour singleton.
 * Awake stores the component in instance, and other code writes and reads the ranking list, result
 * flags, rank and point change, the attacked player and extra award data through it.
 */
using UnityEngine;
using System.Collections.Generic;

//跨服竞技场(官邸竞技场)战斗数据
public class CrossRankManage : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it stays null until a component has awoken, and each later Awake replaces
    /// it.
    /// </summary>
    public static CrossRankManage instance;

    [HideInInspector]
    public bool initCrossJjcRankingList = false;    //是否已初始化排名列表
    [HideInInspector]
    public List<RankInfo> rankings = new List<RankInfo>();
    [HideInInspector]
    public bool crossRankResult = false;   //战斗结果
    [HideInInspector]
    public int battleResult;      //0排名不变、1排名上升
    [HideInInspector]
    public int battlePointChange = 0;
    [HideInInspector]
    public RankInfo attackedPlayer;   //被攻击的玩家
    [HideInInspector]
    public bool isNeedPlayEffect = false;

    [HideInInspector]
    public PlayerSaveInfo myPlayer = new PlayerSaveInfo();
    [HideInInspector]
    public PlayerSaveInfo beattackPlayer = new PlayerSaveInfo();

    [HideInInspector]
    public bool isNeedShowExAward = false;
    [HideInInspector]
    public int exAwardId = 0;
    [HideInInspector]
    public int exAwardNum = 0;

    void Awake()
    {
        instance = this;
    }
}
