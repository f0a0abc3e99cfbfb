/*
 * Shows one row of a ranking-rewards list: a rank header, then up to three reward items. The
 * header is a sprite for a single rank from 1 to 3, or looked-up text plus the rank or rank range.
 * The rewards come from a table row picked by the reward type and the index. Item views are kept
 * in itemPrefabList between calls, so later calls reuse them. Each call hides every item first and
 * shows only the ones it fills.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankAwardPrefab : MonoBehaviour
{
    public UISprite indexPic;
    public UILabel indexLab;
    public UIScrollView uiSV;
    public UIGrid uiGrid;
    public GameObject showItemPrefab;

    /// <summary>
    /// Item views created so far. Every call hides them all, then turns on only the slots that have
    /// an award.
    /// </summary>
    private List<GameObject> itemPrefabList = new List<GameObject>();
    /// <summary>
    /// Sprite names picked by rank position. Only the first three are read here, for single ranks 1
    /// to 3.
    /// </summary>
    private string[] rankingName = new string[] { "Main_BNRanking_NO1", "Main_BNRanking_NO2", "Main_BNRanking_NO3", "Main_BNRanking_NO4", "Main_BNRanking_NO5", };

    /// <summary>
    /// Sets the header from startIndex and endIndex, then fills reward slots from the row with ID
    /// index in the table chosen by type. For example, start 2 and end 2 shows the second sprite.
    /// Start 7 and end 7 shows the looked-up text followed by 7. Start 4 and end 10 shows the text
    /// followed by 4-10.
    /// </summary>
    public void UpdateInfo(RANKANDAWARDTYPE type, int index, int startIndex, int endIndex)
    {
        // startIndex - 1 turns the rank into an array position, so this branch needs startIndex to
        // be at least 1.
        if (startIndex == endIndex && startIndex <= 3)
        {
            this.indexPic.gameObject.SetActive(true);
            this.indexLab.gameObject.SetActive(false);
            this.indexPic.spriteName = rankingName[startIndex - 1];
            this.indexPic.MakePixelPerfect();
        }
        else if (startIndex == endIndex)
        {
            this.indexPic.gameObject.SetActive(false);
            this.indexLab.gameObject.SetActive(true);
            this.indexLab.text = DataTableManager.Instance.GetTxtDataByID(80413) + startIndex;
        }
        else
        {
            this.indexPic.gameObject.SetActive(false);
            this.indexLab.gameObject.SetActive(true);
            this.indexLab.text = DataTableManager.Instance.GetTxtDataByID(80413) + startIndex + "-" + endIndex;
        }

        // Hides every slot so rewards from an earlier call stay hidden unless this call fills them
        // again.
        for (int i = 0; i < this.itemPrefabList.Count; i++)
        {
            this.itemPrefabList[i].SetActive(false);
        }
        //冲忙有奖
        if (type == RANKANDAWARDTYPE.SOMRankAward)
        {
            // Each branch reads the award ID and count for slots 0 to 2 from its row. An ID of 0
            // or less leaves that slot hidden. The shown item ID is converted from the award ID by
            // the panel of the matching activity.
            SurpriseOfMazeAward surAward = DataTableManager.Instance.GetSurpriseOfMazeAwardDataByID(index);
            for (int i = 0; i < 3; i++)
            {
                if (surAward.GetRankAwardId(i) > 0)
                {
                    if (i >= this.itemPrefabList.Count)
                    {
                        // A view is created only when the list is too short for position i. It is
                        // added under the grid at unit scale.
                        GameObject go = GameObject.Instantiate(showItemPrefab) as GameObject;
                        this.uiGrid.AddChild(go.transform);
                        go.transform.localScale = Vector3.one;
                        this.itemPrefabList.Add(go);
                    }

                    this.itemPrefabList[i].SetActive(true);
                    this.itemPrefabList[i].GetComponent<ShowItemInfo>().Init(SurpriseOfMazePanel.Instance.GetItemID(surAward.GetRankAwardId(i)), surAward.GetRankAwardNum(i));
                }
            }
        }
        //豪华版冲忙有奖
        else if (type == RANKANDAWARDTYPE.SOMSuperRankAward)
        {
            SurpriseOfMazeAward surAward = DataTableManager.Instance.GetSurpriseOfMazeAwardDataByID(index);
            for (int i = 0; i < 3; i++)
            {
                if (surAward.GetSpRankAwardId(i) > 0)
                {
                    if (i >= this.itemPrefabList.Count)
                    {
                        GameObject go = GameObject.Instantiate(showItemPrefab) as GameObject;
                        this.uiGrid.AddChild(go.transform);
                        go.transform.localScale = Vector3.one;
                        this.itemPrefabList.Add(go);
                    }

                    this.itemPrefabList[i].SetActive(true);
                    this.itemPrefabList[i].GetComponent<ShowItemInfo>().Init(SurpriseOfMazePanel.Instance.GetItemID(surAward.GetSpRankAwardId(i)), surAward.GetSpRankAwardNum(i));
                }
            }
        }
             //幸运大转盘告警有奖豪华版
        if (type == RANKANDAWARDTYPE.LuckTurnSuperRankAward)
        {
            LuckyTurntableData surAward = DataTableManager.Instance.GetLuckyTurntableDataByID(index);
            for (int i = 0; i < 3; i++)
            {
                if (surAward.GetSpRankAwardId(i) > 0)
                {
                    if (i >= this.itemPrefabList.Count)
                    {
                        GameObject go = GameObject.Instantiate(showItemPrefab) as GameObject;
                        this.uiGrid.AddChild(go.transform);
                        go.transform.localScale = Vector3.one;
                        this.itemPrefabList.Add(go);
                    }

                    this.itemPrefabList[i].SetActive(true);
                    this.itemPrefabList[i].GetComponent<ShowItemInfo>().Init(LuckyturntablePanel.Instance.GetItemID(surAward.GetSpRankAwardId(i)), surAward.GetSpRankAwardNum(i));
                }
            }
        }
        //幸运大转盘告警有奖告警版
        else if (type == RANKANDAWARDTYPE.LuckTurnRankAward)
        {
            LuckyTurntableData surAward = DataTableManager.Instance.GetLuckyTurntableDataByID(index);
            for (int i = 0; i < 3; i++)
            {
                if (surAward.GetRankAwardId(i) > 0)
                {
                    if (i >= this.itemPrefabList.Count)
                    {
                        GameObject go = GameObject.Instantiate(showItemPrefab) as GameObject;
                        this.uiGrid.AddChild(go.transform);
                        go.transform.localScale = Vector3.one;
                        this.itemPrefabList.Add(go);
                    }

                    this.itemPrefabList[i].SetActive(true);
                    this.itemPrefabList[i].GetComponent<ShowItemInfo>().Init(LuckyturntablePanel.Instance.GetItemID(surAward.GetRankAwardId(i)), surAward.GetRankAwardNum(i));
                }
            }
        }
        else if (type == RANKANDAWARDTYPE.CrossRankXSAward)
        {
            MultiserverJJCAward surAward = DataTableManager.Instance.GetMultiserverJJCAwardByID(index);
            for (int i = 0; i < 3; i++)
            {
                if (surAward.GetRankAwardId(i) > 0)
                {
                    if (i >= this.itemPrefabList.Count)
                    {
                        GameObject go = GameObject.Instantiate(showItemPrefab) as GameObject;
                        this.uiGrid.AddChild(go.transform);
                        go.transform.localScale = Vector3.one;
                        this.itemPrefabList.Add(go);
                    }

                    this.itemPrefabList[i].SetActive(true);
                    this.itemPrefabList[i].GetComponent<ShowItemInfo>().Init(CrossRankPanel.Instance.GetItemID(surAward.GetRankAwardId(i)), surAward.GetRankAwardNum(i));
                }
            }
        }

        // Lays out the active items again and moves the scroll view back to its start, since the
        // number of shown items may have changed.
        this.uiGrid.Reposition();
        this.uiSV.SetDragAmount(0f, 0f, false);
    }
}
