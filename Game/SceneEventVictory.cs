/*
 * Handles a scene's victory event. Awake caches the BGMController and the player's controller.
 * When triggered it stops the timer and gives up if the player's battle result is already set.
 * Otherwise it runs the Battle-mode star time check, plays the victory clip and stops the music
 * after 2 s, and marks the player victorious. It then tells the manager for the current logic mode
 * that the scene was won.
 */
using System.Collections;
using UnityEngine;
using Messages;

public class SceneEventVictory : SceneEventBase 
{
	public AudioClip victoryAudio;
	public float musicVolume;

	BGMController bgmController;
	PlayerController playerController;

	void Awake()
	{
		bgmController = FindObjectOfType<BGMController>();
		// Requires an object tagged Player that has a PlayerController at Awake time.
		playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
	}

	public void OnEventTrigger()
	{
		StartCoroutine(OnEvent());   
	}

    public override IEnumerator OnEvent()
    {
        //时间暂停
        TimePanel.instance.StopTime();
        // The timer is stopped before this guard. Once any result is recorded, later triggers do
        // nothing more.
        if (playerController != null && playerController.BattleSceneResult != SceneResult.None)
        {
            yield break;
        }

        //通关时间过快星级策划测试
        if (StarEventTrigger.Instance && LogicManage.Instance.m_eMode == LOGICMODE.Battle)
        {
            StarEventTrigger.Instance.OnLimitTime(true);
        }

        //Play Audio
        if (victoryAudio)
        {
            if (bgmController)
            {
                // The delay lets the victory clip start while the music is still playing.
                StartCoroutine(StopBMG(2f));
            }
            // The clip plays at the world origin.
            AudioSource.PlayClipAtPoint(victoryAudio, Vector3.zero, musicVolume);
        }

        //set player
        if (playerController)
        {
            // Set before the server is notified, so a repeated trigger is caught by the guard
            // above.
            playerController.BattleSceneResult = SceneResult.Victory;
        }

        //通知服
        if (LogicManage.Instance.m_eMode == LOGICMODE.Battle)
        {
            LogicManage.Instance.OnSceneEnd(1, 0);

            // isShow keeps the star tween from playing more than once.
            if (BattlePanel.Instance && !BattlePanel.Instance.isShow)
            {
                BattlePanel.Instance.starInfo.PlayForward();
                BattlePanel.Instance.isShow = true;
            }
        }
        else if (LogicManage.Instance.m_eMode == LOGICMODE.Campaign)
        {
            CampaignManager.Instance.ExitCampaign(1);
        }
        else if (LogicManage.Instance.m_eMode == LOGICMODE.OneChallenge)
        {
            OneChallengeController.Instance.EndLkkBoss(1);
        }
        else if (LogicManage.Instance.m_eMode == LOGICMODE.BossComeOn)
        {
            BossComeOnManager.Instance.ExitBossComeOn(1);
        }
        else if (LogicManage.Instance.m_eMode == LOGICMODE.OneVSThousand)
        {
            if (TimePanel.instance)
            {
                // Passes the elapsed total seconds from TimePanel; this branch is skipped without
                // a TimePanel.
                LogicManage.Instance.OnOneVSThousandSceneEnd(9, 1, TimePanel.instance.totalsec);
            }
        }
        else if (LogicManage.Instance.m_eMode == LOGICMODE.DailyScene)
        {
            DailySceneController.instance.SendDailySceneEndMsg(1);
        }
        else if (LogicManage.Instance.m_eMode == LOGICMODE.ArmyWarScene)
        {
            ArmyWarController.instance.SendEndArmyWarMsg();
        }

        yield return null;
    }

	IEnumerator StopBMG( float second)
	{
		yield return new WaitForSeconds (second);
		bgmController.StopBGM ();
	}
}
