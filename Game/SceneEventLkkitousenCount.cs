/*
 * Calls AddKillIndex on the player's PPTL when triggered, if a player exists; the collider
 * argument is ignored.
 */
using UnityEngine;

/// <summary>
/// [连克投线计数器]达成条件，成功
/// </summary>
public class SceneEventLkkitousenCount : SceneEventBase {

	public System.Action<int> extendFun;
	public void Awake()
	{
	}

	public void ExecuteTrigger(Collider cOther)
	{
		{
			if (Player.Instance != null){
				Player.Instance.PPTL.AddKillIndex();
			}
		}
	}
}
