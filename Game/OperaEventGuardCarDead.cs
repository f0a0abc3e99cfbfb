/*
 * Runs a configured sequence of scene events when OperaEventTrigger reports the guard car's death.
 * OnEventTrigger optionally shows a battle notice, calls the base handler, then starts a coroutine
 * that holds SceneEventBase.IsdoingEvent true while each EventInfo in turn waits for its trigger
 * condition and then runs its scene event. Steps run strictly one after another, because each
 * coroutine is yielded on before the next one starts.
 */
using UnityEngine;
using System.Collections;

//押镖车辆死亡时触发的事件
public class OperaEventGuardCarDead : OperaEventBase {

	public EventInfo[] eventInfos;

	/// <summary>
	/// -1 means no notice; any other value is passed to BattleNoticePanel.ShowText.
	/// </summary>
	public int noticeID=-1;

	void Start () {
		EventType = OperaEventType.Type_GuardCar_Dead;
	}

	public override void OnEventTrigger()
	{
		if(noticeID!=-1)
		{
			BattleNoticePanel.Instance.ShowText(noticeID);
		}
		base.OnEventTrigger ();
		StartCoroutine(ExecuteEventArray());
	}
	
	IEnumerator ExecuteEventArray()
	{
		SceneEventBase.IsdoingEvent = true;
		yield return StartCoroutine(EventArrayLogic());
		SceneEventBase.IsdoingEvent = false;
	}
	
	IEnumerator  EventArrayLogic()
	{
		for(int i=0;i<eventInfos.Length;i++)
		{
			yield return StartCoroutine(ReadyTriggerCondition(eventInfos[i]));
			
			yield return StartCoroutine(eventInfos[i].sceneEvent.OnEvent());
		}
		yield return null;
	}
	
	IEnumerator ReadyTriggerCondition(EventInfo nowInfo)
	{
		// Only four conditions are handled here; any other, such as killAllEnemyOrWaitTime, falls
		// to default and the event runs at once. An empty waitForEventsStop also means no wait,
		// even for the kill conditions.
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
		default:
			yield break;
		}
	}
}
