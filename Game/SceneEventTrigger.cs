/*
 * Runs an ordered list of scene events when a chosen object enters this collider or when
 * ExecuteTrigger is called. For each EventInfo, it waits for the configured condition on other
 * scene events and then yields on that event's own OnEvent. A static count of running sequences
 * across all triggers drives SceneEventBase.IsdoingEvent, which stops non-concurrent triggers from
 * starting while another sequence runs. Each trigger fires once, and a Lkkitousen trigger also
 * shows a point notice when run through ExecuteTrigger.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 游戏关卡场景事件的触发器
/// 1 一个场景可以有很多事件触发器，从外到里的堆叠
/// 
/// </summary>
[System.Serializable]
public class EventInfo
{
	public EventTriggerCondition triggercondition;
	public SceneEventBase sceneEvent;
	/// <summary>
	/// The events whose completion the condition waits on; if this is empty, every condition passes
	/// at once.
	/// </summary>
	public SceneEventBase[] waitForEventsStop;
	/// <summary>
	/// Excel ids used by both killEspecilEnemy and especilFriendDead.
	/// </summary>
	public int[] bossExcelIDs;
	/// <summary>
	/// Seconds to wait, used only by killAllEnemyOrWaitTime.
	/// </summary>
	public float time;
}

public class SceneEventTrigger : MonoBehaviour {

	/// <summary>
	/// 触发方的类型
	/// </summary>
	public enum TriggerType
	{
		Trigger_Player,//玩家
		Trigger_GuardCar,//押镖车
		Trigger_EnemyCar,//敌方镖车
	}

	public TriggerType triggerType;

	/// <summary>
	/// 一个Trigger有很多个命令，事件，通过编辑器增加
	/// </summary>
	public EventInfo[] eventInfos;

	/// <summary>
	/// 可以并发触发，为真时，执行该事件不会等待其他事件结束，可以穿插着执行
	/// </summary>
	public bool simultaneityTrigger = false;

	/// <summary>
	/// 用于明确该触发器只触发一次
	/// </summary>
	[HideInInspector]public bool triggered=false;

	//连克投线相关，每波人数
	public bool isLKKTrigger=false;
	public int roundNum=0;
	private LkkitousenData lkkdata=null;

	
	private bool finishEvent=false;

	//正在执行的事件序列数量
	private static int runningEventCount=0;
	//本触发器正在执行的事件序列数量
	private int runningHere=0;

	void Start()
	{
		//需要加入连克投线指令
		if(isLKKTrigger)
		{
			// Loads the data for the next process step, wrapped to 0 through 99; for example, a
			// process of 41 reads id 42 and a process of 99 reads id 0.
			lkkdata=DataTableManager.Instance.GetLkkitousenDataByID((Player.Instance.PLAYERSAVEINFO.lkkitousenProcess+1)%100);
		}
	}

	/// <summary>
	/// 被激活执行命令，逻辑
	/// </summary>
	/// <param name="cOther">谁激活的</param>
	void OnTriggerEnter(Collider cOther)
	{
		// Checks run in order: the global busy flag unless concurrent, then the one-shot flag,
		// then the entering object must match the configured type.
		if (SceneEventBase.IsdoingEvent && !simultaneityTrigger)
		{
			return;
		}
		if (triggered)
		{
			return;
		}
		if ((triggerType == TriggerType.Trigger_Player ) && (cOther.gameObject != SceneObjectManager.Instance.playerOne))
		{
			return;
		}
		if ((triggerType == TriggerType.Trigger_GuardCar ) && (cOther.gameObject != SceneObjectManager.Instance.guardCar))
		{
			return;
		}
		if ((triggerType == TriggerType.Trigger_EnemyCar ) && ( cOther.gameObject!=SceneObjectManager.Instance.enemyCar))
		{
			return;
		}
		Debug.Log(gameObject.name);
		triggered=true;
		StartCoroutine(ExecuteEventArray());
	}

	/// <summary>
	/// [被动激活执行命令]
	/// </summary>
	public void ExecuteTrigger()
	{
		//连克投线触发处理文字提示
		if(lkkdata!=null && roundNum>1)
		{
			// Integer math truncates; for example, lkkitousenpoint 180 and roundNum 3 give
			// 180*7/90 = 14.
			int miunsPoint=lkkdata.lkkitousenpoint*(roundNum-1+5)/90;
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			sb.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80136),miunsPoint);
			BattleNoticePanel.Instance.ShowUpText(sb.ToString());
		}
		
		//一个Trigger有多个事件，依次执行
		triggered=true;
		// Direct calls skip the busy, one-shot and collider checks, and triggered is still set, so
		// a later collider entry is ignored.
		StartCoroutine(ExecuteEventArray());
	}

	/// <summary>
	/// 执行
	/// </summary>
	/// <returns>协同</returns>
	IEnumerator ExecuteEventArray()
	{
		runningEventCount++;
		runningHere++;
		SceneEventBase.IsdoingEvent = true;//标志位，此时有行动发生了，
		yield return StartCoroutine(EventArrayLogic());
		EndEventArray(1);
	}

	/// <summary>
	/// 事件序列结束；触发器被销毁时（如离开场景）中断的序列也在这里结束
	/// </summary>
	void EndEventArray(int count)
	{
		runningHere-=count;
		runningEventCount-=count;
		// IsdoingEvent clears only when no trigger has a sequence running; the clamp keeps the
		// count from going negative.
		if(runningEventCount<=0)
		{
			runningEventCount=0;
			SceneEventBase.IsdoingEvent = false;//标志位，此时行动结束了
		}
	}

	void OnDestroy()
	{
		// Destroying the object stops its coroutines before EndEventArray(1) runs, so this
		// releases the sequences it still counted.
		if(runningHere>0)
		{
			EndEventArray(runningHere);
		}
	}

	/// <summary>
	/// 真正执行
	/// </summary>
	/// <returns>协同</returns>
	IEnumerator EventArrayLogic()
	{
		for(int i=0;i<eventInfos.Length;i++)
		{
			//等待前置条件，当前置条件满足时才执行下面的命令
			yield return StartCoroutine(ReadyTriggerCondition(eventInfos[i]));
			//						其他情况直接执行下面的命令
			yield return StartCoroutine(eventInfos[i].sceneEvent.OnEvent());
			// Resets the flag shared with killAllEnemyOrWaitTime so the next step starts
			// unfinished.
			finishEvent=false;
		}
		yield return null;
	}

	/// <summary>
	/// 设置运行结束
	/// </summary>
	private void SetFinishEvent()
	{
		finishEvent=true;
	}

	/// <summary>
	/// 检测是否杀死所有的敌人
	/// </summary>
	/// <returns>协同</returns>
	IEnumerator CheckKillAllEnemy(EventInfo nowInfo)
	{
		for(int i=0;i<nowInfo.waitForEventsStop.Length;i++)
		{
			yield return StartCoroutine(nowInfo.waitForEventsStop[i].KillAllEnemy());
		}
		
		finishEvent=true;
	}

	/// <summary>
	/// 等到结束
	/// </summary>
	/// <returns>协同</returns>
	IEnumerator WaitFinishEvent()
	{
		while(!finishEvent)
		{
			yield return new WaitForEndOfFrame();
		}
		yield return null;
	}

	/// <summary>
	/// 预备前置触发条件
	/// </summary>
	/// <param name="nowInfo">当前事件信息</param>
	/// <returns>协同</returns>
	IEnumerator ReadyTriggerCondition(EventInfo nowInfo)
	{
		switch(nowInfo.triggercondition)
		{
		case EventTriggerCondition.unconditionally:
			yield break;
		case EventTriggerCondition.killAllEnemy:
			if(nowInfo.waitForEventsStop.Length>0)
			{
				for(int i=0;i<nowInfo.waitForEventsStop.Length;i++)
				{
					yield return StartCoroutine(nowInfo.waitForEventsStop[i].WaitFinish());
				}
				for(int i=0;i<nowInfo.waitForEventsStop.Length;i++)
				{
					yield return StartCoroutine(nowInfo.waitForEventsStop[i].KillAllEnemy());
				}
			}
			break;
		case EventTriggerCondition.killAllEnemyOrWaitTime:
			if(nowInfo.waitForEventsStop.Length>0)
			{
				for(int i=0;i<nowInfo.waitForEventsStop.Length;i++)
				{
					yield return StartCoroutine(nowInfo.waitForEventsStop[i].WaitFinish());
				}
			}
			// Races a timer against the kill check: whichever sets finishEvent first ends the
			// wait, and then the other is cancelled so it cannot set the flag during later steps.
			// For example, with time 30 the event runs after 30 seconds even if enemies are still
			// alive.
			Invoke("SetFinishEvent",nowInfo.time);
			Coroutine killCheck=StartCoroutine(CheckKillAllEnemy(nowInfo));
			yield return StartCoroutine(WaitFinishEvent());
			CancelInvoke("SetFinishEvent");
			StopCoroutine(killCheck);
			break;
		case EventTriggerCondition.waitForEventtriggersStop:
			if(nowInfo.waitForEventsStop.Length>0)
			{
				for(int i=0;i<nowInfo.waitForEventsStop.Length;i++)
				{
					yield return StartCoroutine(nowInfo.waitForEventsStop[i].WaitFinish());
				}
			}
			break;
		case EventTriggerCondition.killEspecilEnemy:
			if(nowInfo.waitForEventsStop.Length>0)
			{
				for(int i=0;i<nowInfo.waitForEventsStop.Length;i++)
				{
					yield return StartCoroutine(nowInfo.waitForEventsStop[i].WaitFinish());
				}
				for(int i=0;i<nowInfo.waitForEventsStop.Length;i++)
				{
					yield return StartCoroutine(nowInfo.waitForEventsStop[i].KillEspecilEnemy(nowInfo.bossExcelIDs));
				}
			}
			break;
		case EventTriggerCondition.especilFriendDead:
			if(nowInfo.waitForEventsStop.Length>0)
			{
				for(int i=0;i<nowInfo.waitForEventsStop.Length;i++)
				{
					yield return StartCoroutine(nowInfo.waitForEventsStop[i].WaitFinish());
				}
				for(int i=0;i<nowInfo.waitForEventsStop.Length;i++)
				{
					yield return StartCoroutine(nowInfo.waitForEventsStop[i].EspecilFriendDead(nowInfo.bossExcelIDs));
				}
			}
			break;
		default:
			yield break;
		}
	}
}
