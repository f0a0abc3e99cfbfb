/*
 * Works out a level's star rating from the StarEventBase conditions placed on child objects. Start
 * collects those conditions and, once the player exists, subscribes to its kill event. Kills then
 * raise a running count and mark special-enemy conditions as met. OnLimitTime runs at the end and
 * checks the first three conditions. It writes a bit mask of the ones met into
 * SceneInfoManage.starIndex.
 */
using UnityEngine;
using System.Collections;

//关卡星级: 子物体上的三个星级条件(StarEventBase), 通关或失败时计算星级写入 SceneInfoManage.starIndex
public class StarEventTrigger : MonoBehaviour {

    /// <summary>
    /// Set in Awake, and cleared in OnDestroy only while it still points at this object, so a newer
    /// trigger's registration is not wiped.
    /// </summary>
    public static StarEventTrigger Instance;

    private StarEventBase[] starEvents;
    private int killNum = 0;
    /// <summary>
    /// Indexed in step with starEvents; once an entry is set true it is never reset during the
    /// level.
    /// </summary>
    private bool[] especialKilled;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        starEvents = GetComponentsInChildren<StarEventBase>();
        especialKilled = new bool[starEvents.Length];
        StartCoroutine(ListenKillEnemy());
    }

    IEnumerator ListenKillEnemy()
    {
        // PlayerController.instance may not exist yet at Start, so this waits one frame at a time
        // and subscribes exactly once.
        while (PlayerController.instance == null)
        {
            yield return null;
        }
        PlayerController.instance.OnKillEnemy += OnKillEnemy;
    }

    void OnDestroy()
    {
        if (PlayerController.instance != null)
        {
            PlayerController.instance.OnKillEnemy -= OnKillEnemy;
        }
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void OnKillEnemy(int enemyExcelID)
    {
        killNum++;
        for (int i = 0; i < starEvents.Length; i++)
        {
            StarEventKillEspecilEnemy especial = starEvents[i] as StarEventKillEspecilEnemy;
            // The index is marked only when the enemy's table ID matches and the condition accepts
            // the current pass time.
            if (especial != null && especial.enemyExcelID == enemyExcelID && especial.OnEventTrigger(SceneInfoManage.Instance.passTime))
            {
                especialKilled[i] = true;
            }
        }
    }

    //关卡结束时计算星级
    public void OnLimitTime(bool isWin)
    {
        int passTime = SceneInfoManage.Instance.passTime;
        int stars = 0;
        // Only indexes 0–2 count, and a loss gives 0; e.g. a win with conditions 0 and 2 met gives
        // 1 | 4 = 5.
        for (int i = 0; i < starEvents.Length && i < 3; i++)
        {
            if (isWin && CheckStar(i, passTime))
            {
                stars |= 1 << i;
            }
        }
        SceneInfoManage.Instance.starIndex = stars;
    }

    /// <summary>
    /// Kill-count and special-enemy conditions are judged from the state kept here; the others
    /// decide for themselves, and an unknown type never earns a star.
    /// </summary>
    bool CheckStar(int index, int passTime)
    {
        StarEventBase star = starEvents[index];
        if (star is StarEventPassSuccess)
        {
            return ((StarEventPassSuccess)star).OnEventTrigger();
        }
        if (star is StarEventKillEnemyEnoughNum)
        {
            return killNum >= ((StarEventKillEnemyEnoughNum)star).killEnemyNum;
        }
        if (star is StarEventKillEspecilEnemy)
        {
            return especialKilled[index];
        }
        if (star is StarEventPassInLimitTime)
        {
            return ((StarEventPassInLimitTime)star).OnEventTrigger(passTime);
        }
        if (star is StarEventPlayerLimitHp)
        {
            return ((StarEventPlayerLimitHp)star).OnEventTrigger();
        }
        if (star is StarEventCarLimitHp)
        {
            return ((StarEventCarLimitHp)star).OnEventTrigger();
        }
        if (star is StarEventFindBox)
        {
            return ((StarEventFindBox)star).OnEventTrigger();
        }
        return false;
    }
}
