/*
 * UpdatePanelInfo stores the chapter and refreshes. ReupdatePanelInfo re-reads the award list, the
 * player's chapter stars and the claimed tier, then sets each box's flags. ClickBox passes the
 * chosen tier to PPTL before opening the reward panel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 关卡界面上的章节星级奖励: 显示本章已得星数和各档宝箱(可领取/已领取), 点击宝箱打开章节奖励面板。
/// </summary>
public class ChapterStarAwardPanel : MonoBehaviour
{
    public UILabel starLabel;
    public GameObject[] boxes;
    public UILabel[] boxStars;
    public GameObject[] canGetFlags;
    public GameObject[] haveGetFlags;

    private int chapter;
    private List<ChapterAwardData> awardList = new List<ChapterAwardData>();

    void Awake()
    {
        for (int i = 0; i < boxes.Length; i++)
        {
            UIEventListener.Get(boxes[i]).onClick = ClickBox;
        }
    }

    public void UpdatePanelInfo(int n)
    {
        chapter = n;
        ReupdatePanelInfo();
    }

    public void ReupdatePanelInfo()
    {
        awardList = DataTableManager.Instance.GetChapterAwardListByID(chapter);
        int star = Player.Instance.GetChapterStar(chapter);
        starLabel.text = star.ToString();
        for (int i = 0; i < boxes.Length; i++)
        {
            // Boxes beyond the chapter's award count are hidden. boxStars and both flag arrays
            // must be at least as long as boxes.
            boxes[i].SetActive(i < awardList.Count);
            if (i < awardList.Count)
            {
                boxStars[i].text = awardList[i].star.ToString();
                bool haveGet = GetAwardStar() >= awardList[i].star;
                haveGetFlags[i].SetActive(haveGet);
                // Example: with tiers 10, 20 and 30, claimed tier 10 and 25 stars, box one shows
                // claimed, box two claimable and box three neither.
                canGetFlags[i].SetActive(!haveGet && star >= awardList[i].star);
            }
        }
    }

    // 本章已领取到的星级档
    int GetAwardStar()
    {
        // Chapters past the end of the claim list count as nothing claimed.
        return chapter < Player.Instance.ChapterAwardInfo.Count ? Player.Instance.ChapterAwardInfo[chapter] : 0;
    }

    void ClickBox(GameObject go)
    {
        int index = System.Array.IndexOf(boxes, go);
        ChapterAwardData data = awardList[index];
        bool canGet = GetAwardStar() < data.star;
        Player.Instance.PPTL.ShowInitCAWP(chapter, data, canGet);
        ShowPanel.Inst.OpenPanel(() => ChapterAwardPanel.instance);
    }
}
