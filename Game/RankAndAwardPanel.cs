/*
 * Drives a tabbed ranking-and-rewards window for three activities: the surprise maze, the lucky
 * turntable and the cross-server ranking. ShowByPanelType rebuilds a column of tab buttons for the
 * group the requested type belongs to and marks one selected. It then hands the type to
 * ChangePanelByType, which either sends a paged network request whose reply callback (wired in
 * Start) fills the list, or fills the list at once from data tables and Player state. The shared
 * fields curType, curPage and isMorPage link these steps: replies, page turning in GotoNextPage
 * and GotoLastPage, and the page hints toggled each frame in Update all read them. Row and button
 * GameObjects are pooled in lists, hidden before each refresh and reused by index, so the pools
 * only grow.
 */
using UnityEngine;
using Messages;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// Single scene-wide panel reached through Instance; a second copy destroys itself in Awake. Reply
/// handlers check Instance.IsShow() before raising popups.
/// </summary>
public class RankAndAwardPanel : PanelCommon 
{
    /// <summary>
    /// Shown for rank tabs and hidden for award tabs; ShowByPanelType always sets awardTitle to the
    /// opposite state.
    /// </summary>
    public GameObject rankTitle;
    public GameObject awardTitle;

    /// <summary>
    /// Scroll view holding the tab column; UpdateBnListCell scrolls it back to its start after each
    /// rebuild.
    /// </summary>
    public UIScrollView bnPanel;
    /// <summary>
    /// Lays out the tab clones; Reposition is called after every rebuild so hidden tabs leave no
    /// gaps.
    /// </summary>
    public UIGrid bnGrid;
    /// <summary>
    /// Template for one tab. Each clone must contain a child named "BountyRankingBnCell" carrying
    /// RankAndAwardBnPrefab, or the lookup in UpdateBnListCell returns null and the following
    /// GetComponent call throws.
    /// </summary>
    public GameObject bnPrefab;

    /// <summary>
    /// Scroll view that hosts both list layouts: uiGrid for award rows and cross-server rank rows,
    /// uiTable for maze and turntable rank rows. SetInfoPanelType decides which one is active.
    /// </summary>
    public UIScrollView infoPanel;
    public UIGrid uiGrid;
    public UITable uiTable;
    /// <summary>
    /// Its value and barSize are read by Update and TestChangePage to tell whether the list is
    /// scrolled fully to one end and is longer than the view.
    /// </summary>
    public UIScrollBar uiSBar;

    /// <summary>
    /// Hints that Update shows when a previous or next rank page can be requested.
    /// </summary>
    public GameObject lastPageTips;
    public GameObject nextPageTips;
    /// <summary>
    /// Container of the three bottom labels. ChangeBottomLabels toggles it and resets all three
    /// texts; the list builders then overwrite the left and right texts.
    /// </summary>
    public GameObject bottomLabels;
    /// <summary>
    /// Left holds the player's own rank or points, right holds points, centre holds tab-specific
    /// text or the collected-gold total.
    /// </summary>
    public UILabel leftLabel;
    public UILabel centerLabel;
    public UILabel rightLabel;
    /// <summary>
    /// Only made visible by the cross-server history award view; ShowByPanelType hides it again.
    /// </summary>
    public UISprite goldIcon;

    /// <summary>
    /// Template for rank-range reward rows; clones must contain a child named "RankAwardPrefab".
    /// </summary>
    public GameObject rankAwardPrefab;
    /// <summary>
    /// Row templates: awardPrefab for claimable rewards, SOMRankPrefab1 for the first five ranks
    /// (cloned into both the maze and the turntable pools), SOMRankPrefab2 for lower ranks,
    /// CrossRankPrefab for cross-server rank rows. Each clone is searched for a child with a fixed
    /// name holding the matching component.
    /// </summary>
    public GameObject awardPrefab,SOMRankPrefab1,SOMRankPrefab2,CrossRankPrefab;

    /// <summary>
    /// Parallel lists: bnPrefabList[i] is the RankAndAwardBnPrefab found inside bnGoList[i]. Both
    /// grow together in UpdateBnListCell and must keep equal length, because SetBnSelectState loops
    /// over one list's count and indexes the other.
    /// </summary>
    private List<GameObject> bnGoList = new List<GameObject>();
    private List<RankAndAwardBnPrefab> bnPrefabList = new List<RankAndAwardBnPrefab>();

    private List<GameObject> rankPrefabList = new List<GameObject>();
    /// <summary>
    /// Pools for uiGrid rows. Every grid refresh hides these two and CrossRankPrefabList before
    /// showing only the rows it needs.
    /// </summary>
    private List<GameObject> rankAwardPrefabList = new List<GameObject>();
    private List<GameObject> awardPrefabList = new List<GameObject>();

    /// <summary>
    /// Default centre label position, restored on every ShowByPanelType call;
    /// crossrankHistoryAwardcenterpos is used instead while the gold icon sits beside the
    /// collected-gold text.
    /// </summary>
    private Vector3 initcenterpos = new Vector3(-41f, -283f, 0); 
    private Vector3 crossrankHistoryAwardcenterpos = new Vector3(118f, -283f, 0);

    /// <summary>
    /// Rank row pools under uiTable. SOMRankPrefabList1 and LTRankPrefabList1 hold the top-five
    /// rows of the maze and the turntable, both cloned from SOMRankPrefab1; each rank refresh hides
    /// both, so only the current activity's rows show. SOMRankPrefabList2 holds the lower rows for
    /// both activities.
    /// </summary>
    private List<GameObject> SOMRankPrefabList1 = new List<GameObject>();
    private List<GameObject> SOMRankPrefabList2 = new List<GameObject>();
    private List<GameObject> LTRankPrefabList1 = new List<GameObject>();
    private List<GameObject> LTRankPrefabList2 = new List<GameObject>();
    private List<GameObject> CrossRankPrefabList = new List<GameObject>();

    /// <summary>
    /// Filled once in Awake from the text table.
    /// </summary>
    public UILabel textLabel1;
    public UILabel textLabel2;

	
	/// <summary>
	/// One-based page of the current rank list. The Send*Msg methods set it before sending, so
	/// reply handlers number rows from it; award views reset it to 1.
	/// </summary>
	private int curPage;

    /// <summary>
    /// Scroll-bar size limits indexed by showNumPage, so showNumPage must stay between 0 and 10.
    /// With 10 rows per page both give 0.37: hints and page turns only happen while the view shows
    /// less than 37% of the list.
    /// </summary>
    private float[] showLastSize = { 0.0f,0.6f ,0.6f ,0.6f ,0.6f ,0.5f ,0.5f ,0.4f ,0.4f ,0.37f , 0.37f };
    private float[] showNextSize = { 0.0f, 0.8f , 0.7f , 0.55f , 0.6f , 0.5f , 0.5f , 0.4f , 0.4f , 0.37f , 0.37f };
    /// <summary>
    /// Rows per rank page and the number of ranks that can be paged through. GotoNextPage stops
    /// once a page's first rank equals allRankingNum - 9; with 50 and 10 that is rank 41, so page 5
    /// is the last.
    /// </summary>
    private int showNumPage = 10;
    private int allRankingNum = 50;

    /// <summary>
    /// Five tier names, indexed by Player.Instance.PPTL.crossRankType or crossRankHistoryType; a
    /// tier value outside 0 to 4 throws IndexOutOfRangeException in the cross-server label code.
    /// </summary>
    private string[] rankingTypeName = new string[5];

    /// <summary>
    /// True while a pageable rank list is shown and false for award lists; Update only shows page
    /// hints while it is set. It stays public for other scripts but is hidden from the inspector.
    /// </summary>
    [HideInInspector]
    public bool isMorPage = false;

    /// <summary>
    /// View being shown. PanelNum stands for none; Awake and Hide set it so that a later
    /// ShowByPanelType call with a real type is not skipped by the same-type check.
    /// </summary>
    private RANKANDAWARDTYPE curType;

    /// <summary>
    /// Set by the first Awake; any later copy destroys itself before reaching the assignment.
    /// </summary>
    private static RankAndAwardPanel instance = null;
    public static RankAndAwardPanel Instance
    {
        get { return instance; }
    }
    
    /// <summary>
    /// Loads the tier names and two fixed label texts from the text table, then keeps a single
    /// instance. The text assignments run before the duplicate check, so a duplicate still writes
    /// its labels just before it is destroyed.
    /// </summary>
    void Awake()
    {
        rankingTypeName[0] = DataTableManager.Instance.GetTxtDataByID(80922);//新手
        rankingTypeName[1] = DataTableManager.Instance.GetTxtDataByID(80923);//青铜
        rankingTypeName[2] = DataTableManager.Instance.GetTxtDataByID(80924);//白银
        rankingTypeName[3] = DataTableManager.Instance.GetTxtDataByID(80925);//黄金
        rankingTypeName[4] = DataTableManager.Instance.GetTxtDataByID(80926);//钻石

        textLabel1.text = DataTableManager.Instance.GetTxtDataByID(80646);
        textLabel2.text = DataTableManager.Instance.GetTxtDataByID(80647);
        if (instance != null)
        {
            // Removes the duplicate at once and returns, so instance keeps pointing at the first
            // panel.
            DestroyImmediate(gameObject, true);
            return;
        }
        instance = this;

        
        // No view is selected yet.
        curType = RANKANDAWARDTYPE.PanelNum;
    }
	// Use this for initialization
	void Start () 
    {
        // Handlers are assigned with =, replacing any earlier handler on the same message objects.
        // This panel only receives these six replies after Start has run.
        NetworkManager.Instance.surpriseOfMazeAwardMsg.OnTRCallBack = SurpriseOfMazeAwardMsgReply;
        NetworkManager.Instance.getSurpriseMazeByRank.OnTRCallBack = SurpriseOfMazeRankMsgReply;
        NetworkManager.Instance.surpirseMazeGetAwardMsg.OnTRCallBack = OnSurpirseMazeGetAwardMsgReply;

        NetworkManager.Instance.turnRankMsg.OnTRCallBack = OnTurnRankMsgReply;
        NetworkManager.Instance.crossRankInfoList.OnTRCallBack = OnCrossRankMsgReply;
        NetworkManager.Instance.crossRankHistoryAward.OnTRCallBack = this.OnCrossHistoryReply;
	}

    public override void Show()
    {
        base.Show();
        
    }

    public override void Hide()
    {
        base.Hide();
        // Restores an effect on the lucky turntable panel when that panel and its effect holder
        // exist.
        if (LuckyturntablePanel.Instance != null && LuckyturntablePanel.Instance.effectinfo != null)
        {
            LuckyturntablePanel.Instance.effectinfo.ChangeEffect(4, "EF_UI_JiangCi_YuanBao_01", true);
        }
        // Clearing curType lets the next open of the same view rebuild it instead of returning
        // early.
        curType = RANKANDAWARDTYPE.PanelNum;
    }

    /// <summary>
    /// Opens the window on a view. It rebuilds the tab column for the type's group, clears every
    /// tab's selection, and selects the requested tab by its offset from the group's first value.
    /// It then shows the panel and loads the view. The range checks with &gt;= and &lt;= rely on
    /// each group's enum values being contiguous.
    /// </summary>
    public void ShowByPanelType(RANKANDAWARDTYPE type)
    {
        // These resets run before the early return, so the gold icon and centre label position are
        // restored even when the same view is requested again.
        goldIcon.gameObject.SetActive(false);
        centerLabel.gameObject.transform.localPosition = initcenterpos;
        // Reopening the current view does nothing more; Hide resets curType so a fresh open is not
        // blocked.
        if (type == curType) return;
        if (type >= RANKANDAWARDTYPE.SOMRank && type <= RANKANDAWARDTYPE.SOMSuperRankAward)//惊喜迷宫
        {
            rankTitle.SetActive(true);
            awardTitle.SetActive(false);
            // UpdateBnListCell calls GetBnTypeInfo for every type in the group, which leaves
            // curType at the group's last value. ChangePanelByType below sets it back to the
            // requested type, so that call must stay after this one.
            UpdateBnListCell(RANKANDAWARDTYPE.SOMRank, RANKANDAWARDTYPE.SOMSuperRankAward);
            SetBnSelectState();
            bnPrefabList[(int)type].SetSelectState(true);//将所选的标签设置为选中状态
        }
        else if (type >= RANKANDAWARDTYPE.SOMPointAward && type <= RANKANDAWARDTYPE.SOMTimesAward)
        {
            rankTitle.SetActive(false);
            awardTitle.SetActive(true);
            UpdateBnListCell(RANKANDAWARDTYPE.SOMPointAward, RANKANDAWARDTYPE.SOMTimesAward);
            SetBnSelectState();
            // The offset within the group picks the tab: the group's first value selects tab 0,
            // the next value tab 1.
            bnPrefabList[(int)type-(int)RANKANDAWARDTYPE.SOMPointAward].SetSelectState(true);
        }
        else if (type >= RANKANDAWARDTYPE.LuckTurnRank && type <= RANKANDAWARDTYPE.LuckTurnSuperRankAward)//幸运转盘
        {
            rankTitle.SetActive(true);
            awardTitle.SetActive(false);
            UpdateBnListCell(RANKANDAWARDTYPE.LuckTurnRank, RANKANDAWARDTYPE.LuckTurnSuperRankAward);
            SetBnSelectState();
            bnPrefabList[(int)type - (int)RANKANDAWARDTYPE.LuckTurnRank].SetSelectState(true);//将所选的标签设置为选中状态
        }
        else if (type >= RANKANDAWARDTYPE.CrossRankZS && type <= RANKANDAWARDTYPE.CrossRankXS)
        {
            rankTitle.SetActive(true);
            awardTitle.SetActive(false);
            UpdateBnListCell(RANKANDAWARDTYPE.CrossRankZS, RANKANDAWARDTYPE.CrossRankXS);
            SetBnSelectState();
            bnPrefabList[(int)type - (int)RANKANDAWARDTYPE.CrossRankZS].SetSelectState(true);//将所选的标签设置为选中状态
        }
        else if (type >= RANKANDAWARDTYPE.CrossRankZSAward && type <= RANKANDAWARDTYPE.CrossRankXSAward)
        {
            rankTitle.SetActive(false);
            awardTitle.SetActive(true);
            UpdateBnListCell(RANKANDAWARDTYPE.CrossRankZSAward, RANKANDAWARDTYPE.CrossRankXSAward);
            SetBnSelectState();
            bnPrefabList[(int)type - (int)RANKANDAWARDTYPE.CrossRankZSAward].SetSelectState(true);//将所选的标签设置为选中状态
        }
        else if (type == RANKANDAWARDTYPE.CrossActivityAward)//跨服活动结束后奖励
        {
            rankTitle.SetActive(false);
            awardTitle.SetActive(true);
            // A single-tab group: start and end are the same value, so one tab is built and index
            // 0 is selected.
            UpdateBnListCell(RANKANDAWARDTYPE.CrossActivityAward, RANKANDAWARDTYPE.CrossActivityAward);
            SetBnSelectState();
            bnPrefabList[(int)type - (int)RANKANDAWARDTYPE.CrossActivityAward].SetSelectState(true);//将所选的标签设置为选中状态
        }
        
        // A type outside every range leaves the tab column unchanged. The panel is still shown,
        // and ChangePanelByType falls to its default branch, which hides both list layouts.
        Show();
        ChangePanelByType(type);
    }

    /// <summary>
    /// Shows one tab per enum value from startRankType to endRankType inclusive. It reuses pooled
    /// tabs by offset and clones bnPrefab only when the pool is too short; tabs beyond the range
    /// stay hidden. If start is after end the loop never runs and every tab stays hidden. Example:
    /// a range of two values with a pool of four tabs reuses tabs 0 and 1 and leaves tabs 2 and 3
    /// hidden.
    /// </summary>
    public void UpdateBnListCell(RANKANDAWARDTYPE startRankType, RANKANDAWARDTYPE endRankType)
    {
        //隐藏
        for (int i = 0; i < bnGoList.Count; ++i)
        {
            // Hiding everything first means a shorter group than the previous one leaves no stale
            // tabs behind.
            bnGoList[i].SetActive(false);
        }
        //需要多少按钮
        for (int i = (int)startRankType; i <= (int)endRankType; ++i)
        {
            //是否需要新建
            if (i - (int)startRankType >= bnGoList.Count)
            {
                // The clone is parented under the grid, then its scale is reset to 1 so it keeps
                // the prefab's size.
                GameObject go = Instantiate(bnPrefab) as GameObject;
                bnGrid.AddChild(go.transform);
                go.transform.localScale = new Vector3(1, 1, 1);
                // The new tab is appended to both parallel lists, so its position equals i -
                // startRankType.
                bnGoList.Add(go);

                // The component sits on a named child, not on the clone root; the child must exist
                // or GetComponent throws.
                RankAndAwardBnPrefab bn = go.transform.FindChild("BountyRankingBnCell").GetComponent<RankAndAwardBnPrefab>();
                bnPrefabList.Add(bn);
            }
            //对应排行类型
            BnInfo vo = GetBnTypeInfo((RANKANDAWARDTYPE)i);
            //更新按钮
            bnPrefabList[i - (int)startRankType].UpdateInfo(vo.BnType, vo.IconIndex, vo.BnIcon, vo.BnName);
            bnGoList[i - (int)startRankType].SetActive(true);
            //因为active变化需要设置一次状态
            UpdateBnState(i - (int)startRankType, vo.BnType);
        }
        // Lays the visible tabs out again and scrolls the tab view back to its start.
        bnGrid.Reposition();
        bnPanel.SetDragAmount(0.0f,0.0f,true);
    }

    /// <summary>
    /// Maps a view type to its tab label text, icon sprite name and icon index. Every recognised
    /// type also becomes curType. An unrecognised type returns a BnInfo with default fields (null
    /// strings, zero index, default enum value) and leaves curType untouched.
    /// </summary>
    public BnInfo GetBnTypeInfo(RANKANDAWARDTYPE bnType)
    {
        BnInfo vo = new BnInfo();
        switch (bnType)
        {
            case RANKANDAWARDTYPE.SOMRank://普通排行榜
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80496);
                    vo.IconIndex = 3;
                    vo.BnIcon = "Main_BNRanking_XingJi";
                    break;
                }
            case RANKANDAWARDTYPE.SOMSuperRank://英雄榜
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80497);
                    vo.IconIndex = 3;
                    vo.BnIcon = "Main_JunTuan_RongYuJiangLi";
                    break;
                }
            case RANKANDAWARDTYPE.SOMRankAward:
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80498);
                    vo.IconIndex = 1;
                    vo.BnIcon = "Main_TipRanking";
                    break;
                }
            case RANKANDAWARDTYPE.SOMSuperRankAward:
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80499);
                    vo.IconIndex = 2;
                    vo.BnIcon = "Main_FirstRechargeIcon";
                    break;
                }
            case RANKANDAWARDTYPE.SOMPointAward:
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80516);
                    vo.IconIndex = 0;
                    vo.BnIcon = "UI_Main_JiFenPaiMing";
                    break;
                }
            case RANKANDAWARDTYPE.SOMTimesAward:
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80517);
                    vo.IconIndex = 4;
                    vo.BnIcon = "Main_YuanBaoTeQuan";
                    break;
                }
            case RANKANDAWARDTYPE.LuckTurnRank://普通排行榜
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80496);
                    vo.IconIndex = 3;
                    vo.BnIcon = "Main_BNRanking_XingJi";
                    break;
                }
            case RANKANDAWARDTYPE.LuckTurnSuperRank://英雄榜
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80497);
                    vo.IconIndex = 3;
                    vo.BnIcon = "Main_JunTuan_RongYuJiangLi";
                    break;
                }
            case RANKANDAWARDTYPE.LuckTurnRankAward:
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80498);
                    vo.IconIndex = 1;
                    vo.BnIcon = "Main_TipRanking";
                    break;
                }
            case RANKANDAWARDTYPE.LuckTurnSuperRankAward:
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80499);
                    vo.IconIndex = 2;
                    vo.BnIcon = "Main_FirstRechargeIcon";
                    break;
                }
            // The cross-server tabs all use icon index 5. A tier's rank tab and award tab share
            // the same text ID and sprite and differ only in BnType.
            case RANKANDAWARDTYPE.CrossRankXSAward:
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80922);
                    vo.IconIndex = 5;
                    vo.BnIcon = "Main_XinShou1";
                    break;
                }
            case RANKANDAWARDTYPE.CrossRankQTAward:
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80923);
                    vo.IconIndex = 5;
                    vo.BnIcon = "Main_QingTong1";
                    break;
                }
            case RANKANDAWARDTYPE.CrossRankBYAward:
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80924);
                    vo.IconIndex = 5;
                    vo.BnIcon = "Main_BaiYin1";
                    break;
                }
            case RANKANDAWARDTYPE.CrossRankHJAward:
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80925);
                    vo.IconIndex = 5;
                    vo.BnIcon = "Main_HuangJing1";
                    break;
                }
            case RANKANDAWARDTYPE.CrossRankZSAward:
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80926);
                    vo.IconIndex = 5;
                    vo.BnIcon = "Main_ZhuanShi1";
                    break;
                }
            case RANKANDAWARDTYPE.CrossRankXS:
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80922);
                    vo.IconIndex = 5;
                    vo.BnIcon = "Main_XinShou1";
                    break;
                }
            case RANKANDAWARDTYPE.CrossRankQT:
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80923);
                    vo.IconIndex = 5;
                    vo.BnIcon = "Main_QingTong1";
                    break;
                }
            case RANKANDAWARDTYPE.CrossRankBY:
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80924);
                    vo.IconIndex = 5;
                    vo.BnIcon = "Main_BaiYin1";
                    break;
                }
            case RANKANDAWARDTYPE.CrossRankHJ:
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80925);
                    vo.IconIndex = 5;
                    vo.BnIcon = "Main_HuangJing1";
                    break;
                }
            case RANKANDAWARDTYPE.CrossRankZS:
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(80926);
                    vo.IconIndex = 5;
                    vo.BnIcon = "Main_ZhuanShi1";
                    break;
                }
            // Reuses the top tier's sprite, with its own text ID.
            case RANKANDAWARDTYPE.CrossActivityAward:
                {
                    vo.BnType = bnType;
                    vo.BnName = DataTableManager.Instance.GetTxtDataByID(81409);
                    vo.IconIndex = 5;
                    vo.BnIcon = "Main_ZhuanShi1";
                    break;
                }
            default:
                // Unknown types return here, before the curType assignment below.
                return vo;
        }

        //特殊处理,变量注明是用于上次选中的记录
        curType = bnType;
        return vo;
    }

    /// <summary>
    /// Sets the corner flag of the tab at index. Only three types can raise it: SOMPointAward when
    /// Player.Instance.CanGetSOMPAward() is true, SOMTimesAward when CanGetSOMRAward() is true, and
    /// CrossActivityAward when CanGetCrossRankAward() is true. Every other type, including unknown
    /// ones, clears the flag. index must be inside bnPrefabList.
    /// </summary>
    public void UpdateBnState(int index, RANKANDAWARDTYPE bnType)
    {
        bool toggle = false;//是否显示角标
        switch (bnType)
        {
            //惊喜迷宫
            case RANKANDAWARDTYPE.SOMRank:
                bnPrefabList[index].SetFlagState(toggle);
                break;
            case RANKANDAWARDTYPE.SOMSuperRank:
                bnPrefabList[index].SetFlagState(toggle);
                break;
            case RANKANDAWARDTYPE.SOMRankAward:
                bnPrefabList[index].SetFlagState(toggle);
                break;
            case RANKANDAWARDTYPE.SOMSuperRankAward:
                bnPrefabList[index].SetFlagState(toggle);
                break;
            case RANKANDAWARDTYPE.SOMPointAward:
                {
                    // toggle starts false, so the flag is only raised when this check passes.
                    if (Player.Instance.CanGetSOMPAward())
                    {
                        toggle = true;
                    }
                    bnPrefabList[index].SetFlagState(toggle);
                    break;
                }
            case RANKANDAWARDTYPE.SOMTimesAward:
                {
                    if (Player.Instance.CanGetSOMRAward())
                    {
                        toggle = true;
                    }
                    bnPrefabList[index].SetFlagState(toggle);
                    break;
                }
            //跨服竞技场
            case RANKANDAWARDTYPE.CrossRankBY:
                bnPrefabList[index].SetFlagState(toggle);
                break;
            case RANKANDAWARDTYPE.CrossRankBYAward:
                bnPrefabList[index].SetFlagState(toggle);
                break;
            case RANKANDAWARDTYPE.CrossRankXS:
                bnPrefabList[index].SetFlagState(toggle);
                break;
            case RANKANDAWARDTYPE.CrossRankXSAward:
                bnPrefabList[index].SetFlagState(toggle);
                break;
            case RANKANDAWARDTYPE.CrossRankQT:
                bnPrefabList[index].SetFlagState(toggle);
                break;
            case RANKANDAWARDTYPE.CrossRankQTAward:
                bnPrefabList[index].SetFlagState(toggle);
                break;
            case RANKANDAWARDTYPE.CrossRankHJ:
                bnPrefabList[index].SetFlagState(toggle);
                break;
            case RANKANDAWARDTYPE.CrossRankHJAward:
                bnPrefabList[index].SetFlagState(toggle);
                break;
            case RANKANDAWARDTYPE.CrossRankZS:
                bnPrefabList[index].SetFlagState(toggle);
                break;
            case RANKANDAWARDTYPE.CrossRankZSAward:
                bnPrefabList[index].SetFlagState(toggle);
                break;
            case RANKANDAWARDTYPE.CrossActivityAward:
                {
                    if (Player.Instance.CanGetCrossRankAward())
                    {
                        toggle = true;
                    }
                    bnPrefabList[index].SetFlagState(toggle);
                    break;
                }

            default:
                bnPrefabList[index].SetFlagState(toggle);
                break;
        }
    }

    /// <summary>
    /// Clears the selected look on active tabs from index 0 and stops at the first inactive tab.
    /// UpdateBnListCell activates a contiguous run from index 0, so this run covers every visible
    /// tab.
    /// </summary>
    public void SetBnSelectState()
    {
        for (int i = 0; i < bnPrefabList.Count; ++i)
        {
            if (bnGoList[i].activeSelf)
            {
                bnPrefabList[i].SetSelectState(false);
            }
            else break;
        }
    }

    /// <summary>
    /// Loads a view. It records the type in curType first, because UpdateSurpriseAwardPanelInfo,
    /// UpdateCrossRankAwardPanelInfo and GotoNewPage read it. It then resets the bottom labels,
    /// picks the list layout, and either requests data or builds rows locally. Maze and turntable
    /// rank lists use the table (1) and request page 1; cross-server rank lists use the grid (0)
    /// and also request page 1. All award views use the grid and are built from tables or stored
    /// Player lists.
    /// </summary>
    public void ChangePanelByType(RANKANDAWARDTYPE panelType)
    {
        curType = panelType;
        switch (panelType)
        {
            case RANKANDAWARDTYPE.SOMRank:
                
                // The bottom bar starts empty; the rank reply fills the left and right labels.
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(1);
                // Rank type 1 is sent for SOMRank and 2 for SOMSuperRank; the reply fills the
                // table through SurpriseOfMazeRankMsgReply.
                SendSurpriseOfMazeRankMsg(1,1);
                break;
            case RANKANDAWARDTYPE.SOMSuperRank:
                
                // The centre text is a formatted text-table entry wrapped in NGUI colour tags:
                // [93C9E6] switches colour, [-] returns to the previous colour and [DAA476] starts
                // another.
                ChangeBottomLabels(true, string.Empty, "[93C9E6]" + string.Format(DataTableManager.Instance.GetTxtDataByID(81410),4888) + "[-][DAA476]", string.Empty);
                SetInfoPanelType(1);
                SendSurpriseOfMazeRankMsg(2,1);
                break;
            case RANKANDAWARDTYPE.SOMRankAward:
                
                ChangeBottomLabels(true, string.Empty, "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(81411) + "[-][DAA476]", string.Empty);
                SetInfoPanelType(0);
                UpdateSurpriseRankAwadPanelInfo(1);
                break;
            case RANKANDAWARDTYPE.SOMSuperRankAward:
                
                ChangeBottomLabels(true, string.Empty, "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(81411) + "[-][DAA476]", string.Empty);
                SetInfoPanelType(0);
                UpdateSurpriseRankAwadPanelInfo(2);
                break;
            case RANKANDAWARDTYPE.SOMPointAward:
                
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(0);
                // Both maze award tabs send the same request; the reply handler tells them apart
                // by curType, which is already set above.
                SendSurpriseOfMazeAwardMsg();

                break;
            case RANKANDAWARDTYPE.SOMTimesAward:
                
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(0);
                SendSurpriseOfMazeAwardMsg();

                break;
            case RANKANDAWARDTYPE.LuckTurnRank:
                
                // The turntable rank tabs reuse the format entry of SOMSuperRank, each with its
                // own argument.
                ChangeBottomLabels(true, string.Empty, "[93C9E6]" + string.Format(DataTableManager.Instance.GetTxtDataByID(81410), 1000) + "[-][DAA476]", string.Empty);
                SetInfoPanelType(1);
                SendTurnRankMsg(1,1);
                break;
            case RANKANDAWARDTYPE.LuckTurnSuperRank:
                
                ChangeBottomLabels(true, string.Empty, "[93C9E6]" + string.Format(DataTableManager.Instance.GetTxtDataByID(81410), 12888) + "[-][DAA476]", string.Empty);
                SetInfoPanelType(1);
                SendTurnRankMsg(2,1);
                break;
            case RANKANDAWARDTYPE.LuckTurnRankAward:
                
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(0);
                // Turntable award views are built from luckyTurnAwardList without any request.
                UpdateLuckyTurnAwadPanelInfo(1);
                break;
            case RANKANDAWARDTYPE.LuckTurnSuperRankAward:
                
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(0);
                UpdateLuckyTurnAwadPanelInfo(2);
                break;
            case RANKANDAWARDTYPE.CrossRankXS:
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(0);
                // The cross-server tier index 0 to 4 is passed on to SendCrossRankMsg.
                SendCrossRankMsg(0, 1);
                break;
            case RANKANDAWARDTYPE.CrossRankQT:
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(0);
                SendCrossRankMsg(1, 1);
                break;
            case RANKANDAWARDTYPE.CrossRankBY:
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(0);
                SendCrossRankMsg(2, 1);
                break;
            case RANKANDAWARDTYPE.CrossRankHJ:
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(0);
                SendCrossRankMsg(3, 1);
                break;
            case RANKANDAWARDTYPE.CrossRankZS:
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(0);
                SendCrossRankMsg(4, 1);
                break;
            case RANKANDAWARDTYPE.CrossRankXSAward:
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(0);
                UpdateCrossRankAwardInfo(0);
                break;
            case RANKANDAWARDTYPE.CrossRankQTAward:
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(0);
                UpdateCrossRankAwardInfo(1);
                break;
            case RANKANDAWARDTYPE.CrossRankBYAward:
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(0);
                UpdateCrossRankAwardInfo(2);
                break;
            case RANKANDAWARDTYPE.CrossRankHJAward:
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(0);
                UpdateCrossRankAwardInfo(3);
                break;
            case RANKANDAWARDTYPE.CrossRankZSAward:
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(0);
                UpdateCrossRankAwardInfo(4);
                break;
            case RANKANDAWARDTYPE.CrossActivityAward:
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(0);
                // Built from Player's stored history list instead of a request;
                // OnCrossHistoryReply refreshes that list and calls the same builder.
                UpdateCrossRankHistoryAward();
                break;
            default:
                // Unknown types hide the labels and both layouts.
                ChangeBottomLabels(false, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(-1);
                break;
        }
    }

    /// <summary>
    /// Requests page p of the current rank view, using the same type codes as ChangePanelByType.
    /// The two maze rank-award views only reset the labels and layout without loading rows. All
    /// types not listed hide the labels and both lists.
    /// </summary>
    private void GotoNewPage(int p)
    {
        switch (curType)
        {
            case RANKANDAWARDTYPE.SOMRank:
               // Maze rank pages reuse type 1 and 2, as in ChangePanelByType.
               SendSurpriseOfMazeRankMsg(1,p);
                break;
            case RANKANDAWARDTYPE.SOMSuperRank:
                SendSurpriseOfMazeRankMsg(2,p);
                break;
            case RANKANDAWARDTYPE.SOMRankAward:
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(1);

                break;
            case RANKANDAWARDTYPE.SOMSuperRankAward:
                ChangeBottomLabels(true, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(0);
                break;
            case RANKANDAWARDTYPE.LuckTurnRank:
                SendTurnRankMsg(1,p);
                break;
            case RANKANDAWARDTYPE.LuckTurnSuperRank:
                SendTurnRankMsg(2,p);
                break;
            case RANKANDAWARDTYPE.CrossRankXS:
                SendCrossRankMsg(0, p);
                break;
            case RANKANDAWARDTYPE.CrossRankQT:
                SendCrossRankMsg(1, p);
                break;
            case RANKANDAWARDTYPE.CrossRankBY:
                SendCrossRankMsg(2, p);
                break;
            case RANKANDAWARDTYPE.CrossRankHJ:
                SendCrossRankMsg(3, p);
                break;
            case RANKANDAWARDTYPE.CrossRankZS:
                SendCrossRankMsg(4, p);
                break;
            default:
                ChangeBottomLabels(false, string.Empty, string.Empty, string.Empty);
                SetInfoPanelType(-1);
                break;
        }
    }
    /// <summary>
    /// Shows or hides the bottom bar and replaces all three texts; any text left out becomes empty.
    /// </summary>
    private void ChangeBottomLabels(bool active ,string lString = "",string cString = "",string rString = "")
    {
        bottomLabels.SetActive(active);
        leftLabel.text = lString;
        centerLabel.text = cString;
        rightLabel.text = rString;
    }
    /// <summary>
    /// -1 hides both layouts, 1 shows only the table, and 0 or any other value shows only the grid.
    /// </summary>
    private void SetInfoPanelType(int type)
    {
        if (type == -1)
        {
            uiGrid.gameObject.SetActive(false);
            uiTable.gameObject.SetActive(false);
        }
        else if (type == 0)
        {
            uiGrid.gameObject.SetActive(true);
            uiTable.gameObject.SetActive(false);
        }
        else if (type == 1)
        {
            uiGrid.gameObject.SetActive(false);
            uiTable.gameObject.SetActive(true);
        }
        else
        {
            uiGrid.gameObject.SetActive(true);
            uiTable.gameObject.SetActive(false); 
        }
    }

    public void JudgePageTurnning()
    {
        
    }

    /// <summary>
    /// Each frame toggles the two page hints, calling SetActive only when the state has to change.
    /// The previous-page hint needs a page after the first, the bar scrolled exactly to 0, a bar
    /// shorter than showLastSize[showNumPage] and isMorPage. The next-page hint needs the same page
    /// test as GotoNextPage, the bar exactly at 1, a bar shorter than showNextSize[showNumPage] and
    /// isMorPage.
    /// </summary>
    void Update()
    {
        // (curPage - 1) * showNumPage + 1 is the first rank on the page: page 1 gives 1 and page 3
        // gives 21, so the test passes from page 2 on.
        if ((curPage - 1) * showNumPage + 1 > 1 && uiSBar.value == 0.0f && uiSBar.barSize < showLastSize[showNumPage] && isMorPage)
        {
           
             if (!lastPageTips.activeSelf)
             {
                 lastPageTips.SetActive(true);
             }
        }
        else if (lastPageTips.activeSelf)
        {
            lastPageTips.SetActive(false);
        }

        // With showNumPage at 10 the modulo test holds on every page (1, 11, 21 all leave 1), so
        // only the last-page check matters: page 5 starts at 41 = allRankingNum - 9 and shows no
        // next-page hint.
        if ((showNumPage >= 10) && ((curPage - 1) * showNumPage + 1) % 10 == 1 && ((curPage - 1) * showNumPage + 1 != allRankingNum - 9) && uiSBar.value == 1.0f && uiSBar.barSize < showNextSize[showNumPage] && isMorPage)
        {



            if (!nextPageTips.activeSelf)
            {
                nextPageTips.SetActive(true);
            }
        }
        else if (nextPageTips.activeSelf)
        {
            nextPageTips.SetActive(false);
        }
    }

    /// <summary>
    /// Turns the page when the scroll bar sits exactly at one end and the list is long enough: at
    /// the bottom for the next page, at the top for the previous one. It does not check isMorPage.
    /// </summary>
    public void TestChangePage()
    {
        if (uiSBar.value == 1.0f && uiSBar.barSize < showNextSize[showNumPage])
        {
            GotoNextPage();
        }
        if ( uiSBar.value == 0.0f && uiSBar.barSize < showLastSize[showNumPage])
        {
            GotoLastPage();
        }
    }

    /// <summary>
    /// Uses the same page test as the next-page hint in Update; on success it advances curPage and
    /// requests that page. Example: page 4 (first rank 31) moves to page 5, while page 5 (first
    /// rank 41) stays.
    /// </summary>
    public void GotoNextPage()
    {
        if ((showNumPage >= 10) && ((curPage - 1) * showNumPage + 1) % 10 == 1 && ((curPage - 1) * showNumPage + 1 != allRankingNum - 9))
        {
            curPage = curPage + 1;
            GotoNewPage(curPage);
        }
    }

    /// <summary>
    /// Moves back only when the page's first rank is at least 2, i.e. curPage is 2 or more.
    /// </summary>
    public void GotoLastPage()
    {
        if ((curPage - 1) * showNumPage + 1 >= 2)
        {
            curPage = curPage - 1;
            GotoNewPage(curPage);
        }
    }

    #region 惊喜迷宫 排行表请求
    /// <summary>
    /// Turns the page into an inclusive rank range before sending. With 10 rows, page 1 asks for
    /// ranks 1 to 10 and page 3 for ranks 21 to 30. curPage is set first so the reply numbers its
    /// rows for this page.
    /// </summary>
    private void SendSurpriseOfMazeRankMsg(int type , int page)
    {
        curPage = page;
        GetSurpriseMazeByRank msg = new GetSurpriseMazeByRank();
        msg.rankType = type;
        msg.needRankStart = 1 + (curPage - 1) * showNumPage;
        msg.needRankend = msg.needRankStart + showNumPage - 1;

        NetworkManager.Instance.getSurpriseMazeByRank.SendMessage(msg);
    }
    //惊喜迷宫奖励排行榜请求//
    private void SurpriseOfMazeRankMsgReply(GetSurpriseMazeByRankReply reply)
    {
        // Routes the reply by its result string. "ok" fills the table; "isend" and "notopen" raise
        // a popup only while this panel is visible and a NoticePanel exists; any other result is
        // ignored.
        if (reply.result == "ok")
        {
            UpdateSurpriseRankPanelInfo(reply); 
        }
        else if (reply.result == "isend")
        {
            // RankAndAwardPanel.Instance is this object once Awake has registered it.
            if (RankAndAwardPanel.Instance.IsShow())
            {
                if (NoticePanel.Instance)
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80131), NoticeType.Popup);
            }
        }
        else if (reply.result == "notopen")
        {
            if (RankAndAwardPanel.Instance.IsShow())
            {
                if (NoticePanel.Instance)
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80132), NoticeType.Popup);
            }
        }
    }

    /// <summary>
    /// Sends the page number itself rather than a rank range; curPage is still updated so the reply
    /// can number its rows.
    /// </summary>
    private void SendTurnRankMsg(int type, int page)
    {
        curPage = page;
        GetLuckyTurnRankMsg msg = new GetLuckyTurnRankMsg();
        msg.type = type;
        msg.pagenum = page;
        NetworkManager.Instance.turnRankMsg.SendMessage(msg);
    }
    //幸运转盘奖励排行榜请求//
    private void OnTurnRankMsgReply(GetLuckyTurnRankMsgReply reply)
    {
        // Same result handling as the maze rank reply, feeding UpdateLuckTurnRankPanelInfo on
        // success.
        if (reply.result == "ok")
        {
            UpdateLuckTurnRankPanelInfo(reply);
        }
        else if (reply.result == "isend")
        {
            if (RankAndAwardPanel.Instance.IsShow())
            {
                if(NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80131), NoticeType.Popup);
            }
        }
        else if (reply.result == "notopen")
        {
            if (RankAndAwardPanel.Instance.IsShow())
            {
                if (NoticePanel.Instance)
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80132), NoticeType.Popup);
            }
        }
    }

    /// <summary>
    /// Requests one page of a cross-server tier; type is the tier index 0 to 4 chosen in
    /// ChangePanelByType.
    /// </summary>
    private void SendCrossRankMsg(int type, int page)
    {
        curPage = page;
        RequestGetRankShowInfo msg = new RequestGetRankShowInfo();
        msg.rankType = type;
        msg.page = page;
        NetworkManager.Instance.crossRankInfoList.SendMessage(msg);
    }

    /// <summary>
    /// On "ok" the rows are rebuilt through the parameterless UpdateCrossRankPanelInfo, and the
    /// reply object is not passed on. Other results follow the same popup rules as the other rank
    /// replies.
    /// </summary>
    private void OnCrossRankMsgReply(RequestGetRankShowInfoReply reply)
    {
        if (reply.result == "ok")
        {
            UpdateCrossRankPanelInfo();
        }
        else if (reply.result == "isend")
        {
            if (RankAndAwardPanel.Instance.IsShow())
            {
                if (NoticePanel.Instance)
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80131), NoticeType.Popup);
            }
        }
        else if (reply.result == "notopen")
        {
            if (RankAndAwardPanel.Instance.IsShow())
            {
                if (NoticePanel.Instance)
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80132), NoticeType.Popup);
            }
        }
    }

    #endregion

    #region 惊喜迷宫积分排行奖励请求
    /// <summary>
    /// The request carries no fields. Its reply, which lists the claimed maze rewards, arrives in
    /// SurpriseOfMazeAwardMsgReply.
    /// </summary>
    private void SendSurpriseOfMazeAwardMsg()
    {
        SurpriseMazeGetAwardInfoMsg msg = new SurpriseMazeGetAwardInfoMsg();
        NetworkManager.Instance.surpriseOfMazeAwardMsg.SendMessage(msg);
    }
    //惊喜迷宫奖励领取//
    private void SurpriseOfMazeAwardMsgReply(SurpriseMazeGetAwardInfoMsgReply reply)
    {
        // "ok" rebuilds the award list. "nogetAward" raises its popup whenever a NoticePanel
        // exists, even while this panel is hidden; "isend" and "notopen" do so only while it is
        // visible. Any other result hides both layouts.
        if (reply.result == "ok")
        {
            UpdateSurpriseAwardPanelInfo(reply);
        }
        else if (reply.result == "nogetAward")
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81412), NoticeType.Popup);
        }
        else if (reply.result == "isend")
        {
            if (RankAndAwardPanel.Instance.IsShow())
            {
                if (NoticePanel.Instance)
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80131), NoticeType.Popup);
            }
        }
        else if (reply.result == "notopen")
        {
            if (RankAndAwardPanel.Instance.IsShow())
            {
                if (NoticePanel.Instance)
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80132), NoticeType.Popup);
            }
        }
        else
        {
            SetInfoPanelType(-1);
        }
    }

    //惊喜迷宫奖励领取//
    public void OnSurpirseMazeGetAwardMsgReply(SurpirseMazeGetAwardMsgReply reply)
    {
        // Handles a claimed maze reward. On "ok" it shows the gained items, adds them to the
        // player, stores the updated claimed list for the reward kind and refreshes the tab flag.
        // It then re-requests the award info so the list redraws, and tells the maze panel to
        // update its flag. Other results return before any of this.
        if (reply.result == "ok")
        {
            TempItemInfos oneInfo = new TempItemInfos();
            // awarditems is JSON, parsed with JsonFx into TempItemInfos.
            oneInfo = JsonReader.Deserialize<TempItemInfos>(reply.awarditems);
            if (oneInfo != null)
            {
                if (oneInfo.items.Length > 0)
                {
                    for (int i = 0; i < oneInfo.items.Length; i++)
                    {
                        // The gain shown is the item's curNum minus the count Player reports now;
                        // for example curNum 15 with 10 held shows 5. It is computed before the
                        // AddItem loop below runs.
                        GetAwardPanel.Instance.SetItemToPanel(oneInfo.items[i].id, oneInfo.items[i].curNum - Player.Instance.GetItemNumByExcelID(oneInfo.items[i].id));
                    }
                }
            }
            GetAwardPanel.Instance.ShowAwardPanel();

            TempItemInfos getInfo = new TempItemInfos();
            getInfo = JsonReader.Deserialize<TempItemInfos>(reply.awarditems);
            if (getInfo != null)
            {
                // Items are added to the player only after their gains have been shown.
                foreach (ItemSaveInfo vo in getInfo.items)
                {
                    Player.Instance.AddItem(vo);
                }
            }
            
            // Type 1 updates the point reward list and type 2 the round reward list. The tab
            // indexes 0 and 1 match the tabs built for SOMPointAward and the value after it, while
            // that group is showing.
            if (reply.type == 1)
            {

                Player.Instance.PPTL.awardPointlist = reply.awardlist;
                UpdateBnState(0, RANKANDAWARDTYPE.SOMPointAward);

            }
            else if (reply.type == 2)
            {

                Player.Instance.PPTL.awardRoundlist = reply.awardlist;
                UpdateBnState(1, RANKANDAWARDTYPE.SOMTimesAward);

            }

        }
        else if (reply.result == "nogetAward")
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81412), NoticeType.Popup);
            return;
        }
        else
        {
            return;
        }
        // Reached only on "ok": a fresh award info request redraws the list with the new claimed
        // states.
        SendSurpriseOfMazeAwardMsg();

        if (reply.type == 1)
        {

            Player.Instance.PPTL.awardPointlist = reply.awardlist;

        }
        else if (reply.type == 2)
        {

            Player.Instance.PPTL.awardRoundlist = reply.awardlist;

        }
        // Lets the maze panel refresh its own flag, if that panel exists.
        if (SurpriseOfMazePanel.Instance)
            SurpriseOfMazePanel.Instance.UpdateAwardFlag();
    }
    #endregion

    #region 跨服竞技场活动奖励请求
    /// <summary>
    /// Rebuilds the history award view from Player's stored list of claimed award IDs.
    /// </summary>
    private void UpdateCrossRankHistoryAward()
    {
        UpdateCrossRankAwardPanelInfo(Player.Instance.PPTL.CrossRankHistoryAwardList);
    }

    /// <summary>
    /// Handles a claimed cross-server history award. On "ok" it shows the gold gained, sets the
    /// player's gold to the reply total, stores the claimed list and refreshes the flag of tab 0.
    /// Three known error codes raise their popup and stop. Any other result shows the raw result
    /// text and still falls through to the refresh below.
    /// </summary>
    public void OnCrossHistoryReply(RequsetGetMultiServerJJCHistoryRankingAwardReply reply)
    {
        if (reply.result == "ok")
        {
            int gotgold = reply.gold;
            // The gain shown is the new total minus the player's gold before SetGold: a reply of
            // 1200 with 1000 held shows 200.
            GetAwardPanel.Instance.SetItemToPanel(CommonItemID.gold, reply.gold - Player.Instance.GOLD);
            GetAwardPanel.Instance.ShowAwardPanel();
            Player.Instance.SetGold(reply.gold);
            
            Player.Instance.PPTL.CrossRankHistoryAwardList = reply.awardlist;
            UpdateBnState(0, RANKANDAWARDTYPE.CrossActivityAward);
        }
        else if (reply.result == "nogetAward")
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81412), NoticeType.Popup);
            return;
        }
        else if (reply.result == "errorGained")
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81413), NoticeType.Popup);
            return;
        }
        else if (reply.result == "errorIndex")
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81414), NoticeType.Popup);
            return;
        }
        else
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(reply.result);
        }

        // Redraws the list with the new claimed states and asks CrossRankPanel, if present, to
        // update its flag.
        UpdateCrossRankHistoryAward();
        if (CrossRankPanel.Instance)
        {
            CrossRankPanel.Instance.UpdateHistoryAwawrdFlag();
        }
        
    }
    #endregion
    #region 更新界面

    /// <summary>
    /// Fills the table for one maze rank page. Page 1 shows five top rows from rankOneToFivelist
    /// and five lower rows from ranklist; later pages show ten lower rows and no top rows. A
    /// missing entry still gets a row that only shows its rank number.
    /// </summary>
    private void UpdateSurpriseRankPanelInfo(GetSurpriseMazeByRankReply reply)
    {
        // Turns on the page hints for this view.
        isMorPage = true;
        // The player's own rank is stored per list type, so the award views can show it later
        // without a request.
        if (reply.rankType == 1)
        {
            Player.Instance.PPTL.SOMNRank = reply.myindex;
        }
        else if (reply.rankType == 2)
        {
            Player.Instance.PPTL.SOMSRank = reply.myindex;
        }
        // A rank of 0 or less is shown as a fixed table text in parentheses instead of a number.
        if (reply.myindex > 0)
        {
            leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":[-][DAA476]" + reply.myindex;
        }
        else
        {
            leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":[-][DAA476](" + DataTableManager.Instance.GetTxtDataByID(80769) + ")";
        }
        rightLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80487) + ":[-][DAA476]" + Player.Instance.PPTL.SOMPoint;
        List<SurpriseMazeOneToFiveRoleInfo> firstFivelist = reply.rankOneToFivelist;
        List<SurpriseMazeRoleInfo> othersList = reply.ranklist;

       
        // Split of the page between top rows and lower rows: 5 + 5 on page 1, and 0 + showNumPage
        // on later pages.
        int topRowNum = 0;
        int otherRowNum = 0;
		if (curPage > 1)
		{			
			topRowNum = 0;
			otherRowNum = showNumPage;
		}
		else
		{
			topRowNum = 5;
			otherRowNum = showNumPage - 5;
		}
        // Both top-row pools are hidden because the maze and the turntable share the table;
        // otherwise turntable rows would stay among maze rows.
        for (int i = 0; i < SOMRankPrefabList1.Count; ++i)
        {
            SOMRankPrefabList1[i].SetActive(false);
        }
        for (int i = 0; i < LTRankPrefabList1.Count; ++i)
        {
            LTRankPrefabList1[i].SetActive(false);
        }

        // Sorting in place also orders firstFivelist and othersList, which refer to the same
        // lists. The element types must be comparable, or List.Sort throws
        // InvalidOperationException.
        if(reply.rankOneToFivelist != null)
        reply.rankOneToFivelist.Sort();

        if(reply.ranklist != null)
        reply.ranklist.Sort();

        for (int i = 0; i < topRowNum; ++i)
        {


            // Rows take reply data while entries remain; past the end of the list a row keeps only
            // its rank number.
            if (firstFivelist != null && firstFivelist.Count > i)
            {
                if (i >= SOMRankPrefabList1.Count)
                {
                    GameObject go = Instantiate(SOMRankPrefab1) as GameObject;
                    go.transform.parent = uiTable.transform;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    SOMRankPrefabList1.Add(go);
                }
                // A top row's rank is just i + 1, since top rows only appear on page 1.
                SOMRankPrefabList1[i].transform.FindChild("SOMRankingPrefab1").GetComponent<SOMRankingPrefab1>().UpdateInfo(reply.rankType, i + 1, firstFivelist[i]);
                SOMRankPrefabList1[i].SetActive(true);

            }
            else
            {

                if (i >= SOMRankPrefabList1.Count)
                {
                    GameObject go = Instantiate(SOMRankPrefab1) as GameObject;
                    go.transform.parent = uiTable.transform;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    SOMRankPrefabList1.Add(go);
                }
                SOMRankPrefabList1[i].transform.FindChild("SOMRankingPrefab1").GetComponent<SOMRankingPrefab1>().UpdateInfo(i + 1);
                SOMRankPrefabList1[i].SetActive(true);
            }

        }

        for (int i = 0; i < SOMRankPrefabList2.Count; ++i)
        {
            SOMRankPrefabList2[i].SetActive(false);
        }
        for (int i = 0; i < otherRowNum; ++i)
        {
            if (othersList != null && othersList.Count > i)
            {
                if (i >= SOMRankPrefabList2.Count)
                {
                    GameObject go = Instantiate(SOMRankPrefab2) as GameObject;
                    go.transform.parent = uiTable.transform;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    SOMRankPrefabList2.Add(go);
                }
                // The rank number is i + 1 + topRowNum + (curPage - 1) * showNumPage: on page 1, i
                // = 0 gives 6; on page 3, i = 0 gives 21.
                SOMRankPrefabList2[i].transform.FindChild("SOMRankingPrefab2").GetComponent<SOMRankingPrefab2>().UpdateInfo(reply.rankType,i+1+topRowNum + (curPage - 1) * showNumPage, othersList[i] );
                SOMRankPrefabList2[i].SetActive(true);

            }
            else
            {
                if (i >= SOMRankPrefabList2.Count)
                {
                    GameObject go = Instantiate(SOMRankPrefab2) as GameObject;
                    go.transform.parent = uiTable.transform;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    SOMRankPrefabList2.Add(go);
                }
                SOMRankPrefabList2[i].transform.FindChild("SOMRankingPrefab2").GetComponent<SOMRankingPrefab2>().UpdateInfo(i+1+topRowNum + (curPage - 1) * showNumPage);
                SOMRankPrefabList2[i].SetActive(true);
            }
            
        }

        // Rearranges the table and scrolls the list back to its start.
        uiTable.Reposition();
        infoPanel.ResetPosition();
    }

    /// <summary>
    /// Turntable counterpart of UpdateSurpriseRankPanelInfo, with the same paging split and rank
    /// numbering. It stores myRank in the turntable fields, shows the turntable points, and fills
    /// its top rows through UpdateLTInfo in LTRankPrefabList1.
    /// </summary>
    private void UpdateLuckTurnRankPanelInfo(GetLuckyTurnRankMsgReply reply)
    {
        isMorPage = true;
        if (reply.type == 1)
        {
            Player.Instance.PPTL.myluckyRanking = reply.myRank;
        }
        else if (reply.type == 2)
        {
            Player.Instance.PPTL.SuperTurnRank = reply.myRank;
        }
        
        if (reply.myRank > 0)
        {
            leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":[-][DAA476]" + reply.myRank;
        }
        else
        {
            leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":[-][DAA476](" + DataTableManager.Instance.GetTxtDataByID(80769) + ")";
        }
        rightLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80487) + ":[-][DAA476]" + Player.Instance.PPTL.myLuckyturnPoint;
        List<LuckTurnParticularRoleInfo> firstFivelist = reply.rankOneToFivelist;
        List<LuckTurnSimpleRoleInfo> othersList = reply.ranklist;
        int topRowNum = 0;
        int otherRowNum = 0;
       
		if (curPage > 1)
		{			
			topRowNum = 0;
			otherRowNum = showNumPage;
		}
		else
		{
			topRowNum = 5;
			otherRowNum = showNumPage - 5;
		}

        for (int i = 0; i < LTRankPrefabList1.Count; ++i)
        {
            LTRankPrefabList1[i].SetActive(false);
        }
        for (int i = 0; i < SOMRankPrefabList1.Count; ++i)
        {
            SOMRankPrefabList1[i].SetActive(false);
        }

        if (reply.rankOneToFivelist != null)
            reply.rankOneToFivelist.Sort();

        if (reply.ranklist != null)
            reply.ranklist.Sort();

        for (int i = 0; i < topRowNum; ++i)
        {


            if (firstFivelist != null && firstFivelist.Count > i)
            {
                if (i >= LTRankPrefabList1.Count)
                {
                    // Turntable top rows come from the same prefab as the maze top rows but are
                    // kept in their own pool.
                    GameObject go = Instantiate(SOMRankPrefab1) as GameObject;
                    go.transform.parent = uiTable.transform;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    LTRankPrefabList1.Add(go);
                }
                LTRankPrefabList1[i].transform.FindChild("SOMRankingPrefab1").GetComponent<SOMRankingPrefab1>().UpdateLTInfo(reply.type , i + 1, firstFivelist[i]);
                LTRankPrefabList1[i].SetActive(true);

            }
            else
            {

                if (i >= LTRankPrefabList1.Count)
                {
                    GameObject go = Instantiate(SOMRankPrefab1) as GameObject;
                    go.transform.parent = uiTable.transform;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    LTRankPrefabList1.Add(go);
                }
                LTRankPrefabList1[i].transform.FindChild("SOMRankingPrefab1").GetComponent<SOMRankingPrefab1>().UpdateInfo(i + 1);
                LTRankPrefabList1[i].SetActive(true);
            }

        }

        // The lower-row pool is shared with the maze view and reused here.
        for (int i = 0; i < SOMRankPrefabList2.Count; ++i)
        {
            SOMRankPrefabList2[i].SetActive(false);
        }
        for (int i = 0; i < otherRowNum; ++i)
        {
            if (othersList != null && othersList.Count > i)
            {
                if (i >= SOMRankPrefabList2.Count)
                {
                    GameObject go = Instantiate(SOMRankPrefab2) as GameObject;
                    go.transform.parent = uiTable.transform;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    SOMRankPrefabList2.Add(go);
                }
                SOMRankPrefabList2[i].transform.FindChild("SOMRankingPrefab2").GetComponent<SOMRankingPrefab2>().UpdateLTInfo(reply.type, i + 1 + topRowNum + (curPage - 1) * showNumPage, othersList[i]);
                SOMRankPrefabList2[i].SetActive(true);

            }
            else
            {
                if (i >= SOMRankPrefabList2.Count)
                {
                    GameObject go = Instantiate(SOMRankPrefab2) as GameObject;
                    go.transform.parent = uiTable.transform;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    SOMRankPrefabList2.Add(go);
                }
                SOMRankPrefabList2[i].transform.FindChild("SOMRankingPrefab2").GetComponent<SOMRankingPrefab2>().UpdateInfo(i + 1 + topRowNum + (curPage - 1) * showNumPage);
                SOMRankPrefabList2[i].SetActive(true);
            }

        }

        uiTable.Reposition();
        infoPanel.ResetPosition();
    }

    /// <summary>
    /// Sums historyRanawardNum1 over cross-server award table rows whose id appears in
    /// getAwardList. Example: for the list {3, 5}, row 3 gives 100 and row 5 gives 200, for a total
    /// of 300. A repeated ID in the list counts once, because the loop runs over table rows.
    /// </summary>
    public int GetCrossRankGotGold(List<int> getAwardList)
    {
        int gotGold = 0;
        List<MultiserverJJCAward> listAward = DataTableManager.Instance.crossRankAwardList;
        for (int j = 0; j < listAward.Count; j++)
        {
            if (getAwardList.Contains(listAward[j].id))
            {
                gotGold += listAward[j].historyRanawardNum1;
            }
        }
        return gotGold;
    }

    /// <summary>
    /// Fills the grid with one cross-server row per entry in rankList. The left label shows the
    /// player's tier name and rank.
    /// </summary>
    public void UpdateCrossRankPanelInfo(List<RankInfo> rankList)
    {
        isMorPage = true;
        if (Player.Instance.PPTL.crossRank > 0)
        {
            // Ranks of 20001 and above are all displayed as 20001.
            if (Player.Instance.PPTL.crossRank >= 20001)
            {
                leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":[-][DAA476]" + rankingTypeName[Player.Instance.PPTL.crossRankType] + string.Format(DataTableManager.Instance.GetTxtDataByID(80992), 20001);
            }
            else
            {
                leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":[-][DAA476]" + rankingTypeName[Player.Instance.PPTL.crossRankType] + string.Format(DataTableManager.Instance.GetTxtDataByID(80992), Player.Instance.PPTL.crossRank);
            }
        }
        else
        {
            leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":[-][DAA476](" + DataTableManager.Instance.GetTxtDataByID(80769) + ")";
        }
        List<RankInfo> rList = new List<RankInfo>();
        rList = rankList;

        // rList is the caller's list itself, so sorting reorders the caller's data.
        if (rList != null)
            rList.Sort();

        
        // All grid pools are hidden because the grid is shared by the award views and the
        // cross-server rows.
        for (int i = 0; i < awardPrefabList.Count; ++i)
        {
            awardPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < rankAwardPrefabList.Count; ++i)
        {
            rankAwardPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < CrossRankPrefabList.Count; ++i)
        {
            CrossRankPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < rList.Count; ++i)
        {


            if (i >= CrossRankPrefabList.Count)
            {
                GameObject go = Instantiate(CrossRankPrefab) as GameObject;
                go.transform.parent = uiGrid.transform;
                go.transform.localScale = new Vector3(1, 1, 1);
                CrossRankPrefabList.Add(go);
            }
            CrossRankPrefabList[i].transform.FindChild("CrossRankingListInfoCell").GetComponent<CrossRankingInfoPrefab>().UpdateInfo(rList[i]);
            CrossRankPrefabList[i].SetActive(true);

        }

        uiGrid.Reposition();
        infoPanel.ResetPosition();
    }

    /// <summary>
    /// Uses the same labels as the overload above, but always shows ten rows filled through the
    /// cell's parameterless UpdateInfo, with no list input. A successful cross-server rank reply
    /// calls this overload.
    /// </summary>
    public void UpdateCrossRankPanelInfo()
    {
        isMorPage = true;
        if (Player.Instance.PPTL.crossRank > 0)
        {
            if (Player.Instance.PPTL.crossRank >= 20001)
            {
                leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":[-][DAA476]" + rankingTypeName[Player.Instance.PPTL.crossRankType] + string.Format(DataTableManager.Instance.GetTxtDataByID(80992), 20001);
            }
            else
            {
                leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":[-][DAA476]" + rankingTypeName[Player.Instance.PPTL.crossRankType] + string.Format(DataTableManager.Instance.GetTxtDataByID(80992), Player.Instance.PPTL.crossRank);
            }
        }
        else
        {
            leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":[-][DAA476](" + DataTableManager.Instance.GetTxtDataByID(80769) + ")";
        }



        for (int i = 0; i < awardPrefabList.Count; ++i)
        {
            awardPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < rankAwardPrefabList.Count; ++i)
        {
            rankAwardPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < CrossRankPrefabList.Count; ++i)
        {
            CrossRankPrefabList[i].SetActive(false);
        }
        // Ten rows, matching one page.
        for (int i = 0; i < 10; ++i)
        {


            if (i >= CrossRankPrefabList.Count)
            {
                GameObject go = Instantiate(CrossRankPrefab) as GameObject;
                go.transform.parent = uiGrid.transform;
                go.transform.localScale = new Vector3(1, 1, 1);
                CrossRankPrefabList.Add(go);
            }
            CrossRankPrefabList[i].transform.FindChild("CrossRankingListInfoCell").GetComponent<CrossRankingInfoPrefab>().UpdateInfo();
            CrossRankPrefabList[i].SetActive(true);

        }

        uiGrid.Reposition();
        infoPanel.ResetPosition();
    }

    /// <summary>
    /// Lists maze rank-range rewards from the maze award table, for the normal list (type 1) or the
    /// super list (type 2). Paging is turned off. Rows appear in table order, and the loop stops at
    /// the first row whose range has a start or end of 0 or less, so valid rows must come first in
    /// the table. The labels are set inside the loop, so an empty table leaves them as
    /// ChangePanelByType set them.
    /// </summary>
    private void UpdateSurpriseRankAwadPanelInfo(int type)
    {
        // An award list is a single page: curPage is reset and isMorPage cleared, so Update shows
        // no page hints and GotoLastPage does nothing.
        curPage = 1;

        isMorPage = false;
        List<SurpriseOfMazeAward> awardList = DataTableManager.Instance.surpriseMazeAwardList;
        for (int i = 0; i < awardPrefabList.Count; ++i)
        {
            awardPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < rankAwardPrefabList.Count; ++i)
        {
            rankAwardPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < CrossRankPrefabList.Count; ++i)
        {
            CrossRankPrefabList[i].SetActive(false);
        }

        for (int i = 0; i < awardList.Count; ++i)
        {
            if (type == 1)
            {
                if (Player.Instance.PPTL.SOMNRank > 0)
                {
                    leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":[-][DAA476]" + Player.Instance.PPTL.SOMNRank;
                }
                else
                {
                    leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":[-][DAA476](" + DataTableManager.Instance.GetTxtDataByID(80769) + ")";
                }
                rightLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80487) + ":[-][DAA476]" + Player.Instance.PPTL.SOMPoint;
                // Only rows with both ends of the normal range positive are shown.
                if (awardList[i].awardNormalRankS > 0 && awardList[i].awardNormalRankE > 0)
                {
                    if (i >= rankAwardPrefabList.Count)
                    {
                        GameObject go = Instantiate(rankAwardPrefab) as GameObject;
                        uiGrid.AddChild(go.transform);
                        go.transform.localScale = new Vector3(1, 1, 1);
                        rankAwardPrefabList.Add(go);
                    }
                    // The row number passed is i + 1.
                    rankAwardPrefabList[i].transform.FindChild("RankAwardPrefab").GetComponent<RankAwardPrefab>().UpdateInfo(RANKANDAWARDTYPE.SOMRankAward, i + 1, awardList[i].awardNormalRankS, awardList[i].awardNormalRankE);
                    rankAwardPrefabList[i].SetActive(true);
                }
                else
                {
                    break;
                }

            }
            else if (type == 2)
            {
                if (Player.Instance.PPTL.SOMSRank > 0)
                {
                    // The super list's rank label has no [-][DAA476] tags, so the rank keeps the
                    // first colour.
                    leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":" + Player.Instance.PPTL.SOMSRank;
                }
                else
                {
                    leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":(" + DataTableManager.Instance.GetTxtDataByID(80769) + ")";
                }

                rightLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80487) + ":[-][DAA476]" + Player.Instance.PPTL.SOMPoint;
                if (awardList[i].awardSpRankS > 0 && awardList[i].awardSpRankE > 0)
                {
                    if (i >= rankAwardPrefabList.Count)
                    {
                        GameObject go = Instantiate(rankAwardPrefab) as GameObject;
                        uiGrid.AddChild(go.transform);
                        go.transform.localScale = new Vector3(1, 1, 1);
                        rankAwardPrefabList.Add(go);
                    }
                    rankAwardPrefabList[i].transform.FindChild("RankAwardPrefab").GetComponent<RankAwardPrefab>().UpdateInfo(RANKANDAWARDTYPE.SOMSuperRankAward, i + 1,awardList[i].awardSpRankS, awardList[i].awardSpRankE);
                    rankAwardPrefabList[i].SetActive(true);
                }
                else
                {
                    break;
                }
            }

        }
        uiGrid.Reposition();
        infoPanel.ResetPosition();
    }

    /// <summary>
    /// Turntable counterpart of UpdateSurpriseRankAwadPanelInfo, using rankStart and rankEnd for
    /// type 1 and sprankStart and sprankEnd for type 2.
    /// </summary>
    private void UpdateLuckyTurnAwadPanelInfo(int type)
    {
        curPage = 1;
        isMorPage = false;
        List<LuckyTurntableData> awardList = DataTableManager.Instance.luckyTurnAwardList;
        for (int i = 0; i < awardPrefabList.Count; ++i)
        {
            awardPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < rankAwardPrefabList.Count; ++i)
        {
            rankAwardPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < CrossRankPrefabList.Count; ++i)
        {
            CrossRankPrefabList[i].SetActive(false);
        }

        for (int i = 0; i < awardList.Count; ++i)
        {
            if (type == 1)
            {
                if (Player.Instance.PPTL.myluckyRanking > 0)
                {
                    leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":[-][DAA476]" + Player.Instance.PPTL.myluckyRanking;
                }
                else
                {
                    leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":[-][DAA476](" + DataTableManager.Instance.GetTxtDataByID(80769) + ")";
                }
                rightLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80487) + ":[-][DAA476]" + Player.Instance.PPTL.myLuckyturnPoint;
                if (awardList[i].rankStart > 0 && awardList[i].rankEnd > 0)
                {
                    if (i >= rankAwardPrefabList.Count)
                    {
                        GameObject go = Instantiate(rankAwardPrefab) as GameObject;
                        uiGrid.AddChild(go.transform);
                        go.transform.localScale = new Vector3(1, 1, 1);
                        rankAwardPrefabList.Add(go);
                    }
                    // Passes the zero-based i, where the maze version passes i + 1.
                    rankAwardPrefabList[i].transform.FindChild("RankAwardPrefab").GetComponent<RankAwardPrefab>().UpdateInfo(RANKANDAWARDTYPE.LuckTurnRankAward,i , awardList[i].rankStart, awardList[i].rankEnd);
                    rankAwardPrefabList[i].SetActive(true);
                }
                else
                {
                    break;
                }

            }
            else if (type == 2)
            {
                if (Player.Instance.PPTL.SuperTurnRank > 0)
                {
                    leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":" + Player.Instance.PPTL.SuperTurnRank;
                }
                else
                {
                    leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":(" + DataTableManager.Instance.GetTxtDataByID(80769) + ")";
                }

                rightLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80487) + ":[-][DAA476]" + Player.Instance.PPTL.myLuckyturnPoint;
                if (awardList[i].sprankStart > 0 && awardList[i].sprankEnd > 0)
                {
                    if (i >= rankAwardPrefabList.Count)
                    {
                        GameObject go = Instantiate(rankAwardPrefab) as GameObject;
                        uiGrid.AddChild(go.transform);
                        go.transform.localScale = new Vector3(1, 1, 1);
                        rankAwardPrefabList.Add(go);
                    }
                    rankAwardPrefabList[i].transform.FindChild("RankAwardPrefab").GetComponent<RankAwardPrefab>().UpdateInfo(RANKANDAWARDTYPE.LuckTurnSuperRankAward, i, awardList[i].sprankStart, awardList[i].sprankEnd);
                    rankAwardPrefabList[i].SetActive(true);
                }
                else
                {
                    break;
                }
            }

        }
        uiGrid.Reposition();
        infoPanel.ResetPosition();
    }

    /// <summary>
    /// Lists maze point or round rewards with a claim state each, then sorts them. For
    /// SOMPointAward a row's threshold is compared with the player's points, for SOMTimesAward with
    /// the player's rounds. State 1 means not reached, 0 reached but not in the reply's claimed
    /// list, 2 reached and claimed. Example with 120 points: a claimed threshold of 100 gives 2, an
    /// unclaimed 100 gives 0, and 150 gives 1. Rows with threshold -1 are dropped.
    /// </summary>
    private void UpdateSurpriseAwardPanelInfo(SurpriseMazeGetAwardInfoMsgReply reply)
    {
        curPage = 1;

        isMorPage = false;
        List<SurpriseOfMazeAward> awardList = DataTableManager.Instance.surpriseMazeAwardList;
        List<SurpriseOfMazeAwardEx> aList = new List<SurpriseOfMazeAwardEx>();
        for (int i = 0; i < awardList.Count; ++i)
        {
            int state = -1;
            if (curType == RANKANDAWARDTYPE.SOMPointAward)
            {
                leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80487) + ":[-][DAA476]" + Player.Instance.PPTL.SOMPoint.ToString();
                // Points at or above awardpointIndex reach the reward.
                if (Player.Instance.PPTL.SOMPoint >= awardList[i].awardpointIndex)
                {
                    // Claimed status comes from the reply, not from Player's stored lists.
                    if (reply.awardPointlist.Contains(awardList[i].awardpointIndex))
                    {
                        state = 2;
                    }
                    else
                    {
                        state = 0;
                    }

                }
                else
                {
                    state = 1;
                }

                if (awardList[i].awardpointIndex != -1)
                {

                    aList.Add(new SurpriseOfMazeAwardEx(awardList[i], 1, state));
                }
            }
            else if (curType == RANKANDAWARDTYPE.SOMTimesAward)
            {
                leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80520) + ":[-][DAA476]" + Player.Instance.PPTL.SOMRound.ToString();
                if (Player.Instance.PPTL.SOMRound >= awardList[i].awardRoundIndex)
                {
                    if (reply.awardRoundlist.Contains(awardList[i].awardRoundIndex))
                    {
                        state = 2;
                    }
                    else
                    {
                        state = 0;
                    }
                }
                else
                {
                    state = 1;
                }
                if (awardList[i].awardRoundIndex != -1)
                {


                    aList.Add(new SurpriseOfMazeAwardEx(awardList[i], 2, state));
                }
            }
            else
            {
                // Any other curType is logged and adds nothing, so the list ends up empty.
                Debug.Log("打开界面错误！ curType:" + curType);
            }
        }
        // The order comes from SurpriseOfMazeAwardEx's comparison.
        aList.Sort();
        for (int i = 0; i < awardPrefabList.Count; ++i)
        {
            awardPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < rankAwardPrefabList.Count; ++i)
        {
            rankAwardPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < CrossRankPrefabList.Count; ++i)
        {
            CrossRankPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < aList.Count; ++i)
        {
            if (i >= awardPrefabList.Count)
            {
                GameObject go = Instantiate(awardPrefab) as GameObject;
                uiGrid.AddChild(go.transform);
                go.transform.localScale = new Vector3(1, 1, 1);
                awardPrefabList.Add(go);

            }
            // The first argument is curType's offset from SOMPointAward plus one: 1 for point
            // rewards, 2 for the value after it.
            awardPrefabList[i].transform.FindChild("AwardPrefab").GetComponent<AwardPrefab>().UpdateInfo((int)curType- (int)RANKANDAWARDTYPE.SOMPointAward+1 , aList[i]);
            awardPrefabList[i].SetActive(true);
        }

        uiGrid.Reposition();
        infoPanel.ResetPosition();
    }
    /// <summary>
    /// Shows the gold icon, moves the centre label to make room for it, and writes the gold already
    /// collected from history awards, summed by GetCrossRankGotGold.
    /// </summary>
    private void ChangeCrossRankAwardCenterTxt(List<int> HistoryAwardList)
    {
        goldIcon.gameObject.SetActive(true);
        // Fixed format string with one slot for the gold total.
        string str = "[93C9E6]本次争霸赛已领取:      [DAA476]{0}";
        centerLabel.gameObject.transform.localPosition = crossrankHistoryAwardcenterpos;
        int totalgold = GetCrossRankGotGold(HistoryAwardList);
        centerLabel.text = string.Format(str, totalgold);
        centerLabel.gameObject.SetActive(true);

    }
    /// <summary>
    /// Lists cross-server history rewards with claim states. A row is reachable when the player's
    /// history tier is numerically greater than the row's tier, or equal to it with a history rank
    /// no larger than the row's rank limit. Reachable rows get 2 if their id is in HistoryAwardList
    /// and 0 otherwise; all other rows get 1. Example for tier 2, rank 150: a row with tier 2 and
    /// limit 200 is reachable, tier 2 with limit 100 is not, and tier 1 is. Rows with id or tier -1
    /// are dropped.
    /// </summary>
    private void UpdateCrossRankAwardPanelInfo(List<int> HistoryAwardList)
    {
        curPage = 1;

        isMorPage = false;
        List<MultiserverJJCAward> awardList = DataTableManager.Instance.crossRankAwardList;
        List<MultiserverJJCAwardEx> aList = new List<MultiserverJJCAwardEx>();
        // The centre text with the collected total is written before the rows are built.
        ChangeCrossRankAwardCenterTxt(HistoryAwardList);
        for (int i = 0; i < awardList.Count; ++i)
        {
            int state = -1;
            if (curType == RANKANDAWARDTYPE.CrossActivityAward)
            {
                if (Player.Instance.PPTL.crossRankHistory > 0)
                {
                    if (Player.Instance.PPTL.crossRankHistory >= 20001)
                    {
                        leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(81415) + ":[-][DAA476]" + rankingTypeName[Player.Instance.PPTL.crossRankHistoryType] + string.Format(DataTableManager.Instance.GetTxtDataByID(80992), 20001);
                    }
                    else
                    {
                        leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(81415) + ":[-][DAA476]" + rankingTypeName[Player.Instance.PPTL.crossRankHistoryType] + string.Format(DataTableManager.Instance.GetTxtDataByID(80992), Player.Instance.PPTL.crossRankHistory);
                    }
                }
                else
                {
                    leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(81415) + ":[-][DAA476](" + DataTableManager.Instance.GetTxtDataByID(80769) + ")";
                }
                // The left label is rewritten on every pass, so an empty table leaves it as
                // ChangePanelByType set it.
                if (Player.Instance.PPTL.crossRankHistoryType > awardList[i].historyRankType)
                {
                    if (HistoryAwardList.Contains(awardList[i].id))
                    {
                        state = 2;
                    }
                    else
                    {
                        state = 0;
                    }
                }
                else if ((Player.Instance.PPTL.crossRankHistoryType == awardList[i].historyRankType) && (Player.Instance.PPTL.crossRankHistory <= awardList[i].historyRankIndex))
                {
                    // Within the same tier a smaller rank number is better, so the row counts as
                    // reached when the history rank is at most historyRankIndex.
                    if (HistoryAwardList.Contains(awardList[i].id))
                    {
                        state = 2;
                    }
                    else
                    {
                        state = 0;
                    }
                }
                else
                {
                    state = 1;
                }
                if (awardList[i].id != -1 && awardList[i].historyRankType != -1)
                {

                    aList.Add(new MultiserverJJCAwardEx(awardList[i], state));
                }
            }
            else
            {
                Debug.Log("打开界面错误！ curType:" + curType);
            }
        }
        // The order comes from MultiserverJJCAwardEx's comparison.
        aList.Sort();
        for (int i = 0; i < awardPrefabList.Count; ++i)
        {
            awardPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < rankAwardPrefabList.Count; ++i)
        {
            rankAwardPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < CrossRankPrefabList.Count; ++i)
        {
            CrossRankPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < aList.Count; ++i)
        {
            if (i >= awardPrefabList.Count)
            {
                GameObject go = Instantiate(awardPrefab) as GameObject;
                uiGrid.AddChild(go.transform);
                go.transform.localScale = new Vector3(1, 1, 1);
                awardPrefabList.Add(go);
            }
            awardPrefabList[i].transform.FindChild("AwardPrefab").GetComponent<AwardPrefab>().UpdateCrossRankAwardInfo(aList[i]);
            awardPrefabList[i].SetActive(true);
        }

        uiGrid.Reposition();
        infoPanel.ResetPosition();
    }

    /// <summary>
    /// Lists the cross-server rank-range rewards of tier type (0 to 4). It first collects the table
    /// rows whose rankType equals type; a type outside 0 to 4 collects none. It then walks the
    /// table again and, for each matching row with a positive start and end, redraws every
    /// collected row, so the result is the same as a single draw. If the first matching row has a
    /// start or end of 0 or less, the outer loop breaks and nothing is drawn.
    /// </summary>
    private void UpdateCrossRankAwardInfo(int type)
    {
        curPage = 1;

        isMorPage = false;
        List<MultiserverJJCAward> awardList = DataTableManager.Instance.crossRankAwardList;
        List<MultiserverJJCAward> aList = new List<MultiserverJJCAward>();
        if (Player.Instance.PPTL.crossRank > 0)
        {
            if (Player.Instance.PPTL.crossRank >= 20001)
            {
                leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":[-][DAA476]" + rankingTypeName[Player.Instance.PPTL.crossRankType] + string.Format(DataTableManager.Instance.GetTxtDataByID(80992), 20001);
            }
            else
            {
                leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":[-][DAA476]" + rankingTypeName[Player.Instance.PPTL.crossRankType] + string.Format(DataTableManager.Instance.GetTxtDataByID(80992), Player.Instance.PPTL.crossRank);
            }
        }
        else
        {
            leftLabel.text = "[93C9E6]" + DataTableManager.Instance.GetTxtDataByID(80604) + ":[-][DAA476](" + DataTableManager.Instance.GetTxtDataByID(80769) + ")";
        }
        // The right label is cleared for this view.
        rightLabel.text = string.Empty;
        for (int i = 0; i < awardList.Count; ++i)
        {
            // The five checks differ only in their constant; together they keep the rows whose
            // rankType equals type when type is 0 to 4.
            if (type == 0 && type == awardList[i].rankType)
            {
                aList.Add(awardList[i]);
            }
            if (type == 1 && type == awardList[i].rankType)
            {
                aList.Add(awardList[i]);
            }
            if (type == 2 && type == awardList[i].rankType)
            {
                aList.Add(awardList[i]);
            }
            if (type == 3 && type == awardList[i].rankType)
            {
                aList.Add(awardList[i]);
            }

            if (type == 4 && type == awardList[i].rankType)
            {
                aList.Add(awardList[i]);
            }

        }
        for (int i = 0; i < awardPrefabList.Count; ++i)
        {
            awardPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < rankAwardPrefabList.Count; ++i)
        {
            rankAwardPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < CrossRankPrefabList.Count; ++i)
        {
            CrossRankPrefabList[i].SetActive(false);
        }
        for (int i = 0; i < awardList.Count; ++i)
        {
            if (type == 0 && type == awardList[i].rankType)
            {
                // A matching row with a non-positive start or end breaks the outer loop at this
                // point.
                if (awardList[i].rankStartIndex > 0 && awardList[i].rankEndIndex > 0)
                {

                    for (int j = 0; j < aList.Count; ++j)
                    {
                        if (j >= rankAwardPrefabList.Count)
                        {
                            GameObject go = Instantiate(rankAwardPrefab) as GameObject;
                            uiGrid.AddChild(go.transform);
                            go.transform.localScale = new Vector3(1, 1, 1);
                            rankAwardPrefabList.Add(go);

                        }
                        // Every tier passes CrossRankXSAward as the row type and the table id as
                        // the row index.
                        rankAwardPrefabList[j].transform.FindChild("RankAwardPrefab").GetComponent<RankAwardPrefab>().UpdateInfo(RANKANDAWARDTYPE.CrossRankXSAward, aList[j].id, aList[j].rankStartIndex, aList[j].rankEndIndex);
                        rankAwardPrefabList[j].SetActive(true);

                    }
                }
                else
                {
                    break;
                }

            }
            else if (type == 1 && type == awardList[i].rankType)
            {
                if (awardList[i].rankStartIndex > 0 && awardList[i].rankEndIndex > 0)
                {

                    for (int j = 0; j < aList.Count; ++j)
                    {
                        if (j >= rankAwardPrefabList.Count)
                        {
                            GameObject go = Instantiate(rankAwardPrefab) as GameObject;
                            uiGrid.AddChild(go.transform);
                            go.transform.localScale = new Vector3(1, 1, 1);
                            rankAwardPrefabList.Add(go);

                        }
                        rankAwardPrefabList[j].transform.FindChild("RankAwardPrefab").GetComponent<RankAwardPrefab>().UpdateInfo(RANKANDAWARDTYPE.CrossRankXSAward, aList[j].id, aList[j].rankStartIndex, aList[j].rankEndIndex);
                        rankAwardPrefabList[j].SetActive(true);

                    }
                }
                else
                {
                    break;
                }
            }
            else if (type == 2 && type == awardList[i].rankType)
            {
                if (awardList[i].rankStartIndex > 0 && awardList[i].rankEndIndex > 0)
                {

                    for (int j = 0; j < aList.Count; ++j)
                    {
                        if (j >= rankAwardPrefabList.Count)
                        {
                            GameObject go = Instantiate(rankAwardPrefab) as GameObject;
                            uiGrid.AddChild(go.transform);
                            go.transform.localScale = new Vector3(1, 1, 1);
                            rankAwardPrefabList.Add(go);

                        }
                        rankAwardPrefabList[j].transform.FindChild("RankAwardPrefab").GetComponent<RankAwardPrefab>().UpdateInfo(RANKANDAWARDTYPE.CrossRankXSAward, aList[j].id, aList[j].rankStartIndex, aList[j].rankEndIndex);
                        rankAwardPrefabList[j].SetActive(true);

                    }
                }
                else
                {
                    break;
                }

            }
            else if (type == 3 && type == awardList[i].rankType)
            {
                if (awardList[i].rankStartIndex > 0 && awardList[i].rankEndIndex > 0)
                {

                    for (int j = 0; j < aList.Count; ++j)
                    {
                        if (j >= rankAwardPrefabList.Count)
                        {
                            GameObject go = Instantiate(rankAwardPrefab) as GameObject;
                            uiGrid.AddChild(go.transform);
                            go.transform.localScale = new Vector3(1, 1, 1);
                            rankAwardPrefabList.Add(go);

                        }
                        rankAwardPrefabList[j].transform.FindChild("RankAwardPrefab").GetComponent<RankAwardPrefab>().UpdateInfo(RANKANDAWARDTYPE.CrossRankXSAward, aList[j].id, aList[j].rankStartIndex, aList[j].rankEndIndex);
                        rankAwardPrefabList[j].SetActive(true);

                    }
                }
                else
                {
                    break;
                }

            }

            else if (type == 4 && type == awardList[i].rankType)
            {
                if (awardList[i].rankStartIndex > 0 && awardList[i].rankEndIndex > 0)
                {

                    for (int j = 0; j < aList.Count; ++j)
                    {
                        if (j >= rankAwardPrefabList.Count)
                        {
                            GameObject go = Instantiate(rankAwardPrefab) as GameObject;
                            uiGrid.AddChild(go.transform);
                            go.transform.localScale = new Vector3(1, 1, 1);
                            rankAwardPrefabList.Add(go);

                        }
                        rankAwardPrefabList[j].transform.FindChild("RankAwardPrefab").GetComponent<RankAwardPrefab>().UpdateInfo(RANKANDAWARDTYPE.CrossRankXSAward, aList[j].id, aList[j].rankStartIndex, aList[j].rankEndIndex);
                        rankAwardPrefabList[j].SetActive(true);

                    }
                }
                else
                {
                    break;
                }

            }

        }

        uiGrid.Reposition();
        infoPanel.ResetPosition();
    }

    /// <summary>
    /// Tab data returned by GetBnTypeInfo and passed to RankAndAwardBnPrefab.UpdateInfo; unmatched
    /// types leave every field at its default.
    /// </summary>
    public class BnInfo
	{
		public RANKANDAWARDTYPE BnType;
		public string BnName;
        public int IconIndex;
		public string BnIcon;
	}

    #endregion
}
