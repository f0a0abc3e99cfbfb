using UnityEngine;
using System.Collections;

/// <summary>
/// 游戏场景上脚本发生的逻辑事件【就是命令】
/// </summary>
public class SceneEventBase : MonoBehaviour {

	//事件类型
	public enum SceneEventType
	{
		Type_Lock_Scene = 1,//锁死
		Type_UnLock_Scene,//解锁
		Type_Birth_Enemy,//产生敌人
		Type_Scene_Talk,//场景对话
		Type_Pause_Player,//暂停我方主角的action
		Type_UnPause_Player,//回复我方主角的aciton
		Type_LkkitousenCount,//连克投线计数
		Type_OperaEvent,//触发演武事件
	}
	protected SceneEventType eventType;//事件类型

	/// <summary>
	/// 现在是否有事件进行【用于对事件进行排斥，同一时间只允许出现同一个事件】
	/// </summary>
	public static bool IsdoingEvent
	{
		get;
		set;
	}
	/// <summary>
	/// 事件命令触发
	/// </summary>
	/// <returns>协同</returns>
	public virtual IEnumerator OnEvent()
	{
		yield return null;
	}

	/// <summary>
	/// 战斗场景事件命令触发
	/// </summary>
	/// <param name="inCampaingID">inCampaingID</param>
	/// <param name="inAreaID">inAreaID</param>
	/// <param name="inMonsterBattleType">inMonsterBattleType</param>
	/// <returns>协同</returns>
	public virtual IEnumerator OnBattleEvent(int inCampaingID, int inAreaID, int inMonsterBattleType)
	{
		yield return null;
	}

	/// <summary>
	/// 事件停止
	/// </summary>
	public virtual void Stop()
	{
		
	}

	/// <summary>
	/// 等待结束(持续性的事件)
	/// </summary>
	public virtual IEnumerator WaitFinish()
	{
		yield return null;
	}

	/// <summary>
	/// 等到把场景上产生的敌人全部杀光
	/// </summary>
	public virtual IEnumerator KillAllEnemy()
	{
		yield return null;
	}

	public virtual IEnumerator KillEspecilEnemy(int[] excelid)
	{
		yield return null;
	}

	public virtual IEnumerator EspecilFriendDead(int[] excelid)
	{
		yield return null;
	}
}
