/*
 * Ends the current level as a failure. Awake caches the BGM controller and the player's
 * controller. OnEvent stops the timer, returns early if a result is already recorded, plays the
 * fail sound, marks the result Fail and then sends the end message that matches the current
 * LogicManage mode.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 游戏关卡失败
/// </summary>
public class SceneEventFail : SceneEventBase {
	public AudioClip failAudio;
	public float musicVolume;
	private BGMController bgmController;
	private PlayerController playerController;
	void Awake()
	{
		bgmController = FindObjectOfType(typeof(BGMController)) as BGMController;
		playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
	}
	/// <summary>
	/// 游戏关卡失败
	/// </summary>
	/// <returns>失败调用逻辑</returns>
	public override IEnumerator OnEvent()
	{
		TimePanel.instance.StopTime();
		// Any recorded result makes this a no-op apart from the timer stop, so a fail that comes
		// after a win or an earlier fail sends nothing.
		if(playerController!=null &&playerController.BattleSceneResult!=SceneResult.None)
		{
			yield break;
		}
		if (StarEventTrigger.Instance && LogicManage.Instance.m_eMode == LOGICMODE.Battle)
		{
			StarEventTrigger.Instance.OnLimitTime(false);
		}
		if(failAudio)
		{
			//音效播放条件
			if(LocalInfoManage.Instance==null||LocalInfoManage.Instance.localInfo==null||
			   (LocalInfoManage.Instance!=null&& LocalInfoManage.Instance.localInfo!=null&&LocalInfoManage.Instance.localInfo.SoundEffect) )
			{
				if (bgmController)
				{
					bgmController.StopBGM();
				}
				AudioSource.PlayClipAtPoint(failAudio, Vector3.zero, musicVolume);
			}
		}
		if(playerController)
		{
			playerController.BattleSceneResult=SceneResult.Fail;
		}
		//按当前模式向服务器发送失败结果
		if (LogicManage.Instance.m_eMode == LOGICMODE.Battle)
		{
			LogicManage.Instance.OnSceneEnd(0, 0);
		}
		else if (LogicManage.Instance.m_eMode == LOGICMODE.Campaign)
		{
			CampaignManager.Instance.ExitCampaign(0);
		}
		else if (LogicManage.Instance.m_eMode == LOGICMODE.BossComeOn)
		{
			BossComeOnManager.Instance.ExitBossComeOn(0);
		}
		else if (LogicManage.Instance.m_eMode == LOGICMODE.OneVSThousand)
		{
			// OneVSThousand reports the current kill index and TimePanel's total seconds, and
			// sends nothing if there is no TimePanel.
			if (TimePanel.instance)
			{
				LogicManage.Instance.OnOneVSThousandSceneEnd(Player.Instance.PPTL.GetCurKillIndex(), 0, TimePanel.instance.totalsec);
			}
		}
		else if (LogicManage.Instance.m_eMode == LOGICMODE.DailyScene)
		{
			DailySceneController.instance.SendDailySceneEndMsg(0);
		}
		else if (LogicManage.Instance.m_eMode == LOGICMODE.ArmyWarScene)
		{
			ArmyWarController.instance.SendEndArmyWarMsg();	
		}else if(LogicManage.Instance.m_eMode ==LOGICMODE.OneChallenge)
		{
			OneChallengeController.Instance.EndLkkBoss(0);
		}
		yield return null;
	}
}
