/*
 * Lists the player's friend cities ten rows per page under a single tab button. Show takes
 * Player.Instance.PPTL.friendCityNumInfoList by reference and forces the FriendCity tab, which
 * sorts that list in place and draws page 1. Update shows a previous-page or next-page tip when
 * the scroll bar sits at an end, and ChangePage, called when a row is released, moves the page
 * under the same test. Show pauses the siege panels' fight and attack effects, and Hide resumes
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public class CitySiegeFriendInfoPanel : PanelCommon
{
    private List<RankingListBNPrefab> bnCellList = new List<RankingListBNPrefab>();
    private List<CitySiegeFriendInfoPrefab> infoCellList = new List<CitySiegeFriendInfoPrefab>();
    public UILabel leftTimes;
    private List<FriendCityNumInfo> infoList;
    public GameObject lastPageTip;
    public UIGrid bnGrid;
    public UIScrollView bnView;
    public UIScrollBar infoBar;
    public UIGrid infoGrid;
    public UIScrollView infoView;
    public GameObject nextPageTip;
    public GameObject noCityTips;
    /// <summary>
    /// Rows per page; UpdateRankingInfoListCell uses it as both the page stride and the row count.
    /// </summary>
    private int totalIndex = 10;
    /// <summary>
    /// Rows per page used only to work out curPageNotsNum.
    /// </summary>
    private int tableTotalIndex = 10;
    /// <summary>
    /// Rows on the current page, 0–10, used to index the two threshold arrays.
    /// </summary>
    private int curPageNotsNum = 10;
    private int currentPage = 1;
    /// <summary>
    /// Thresholds indexed by rows on the page; a page tip or page step needs the scroll bar's
    /// barSize below the matching entry.
    /// </summary>
    private float[] showLastSize = new float[11] { 0f, 0.6f, 0.6f, 0.6f, 0.6f, 0.5f, 0.5f, 0.4f, 0.4f, 0.32f, 0.32f };
    private float[] showNextSize = new float[11] { 0f, 0.8f, 0.7f, 0.55f, 0.6f, 0.5f, 0.5f, 0.4f, 0.4f, 0.32f, 0.32f };
    public GameObject rankingBnPrefab;
    public GameObject rankingInfoPrefab;
    /// <summary>
    /// Item count taken in UpdatePanelInfo; it decides whether a next page exists.
    /// </summary>
    private int allRankingNum;
    public GameObject countFlag;
    /// <summary>
    /// Tab currently selected; Show resets it to Null.
    /// </summary>
    private HELPFRIENDTYPE curType;
    private static CitySiegeFriendInfoPanel instance;
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;

    public static CitySiegeFriendInfoPanel Instance
    {
        get
        {
            return CitySiegeFriendInfoPanel.instance;
        }
    }

    private void Awake()
    {
        CitySiegeFriendInfoPanel.instance = this;
        this.UpdateBnListCell();
        this.Hide();
    }

    private void Start()
    {
        this.txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80647);
        this.txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80646);
        this.txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80760);
    }

    /// <summary>
    /// curPageNotsNum is 10 unless the count divided by the page and by 10 is zero. For 23 items,
    /// page 1 gives 23/1/10 = 2, so 10; page 3 gives 23/3/10 = 0, so 23 % 10 = 3.
    /// </summary>
    private void Update()
    {
        if (this.infoList.Count / this.currentPage / this.tableTotalIndex != 0)
        {
            this.curPageNotsNum = 10;
        }
        else
        {
            this.curPageNotsNum = this.infoList.Count % this.tableTotalIndex;
        }
        // The previous-page tip shows only past page 1, with the bar at its top (value 0) and
        // barSize under the threshold.
        if (this.currentPage != 1 && this.infoBar.value == 0f && this.infoBar.barSize < this.showLastSize[this.curPageNotsNum])
        {
            if (!this.lastPageTip.activeSelf)
            {
                this.lastPageTip.SetActive(true);
            }
        }
        else if (this.lastPageTip.activeSelf)
        {
            this.lastPageTip.SetActive(false);
        }
        // The next-page tip needs at least 10 items, more items beyond currentPage*10, the bar at
        // its bottom (value 1) and barSize under its threshold.
        if ((this.infoList.Count >= 10 && (this.allRankingNum - (this.currentPage * 10)) > 0) && (this.infoBar.value == 1f && this.infoBar.barSize < this.showNextSize[this.curPageNotsNum]))
        {
            if (!this.nextPageTip.activeSelf)
            {
                this.nextPageTip.SetActive(true);
            }
        }
        else if (this.nextPageTip.activeSelf)
        {
            this.nextPageTip.SetActive(false);
        }
    }

    /// <summary>
    /// Resetting curType to Null and passing true makes ChangePanelType always sort and redraw,
    /// even if FriendCity was already selected.
    /// </summary>
    public override void Show()
    {
        this.infoList = Player.Instance.PPTL.friendCityNumInfoList;
        base.Show();
        this.curType = HELPFRIENDTYPE.Null;
        this.currentPage = 1;
        this.ChangePanelType(HELPFRIENDTYPE.FriendCity, true);
        if (SiegePanel.Instance && SiegePanel.Instance.IsShow())
        {
            SiegePanel.Instance.CloseFightEffect();
        }
        if (SiegePanel.Instance != null)
        {
            SiegePanel.Instance.SetAttackEffect(false);
        }
        if (OtherSiegePanel.Instance != null)
        {
            OtherSiegePanel.Instance.SetAttackEffect(false);
        }
    }

    public override void Hide()
    {
        base.Hide();
        if (SiegePanel.Instance && SiegePanel.Instance.IsShow())
        {
            SiegePanel.Instance.GoOnFightEffect();
        }
        if (SiegePanel.Instance != null)
        {
            SiegePanel.Instance.SetAttackEffect(true);
        }
        if (OtherSiegePanel.Instance != null)
        {
            OtherSiegePanel.Instance.SetAttackEffect(true);
        }
    }

    /// <summary>
    /// Uses Update's tests to step one page back at the top or forward at the bottom; the bar's
    /// value cannot be 0 and 1 at once, so at most one step happens per call.
    /// </summary>
    public void ChangePage()
    {
        if (this.infoList.Count / this.currentPage / this.tableTotalIndex != 0)
        {
            this.curPageNotsNum = 10;
        }
        else
        {
            this.curPageNotsNum = this.infoList.Count % this.tableTotalIndex;
        }
        if (this.currentPage != 1 && this.infoBar.value == 0f && this.infoBar.barSize < this.showLastSize[this.curPageNotsNum])
        {
            this.currentPage--;
            this.UpdateRankingInfoListCell(this.currentPage);
        }
        if ((this.infoList.Count >= 10 && (this.allRankingNum - (this.currentPage * 10)) > 0) && (this.infoBar.value == 1f && this.infoBar.barSize < this.showNextSize[this.curPageNotsNum]))
        {
            this.currentPage++;
            this.UpdateRankingInfoListCell(this.currentPage);
        }
    }

    /// <summary>
    /// The loop runs once and creates a single tab for the type with value 0. Each tab comes from
    /// rankingBnPrefab, must have a child "RankingListBNCell", and takes its name and icon from
    /// GetBnTypeInfo.
    /// </summary>
    public void UpdateBnListCell()
    {
        for (int i = 0; i < 1; i++)
        {
            GameObject item = (GameObject)Object.Instantiate(this.rankingBnPrefab);
            if (item != null)
            {
                RankingListBNPrefab prefab = item.transform.FindChild("RankingListBNCell").GetComponent<RankingListBNPrefab>();
                this.bnCellList.Add(prefab);
                this.bnGrid.AddChild(item.transform);
                item.transform.localScale = Vector3.one;
                BnInfo bnTypeInfo = this.GetBnTypeInfo((HELPFRIENDTYPE)i);
                if (bnTypeInfo != null)
                {
                    prefab.UpdateInfo((HELPFRIENDTYPE)i, bnTypeInfo.BnName, bnTypeInfo.BnIcon);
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
        this.bnGrid.Reposition();
        this.bnView.ResetPosition();
    }

    /// <summary>
    /// Always returns a new BnInfo; only FriendCity gets a name and an icon, and other types leave
    /// both fields null.
    /// </summary>
    public BnInfo GetBnTypeInfo(HELPFRIENDTYPE bnType)
    {
        BnInfo info = new BnInfo();
        if (bnType != HELPFRIENDTYPE.FriendCity)
        {
            return info;
        }
        info.BnName = DataTableManager.Instance.GetTxtDataByID(81094);
        info.BnIcon = "Main_XieZhuHaoYou";
        return info;
    }

    /// <summary>
    /// Does nothing when the type is unchanged unless isFouce is true. It presses the tab whose
    /// panelTypeT matches and releases the rest; for FriendCity it sorts infoList in place, which
    /// also reorders the player's list, and then redraws.
    /// </summary>
    public void ChangePanelType(HELPFRIENDTYPE bnType, bool isFouce = false)
    {
        if (this.curType != bnType || isFouce)
        {
            this.curType = bnType;
            using (List<RankingListBNPrefab>.Enumerator e = bnCellList.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    RankingListBNPrefab current = e.Current;
                    if (current.panelTypeT != bnType)
                    {
                        current.Setstate(false);
                    }
                    else
                    {
                        current.Setstate(true);
                    }
                }
            }
            if (bnType == HELPFRIENDTYPE.FriendCity)
            {
                this.infoList.Sort();
                this.UpdatePanelInfo();
            }
        }
    }

    /// <summary>
    /// Records the item count, draws page 1, sets the vertical drag amount to 0 to scroll to the
    /// top, and refreshes the help-count label.
    /// </summary>
    public void UpdatePanelInfo()
    {
        this.allRankingNum = this.infoList.Count;
        this.UpdateRankingInfoListCell(1);
        this.infoView.SetDragAmount(1f, 0f, false);
        this.UpdataCountNumLb();
    }

    /// <summary>
    /// Appends the count from GetCityHelpTimes to a table text, and shows countFlag only when that
    /// count is above zero.
    /// </summary>
    public void UpdataCountNumLb()
    {
        long left = Player.Instance.GetCityHelpTimes();
        this.leftTimes.text = DataTableManager.Instance.GetTxtDataByID(81095) + left;
        if (left > 0L)
        {
            this.countFlag.SetActive(true);
        }
        else
        {
            this.countFlag.SetActive(false);
        }
    }
    
    //重新整理显示的列表
    private void UpdateRankingInfoListCell(int page)
    {
        // Page p shows items from index 10*(p-1). For 23 items on page 3, rows 0–2 show items
        // 20–22 and the trailing loop hides rows 3 onward. Rows are created only when the pool is
        // short and an item exists; an empty list shows noCityTips and hides every row.
        if (this.infoList.Count > 0)
        {
            this.noCityTips.SetActive(false);
        }
        else
        {
            this.noCityTips.SetActive(true);
        }
        for (int i = 0; i < this.totalIndex; i++)
        {
            if (this.infoCellList.Count > i)
            {
                if (this.infoList.Count > (i + (this.totalIndex * (page - 1))))
                {
                    this.infoCellList[i].gameObject.SetActive(true);
                    this.infoCellList[i].UpdateInfo(this.infoList[i + (this.totalIndex * (page - 1))]);
                }
            }
            else if (this.infoList.Count > (i + (this.totalIndex * (page - 1))))
            {
                this.AddRankingInfoToList(this.infoList[i + (this.totalIndex * (page - 1))]);
            }
        }
        if (this.infoCellList.Count > (this.infoList.Count - (this.totalIndex * (page - 1))))
        {
            for (int j = this.infoList.Count - (this.totalIndex * (page - 1)); j < this.infoCellList.Count; j++)
            {
                this.infoCellList[j].gameObject.SetActive(false);
            }
        }
        this.infoGrid.Reposition();
        this.infoView.ResetPosition();
    }

    /// <summary>
    /// Each clone needs a child "CitySiegeFriendInfoCellPrefab"; the row is pooled, added to the
    /// grid and then filled.
    /// </summary>
    private void AddRankingInfoToList(FriendCityNumInfo info)
    {
        GameObject item = (GameObject)Object.Instantiate(this.rankingInfoPrefab);
        if (item != null)
        {
            CitySiegeFriendInfoPrefab prefab = item.transform.FindChild("CitySiegeFriendInfoCellPrefab").GetComponent<CitySiegeFriendInfoPrefab>();
            this.infoCellList.Add(prefab);
            this.infoGrid.AddChild(item.transform);
            item.transform.localScale = Vector3.one;
            prefab.UpdateInfo(info);
        }
        else
        {
            Debug.LogError("CitySiegeFriendInfoPrefab初始化失败！");
        }
    }

    /// <summary>
    /// Hands off to SiegePanel.StartBuyHelpTimes and does nothing when no SiegePanel exists.
    /// </summary>
    public void BugTimes()
    {
        if (SiegePanel.Instance)
        {
            SiegePanel.Instance.StartBuyHelpTimes();
        }
    }
    
    /// <summary>
    /// Label text and icon sprite name for one tab button.
    /// </summary>
    public class BnInfo
    {
        public string BnIcon;
        public string BnName;
    }
}
