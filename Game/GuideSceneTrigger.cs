/*
 * Trigger volume that fires once. Id 1 calls ShowBoss when a Friend-tagged collider enters, and id
 * 2 calls ClearMonster when the player object enters.
 */
using UnityEngine;

public class GuideSceneTrigger : MonoBehaviour {
	public int triggerID;
	private bool haveUsed;
	private void OnTriggerEnter(Collider cOther) {
		if (!haveUsed && GuideSceneController.instance != null) {
			if (triggerID == 1 && cOther.tag == "Friend") {
				GuideSceneController.instance.ShowBoss();
				haveUsed = true;
			} else if (triggerID == 2 && cOther.gameObject == SceneObjectManager.Instance.playerOne) {
				GuideSceneController.instance.ClearMonster();
				haveUsed = true;
			}
		}
	}
}
