/*
 * Forwards operaEventID to the linked OperaEventTrigger, which fires every scene-trigger opera
 * event with that triggerID.
 */
using UnityEngine;
using System.Collections;
//触发演武事件【埋雷，布丹子】
public class SceneEventTriggerOperaEvent : SceneEventBase {
	
	public OperaEventTrigger operaEventTrigger;

	public int operaEventID;

	public void Awake()
	{
		eventType = SceneEventType.Type_OperaEvent;
	}
	
	  
	public override IEnumerator OnEvent()
	{
		operaEventTrigger.OnSceneTrigger(operaEventID);
		yield return null;
	}
}
