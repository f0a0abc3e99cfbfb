/*
 * Pauses the player by setting Paused on playerOne's PlayerController; if the manager, player or
 * controller is missing, it does nothing and still finishes next frame.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 停止我方主角的action
/// </summary>
public class SceneEventPausePlayer : SceneEventBase {
	void Awake()
	{
		eventType = SceneEventType.Type_Pause_Player;
	}
	
	public override IEnumerator OnEvent()
	{
		if (SceneObjectManager.Instance && SceneObjectManager.Instance.playerOne) 
		{
			PlayerController pc = SceneObjectManager.Instance.playerOne.GetComponent<PlayerController>();
			if (pc)
			{
				pc.Paused = true;
			}
		}
		yield return null;
        }
	
}
