/*
 * Holds the opponent and battle settings that SiegePanel writes just before switching to the siege
 * logic mode, kept on a scene object published through instance.
 */
using UnityEngine;

//攻城、打劫、好友切磋的对手数据
public class SiegeManager : MonoBehaviour {

    public static SiegeManager instance;

    [HideInInspector]
    public SiegeType siegeType = SiegeType.fight;
    [HideInInspector]
    public int FightCityID;        //攻打的城池
    [HideInInspector]
    public PlayerSaveInfo beattackPlayer = new PlayerSaveInfo();
    [HideInInspector]
    public bool isRobot = false;   //守城的是机器人
    [HideInInspector]
    public long RobotBattlePoint;  //机器人战斗力
    [HideInInspector]
    public bool strong = true;     //true强，false弱
    /// <summary>
    /// -1 means no attack is pending. SiegePanel.JustRefreshSiegeInfo compares this value with the
    /// current progress to take one token, once.
    /// </summary>
    [HideInInspector]
    public int attackedProgress = -1;   //攻城前的进度, 攻下后扣掉一个令牌

    void Awake()
    {
        instance = this;
    }
}
