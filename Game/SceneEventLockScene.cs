using UnityEngine;
using System.Collections;

/// <summary>
/// 锁定场景
/// </summary>
public class SceneEventLockScene : SceneEventBase {
	/// <summary>
	/// 游戏场景上放门的地方
	/// </summary>
	public QiangController[] lockGO;

	public void Awake()
	{
		eventType = SceneEventType.Type_Lock_Scene;
	}
	/// <summary>
	/// 执行锁门动作
	/// </summary>
	/// <returns>协同</returns>
	public override IEnumerator OnEvent()
	{
		for(int i=0;i<lockGO.Length;i++)
		{
			lockGO[i].CloseDoor();
		}
		yield return null;
	}
}
