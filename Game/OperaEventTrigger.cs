/*
 * Dispatches game callbacks to the opera events in eventList according to their EventType. Start
 * polls until the Player-tagged object has a PlayerController, then subscribes to its kill and
 * death callbacks; OnDestroy removes those, and the guard car callback when guardCarAI is set.
 * Scene events call OnSceneTrigger with an ID, and OnGuardCarDead fires the guard car death
 * events. Each dispatcher scans the whole list, so several events may fire for one callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//演武活动事件触发器


public class OperaEventTrigger : MonoBehaviour {

	//事件列表
	public List<OperaEventBase> eventList;

	/// <summary>
	/// Counts kills since subscription; nothing shown here resets it.
	/// </summary>
	private int killedEnemyNum;

	private PlayerController playerController;

	[HideInInspector]
	public GuardCarAI guardCarAI;

	void Start () {
	
		StartCoroutine(SetPlayerController());
	}

	public IEnumerator SetPlayerController()
	{
		// Polled every 0.1 seconds because the player object may not exist yet, or may lack its
		// controller, when Start runs.
		while(GameObject.FindGameObjectWithTag("Player")==null||GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>()==null)
		{
			yield return new WaitForSeconds(0.1f);
		}
		playerController=GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
		playerController.OnKillEnemy+=OnKillEnemy;
		playerController.OnPlayerDead+=OnPlayerDead;
	}

	void OnDestroy()
	{
		if(playerController!=null)
		{
			playerController.OnKillEnemy-=OnKillEnemy;
			playerController.OnPlayerDead-=OnPlayerDead;
		}
		if(guardCarAI!=null)
		{
			guardCarAI.OnGuardCarDead-=OnGuardCarDead;
		}
	}

	/// <summary>
	/// 当玩家击杀敌人的时候触发
	/// </summary>
	/// <param name="enemyExcelID">被杀敌人的excelid</param>
	public void OnKillEnemy(int enemyExcelID)
	{
		killedEnemyNum++;
		for(int i=0;i<eventList.Count;i++)
		{
			OperaEventBase eventBase=eventList[i];
			if(eventBase.EventType==OperaEventBase.OperaEventType.Type_KillEnemy_EnoughNum)
			{
				OperaEnentKillEnemyEnoughNum temp= eventBase as OperaEnentKillEnemyEnoughNum;
				// Equality rather than >= makes each count-based event fire once, on the exact
				// kill; for example, killEnemyNum 5 fires on the fifth kill only.
				if(temp.killEnemyNum==killedEnemyNum)
				{
					temp.OnEventTrigger();
				}
			}else if(eventBase.EventType==OperaEventBase.OperaEventType.Type_KillEnemy_Especial){
				OperaEventKillEspecilEnemy temp= eventBase as OperaEventKillEspecilEnemy;
				// Unlike the count check, this fires on every kill of a matching enemy.
				if(temp.enemyExcelID==enemyExcelID)
				{
					temp.OnEventTrigger();
				}
			}
		}

	}

	public void OnSceneTrigger(int  operSceneTriggerID)
	{
		for(int i=0;i<eventList.Count;i++)
		{
			if(eventList[i].EventType==OperaEventBase.OperaEventType.Type_Trigger_SceneEvent)
			{
				OperaEventTriggerSceneEvent temp=eventList[i] as OperaEventTriggerSceneEvent;
				if(temp.triggerID==operSceneTriggerID)
				{
					temp.OnEventTrigger();
				}
			}
		}
	}

	/// <summary>
	/// 玩家死亡触发
	/// </summary>
	public void OnPlayerDead()
	{
		for(int i=0;i<eventList.Count;i++)
		{
			if(eventList[i].EventType==OperaEventBase.OperaEventType.Type_Player_Dead)
			{
				OperaEventPlayerDead temp=eventList[i] as OperaEventPlayerDead;
				temp.OnEventTrigger();
			}
		}
	}

	/// <summary>
	/// 押镖车辆死亡之后触发
	/// </summary>
	public void OnGuardCarDead()
	{
		for(int i=0;i<eventList.Count;i++)
		{
			if(eventList[i].EventType==OperaEventBase.OperaEventType.Type_GuardCar_Dead)
			{
				OperaEventGuardCarDead temp=eventList[i] as OperaEventGuardCarDead;
				temp.OnEventTrigger();
			}
		}
	}
}
