/*
 * Logs a message and queues the talkID chat when OperaEventTrigger.OnSceneTrigger is called with
 * this event's triggerID.
 */
using UnityEngine;
/// <summary>
/// 触发图钉事件
/// </summary>
public class OperaEventTriggerSceneEvent : OperaEventBase {

	public int triggerID;

	public int talkID;
	void Start () {
	
		EventType=OperaEventType.Type_Trigger_SceneEvent;
	}

	public override void OnEventTrigger()
	{
		Debug.Log("我靠，你踩地雷啦！·！·！！");
		SceneTalkManager.instance.AddChat(talkID, null, true);
	}
}
