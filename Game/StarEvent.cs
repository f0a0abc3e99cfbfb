/*
 * Star-rating conditions for a scene. Each subclass sets EventType in Start and offers an
 * OnEventTrigger that the caller queries for whether the star is earned. The kill and time checks
 * judge the values passed in. The HP checks subscribe to HP-change events and latch a flag when HP
 * falls to a threshold percentage, after which the star is lost for good. The box check requires
 * every listed box to be open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarEventBase : MonoBehaviour 
{
	public enum StarEventType
	{
		Type_PassSuccess,
        Type_KillEnemy_EnoughNum,
        Type_KillEnemy_Especial,
        Type_PassInLimitTime,
        Type_PlayerLimitHp,
        Type_CarLimitHp,
        Type_FindBox,
	}
	
	/// <summary>
	/// Until a subclass's Start runs, this holds the default Type_PassSuccess.
	/// </summary>
	public StarEventType EventType { get; set;}
}

public class StarEventPassSuccess : StarEventBase
{
    void Start()
    {
        EventType = StarEventType.Type_PassSuccess;
    }
	
	public bool OnEventTrigger()
	{
		return true;
	}
}

public class StarEventKillEnemyEnoughNum : StarEventBase
{
    public int killEnemyNum;

    void Start()
    {
        EventType = StarEventType.Type_KillEnemy_EnoughNum;
    }
	
	public void OnEventTrigger()
	{
    }
}

public class StarEventKillEspecilEnemy : StarEventBase
{
    public int enemyExcelID;
    public int limitTime = 0;
    public int limitNum = 1;
    private int killNum = 1;

    void Start()
    {
        EventType = StarEventType.Type_KillEnemy_Especial;
    }

    /// <summary>
    /// Each call counts one kill. killNum starts at 1, so with limitNum 3 the calls return false,
    /// false, then true.
    /// </summary>
    public bool OnEventTrigger(int passTime)
    {
        // A limitTime of -1 turns off the time check.
        if (limitTime == (-1))
        {
            if (killNum < limitNum)
            {
                killNum++;
                return false;
            }
            return true;
        }

        // A kill after the limit returns false without being counted.
        if (passTime > limitTime)
        {
            return false;
        }
        else
        {
            if (killNum < limitNum)
            {
                killNum++;
                return false;
            }
            return true;
        }
    }
}

public class StarEventPassInLimitTime : StarEventBase
{
    public int limitTime = 100;//second

    void Start()
    {
        EventType = StarEventType.Type_PassInLimitTime;
    }

    public bool OnEventTrigger(int passTime)
    {
        // Equal time still passes: with a limit of 100, a time of 100 s passes and 101 s fails.
        if (passTime > limitTime)
        {
            return false;
        }

        return true;
    }
}

public class StarEventPlayerLimitHp : StarEventBase
{
    public int minHp = 100;
    bool beTrigger = false;

    void Start()
    {
        EventType = StarEventType.Type_PlayerLimitHp;
        Player.Instance.OnHpChange += OnHpChange;
    }

    void OnDestroy()
    {
        if (Player.Instance)
        {
            Player.Instance.OnHpChange -= OnHpChange;
        }
    }

    void OnHpChange()
    {       
        // Example: HP 300 of 1000 gives 0.3, and minHp 30 gives 0.3, so the flag latches; it is
        // never cleared.
        float persent = (float)Player.Instance.HP / (float)Player.Instance.HPMax;
        float minPersent = minHp / 100f;

        if (persent <= minPersent)
        {
            beTrigger = true;
        }
    }

    public bool OnEventTrigger()
    {
        // The star holds only if HP never reached the threshold.
        return !beTrigger;
    }
}

public class StarEventCarLimitHp : StarEventBase
{
    public int minHp = 100;
    private bool beTrigger = false;
    private EnemyState carState;

    void Start()
    {
        EventType = StarEventType.Type_CarLimitHp;
        StartCoroutine(SetOnHp());
    }

    IEnumerator SetOnHp()
    {
        // Checks every frame until the scene registers the guard car.
        while (!SceneObjectManager.Instance.guardCar)
        {
            yield return null;
        }

        PlayerBloodFrame.isNeedShowFUI = true;
        GameObject car = SceneObjectManager.Instance.guardCar;
        carState = car.GetComponent<EnemyState>();

        if (carState)
        {
            // Subscribes to the car's HP changes; OnDestroy removes the handler.
            carState.monster.OnHpChange += OnHpChange;
        }
    }

    void OnDestroy()
    {
        if (carState)
        {
            carState.monster.OnHpChange -= OnHpChange;
        }
    }

    void OnHpChange()
    {
        if (carState)
        {
            float persent = (float)carState.monster.HP / (float)carState.monster.HPMax;
            float minPersent = minHp / 100f;

            if (persent <= minPersent)
            {
                beTrigger = true;
            }
        }
    }

    public bool OnEventTrigger()
    {
        return !beTrigger;
    }
}

public class StarEventFindBox : StarEventBase
{
    public Baoxiang[] baoxiangTrigger;
    private bool resultStar;

    void Start()
    {
        EventType = StarEventType.Type_FindBox;
    }

    public bool OnEventTrigger()
    {
        // Returns false as soon as a closed box is found and true if all are open. With an empty
        // array, the loop leaves resultStar unchanged.
        for (int i = 0; i < baoxiangTrigger.Length; ++i)
        {
            if (!baoxiangTrigger[i].isOpen)
            {
                resultStar = false;
                break;
            }
            else
            {
                resultStar = true;
            }
        }

        return resultStar;
    }
}
