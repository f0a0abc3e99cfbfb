/*
 * Script event that runs the base callbacks when triggered, shows an optional notice, opens an
 * optional door and adds the talkID chat after delayTime seconds; Start tags it with the
 * kill-enough-enemies type.
 */
using UnityEngine;
using System.Collections;

public class OperaEnentKillEnemyEnoughNum : OperaEventBase
{
    public int killEnemyNum;
    /// <summary>
    /// -1 means no notice is shown.
    /// </summary>
    public int noticeID = -1;
    public float delayTime;
    public int talkID;
    public QiangController unLockGO;
    void Start()
    {
        EventType = OperaEventType.Type_KillEnemy_EnoughNum;
    }

    public override void OnEventTrigger()
    {
        base.OnEventTrigger();
        StartCoroutine(DelayAddChat());
        if (noticeID != -1)
        {
            BattleNoticePanel.Instance.ShowText(noticeID);
        }
        if (unLockGO)
        {
            unLockGO.OpenDoor();
        }
    }

    IEnumerator DelayAddChat()
    {
        yield return new WaitForSeconds(delayTime);
        SceneTalkManager.instance.AddChat(talkID, null, true);
    }
}
