/*
 * Fills one row of a ranking list for either the maze event or the lucky turntable, showing a
 * ranked player's VIP badge, portrait, name, points and up to three reward items. The two
 * data-filling methods, UpdateInfo with data and UpdateLTInfo, share one flow. They show the info
 * panel and draw the rank as a sprite for places 1 to 3 or as a coloured number above 3. They then
 * fetch the reward row from the normal or special rank table chosen by type and fill reward items
 * in uiGrid from a pool that is reused between calls. Pressing the row forwards touch down and
 * release to RankAndAwardPanel so the list can be paged by dragging over rows.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

public class SOMRankingPrefab1 : MonoBehaviour
{
    //排序展示
    public GameObject infoPanel;
    public GameObject notInfoPanel;
    public UISprite myIcon;
    public UISprite vipLevel;
    public UISprite indexPic;
    public UILabel indexLab;
    public UILabel myName;
    public UILabel sumPoint;
    public UIScrollView uiSV;
    public UIGrid uiGrid;
    public GameObject itemPrefab;

    //奖励内容
    private List<GameObject> prefabList = new List<GameObject>();

    /// <summary>
    /// Rank badge sprite names indexed by rank minus one; only ranks 1 to 3 reach this array
    /// because larger ranks use indexLab, and a rank below 1 would index out of range.
    /// </summary>
    private string[] rankingName = new string[] { "Main_BNRanking_NO1", "Main_BNRanking_NO2", "Main_BNRanking_NO3", 
                                                  "Main_BNRanking_NO4", "Main_BNRanking_NO5" };

    /// <summary>
    /// NGUI press callback: pressing down asks RankAndAwardPanel to judge a page turn and releasing
    /// asks it to test for a page change; both are skipped when that panel has no instance.
    /// </summary>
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

    //根据服务器数据刷新界面
    public void UpdateInfo(int type, int index, SurpriseMazeOneToFiveRoleInfo data)
    {
        // Fills the row for a ranked player; reward items go into prefabList, whose instances are
        // reused across calls and added only as needed, so the pool never grows beyond three.
        infoPanel.SetActive(true);
        notInfoPanel.SetActive(false);

        Player.Instance.VipIcon(data.viplevel, vipLevel);
        myIcon.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon(data.fashion, (ENUM_PROFESSION)data.sex);
        // Places above 3 show the number in indexLab coloured by the maze panel; for example index
        // 2 instead shows the sprite rankingName[1].
        if (index > 3)
        {
            indexPic.gameObject.SetActive(false);
            indexLab.gameObject.SetActive(true);
            indexLab.text = index.ToString();
            indexLab.color = SurpriseOfMazePanel.Instance.GetColorByIndex(index);
        }
        else
        {
            indexPic.gameObject.SetActive(true);
            indexLab.gameObject.SetActive(false);
            indexPic.spriteName = rankingName[index - 1];
            indexPic.MakePixelPerfect();
        }
        myName.text = data.rolename;
        sumPoint.text = data.point.ToString();

        //最强玩家奖励
        SurpriseOfMazeAward award = new SurpriseOfMazeAward();
        // Type 1 reads the normal rank table and type 2 the special one; any other type keeps the
        // new empty award and the loop below adds no items.
        if (type == 1)
        {
            award = DataTableManager.Instance.GetSurpriseOfMazeAwardDataByNRank(index);
        }
        else if (type == 2)
        {
            award = DataTableManager.Instance.GetSurpriseOfMazeAwardDataBySRank(index);
        }

        // Hide every pooled item first so rewards left from a previous, longer row do not stay
        // visible.
        for (int i = 0; i < prefabList.Count; i++)
        {
            prefabList[i].SetActive(false);
        }

        // Reward slots must be packed from slot 0, because the first slot with a non-positive id
        // ends the loop. A new instance is made only when i equals the pool size, so prefabList[i]
        // is always valid; for example with one pooled item and three rewards, slot 0 reuses it
        // and slots 1 and 2 each instantiate one.
        for (int i = 0; i < 3; i++)
        {
            if (type == 1)
            {
                if (award.GetRankAwardId(i) > 0)
                {
                    if (i >= prefabList.Count)
                    {
                        GameObject myItem = Instantiate(itemPrefab) as GameObject;
                        uiGrid.AddChild(myItem.transform);
                        myItem.transform.localScale = Vector3.one;
                        prefabList.Add(myItem);
                    }
                    prefabList[i].GetComponent<ShowItemInfo>().Init(
                        SurpriseOfMazePanel.Instance.GetItemID(award.GetRankAwardId(i)), award.GetRankAwardNum(i));
                    prefabList[i].SetActive(true);
                }
                else
                {
                    break;
                }
            }
            else if (type == 2)
            {
                if (award.GetSpRankAwardId(i) > 0)
                {
                    if (i >= prefabList.Count)
                    {
                        GameObject myItem = Instantiate(itemPrefab) as GameObject;
                        uiGrid.AddChild(myItem.transform);
                        myItem.transform.localScale = Vector3.one;
                        prefabList.Add(myItem);
                    }
                    prefabList[i].GetComponent<ShowItemInfo>().Init(
                        SurpriseOfMazePanel.Instance.GetItemID(award.GetSpRankAwardId(i)), award.GetSpRankAwardNum(i));
                    prefabList[i].SetActive(true);
                }
                else
                {
                    break;
                }
            }
        }
        // Lay out the shown items again and scroll back to the start, since the item count may
        // differ from the previous row.
        uiGrid.Reposition();
        uiSV.SetDragAmount(0.0f, 0.0f, false);
    }

    //无数据的排名
    public void UpdateInfo(int index)
    {
        // Placeholder row for a rank with no player: only the rank badge is updated.
        infoPanel.SetActive(false);
        notInfoPanel.SetActive(true);
        if (index > 3)
        {
            indexPic.gameObject.SetActive(false);
            indexLab.gameObject.SetActive(true);
            indexLab.text = index.ToString();
            // The colour comes from whichever event panel exists, maze first; if neither exists,
            // the label keeps its previous colour.
            if (SurpriseOfMazePanel.Instance)
            {
                indexLab.color = SurpriseOfMazePanel.Instance.GetColorByIndex(index);
            }
            else if (LuckyturntablePanel.Instance)
            {
                indexLab.color = LuckyturntablePanel.Instance.GetColorByIndex(index);
            }
        }
        else
        {
            indexPic.gameObject.SetActive(true);
            indexLab.gameObject.SetActive(false);
            indexPic.spriteName = rankingName[index - 1];
            indexPic.MakePixelPerfect();
        }
    }

    //幸运转盘
    public void UpdateLTInfo(int type, int index, LuckTurnParticularRoleInfo data)
    {
        // Lucky turntable version of UpdateInfo: same steps, but colours and item ids come from
        // LuckyturntablePanel and rewards from the turntable rank tables.
        infoPanel.SetActive(true);
        notInfoPanel.SetActive(false);
        Player.Instance.VipIcon(data.viplevel, vipLevel);
        myIcon.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon(data.fashion, (ENUM_PROFESSION)data.sex);
        if (index > 3)
        {
            indexPic.gameObject.SetActive(false);
            indexLab.gameObject.SetActive(true);
            indexLab.text = index.ToString();
            indexLab.color = LuckyturntablePanel.Instance.GetColorByIndex(index);
        }
        else
        {
            indexPic.gameObject.SetActive(true);
            indexLab.gameObject.SetActive(false);
            indexPic.spriteName = rankingName[index - 1];
            indexPic.MakePixelPerfect();
        }
        myName.text = data.rolename;
        sumPoint.text = data.point.ToString();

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

        for (int i = 0; i < prefabList.Count; i++)
        {
            prefabList[i].SetActive(false);
        }

        for (int i = 0; i < 3; i++)
        {
            if (type == 1)
            {
                if (award.GetRankAwardId(i) > 0)
                {
                    if (i >= prefabList.Count)
                    {
                        GameObject myItem = Instantiate(itemPrefab) as GameObject;
                        uiGrid.AddChild(myItem.transform);
                        myItem.transform.localScale = Vector3.one;
                        prefabList.Add(myItem);
                    }
                    prefabList[i].GetComponent<ShowItemInfo>().Init(
                        LuckyturntablePanel.Instance.GetItemID(award.GetRankAwardId(i)), award.GetRankAwardNum(i));
                    prefabList[i].SetActive(true);
                }
                else
                {
                    break;
                }
            }
            else if (type == 2)
            {
                if (award.GetSpRankAwardId(i) > 0)
                {
                    if (i >= prefabList.Count)
                    {
                        GameObject myItem = Instantiate(itemPrefab) as GameObject;
                        uiGrid.AddChild(myItem.transform);
                        myItem.transform.localScale = Vector3.one;
                        prefabList.Add(myItem);
                    }
                    prefabList[i].GetComponent<ShowItemInfo>().Init(
                        LuckyturntablePanel.Instance.GetItemID(award.GetSpRankAwardId(i)), award.GetSpRankAwardNum(i));
                    prefabList[i].SetActive(true);
                }
                else
                {
                    break;
                }
            }
        }
        uiGrid.Reposition();
        uiSV.SetDragAmount(0.0f, 0.0f, false);
    }
}
