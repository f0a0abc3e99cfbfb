/*
 * Resumes the player by clearing Paused on playerOne's PlayerController; with no manager, player
 * or controller, it does nothing and finishes next frame.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 继续我方主角的action
/// </summary>
public class SceneEventUnPausePlayer : SceneEventBase
{
	void Awake()
	{
		eventType = SceneEventType.Type_UnPause_Player;
	}
	public override IEnumerator OnEvent()
	{
		if (SceneObjectManager.Instance && SceneObjectManager.Instance.playerOne)
		{
			PlayerController pc = SceneObjectManager.Instance.playerOne.GetComponent<PlayerController>();
			if (pc)
			{
				pc.Paused = false;
			}
		}
		yield return null;
	}
}
