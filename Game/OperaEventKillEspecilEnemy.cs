/*
 * Reacts to the death of one enemy type. OperaEventTrigger calls OnEventTrigger whenever a killed
 * enemy's excel id equals enemyExcelID; this then queues the talkID chat after delayTime seconds,
 * optionally shows a notice and opens a door.
 */
using UnityEngine;
using System.Collections;

public class OperaEventKillEspecilEnemy : OperaEventBase {

	public int enemyExcelID;

	public float delayTime;

	public int talkID;

	public QiangController unLockGO;

	public int noticeID=-1;

	void Start () {
		EventType = OperaEventType.Type_KillEnemy_Especial;
	}

	public override void OnEventTrigger()
	{
		base.OnEventTrigger ();
		StartCoroutine(DelayAddChat());
		if(noticeID!=-1)
		{
			BattleNoticePanel.Instance.ShowText(noticeID);
		}
		if(unLockGO)
		{
			unLockGO.OpenDoor ();
		}
	}

	IEnumerator DelayAddChat()
	{
		yield return new WaitForSeconds(delayTime);
		SceneTalkManager.instance.AddChat(talkID, null, true);
	}
}
