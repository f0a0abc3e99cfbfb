/*
 * Shows the full leaderboard in pages of ten, with tab buttons for the battle and level rankings.
 * A tab change or page change sends a request through RankingListMainPanel, which passes the reply
 * back to UpdatePanelInfo. That method builds the rows and records the page and first rank. Update
 * and TestChangePage read the scrollbar against the size tables to show page tips and, when a row
 * is released, request the previous or next page within pages 1 to 5. The panel also shows the
 * player's own rank and battle score.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages;

public class RankingListPanel : PanelCommon
{
    public GameObject rankingBnPrefab;
    public UIScrollView bnView;
    public UIGrid bnGrid;

    public GameObject rankingInfoPrefab;
    public UIScrollView infoView;
    public UIGrid infoGrid;
    public UIScrollBar infoBar;

    public GameObject lastPageTip;
    public GameObject nextPageTip;

    public UILabel infoCurIndex;

    public GameObject battlePointPosition;
    public UISprite[] battlePointSprite;
    public GameObject battlePointWan;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;

    private MAINRANKINGTYPE curType;
    /// <summary>
    /// The player's own rank from the last reply. A value of 0 or above 100 shows the unranked text
    /// instead.
    /// </summary>
    private int myCurIndex;

    /// <summary>
    /// The 1-based page of ten ranks. It is set to 1 on a tab change and recomputed from each
    /// reply.
    /// </summary>
    private int curPage;
    private int curFirstIndex;

    private static RankingListPanel instance;
    public static RankingListPanel Instance { get { return instance; } }

    private List<GameObject> bnCellList = new List<GameObject>();
    private List<PlayerLeaderBoardInfo> infoList = new List<PlayerLeaderBoardInfo>();
    private List<GameObject> infoCellList = new List<GameObject>();
    string[] numberSprite = new string[] {
		"Main_ZhanLi_0", "Main_ZhanLi_1", "Main_ZhanLi_2", "Main_ZhanLi_3", "Main_ZhanLi_4",
		"Main_ZhanLi_5", "Main_ZhanLi_6", "Main_ZhanLi_7", "Main_ZhanLi_8", "Main_ZhanLi_9"
	};
    /// <summary>
    /// Scrollbar size thresholds indexed by the number of listed entries, from 0 to 10. Lookups
    /// with infoList.Count assume the list holds no more than 10 entries.
    /// </summary>
    float[] showLastSize = new float[] { 0f, 0.6f, 0.6f, 0.6f, 0.6f, 0.5f, 0.5f, 0.4f, 0.4f, 0.37f, 0.37f };
    float[] showNextSize = new float[] { 0f, 0.8f, 0.7f, 0.55f, 0.6f, 0.5f, 0.5f, 0.4f, 0.4f, 0.37f, 0.37f };

    private void Awake()
    {
        // Sets the static instance, fills the fixed labels, builds the tab buttons, then hides the
        // panel.
        instance = this;

        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80646);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80647);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80604) + ":";
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80769);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80242) + ":";
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80224);
        UpdateBnListCell();
        Hide();
    }

    public override void Show()
    {
        base.Show();
        // Forcing the change means opening always requests battle page 1, even when that type is
        // already current.
        ChangePanelType(MAINRANKINGTYPE.BattleRanking, true);
    }

    /// <summary>
    /// Builds two tab buttons for the types cast from 0 and 1. Each is added under the grid, then
    /// the grid and view are reset once at the end.
    /// </summary>
    public void UpdateBnListCell()
    {
        for (int i = 0; i < 2; i++)
        {
            GameObject cell = GameObject.Instantiate(rankingBnPrefab) as GameObject;
            if (cell != null)
            {
                RankingListBNPrefab cellBn = cell.transform.FindChild("RankingListBNCell").GetComponent<RankingListBNPrefab>();
                bnCellList.Add(cell);
                bnGrid.AddChild(cell.transform);
                cell.transform.localScale = Vector3.one;

                BnInfo info = GetBnTypeInfo((MAINRANKINGTYPE)i);
                if (info != null)
                {
                    cellBn.UpdateInfo((MAINRANKINGTYPE)i, info.BnName, info.BnIcon);
                }
                else
                {
                    Debug.LogError("BountyRankingBnPrefab初始化信息失败！");
                }
            }
            else
            {
                Debug.LogError("BountyRankingBnPrefab初始化失败！");
            }
        }
        bnGrid.Reposition();
        bnView.ResetPosition();
    }

    /// <summary>
    /// A type outside the two cases returns an info with a null name and icon.
    /// </summary>
    public BnInfo GetBnTypeInfo(MAINRANKINGTYPE bnType)
    {
        BnInfo info = new BnInfo();
        switch (bnType)
        {
            case MAINRANKINGTYPE.BattleRanking:
                info.BnName = DataTableManager.Instance.GetTxtDataByID(80603);
                info.BnIcon = "Main_BNRanking_RenWu";
                break;
            case MAINRANKINGTYPE.LevelRanking:
                info.BnName = DataTableManager.Instance.GetTxtDataByID(80602);
                info.BnIcon = "Main_BNRanking_XingJi";
                break;
        }
        return info;
    }

    /// <summary>
    /// Skips a repeat of the current type unless isFouce is set. Otherwise it resets to page 1,
    /// highlights only the button whose type matches, and requests page 1: type 1 for battle and
    /// type 0 for level.
    /// </summary>
    public void ChangePanelType(MAINRANKINGTYPE bnType, bool isFouce = false)
    {
        if (curType == bnType && !isFouce) return;
        curType = bnType;
        curPage = 1;
        for (int i = 0; i < bnCellList.Count; i++)
        {
            if (bnCellList[i].transform.FindChild("RankingListBNCell").GetComponent<RankingListBNPrefab>().panelType != bnType)
            {
                bnCellList[i].transform.FindChild("RankingListBNCell").GetComponent<RankingListBNPrefab>().Setstate(false);
            }
            else
            {
                bnCellList[i].transform.FindChild("RankingListBNCell").GetComponent<RankingListBNPrefab>().Setstate(true);
            }
        }

        switch (bnType)
        {
            case MAINRANKINGTYPE.BattleRanking:
                SendGetRankingMsg(1, 1);
                break;
            case MAINRANKINGTYPE.LevelRanking:
                SendGetRankingMsg(0, 1);
                break;
        }
    }
    /// <summary>
    /// Sends nothing when RankingListMainPanel has no instance.
    /// </summary>
    public void SendGetRankingMsg(int type, int page)
    {
        if (null != RankingListMainPanel.Instance)
        {
            RankingListMainPanel.Instance.SendRequestPlayerLeaderBoardMsg(type,page);
        }
    }

    public void UpdatePanelInfo(int firstIndex, List<PlayerLeaderBoardInfo> list, int curIndex)
    {
        infoList.Clear();
        infoList = list;
        curFirstIndex = firstIndex;
        // Pages hold ten ranks. firstIndex 1 gives (1 + 18) / 10 = 1, 11 gives 2, and 41 gives 5.
        curPage = (firstIndex + 18) / 10;
        myCurIndex = curIndex;
        UpdateRankingInfoListCell();
        // A page start such as 1 or 21 drags the view to vertical amount 0. Any other first index
        // drags it to 1.
        if (firstIndex % 10 == 1)
        {
            infoView.SetDragAmount(1, 0, false);
        }
        else
        {
            infoView.SetDragAmount(1, 1, false);
        }
    }

    void UpdateRankingInfoListCell()
    {
        // Ranks 1 to 100 are written into the looked-up format. Rank 0 or above 100 gets the other
        // text.
        if (myCurIndex <= 100 && myCurIndex != 0)
        {
            infoCurIndex.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80992), myCurIndex);
        }
        else
        {
            infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80769);
        }

        UpdateBattlePoint();

        // Reuses existing rows first, then instantiates rows for the rest. Each row's rank is
        // curFirstIndex plus its position in the list.
        for (int i = 0; i < infoList.Count; i++)
        {
            if (infoCellList.Count > i)
            {
                infoCellList[i].SetActive(true);
                infoCellList[i].transform.FindChild("RankingListInfoCell").GetComponent<RankingListInfoPrefab>().UpdateInfo(curType, curFirstIndex + i,  infoList[i]);
            }
            else
            {
                AddRankingInfoToList(curFirstIndex + i, infoList[i]);
            }
        }
        // Hides rows left over from a longer earlier page.
        if (infoCellList.Count > infoList.Count)
        {
            for (int i = infoList.Count; i < infoCellList.Count; i++)
            {
                infoCellList[i].SetActive(false);
            }
        }

        infoGrid.Reposition();
        infoView.ResetPosition();
    }

    /// <summary>
    /// Shows the player's battle score with the same digit scheme as the rows. Above 999999 it is
    /// divided by 10000 and the marker is shown. Digits fill six slots least significant first, and
    /// each hidden slot moves the group 20 left of x 154.
    /// </summary>
    void UpdateBattlePoint()
    {
        Vector3 position = new Vector3(154, 2, 0);
        long num = Player.Instance.BATTLESCROE;
        if (num > 999999)
        {
            num = num / 10000;
            battlePointWan.SetActive(true);
        }
        else
        {

            battlePointWan.SetActive(false);
        }
        for (int j = 0; j < 6; j++)
        {
            if (num > 0)
            {
                battlePointSprite[j].gameObject.SetActive(true);
                battlePointSprite[j].spriteName = numberSprite[num % 10];
                battlePointSprite[j].MakePixelPerfect();
                num /= 10;
            }
            else
            {
                if (j == 0)
                {
                    battlePointSprite[j].gameObject.SetActive(true);
                    battlePointSprite[j].spriteName = numberSprite[0];
                    battlePointSprite[j].MakePixelPerfect();
                }
                else
                {
                    battlePointSprite[j].gameObject.SetActive(false);
                    position.x -= 20;
                }
            }
        }
        battlePointPosition.transform.localPosition = position;
    }

    private void AddRankingInfoToList(int index, PlayerLeaderBoardInfo info)
    {
        GameObject go = GameObject.Instantiate(rankingInfoPrefab) as GameObject;
        if (go != null)
        {
            RankingListInfoPrefab cell = go.transform.FindChild("RankingListInfoCell").GetComponent<RankingListInfoPrefab>();
            infoCellList.Add(go);
            infoGrid.AddChild(go.transform);
            go.transform.localScale = Vector3.one;
            cell.UpdateInfo(curType, index, info);
        }
        else
        {
            Debug.LogError("RankingListInfoPrefab初始化失败！");
        }
    }

    void Update()
    {
        // The previous-page tip shows only away from page 1, with the bar at 0 and its size under
        // the threshold for the entry count.
        if (curPage != 1 && infoBar.value == 0 && infoBar.barSize < showLastSize[infoList.Count])
        {
            if (!lastPageTip.activeSelf)
            {
                lastPageTip.SetActive(true);
            }
        }
        else
        {
            if (lastPageTip.activeSelf)
            {
                lastPageTip.SetActive(false);
            }
        }
        // The next-page tip needs a page below 5 and a list starting at curPage * 10 - 9 (21 on
        // page 3). It also needs at least ten entries, the bar at 1 and its size under its
        // threshold.
        if (curPage != 5 && curFirstIndex == curPage * 10 - 9 && infoList.Count >= 10 && infoBar.value == 1 && infoBar.barSize < showNextSize[infoList.Count])
        {
            if (!nextPageTip.activeSelf)
            {
                nextPageTip.SetActive(true);
            }
        }
        else
        {
            if (nextPageTip.activeSelf)
            {
                nextPageTip.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called when a row is released. It uses the same tests as the tips, so a release while a tip
    /// would show requests that page, with curType cast to int as the type.
    /// </summary>
    public void TestChangePage()
    {
        if (curPage != 1 && infoBar.value == 0 && infoBar.barSize < showLastSize[infoList.Count])
        {
            SendGetRankingMsg((int)curType, curPage - 1);
        }
        if (curPage != 5 && curFirstIndex == curPage * 10 - 9 && infoList.Count >= 10 && infoBar.value == 1 && infoBar.barSize < showNextSize[infoList.Count])
        {
            SendGetRankingMsg((int)curType, curPage + 1);
        }
    }

    /// <summary>
    /// Name and icon sprite for one tab button.
    /// </summary>
    public class BnInfo
    {
        public string BnName;
        public string BnIcon;
    }
}
