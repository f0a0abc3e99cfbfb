/*
 * Scene singleton holding cross-server 3v3 battle state: a token, both teams' player info, and
 * per-player kill and damage lists, all set and read by other code through instance.
 */
using UnityEngine;
using System.Collections.Generic;

//跨服3V3乱斗数据
public class CrossPKManage : MonoBehaviour {

    public static CrossPKManage instance;

    [HideInInspector]
    public int Token;
    [HideInInspector]
    public List<MultiserverKofPlayerInfo> myTeam = new List<MultiserverKofPlayerInfo>();
    [HideInInspector]
    public List<MultiserverKofPlayerInfo> otherTeam = new List<MultiserverKofPlayerInfo>();
    [HideInInspector]
    public List<int> myTeamKillNum = new List<int>();      //我方每人击杀数
    [HideInInspector]
    public List<long> myTeamDamage = new List<long>();     //我方每人伤害

    void Awake()
    {
        instance = this;
    }
}
