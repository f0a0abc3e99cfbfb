/*
 * Plays a scene chat with the player set as the left-hand speaker. OnEvent queues the chat and
 * returns at once; WaitFinish polls each second until the chat's callback sets isFinish.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 场景对话，可以配置其他
/// </summary>
class SceneEventSceneTalk: SceneEventBase
{
	public int sceneTalkID;

	/// <summary>
	/// Once set it stays true, so any later WaitFinish returns at once.
	/// </summary>
	private bool isFinish=false;

	private void OnFinish()
	{
		isFinish=true;
	}
	public override IEnumerator OnEvent()
	{
		Player.Instance.TalkerNameL=Player.Instance.Name;
		Player.Instance.TalkerProL=Player.Instance.PLAYERSAVEINFO.sex;
		Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();
		SceneTalkManager.instance.AddChat(sceneTalkID, OnFinish, true);
		yield return null;
	}

	public override IEnumerator WaitFinish()
	{
		while(!isFinish)
		{
			yield return new WaitForSeconds(1.0f);
		}
	}
}
