/*
 * Opens every listed door and, unless BattleNoticeID is -1, shows that text entry as a battle
 * notice.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 解开场景
/// </summary>
public class SceneEventUnLockScene : SceneEventBase {
	/// <summary>
	/// 游戏场景上放门的地方
	/// </summary>
	public QiangController[] unLockGO;

	public int BattleNoticeID;
	public void Awake()
	{
		eventType = SceneEventType.Type_UnLock_Scene;
	}
	/// <summary>
	/// 执行开门
	/// </summary>
	/// <returns>协同</returns>
	public override IEnumerator OnEvent()
	{
		for(int i=0;i<unLockGO.Length;i++)
		{
			unLockGO[i].OpenDoor();
		}
		// Only -1 suppresses the notice; the field's default of 0 does not.
		if (BattleNoticeID != -1)
		{
			string tempStr = DataTableManager.Instance.GetTxtDataByID(BattleNoticeID);
		 	BattleNoticePanel.Instance.ShowText(tempStr);
		}
		yield return null;
	}
}
