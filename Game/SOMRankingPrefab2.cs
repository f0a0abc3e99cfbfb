/*
 * Fills a compact text-only ranking row for the maze event or the lucky turntable: name, points, a
 * coloured rank number and up to three reward lines made of the item name, "X" and the count. Both
 * filling methods pick the normal or special rank reward table by type, write each positive reward
 * slot into awards and stretch the bk background to fit. UpdateInfo with only an index shows the
 * empty placeholder instead. Press events are forwarded to RankAndAwardPanel for paging.
 */
using UnityEngine;

public class SOMRankingPrefab2 : MonoBehaviour 
{
    //排序展示
    public GameObject infoPanel;
    public GameObject notInfoPanel;
    public UISprite bk;
    public UILabel indexLabel;
    public UILabel myName;
    public UILabel sumPoint;
    /// <summary>
    /// Reward lines by slot; the array needs at least three labels, since slots 0 to 2 are written.
    /// </summary>
    public UILabel[] awards;

    void OnPress(bool isDown)
    {
        if (isDown == false)
        {
            if (RankAndAwardPanel.Instance != null)
            {
                RankAndAwardPanel.Instance.TestChangePage();
            }
        }
        else if (RankAndAwardPanel.Instance != null)
        {
            RankAndAwardPanel.Instance.JudgePageTurnning();
        }
    }

    /// <summary>
    /// Unlike SOMRankingPrefab1, every slot is visited: empty slots clear their label instead of
    /// ending the loop, so stale text from a previous row is removed.
    /// </summary>
    public void UpdateInfo(int type, int index, SurpriseMazeRoleInfo data)
    {
        infoPanel.SetActive(true);
        notInfoPanel.SetActive(false);

        myName.text = data.rolename;
        sumPoint.text = data.point.ToString();
        indexLabel.text = index.ToString();
        indexLabel.color = SurpriseOfMazePanel.Instance.GetColorByIndex(index);

        //最强玩家奖励
        SurpriseOfMazeAward award = new SurpriseOfMazeAward();
        // Type 1 uses the normal rank table and type 2 the special one; other values leave a new
        // award and change no reward label.
        if (type == 1)
        {
            award = DataTableManager.Instance.GetSurpriseOfMazeAwardDataByNRank(index);
        }
        else if (type == 2)
        {
            award = DataTableManager.Instance.GetSurpriseOfMazeAwardDataBySRank(index);
        }

        for (int i = 0; i < 3; i++)
        {
            if (type == 1)
            {
                if (award.GetRankAwardId(i) > 0)
                {
                    int itemId = SurpriseOfMazePanel.Instance.GetItemID(award.GetRankAwardId(i));
                    // The award id is mapped to an item id by the panel, and the item's name field
                    // is a text id resolved through GetTxtDataByID.
                    ItemData tempItem = DataTableManager.Instance.GetItemDataByID(itemId);
                    awards[i].text = DataTableManager.Instance.GetTxtDataByID(tempItem.name) + "X"
                                     + award.GetRankAwardNum(i);
                    // Height grows by 26 per slot from 90, so the last filled slot decides it:
                    // slot 0 gives 90 and slot 2 gives 142. If no slot is filled, the height keeps
                    // its previous value.
                    bk.height = 90 + i * 26;
                }
                else
                {
                    awards[i].text = string.Empty;
                }
            }
            else if (type == 2)
            {
                if (award.GetSpRankAwardId(i) > 0)
                {
                    int itemId = SurpriseOfMazePanel.Instance.GetItemID(award.GetSpRankAwardId(i));
                    ItemData tempItem = DataTableManager.Instance.GetItemDataByID(itemId);
                    awards[i].text = DataTableManager.Instance.GetTxtDataByID(tempItem.name) + "X"
                                    + award.GetSpRankAwardNum(i);
                    bk.height = 90 + i * 26;
                }
                else
                {
                    awards[i].text = string.Empty;
                }
            }
        }
    }

    //幸运转盘
    public void UpdateLTInfo(int type, int index, LuckTurnSimpleRoleInfo data)
    {
        // Turntable version of the maze UpdateInfo; same steps, with LuckyturntablePanel supplying
        // the colour and item ids.
        infoPanel.SetActive(true);
        notInfoPanel.SetActive(false);

        myName.text = data.rolename;
        sumPoint.text = data.point.ToString();
        indexLabel.text = index.ToString();
        indexLabel.color = LuckyturntablePanel.Instance.GetColorByIndex(index);

        //最强玩家奖励
        LuckyTurntableData award = new LuckyTurntableData();
        if (type == 1)
        {
            award = DataTableManager.Instance.GetLuckyTurntableDataByNRank(index);
        }
        else if (type == 2)
        {
            award = DataTableManager.Instance.GetLuckyTurntableDataBySRank(index);
        }

        for (int i = 0; i < 3; i++)
        {
            if (type == 1)
            {
                if (award.GetRankAwardId(i) > 0)
                {
                    int itemId = LuckyturntablePanel.Instance.GetItemID(award.GetRankAwardId(i));
                    ItemData tempItem = DataTableManager.Instance.GetItemDataByID(itemId);
                    awards[i].text = DataTableManager.Instance.GetTxtDataByID(tempItem.name) + "X"
                                     + award.GetRankAwardNum(i);
                    bk.height = 90 + i * 26;
                }
                else
                {
                    awards[i].text = string.Empty;
                }
            }
            else if (type == 2)
            {
                if (award.GetSpRankAwardId(i) > 0)
                {
                    int itemId = LuckyturntablePanel.Instance.GetItemID(award.GetSpRankAwardId(i));
                    ItemData tempItem = DataTableManager.Instance.GetItemDataByID(itemId);
                    awards[i].text = DataTableManager.Instance.GetTxtDataByID(tempItem.name) + "X"
                                     + award.GetSpRankAwardNum(i);
                    bk.height = 90 + i * 26;
                }
                else
                {
                    awards[i].text = string.Empty;
                }
            }
        }
    }

    public void UpdateInfo(int index)
    {
        // Placeholder row: shows the rank and shrinks bk back to the single-line height of 90.
        infoPanel.SetActive(false);
        notInfoPanel.SetActive(true);

        indexLabel.text = index.ToString();
        bk.height = 90;
    }
}
