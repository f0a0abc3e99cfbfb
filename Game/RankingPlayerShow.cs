/*
 * One slot in the top-five display. UpdateInfo stores the row and fills in the name and icon.
 * StartTalk shows a speech object for talkTime seconds. Praise sends the stored player's id, so it
 * depends on UpdateInfo having run first.
 */
using UnityEngine;

//排行榜前五名的人物展示：名字、头像，随机冒出一句话；点赞按钮为其点赞
public class RankingPlayerShow : MonoBehaviour
{
    PlayerLeaderBoardInfo myInfo;

    public UILabel nameLabel;
    public GameObject talkObj;
    public PlayerIconSetting icon;
    public float talkTime = 3f;
    public float bigScale = 1.2f;

    public void SetBig()
    {
        // Scales uniformly by bigScale. Nothing in this class sets the scale back.
        transform.localScale = Vector3.one * bigScale;
    }

    public void UpdateInfo(int index, PlayerLeaderBoardInfo info)
    {
        myInfo = info;
        nameLabel.text = info.rolename;
        // pro is text, so it is parsed to an int and cast to ENUM_PROFESSION. A non-numeric value
        // throws.
        icon.SetNeedShowIcon(info.fashion_id, (ENUM_PROFESSION)int.Parse(info.pro));
        talkObj.SetActive(false);
    }

    public void Praise()
    {
        RankingListMainPanel.Instance.SendRankingPraiseMsg(myInfo.rolemongoid);
    }

    public void StartTalk()
    {
        talkObj.SetActive(true);
        // Cancelling any pending StopTalk first means a repeated StartTalk restarts the timer, so
        // an earlier call cannot hide the bubble early.
        CancelInvoke("StopTalk");
        Invoke("StopTalk", talkTime);
    }

    void StopTalk()
    {
        talkObj.SetActive(false);
    }
}
