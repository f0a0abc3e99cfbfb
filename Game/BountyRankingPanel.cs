/*
 * Shows a tabbed set of leaderboards and reward-rule tables, asking the server for one ranking
 * page at a time and drawing each reply into pooled row cells. ChangePanelType is the hub: it
 * rebuilds the tab strip for the group the chosen type belongs to, sets which shared views and
 * labels are visible, and then either sends a page request or fills a rule table from game config
 * or data tables. The reply callbacks registered in Awake store what they receive in fields, most
 * also record the page's first rank and row count, and the ranking replies redraw only while the
 * panel is shown. Paging state in curPageStarIndex, curPageNotsNum and allRankingNum is shared by
 * every board and drives both the scroll-edge tips in Update and the next or previous page
 * requests. InitPrefab must run before any redraw, because the redraw methods index the pre-built
 * info and table cells directly.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages;
using JsonFx.Json;

public class BountyRankingPanel : PanelCommon
{
    /// <summary>
    /// Display data for one tab button: the ranking type it selects, its caption from the text
    /// table, and the atlas and sprite names of its icon. GetBnTypeInfo builds one per type, and
    /// UpdateBnListCell and AddBnPrefabToList pass its fields to the tab cell's UpdateInfo.
    /// </summary>
    public class BnInfo
    {
        public RANKINGTYPE BnType;
        public string BnName;
        public string BnAtlas;
        public string BnIcon;
    }

    public GameObject title1;
    public GameObject title2;
    //页签
    public GameObject rankingBnPrefab;
    /// <summary>
    /// Pool of tab button objects under bnGrid, reused by every tab group; UpdateBnListCell
    /// deactivates them all and re-enables only as many as the group needs, growing the pool when a
    /// group needs more. Each entry must have a child named BountyRankingBnCell carrying
    /// BountyRankingBnPrefab, because several methods reach it by that path.
    /// </summary>
    private List<GameObject> bnCellList = new List<GameObject>();
    public UIScrollView bnView;
    public UIGrid bnGrid;

    //info列表
    public GameObject rankingInfoPrefab;
    public GameObject armyBossRankPrefab;
    public GameObject lkkRankPrefab;
    public GameObject newRankingInfoPrefab;
    public UIScrollView infoView;
    public UIGrid infoGrid;
    /// <summary>
    /// infoTable holds the turntable rows while the other list boards use infoGrid; ChangePanelType
    /// activates one of the two for each board.
    /// </summary>
    public UITable infoTable;
    /// <summary>
    /// The standard row cells built once by AddRankingPrefabGoList; most list redraws index entries
    /// 0 to totalIndex - 1 directly, so this pool must already hold totalIndex cells before any
    /// reply is drawn.
    /// </summary>
    private List<UnityEngine.GameObject> infoCellList = new List<GameObject>();
    /// <summary>
    /// Row cells for the army board, created on demand inside infoGrid next to the other row pools;
    /// because they share that grid, every other board's redraw hides them first.
    /// </summary>
    private List<UnityEngine.GameObject> ABRInfoCellList = new List<GameObject>();
    /// <summary>
    /// Row cells for the OneVsThousand board, one per pass level up to LkkitousenMax, created
    /// lazily in UpdateLkkRankInfoListCell and also parented to infoGrid.
    /// </summary>
    private List<UnityEngine.GameObject> lkkInfoCellList = new List<GameObject>();
    /// <summary>
    /// Row cells under infoTable rather than infoGrid; only the turntable board draws into them,
    /// and its redraw indexes the first tableTotalIndex entries directly.
    /// </summary>
    private List<UnityEngine.GameObject> infoTCellList = new List<GameObject>();
    /// <summary>
    /// Scroll bar of infoView; its value and barSize decide when Update shows the page tips and
    /// when TestChangePage switches pages.
    /// </summary>
    public UIScrollBar infoBar;
    /// <summary>
    /// The player's army point total from the last army rank reply, shown whether or not the army
    /// appears in the list.
    /// </summary>
    private int myArmyBossPointNum;
    /// <summary>
    /// Own-rank label; some boards reuse it for other figures, such as the army name, the renown
    /// sum or the best kill level.
    /// </summary>
    public UILabel infoCurIndex;
    public UILabel curIndexTitle;
    /// <summary>
    /// Extra figure label whose caption renownAKillTitle is set by whichever board shows it.
    /// </summary>
    public UILabel renownAndKill;
    public UILabel renownAKillTitle;
    /// <summary>
    /// Group showing the reward the player's own rank earns, through awardS1/awardL1 and
    /// awardS2/awardL2; the grab grain and boss hunt boards turn it on only when the player's rank
    /// is between 1 and 200.
    /// </summary>
    public GameObject rankawardinfo;
    public UILabel awardL1;
    public UILabel awardL2;
    public UISprite awardS1;
    public UISprite awardS2;
    /// <summary>
    /// Latest page of each board as the server sent it; the matching reply callback replaces the
    /// whole list on an ok result and the matching redraw reads it back.
    /// </summary>
    private List<BoundTaskLeaderBoardInfo> finishInfoList = new List<BoundTaskLeaderBoardInfo>();
    private List<BoundTaskLeaderBoardInfo> starInfoList = new List<BoundTaskLeaderBoardInfo>();
    private List<TransportationFoodDate> grabGrainInfoList = new List<TransportationFoodDate>();
    private List<BossHuntingRankInfo> huntingInfoList = new List<BossHuntingRankInfo>();
    private List<ArmybosshuntingInfo> armyBossRankList = new List<ArmybosshuntingInfo>();
    /// <summary>
    /// Parent of armyBossRankNum and armyBossPoint; shown only on the army board and only when the
    /// player belongs to an army.
    /// </summary>
    public GameObject armyBossRankCurLabel;
    public UILabel armyBossRankNum;
    public UILabel armyBossPoint;
    private List<SceneRankingInfo> sceneStartInfo = new List<SceneRankingInfo>();
    private List<SceneRankingInfo> sceneProgressInfo = new List<SceneRankingInfo>();
    private List<CampaignSceneRankingInfo> campaignProgressInfo = new List<CampaignSceneRankingInfo>();
    private List<Messages.lkkiousenInfo> lkkRankInfoList = new List<Messages.lkkiousenInfo>();
    private List<JJcSceneRankingInfo> jjcRankInfo = new List<JJcSceneRankingInfo>();
    public GameObject crossPKRankPrefab;
    public GameObject crossPKRankingAwardPrefab;
    public GameObject crossAwardTitle;
    public UILabel crossPKPointNum;
    public UILabel crossPKPointNumLabel;
    public UILabel crossPKNextRankTime;
    public UILabel crossPKNextRankTimeLabel;
    /// <summary>
    /// Row cells for the cross-server board, created on demand inside infoGrid, up to
    /// crossPKTotalIndex of them.
    /// </summary>
    private List<GameObject> crossPKCellList = new List<GameObject>();
    /// <summary>
    /// Reward-rule cells for the cross-server board, kept under crossPKGrid and matched to data
    /// table rows by position.
    /// </summary>
    private List<GameObject> crossPKAwardCellList = new List<GameObject>();
    private List<MultiserverKofRankInfo> multiserverKofRankInfo = new List<MultiserverKofRankInfo>();
    public UIGrid crossPKGrid;
    public UIScrollView crossPKView;

    //用来判定向前还是向后翻页，按钮点击时
    public GameObject lastPageTip;
    /// <summary>
    /// Both tip objects are toggled by Update from the scroll position; they only hint, while
    /// TestChangePage performs the actual page change.
    /// </summary>
    public GameObject nextPageTip;

    //排名规则
    public GameObject rankingAwardPrefab;
    public GameObject awardTitle;
    public UIScrollView awardView;
    public UIGrid awardGrid;
    public UILabel awardTipsLabel;
    /// <summary>
    /// Rule cells shared by the task reward board and the grab grain reward board under awardGrid;
    /// each of those boards refills and re-activates only the rows it needs.
    /// </summary>
    private List<GameObject> awardCellList = new List<GameObject>();

    //捕获Boss排名规则
    public GameObject huntRankAwardPrefab;
    public UILabel taskTitle;
    public UILabel starTitle;
    /// <summary>
    /// Wrap-content list used by the two boss-hunted reward tabs; UpdateRenownAwardPrefab sets its
    /// item count, window and fill callbacks, all of which read awardInfoList.
    /// </summary>
    public SGUIWrapContent bossHuntAwardGrid;
    /// <summary>
    /// Boss hunt rule cells in awardGrid, one for each data row that carries a reward.
    /// </summary>
    private List<GameObject> huntingAwardCellList = new List<GameObject>();

    //显赫Boss排名规则
    public GameObject bossAwardPrefab;
    /// <summary>
    /// The seven cells created by AddBossHuntAwardCellList under bossHuntAwardGrid.
    /// </summary>
    private List<GameObject> bossHuntAwardCellList = new List<GameObject>();
    /// <summary>
    /// Reward entries for the boss-hunted tabs together with their claim state, rebuilt and sorted
    /// by UpdateRenownAwardPrefab and read by the wrap-content callbacks.
    /// </summary>
    private List<BossHuntingDataEX> awardInfoList = new List<BossHuntingDataEX>();
    /// <summary>
    /// Cells created by AddOneAwardPrefabToList.
    /// </summary>
    private List<GameObject> bossAwardList = new List<GameObject>();

    private int willGetAwardschedule = 0;
    /// <summary>
    /// Board currently shown; ChangePanelType sets it before sending any request, and replies and
    /// redraws read it to pick the list, the rank field and the labels.
    /// </summary>
    private RANKINGTYPE curType;
    /// <summary>
    /// Rows per page on the grid boards and the size of the info cell pool; also the divisor in the
    /// page-number arithmetic of GotoNextPage and GotoLastPage.
    /// </summary>
    private int totalIndex = 10;
    /// <summary>
    /// Number of table cells built for the turntable board and filled on each of its redraws.
    /// </summary>
    private int tableTotalIndex = 10;
    /// <summary>
    /// One-based rank of the first row on the current page: 1, 11, 21 and so on. Replies set it,
    /// and each row shows this value plus its row index.
    /// </summary>
    private int curPageStarIndex = 1;
    /// <summary>
    /// Number of rows received for the current page; it indexes the 11-entry showLastSize and
    /// showNextSize arrays, so it must stay between 0 and 10, and a value below 10 means there is
    /// no next page.
    /// </summary>
    private int curPageNotsNum = 10;
    /// <summary>
    /// Highest rank a paged board can reach; the last page starts at allRankingNum - 9, so 41 for
    /// 50 and 21 for 30.
    /// </summary>
    private int allRankingNum = 50;

    //跨服最后排名
    private int crossPKTotalIndex = 10;
    /// <summary>
    /// Time at which the cross-server ranking next refreshes, computed in
    /// OnGetMultiserverKofListMsgReply; UpdateCrossPKRankTime counts down to it.
    /// </summary>
    System.DateTime crossPKRankTime = new System.DateTime();
    /// <summary>
    /// Zero-based page last requested for the cross-server board, requested again when the
    /// countdown reaches zero.
    /// </summary>
    int currentCrossPKPage = 1;

    //总星数 ; 进度
    public UILabel TotalStarsText;
    public UILabel TotalProgressText;
    /// <summary>
    /// Copy of the player's main progress, split into chapter and gate for the progress label.
    /// </summary>
    private int TotalProgressNum = 0;
    /// <summary>
    /// Renown computed for the renown reward tab and compared with each reward threshold to decide
    /// its state.
    /// </summary>
    private int renownSum = 0;

    // 判定翻动显示的bar的长度
    private float[] showLastSize = new float[11] { 0.0f, 0.6f, 0.6f, 0.6f, 0.6f, 0.5f, 0.5f, 0.4f, 0.4f, 0.37f, 0.37f };
    /// <summary>
    /// Both arrays are indexed by the current page's row count; showLastSize serves the
    /// previous-page tip and showNextSize the next-page tip and TestChangePage. A tip appears only
    /// when barSize is below the entry, for example below 0.37 on a full page of 10 rows.
    /// </summary>
    private float[] showNextSize = new float[11] { 0.0f, 0.8f, 0.7f, 0.55f, 0.6f, 0.5f, 0.5f, 0.4f, 0.4f, 0.37f, 0.37f };

    /// <summary>
    /// Set in Awake to the most recently awoken panel, and null before any has awoken.
    /// </summary>
    private static BountyRankingPanel instance = null;
    public static BountyRankingPanel Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Set once the cell pools exist and never cleared, so the pools are built only once per panel
    /// object.
    /// </summary>
    private bool initPrefab = false;

    /// <summary>
    /// Registers this panel's reply handlers on the shared NetworkManager message objects, then
    /// hides the panel. Assigning with = replaces whatever handler each message held before.
    /// </summary>
    private void Awake()
    {
        instance = this;
        NetworkManager.Instance.bountyfinishRankingMsg.OnTRCallBack = OnFinishRankingMsgReply;
        NetworkManager.Instance.bountyStarRankingMsg.OnTRCallBack = OnStarRankingMsgReply;
        NetworkManager.Instance.grabGrianRankingMsg.OnTRCallBack = OnGrabGrainRankingMsgReply;
        NetworkManager.Instance.requestHuntingRank.OnTRCallBack = OnHuntingRankingMsgReply;
        NetworkManager.Instance.getBossAward.OnTRCallBack = OnGetAwardBossMessageReply;
        NetworkManager.Instance.getSceneInfo.OnTRCallBack = OnGetSceneInfoReply;
        NetworkManager.Instance.getArmyBossRank.OnTRCallBack = OnBossArmyRankMsgReply;
        NetworkManager.Instance.getCampaignRankInfo.OnTRCallBack = OnGetCampaignSceneInfoReply;
        NetworkManager.Instance.getLkkRankInfo.OnTRCallBack = OnGetOneVsThousanRankInfoMsgReply;
        NetworkManager.Instance.jjcRankingInfo.OnTRCallBack = OnGetJJcRankingInfoReply;
        NetworkManager.Instance.getMultiserverKofListMsg.OnTRCallBack = OnGetMultiserverKofListMsgReply;
        // Hide also runs its side effects on other panels, so at startup their effects are
        // switched back on if those panels are showing.
        Hide();
    }

    /// <summary>
    /// Opens the panel on the task finish board. InitPrefab runs first because the forced tab
    /// change leads to redraws that index the pooled cells.
    /// </summary>
    public override void Show()
    {
        InitPrefab();
        //打开Panel把运粮动画去掉
        if ((GrabGrainPanel.Instance) && (GrabGrainPanel.Instance.IsShow()))
        {
            // The value 2 is passed through to GrabGrainPanel as is; Hide passes the same value to
            // ShowAllVoitureEffect, so the two calls pair up.
            GrabGrainPanel.Instance.HideAllVoitureEffect(2);
        }
        //打开Panel把场景场景打开动画动画去掉
        if ((ScenePanel.Instance) && (ScenePanel.Instance.IsShow()))
        {
            if (ScenePanel.Instance.frameEffect)
            {
                ScenePanel.Instance.frameEffect.SetActive(false);
            }
        }
        //打开Panel把一骑当千的城市动画隐藏起来
        if (OneVSThousandPanel.Instance != null)
        {
            OneVSThousandPanel.Instance.SetCityEffectState(false);
        }
        
        // Paging restarts at the first page with a full ten rows, giving the scroll tips a known
        // state until the reply supplies real values.
        curPageStarIndex = 1;
        curPageNotsNum = 10;
        base.Show();
        // Forced so the board reloads even when curType is already FinishRanking from an earlier
        // opening.
        ChangePanelType(RANKINGTYPE.FinishRanking, true);
        // Scrolls the tab strip back to its start.
        bnView.SetDragAmount(0,0, false);
    }

    /// <summary>
    /// Builds the fixed cell pools once: totalIndex info rows, seven boss award cells and
    /// tableTotalIndex table rows. Later calls return at once, so the pools survive every Show and
    /// Hide.
    /// </summary>
    void InitPrefab()
    {
        if (initPrefab)
        {
            return;
        }
        AddRankingPrefabGoList();
        AddBossHuntAwardCellList();
        AddRankingPrefabGoListToTable();
        initPrefab = true;
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public override void Hide()
    {
        // Besides restoring the effects that Show and ShowByPanelType suppressed on other panels,
        // this also changes an effect on LuckyturntablePanel when that panel and its effect object
        // exist.
        base.Hide();
        //关闭Panel把运粮动画播放
        if ((GrabGrainPanel.Instance) && (GrabGrainPanel.Instance.IsShow()))
        {
            GrabGrainPanel.Instance.ShowAllVoitureEffect(2);
        }
        //关闭Panel把场景场景打开动画动画播放
        if ((ScenePanel.Instance) && (ScenePanel.Instance.IsShow()))
        {
            if (ScenePanel.Instance.frameEffect)
            {
                ScenePanel.Instance.frameEffect.SetActive(true);
            }
        }
        //关闭Panel把一骑当千的城市动画显示出来
        if (OneVSThousandPanel.Instance != null)
        {
            OneVSThousandPanel.Instance.SetCityEffectState(true);
        }
        
        //关闭Panel的时候关闭翻牌引导特效
        if(LuckyturntablePanel.Instance!=null && LuckyturntablePanel.Instance.effectinfo!=null)
            LuckyturntablePanel.Instance.effectinfo.ChangeEffect(4,"EF_UI_JiangCi_YuanBao_01",true);
    }


    /// <summary>
    /// 按类型显示
    /// </summary>
    /// <param name="type"></param>
    public void ShowByPanelType(RANKINGTYPE type)
    {
        // Prepares the pools and the paging state the same way Show does.
        InitPrefab();
        curPageStarIndex = 1;
        curPageNotsNum = 10;
        // The JJc board is capped at 30 ranks and every other board at 50; the value stays until
        // the next call here and also bounds the next-page test and the loop in
        // UpdateHuntingAwardListCell.
        if (type == RANKINGTYPE.JJcRanking)
            allRankingNum = 30;
        else
            allRankingNum = 50;

        // Grab grain and OneVsThousand effects are always suppressed here, but the scene frame
        // effect only for the scene and campaign groups, whereas Show hides all three.
        if ((GrabGrainPanel.Instance) && (GrabGrainPanel.Instance.IsShow()))
        {
            GrabGrainPanel.Instance.HideAllVoitureEffect(2);
        }
        if (OneVSThousandPanel.Instance != null)
        {
            OneVSThousandPanel.Instance.SetCityEffectState(false);
        }

        // Groups are tested as ranges of enum values, so each group's members must stay
        // consecutive in RANKINGTYPE between the bounds used here. The requested type only picks
        // the group: the tab that opens is the group's first, so asking for StarRanking opens
        // FinishRanking.
        if (type >= RANKINGTYPE.FinishRanking && type <= RANKINGTYPE.AwardRule)
        {
            base.Show();
            ChangePanelType(RANKINGTYPE.FinishRanking, true);
        }
        else if (type >= RANKINGTYPE.GrabGrain && type <= RANKINGTYPE.GrabGrainAward)
        {
            base.Show();
            ChangePanelType(RANKINGTYPE.GrabGrain, true);
        }
        else if (type >= RANKINGTYPE.BossHuntRenownRanking && type <= RANKINGTYPE.BossHuntAwardRanking)
        {
            base.Show();
            ChangePanelType(RANKINGTYPE.BossHuntRenownRanking, true);
        }
        else if (type >= RANKINGTYPE.BossHuntedRenown && type <= RANKINGTYPE.BossHuntedKill)
        {
            base.Show();
            ChangePanelType(RANKINGTYPE.BossHuntedRenown, true);
        }
        else if (type >= RANKINGTYPE.TurnTableRanking && type <= RANKINGTYPE.TurnTableRanking)
        {
            base.Show();
            ChangePanelType(RANKINGTYPE.TurnTableRanking, true);
        }
        else if (type >= RANKINGTYPE.SceneStartRanking && type <= RANKINGTYPE.SceneProgressRanking)
        {
            base.Show();
            ChangePanelType(RANKINGTYPE.SceneStartRanking, true);
            if ((ScenePanel.Instance) && (ScenePanel.Instance.IsShow()))
            {
                if (ScenePanel.Instance.frameEffect)
                {
                    ScenePanel.Instance.frameEffect.SetActive(false);
                }
            }
        }
        else if (type >= RANKINGTYPE.CampaignRanking && type <= RANKINGTYPE.CampaignRanking)
        {
            base.Show();
            ChangePanelType(RANKINGTYPE.CampaignRanking, true);
            if ((ScenePanel.Instance) && (ScenePanel.Instance.IsShow()))
            {
                if (ScenePanel.Instance.frameEffect)
                {
                    ScenePanel.Instance.frameEffect.SetActive(false);
                }
            }
        }
        else if (type >= RANKINGTYPE.OneVsThousandRanking && type <= RANKINGTYPE.OneVsThousandRanking)
        {
            base.Show();
            ChangePanelType(RANKINGTYPE.OneVsThousandRanking, true);
        }
        else if (type >= RANKINGTYPE.JJcRanking && type <= RANKINGTYPE.JJcRanking)
        {
            base.Show();
            ChangePanelType(RANKINGTYPE.JJcRanking, true);
        }
        else if (type >= RANKINGTYPE.CrossPKRanking && type <= RANKINGTYPE.CrossPKAwardRanking)
        {
            base.Show();
            ChangePanelType(RANKINGTYPE.CrossPKRanking, true);
        }
        else
        {
            // A type outside every group falls back to the task finish board.
            base.Show();
            ChangePanelType(RANKINGTYPE.FinishRanking, true);
        }
        // Scrolls the tab strip back to its start after the group's tabs were rebuilt.
        bnView.SetDragAmount(0, 0, false);
    }

    /// <summary>
    /// 设置页码信息
    /// </summary>
    /// <param name="index"></param>
    /// <param name="page"></param>
    public void SetPageInfo(int index,int page)
    {
        // Overwrites the paging state directly; the values feed the tips in Update and the page
        // arithmetic of GotoNextPage and GotoLastPage, and page must stay between 0 and 10 because
        // it indexes the tip size arrays.
        curPageStarIndex = index;
        curPageNotsNum = page;
    }

    #region Bn
    /// <summary>
    /// 添加Bn子预置器件
    /// </summary>
    private void AddBnPrefabGoList()
    {
        // Creates four inactive tab cells under bnGrid; the count is fixed, and UpdateBnListCell
        // adds cells itself when a group needs more.
        for(int i=0;i<4;i++)
        {
            GameObject preFabGo = GameObject.Instantiate(rankingBnPrefab) as GameObject;
            if (preFabGo != null)
            {
                bnCellList.Add(preFabGo);
                bnGrid.AddChild(preFabGo.transform);		// 可排系列化器件中new_collectCell为其子器件  
                preFabGo.transform.localScale = Vector3.one;
                preFabGo.SetActive(false);
            }
            else
            {
                Debug.LogError("BountyRankingBnPrefab初始化失败！");
            }
        }
    }

    /// <summary>
    /// 更新Bns列表
    /// </summary>
    public void UpdateBnListCell(RANKINGTYPE startRankType,RANKINGTYPE endRankType)
    {
        // Every pooled tab is hidden first, so a smaller group leaves no stale tabs from a larger
        // one.
        for (int i = 0; i < bnCellList.Count; i++)
        {
            bnCellList[i].SetActive(false);
        }

        // Tab count is the inclusive span of enum values, so start and end must bound a
        // consecutive run; a one-type group such as TurnTableRanking to TurnTableRanking gives 1.
        int showCount = (int)endRankType - (int)startRankType + 1;

        for (int i = 0; i < showCount; i++)
        {
            // GetBnTypeInfo returns a new object for every type; a type its switch does not list
            // comes back with default fields.
            BnInfo rankTypeInfo = GetBnTypeInfo((RANKINGTYPE)((int)startRankType + i));
            // Existing cells are reused while the pool lasts; otherwise one is appended, and
            // because earlier passes either reused or appended one cell each, the new cell lands
            // at position i.
            if (i < bnCellList.Count)
            {
                if (rankTypeInfo != null)
                {
                    bnCellList[i].transform.Find("BountyRankingBnCell").GetComponent<BountyRankingBnPrefab>().UpdateInfo(rankTypeInfo.BnType,
                                                                                                                        rankTypeInfo.BnName,
                                                                                                                        rankTypeInfo.BnIcon,
                                                                                                                        NEWRANKINGTYPE.NullPanel,
                                                                                                                        rankTypeInfo.BnAtlas);
                    bnCellList[i].SetActive(true);
                }
                else
                {
                    Debug.LogError("BountyRankingBnPrefab初始化信息失败");
                }            
            }
            else
            {
                AddBnPrefabToList(rankTypeInfo);
            }
            // For the two boss-hunted tabs the flag markers of tabs 0 and 1 are refreshed from the
            // player's claimable rewards, tab 0 for renown and tab 1 for kills, matching their
            // order in the group. The check runs once for each of the two tabs with the same
            // result.
            if ((RANKINGTYPE.BossHuntedRenown == rankTypeInfo.BnType) || (RANKINGTYPE.BossHuntedKill == rankTypeInfo.BnType))
            {
                if (Player.Instance.CanGetBossRAward())
                {
                    SetBnState(0, true);
                }
                else
                {
                    SetBnState(0, false);
                }
                if (Player.Instance.CanGetBossKAward())
                {
                    SetBnState(1, true);
                }
                else
                {
                    SetBnState(1, false);
                }
            }
        }

    }
    /// <summary>
    /// Creates one more tab cell under bnGrid, fills it from info and appends it to bnCellList;
    /// unlike the cells from AddBnPrefabGoList it is not deactivated, so it keeps the prefab's
    /// active state.
    /// </summary>
    void AddBnPrefabToList(BnInfo info)
    {
        GameObject preFabGo = GameObject.Instantiate(rankingBnPrefab) as GameObject;
        if (preFabGo != null)
        {
            BountyRankingBnPrefab elementPre = preFabGo.transform.Find("BountyRankingBnCell").GetComponent<BountyRankingBnPrefab>();
            bnCellList.Add(preFabGo);
            bnGrid.AddChild(preFabGo.transform);		// 可排系列化器件中new_collectCell为其子器件  
            preFabGo.transform.localScale = Vector3.one;
            elementPre.UpdateInfo(info.BnType,info.BnName, info.BnIcon, NEWRANKINGTYPE.NullPanel, info.BnAtlas);
        }
        else
        {
            Debug.LogError("BountyRankingBnPrefab初始化失败！");
        }
    }

    /// <summary>
    /// Sets the flag marker on tab i of the current strip; an index past the pool is ignored. The
    /// index is a strip position, so its meaning depends on which tab group is showing.
    /// </summary>
    public void SetBnState(int i,bool state)
    {
        if (bnCellList.Count > i)
        {
            BountyRankingBnPrefab rankInfo = bnCellList[i].transform.Find("BountyRankingBnCell").GetComponent<BountyRankingBnPrefab>();
            if (rankInfo != null)
            {
                rankInfo.SetFlagState(state);
            }
        }
    }

    /// <summary>
    /// 根据类型获取Bn信息
    /// </summary>
    /// <param name="bnType"></param>
    /// <returns></returns>
    public BnInfo GetBnTypeInfo(RANKINGTYPE bnType)
    {
        // Each case fixes the caption by a text table ID plus an icon atlas and sprite; the
        // reward-rule tabs of several groups share one caption ID and icon.
        BnInfo tmpInfo = new BnInfo();
        switch (bnType)
        {
            case RANKINGTYPE.FinishRanking:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81004);
                tmpInfo.BnAtlas = "UI_Main3";
                tmpInfo.BnIcon = "Main_TaskRanking";
                break;
            case RANKINGTYPE.StarRanking:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81005);
                tmpInfo.BnAtlas = "UI_Main3";
                tmpInfo.BnIcon = "Main_StarRanking";
                break;
            case RANKINGTYPE.AwardRule:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81006);
                tmpInfo.BnAtlas = "UI_Main3";
                tmpInfo.BnIcon = "Main_TipRanking";
                break;
            case RANKINGTYPE.GrabGrain:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81007);
                tmpInfo.BnAtlas = "UI_Main3";
                tmpInfo.BnIcon = "Main_YunLiangCiShu";
                break;
            case RANKINGTYPE.GrabGrainAward:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81006);
                tmpInfo.BnAtlas = "UI_Main3";
                tmpInfo.BnIcon = "Main_TipRanking";
                break;
            case RANKINGTYPE.BossHuntRenownRanking:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81008);
                tmpInfo.BnAtlas = "UI_Main3";
                tmpInfo.BnIcon = "Main_Boss_JMingWangPaiHang";
                break;
            case RANKINGTYPE.BossHuntKillRanking:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81009);
                tmpInfo.BnAtlas = "UI_Main3";
                tmpInfo.BnIcon = "Main_Boss_JiShaPaiHang";
                break;
            case RANKINGTYPE.BossHuntTeamRanking:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(80787);
                tmpInfo.BnAtlas = "UI_Main3";
                tmpInfo.BnIcon = "Main_Boss_JunTuanPaiHang";
                break;
            case RANKINGTYPE.BossHuntAwardRanking:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81006);
                tmpInfo.BnAtlas = "UI_Main3";
                tmpInfo.BnIcon = "Main_TipRanking";
                break;
            case RANKINGTYPE.BossHuntedRenown:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81010);
                tmpInfo.BnAtlas = "UI_Main3";
                tmpInfo.BnIcon = "Main_Boss_MingWngJiangLi";
                break;
            case RANKINGTYPE.BossHuntedKill:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81011);
                tmpInfo.BnAtlas = "UI_Main3";
                tmpInfo.BnIcon = "Main_Boss_JiShaJiangLi";
                break;
            case RANKINGTYPE.TurnTableRanking:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81012);
                tmpInfo.BnAtlas = "UI_Main3";
                tmpInfo.BnIcon = "Main_Boss_JiShaJiangLi";
                break;
            case RANKINGTYPE.SceneStartRanking:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81013);
                tmpInfo.BnAtlas = "UI_Main5";
                tmpInfo.BnIcon = "Main_XingShuBang";
                break;
            case RANKINGTYPE.SceneProgressRanking:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81014);
                tmpInfo.BnAtlas = "UI_Main5";
                tmpInfo.BnIcon = "Main_JinDuBang";
                break;
            // The campaign tab reuses the scene progress caption and icon.
            case RANKINGTYPE.CampaignRanking:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81014);
                tmpInfo.BnAtlas = "UI_Main5";
                tmpInfo.BnIcon = "Main_JinDuBang";
                break;
            case RANKINGTYPE.OneVsThousandRanking:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81015);
                tmpInfo.BnAtlas = "UI_Main5";
                tmpInfo.BnIcon = "Main_BNRanking_RenWu";
                break;
            case RANKINGTYPE.JJcRanking:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81016);
                tmpInfo.BnAtlas = "UI_Main5";
                tmpInfo.BnIcon = "Main_BNRanking_RenWu";
                break;
            case RANKINGTYPE.CrossPKRanking:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81017);
                tmpInfo.BnAtlas = "UI_Main5";
                tmpInfo.BnIcon = "Main_BNRanking_RenWu";
                break;
            case RANKINGTYPE.CrossPKAwardRanking:
                tmpInfo.BnType = bnType;
                tmpInfo.BnName = DataTableManager.Instance.GetTxtDataByID(81006);
                tmpInfo.BnAtlas = "UI_Main3";
                tmpInfo.BnIcon = "Main_TipRanking";
                break;
        }

        // Returned for every input, including unlisted types whose BnType stays at the enum's
        // default value.
        return tmpInfo;
    }

    #endregion

    #region info
    /// <summary>
    /// 改变panel类型
    /// </summary>
    /// <param name="bnType"></param>
    public void ChangePanelType(RANKINGTYPE bnType,bool isFouce = false)
    {
        // Choosing the tab already shown does nothing unless isFouce is true; Show and
        // ShowByPanelType pass true so reopening reloads the data.
        if (curType == bnType && isFouce == false)
        {
            return;
        }
        // Rebuilds the tab strip for the group containing bnType with the same consecutive ranges
        // as ShowByPanelType; a type outside every range leaves the strip as it was.
        if (bnType >= RANKINGTYPE.FinishRanking && bnType <= RANKINGTYPE.AwardRule)
        {
            UpdateBnListCell(RANKINGTYPE.FinishRanking, RANKINGTYPE.AwardRule);
        }
        else if (bnType >= RANKINGTYPE.GrabGrain && bnType <= RANKINGTYPE.GrabGrainAward)
        {
            UpdateBnListCell(RANKINGTYPE.GrabGrain, RANKINGTYPE.GrabGrainAward);
        }
        else if (bnType >= RANKINGTYPE.BossHuntRenownRanking && bnType <= RANKINGTYPE.BossHuntAwardRanking)
        {
            UpdateBnListCell(RANKINGTYPE.BossHuntRenownRanking, RANKINGTYPE.BossHuntAwardRanking);
        }
        else if (bnType >= RANKINGTYPE.BossHuntedRenown && bnType <= RANKINGTYPE.BossHuntedKill)
        {
            UpdateBnListCell(RANKINGTYPE.BossHuntedRenown, RANKINGTYPE.BossHuntedKill);
        }
        else if (bnType >= RANKINGTYPE.TurnTableRanking && bnType <= RANKINGTYPE.TurnTableRanking)
        {
            UpdateBnListCell(RANKINGTYPE.TurnTableRanking, RANKINGTYPE.TurnTableRanking);
        }
        else if (bnType >= RANKINGTYPE.SceneStartRanking && bnType <= RANKINGTYPE.SceneProgressRanking)
        {
            UpdateBnListCell(RANKINGTYPE.SceneStartRanking, RANKINGTYPE.SceneProgressRanking);
        }
        else if (bnType >= RANKINGTYPE.CampaignRanking && bnType <= RANKINGTYPE.CampaignRanking)
        {
            UpdateBnListCell(RANKINGTYPE.CampaignRanking, RANKINGTYPE.CampaignRanking);
        }
        else if (bnType >= RANKINGTYPE.OneVsThousandRanking && bnType <= RANKINGTYPE.OneVsThousandRanking)
        {
            UpdateBnListCell(RANKINGTYPE.OneVsThousandRanking, RANKINGTYPE.OneVsThousandRanking);
        }
        else if (bnType >= RANKINGTYPE.JJcRanking && bnType <= RANKINGTYPE.JJcRanking)
        {
            UpdateBnListCell(RANKINGTYPE.JJcRanking, RANKINGTYPE.JJcRanking);
        }
        else if (bnType >= RANKINGTYPE.CrossPKRanking && bnType <= RANKINGTYPE.CrossPKAwardRanking)
        {
            UpdateBnListCell(RANKINGTYPE.CrossPKRanking, RANKINGTYPE.CrossPKAwardRanking);
        }
        
        // Repositions the grid after tabs were shown or hidden above.
        bnGrid.Reposition();
        // curType must be set before the requests below, because the reply handlers and redraws
        // read it to pick the list, the rank field and the labels.
        curType = bnType;

        // Highlights the tab whose panelType equals bnType and clears the highlight on the other
        // active tabs; inactive tabs are left untouched.
        for (int i = 0; i < bnCellList.Count; i++)
        {
            if (bnCellList[i].transform.Find("BountyRankingBnCell").GetComponent<BountyRankingBnPrefab>().panelType != bnType)
            {
                if (bnCellList[i].activeSelf)
                {
                    bnCellList[i].transform.Find("BountyRankingBnCell").GetComponent<BountyRankingBnPrefab>().Setstate(false);
                }
            }
            else
            {
                bnCellList[i].transform.Find("BountyRankingBnCell").GetComponent<BountyRankingBnPrefab>().Setstate(true);
            }
        }
        // Each case sets the visibility of the shared views and labels its board uses, then starts
        // loading: list boards send a page 0 request and draw when the reply arrives, while rule
        // boards fill from local config at once.
        switch(bnType)
        {
            case RANKINGTYPE.FinishRanking:
                title1.SetActive(true);
                title2.SetActive(false);
                awardView.gameObject.SetActive(false);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(false);
                crossAwardTitle.SetActive(false);
                awardTipsLabel.gameObject.SetActive(false);
                infoView.gameObject.SetActive(true);
                bossHuntAwardGrid.gameObject.SetActive(false);
                infoGrid.gameObject.SetActive(true);
                infoTable.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(true);
                curIndexTitle.text = DataTableManager.Instance.GetTxtDataByID(80604) + ":";
                renownAndKill.gameObject.SetActive(false);
                rankawardinfo.SetActive(false);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                TotalProgressText.gameObject.SetActive(false);
                TotalStarsText.gameObject.SetActive(false);
                // Page numbers sent to the server are zero based; the reply's pageStartNum
                // supplies the first rank to show.
                SendGetFinishRankingMsg(0);
                break;
            case RANKINGTYPE.StarRanking:
                title1.SetActive(true);
                title2.SetActive(false);
                awardView.gameObject.SetActive(false);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(false);
                crossAwardTitle.SetActive(false);
                awardTipsLabel.gameObject.SetActive(false);
                infoView.gameObject.SetActive(true);
                bossHuntAwardGrid.gameObject.SetActive(false);
                infoGrid.gameObject.SetActive(true);
                infoTable.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(true);
                curIndexTitle.text = DataTableManager.Instance.GetTxtDataByID(80604) + ":";
                renownAndKill.gameObject.SetActive(false);
                rankawardinfo.SetActive(false);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                SendGetStarRankingMsg(0);
                TotalProgressText.gameObject.SetActive(false);
                TotalStarsText.gameObject.SetActive(false);
                break;
            case RANKINGTYPE.AwardRule:
                title1.SetActive(true);
                title2.SetActive(false);
                awardView.gameObject.SetActive(true);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(true);
                crossAwardTitle.SetActive(false);
                taskTitle.text = DataTableManager.Instance.GetTxtDataByID(81018);
                starTitle.gameObject.SetActive(true);
                starTitle.text = DataTableManager.Instance.GetTxtDataByID(81019);
                awardTipsLabel.gameObject.SetActive(true);
                // The number formatted into the tip text is a fixed argument of the text template;
                // the grab grain rules pass a different one.
                awardTipsLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81020),24);
                infoView.gameObject.SetActive(false);
                bossHuntAwardGrid.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(false);
                renownAndKill.gameObject.SetActive(false);
                rankawardinfo.SetActive(false);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                TotalProgressText.gameObject.SetActive(false);
                TotalStarsText.gameObject.SetActive(false);
                // Rule boards draw immediately from game config and send no request.
                UpdateRankingAwardListCell();
                break;
            case RANKINGTYPE.GrabGrain:
                title1.SetActive(true);
                title2.SetActive(false);
                awardView.gameObject.SetActive(false);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(false);
                crossAwardTitle.SetActive(false);
                awardTipsLabel.gameObject.SetActive(false);
                infoView.gameObject.SetActive(true);
                bossHuntAwardGrid.gameObject.SetActive(false);
                infoGrid.gameObject.SetActive(true);
                infoTable.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(true);
                curIndexTitle.text = DataTableManager.Instance.GetTxtDataByID(80604) + ":";
                renownAndKill.gameObject.SetActive(false);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                TotalProgressText.gameObject.SetActive(false);
                TotalStarsText.gameObject.SetActive(false);
                // rankawardinfo is left alone here; UpdateGrabGrainInfoListCell decides it from
                // the player's rank once the reply arrives.
                SendGetGrabGrainRankingMsg(0);
                break;
            case RANKINGTYPE.GrabGrainAward:
                title1.SetActive(true);
                title2.SetActive(false);
                awardView.gameObject.SetActive(true);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(true);
                crossAwardTitle.SetActive(false);
                taskTitle.text = DataTableManager.Instance.GetTxtDataByID(81018);
                starTitle.gameObject.SetActive(false);
                awardTipsLabel.gameObject.SetActive(true);
                awardTipsLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81020), 20);
                infoView.gameObject.SetActive(false);
                bossHuntAwardGrid.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(false);
                renownAndKill.gameObject.SetActive(false);
                rankawardinfo.SetActive(false);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                TotalProgressText.gameObject.SetActive(false);
                TotalStarsText.gameObject.SetActive(false);
                UpdateGrabGrainAwardListCell();
                break;
            case RANKINGTYPE.BossHuntRenownRanking:
                title1.SetActive(true);
                title2.SetActive(false);
                awardView.gameObject.SetActive(false);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(false);
                crossAwardTitle.SetActive(false);
                awardTipsLabel.gameObject.SetActive(false);
                infoView.gameObject.SetActive(true);
                bossHuntAwardGrid.gameObject.SetActive(false);
                infoGrid.gameObject.SetActive(true);
                infoTable.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(true);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                TotalProgressText.gameObject.SetActive(false);
                TotalStarsText.gameObject.SetActive(false);
                curIndexTitle.text = DataTableManager.Instance.GetTxtDataByID(80604) + ":";
                // Type 1 requests the renown board and 2 the kill board; the reply handler decides
                // whether the returned rank is stored as pointrank or levelrank by reading
                // curType, not this number.
                SendHuntingRankingMsg(1,0); 
                break;
            case RANKINGTYPE.BossHuntKillRanking:
                title1.SetActive(true);
                title2.SetActive(false);
                awardView.gameObject.SetActive(false);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(false);
                crossAwardTitle.SetActive(false);
                awardTipsLabel.gameObject.SetActive(false);
                infoView.gameObject.SetActive(true);
                bossHuntAwardGrid.gameObject.SetActive(false);
                infoGrid.gameObject.SetActive(true);
                infoTable.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(true);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                TotalProgressText.gameObject.SetActive(false);
                TotalStarsText.gameObject.SetActive(false);
                curIndexTitle.text = DataTableManager.Instance.GetTxtDataByID(80604) + ":";
                SendHuntingRankingMsg(2,0); 
                break;
            case RANKINGTYPE.BossHuntTeamRanking:
                title1.SetActive(true);
                title2.SetActive(false);
                awardView.gameObject.SetActive(false);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(false);
                crossAwardTitle.SetActive(false);
                awardTipsLabel.gameObject.SetActive(false);
                infoView.gameObject.SetActive(true);
                bossHuntAwardGrid.gameObject.SetActive(false);
                infoGrid.gameObject.SetActive(true);
                infoTable.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(true);
                TotalProgressText.gameObject.SetActive(false);
                TotalStarsText.gameObject.SetActive(false);
                renownAndKill.gameObject.SetActive(false);
                rankawardinfo.SetActive(false);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                curIndexTitle.text = DataTableManager.Instance.GetTxtDataByID(81021) + ":";
                // The army board takes no page number and always draws three rows.
                SendButingBossRankMsg();
                break;
            case RANKINGTYPE.BossHuntAwardRanking:
                title1.SetActive(true);
                title2.SetActive(false);
                awardView.gameObject.SetActive(true);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(true);
                crossAwardTitle.SetActive(false);
                taskTitle.text = DataTableManager.Instance.GetTxtDataByID(81008) + ":";
                starTitle.gameObject.SetActive(true);
                starTitle.text = DataTableManager.Instance.GetTxtDataByID(81009) + ":";
                awardTipsLabel.gameObject.SetActive(true);
                awardTipsLabel.text = DataTableManager.Instance.GetTxtDataByID(81022);
                infoView.gameObject.SetActive(false);
                bossHuntAwardGrid.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(false);
                renownAndKill.gameObject.SetActive(false);
                rankawardinfo.SetActive(false);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                TotalProgressText.gameObject.SetActive(false);
                TotalStarsText.gameObject.SetActive(false);
                UpdateHuntingAwardListCell();
                break;
            case RANKINGTYPE.BossHuntedRenown:
                title1.SetActive(false);
                title2.SetActive(true);
                awardView.gameObject.SetActive(false);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(false);
                crossAwardTitle.SetActive(false);
                infoView.gameObject.SetActive(false);
                // The boss-hunted tabs show the wrap-content list in place of infoView and are
                // filled from the player's local data with no request.
                bossHuntAwardGrid.gameObject.SetActive(true);
                infoGrid.gameObject.SetActive(false);
                infoTable.gameObject.SetActive(false);
                awardTipsLabel.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(true);
                TotalProgressText.gameObject.SetActive(false);
                TotalStarsText.gameObject.SetActive(false);
                curIndexTitle.text = DataTableManager.Instance.GetTxtDataByID(81023) + ":";
                renownAndKill.gameObject.SetActive(false);
                rankawardinfo.SetActive(false);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                // 1 selects renown rewards; the kill tab below passes 2.
                UpdateRenownAwardPrefab(1);
                break;
            case RANKINGTYPE.BossHuntedKill:
                title1.SetActive(false);
                title2.SetActive(true);
                awardView.gameObject.SetActive(false);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(false);
                crossAwardTitle.SetActive(false);
                infoView.gameObject.SetActive(false);
                bossHuntAwardGrid.gameObject.SetActive(true);
                awardTipsLabel.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(true);
                curIndexTitle.text = DataTableManager.Instance.GetTxtDataByID(80786) + ":";
                renownAndKill.gameObject.SetActive(false);
                rankawardinfo.SetActive(false);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                TotalProgressText.gameObject.SetActive(false);
                TotalStarsText.gameObject.SetActive(false);
                UpdateRenownAwardPrefab(2);
                break;
            // This case sends no request and draws no rows; UpdateTurnRankingInfoListCell reads
            // its rows from Player.PPTL.turnTableRankingInfoList whenever it is called.
            case RANKINGTYPE.TurnTableRanking:
                title1.SetActive(false);
                title2.SetActive(true);
                awardView.gameObject.SetActive(false);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(false);
                crossAwardTitle.SetActive(false);
                infoView.gameObject.SetActive(true);
                bossHuntAwardGrid.gameObject.SetActive(false);
                infoGrid.gameObject.SetActive(false);
                infoTable.gameObject.SetActive(true);
                awardTipsLabel.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(true);
                curIndexTitle.text = DataTableManager.Instance.GetTxtDataByID(80604) + ":";
                renownAndKill.gameObject.SetActive(true);
                renownAKillTitle.text = DataTableManager.Instance.GetTxtDataByID(80487) + ":";
                rankawardinfo.SetActive(false);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                TotalProgressText.gameObject.SetActive(false);
                TotalStarsText.gameObject.SetActive(false);

                break;
            case RANKINGTYPE.SceneStartRanking:
                title1.SetActive(true);
                title2.SetActive(false);
                awardView.gameObject.SetActive(false);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(false);
                crossAwardTitle.SetActive(false);
                awardTipsLabel.gameObject.SetActive(false);
                infoView.gameObject.SetActive(true);
                bossHuntAwardGrid.gameObject.SetActive(false);
                infoGrid.gameObject.SetActive(true);
                infoTable.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(true);
                curIndexTitle.text = DataTableManager.Instance.GetTxtDataByID(80604) + ":";
                renownAndKill.gameObject.SetActive(false);
                rankawardinfo.SetActive(false);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                TotalProgressText.gameObject.SetActive(false);
                // The star board shows the total star label, which UpdateSceneRankingInfoListCell
                // fills from the player's chapters.
                TotalStarsText.gameObject.SetActive(true);

                SendSceneInfoMessage(1,0);
                break;
            case RANKINGTYPE.SceneProgressRanking:
                title1.SetActive(true);
                title2.SetActive(false);
                awardView.gameObject.SetActive(false);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(false);
                crossAwardTitle.SetActive(false);
                awardTipsLabel.gameObject.SetActive(false);
                infoView.gameObject.SetActive(true);
                bossHuntAwardGrid.gameObject.SetActive(false);
                infoGrid.gameObject.SetActive(true);
                infoTable.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(true);
                curIndexTitle.text = DataTableManager.Instance.GetTxtDataByID(80604) + ":";
                renownAndKill.gameObject.SetActive(false);
                rankawardinfo.SetActive(false);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                // The progress board shows the chapter and gate label instead of the star label.
                TotalProgressText.gameObject.SetActive(true);
                TotalStarsText.gameObject.SetActive(false);
                SendSceneInfoMessage(2,0);
                break;
            case RANKINGTYPE.CampaignRanking:
                title1.SetActive(true);
                title2.SetActive(false);
                awardView.gameObject.SetActive(false);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(false);
                crossAwardTitle.SetActive(false);
                awardTipsLabel.gameObject.SetActive(false);
                infoView.gameObject.SetActive(true);
                bossHuntAwardGrid.gameObject.SetActive(false);
                infoGrid.gameObject.SetActive(true);
                infoTable.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(true);
                curIndexTitle.text = DataTableManager.Instance.GetTxtDataByID(80604) + ":";
                renownAndKill.gameObject.SetActive(false);
                rankawardinfo.SetActive(false);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                TotalProgressText.gameObject.SetActive(false);
                TotalStarsText.gameObject.SetActive(false);
                SendCampaignSceneInfoMessage(0);
                break;
            case RANKINGTYPE.OneVsThousandRanking:
                title1.SetActive(true);
                title2.SetActive(false);
                awardView.gameObject.SetActive(false);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(false);
                crossAwardTitle.SetActive(false);
                awardTipsLabel.gameObject.SetActive(false);
                infoView.gameObject.SetActive(true);
                bossHuntAwardGrid.gameObject.SetActive(false);
                infoGrid.gameObject.SetActive(true);
                infoTable.gameObject.SetActive(false);
                // The own-rank label is hidden here because this board's rows are keyed by pass
                // level rather than by rank position.
                infoCurIndex.gameObject.SetActive(false);
                renownAndKill.gameObject.SetActive(false);
                rankawardinfo.SetActive(false);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                TotalProgressText.gameObject.SetActive(false);
                TotalStarsText.gameObject.SetActive(false);


                SendOneVsthousandRankInfoMessage();
                break;
            case RANKINGTYPE.JJcRanking:
                title1.SetActive(true);
                title2.SetActive(false);
                awardView.gameObject.SetActive(false);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(false);
                crossAwardTitle.SetActive(false);
                awardTipsLabel.gameObject.SetActive(false);
                infoView.gameObject.SetActive(true);
                bossHuntAwardGrid.gameObject.SetActive(false);
                infoGrid.gameObject.SetActive(true);
                infoTable.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(true);
                curIndexTitle.text = DataTableManager.Instance.GetTxtDataByID(80604) + ":";
                renownAndKill.gameObject.SetActive(false);
                rankawardinfo.SetActive(false);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                TotalProgressText.gameObject.SetActive(false);
                TotalStarsText.gameObject.SetActive(false);

                SendJJcRankingInfoMessage(0);
                break;
            // Cross-server rules use crossPKView and crossPKGrid instead of awardView and
            // awardGrid.
            case RANKINGTYPE.CrossPKAwardRanking:
                title1.SetActive(true);
                title2.SetActive(false);
                awardView.gameObject.SetActive(false);
                crossPKView.gameObject.SetActive(true);
                awardTitle.SetActive(false);
                crossAwardTitle.SetActive(false);
                awardTipsLabel.gameObject.SetActive(true);
                awardTipsLabel.text = DataTableManager.Instance.GetTxtDataByID(81022) + ":";
                infoView.gameObject.SetActive(false);
                bossHuntAwardGrid.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(false);
                renownAndKill.gameObject.SetActive(false);
                rankawardinfo.SetActive(false);
                armyBossRankCurLabel.SetActive(false);
                crossPKPointNum.gameObject.SetActive(false);
                crossPKNextRankTime.gameObject.SetActive(false);
                TotalProgressText.gameObject.SetActive(false);
                TotalStarsText.gameObject.SetActive(false);
                UpdateCrossPKAwardListCell();
                break;
            case RANKINGTYPE.CrossPKRanking:
                title1.SetActive(true);
                title2.SetActive(false);
                awardView.gameObject.SetActive(false);
                crossPKView.gameObject.SetActive(false);
                awardTitle.SetActive(false);
                crossAwardTitle.SetActive(false);
                awardTipsLabel.gameObject.SetActive(false);
                infoView.gameObject.SetActive(true);
                bossHuntAwardGrid.gameObject.SetActive(false);
                infoGrid.gameObject.SetActive(true);
                infoTable.gameObject.SetActive(false);
                infoCurIndex.gameObject.SetActive(true);
                curIndexTitle.text = DataTableManager.Instance.GetTxtDataByID(80604) + ":";
                renownAndKill.gameObject.SetActive(false);
                rankawardinfo.SetActive(false);
                armyBossRankCurLabel.SetActive(false);
                // The countdown label is not touched here; UpdateCrossPKRankingInfoListCell shows
                // or hides it depending on IsCrossPKDay.
                crossPKPointNum.gameObject.SetActive(true);
                TotalProgressText.gameObject.SetActive(false);
                TotalStarsText.gameObject.SetActive(false);
                SendGetMultiserverKofListMsg(0);
                break;
        }
    }
     // 翻页
    public void GotoNextPage()
    {
        // Only a full page can have a following page; fewer than ten rows means the board has
        // ended.
        if (curPageNotsNum >= 10)
        {
            // The start rank must open a ten-row block (1, 11, 21 and so on) and must not be the
            // last block, which starts at allRankingNum - 9: 41 when the cap is 50, 21 when it is
            // 30.
            if (curPageStarIndex % 10 == 1 && curPageStarIndex != (allRankingNum - 9))//分页之后
            {
                // Zero-based number of the following page: from start rank 11, 11 / 10 + 1 = 2,
                // which asks for ranks 21 to 30.
                int nowPageNum = curPageStarIndex / totalIndex + 1;
                GotoNewPage(nowPageNum);
            }
        }
    }

    public void GotoLastPage()
    {
        // A start rank of 1 is the first page, so nothing is requested.
        if (curPageStarIndex >= 2)
        {
            // Zero-based number of the preceding page: from start rank 21, (21 - 2) / 10 = 1 asks
            // for ranks 11 to 20, and from 11 the result is 0, the first page.
            int tmpPageNum = (curPageStarIndex - 2) / totalIndex;
            GotoNewPage(tmpPageNum);
        }
    }

    public void GotoNewPage(int pageNum)
    {
        // Sends the page request for the current board; boards without paging, such as the
        // turntable, army, OneVsThousand and rule tabs, fall through and send nothing.
        switch (curType)
        {
            case RANKINGTYPE.FinishRanking:
                SendGetFinishRankingMsg(pageNum);
                break;
            case RANKINGTYPE.StarRanking:
                SendGetStarRankingMsg(pageNum);
                break;
            case RANKINGTYPE.GrabGrain:
                SendGetGrabGrainRankingMsg(pageNum);
                break;
            case RANKINGTYPE.BossHuntRenownRanking:
                SendHuntingRankingMsg(1,pageNum); 
                break;
            case RANKINGTYPE.BossHuntKillRanking:
                SendHuntingRankingMsg(2, pageNum); 
                break;
            case RANKINGTYPE.TurnTableRanking:

                break;
            case RANKINGTYPE.SceneStartRanking:
                SendSceneInfoMessage(1,pageNum);
                break;
            case RANKINGTYPE.SceneProgressRanking:
                SendSceneInfoMessage(2,pageNum);
                break;
            case RANKINGTYPE.CampaignRanking:
                SendCampaignSceneInfoMessage(pageNum);
                break;
            case RANKINGTYPE.JJcRanking:
                SendJJcRankingInfoMessage(pageNum);
                break;
            case RANKINGTYPE.CrossPKRanking:
                SendGetMultiserverKofListMsg(pageNum);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Every frame, shows the previous-page tip when a later page is loaded and the scroll bar sits
    /// at its top, and shows the next-page tip when the bar sits at its bottom and GotoNextPage
    /// would find a following page. Every path that does not meet its conditions hides the tip,
    /// activating or deactivating only when the state actually changes.
    /// </summary>
    void Update()
    {
        if (curPageStarIndex > 1)
        {
            if (infoBar.value == 0)
            {
                // barSize must be under the threshold for the page's row count, so a page whose
                // rows all fit in view shows no tip; with a full page of 10 the threshold is 0.37.
                if (infoBar.barSize < showLastSize[curPageNotsNum])
                {
                    //显示上一页提示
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
            }
            else
            {
                if (lastPageTip.activeSelf)
                {
                    lastPageTip.SetActive(false);
                }
            }
        }
        else
        {
            if (lastPageTip.activeSelf)
            {
                lastPageTip.SetActive(false);
            }
        }
        // Same full-page and start-rank test as GotoNextPage, so the tip never offers a page that
        // the page change would not load.
        if (curPageNotsNum >= 10)
        {
            if (curPageStarIndex % 10 == 1 && curPageStarIndex != (allRankingNum - 9))//分页之后
            {
                if (infoBar.value == 1)
                {
                    if (infoBar.barSize < showNextSize[curPageNotsNum])
                    {
                        //显示下一页提示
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
                else
                {
                    if (nextPageTip.activeSelf)
                    {
                        nextPageTip.SetActive(false);
                    }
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
        else
        {
            if (nextPageTip.activeSelf)
            {
                nextPageTip.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Turns a scroll to either end into a page change, using the same bar value and size
    /// thresholds as the tips in Update; GotoNextPage and GotoLastPage then recheck whether a
    /// neighbouring page exists. The request is asynchronous, so the rows change only when the
    /// reply arrives.
    /// </summary>
    public void TestChangePage()
    {
        if (infoBar.value == 1)
        {
            if (infoBar.barSize < showNextSize[curPageNotsNum])
            {
                //显示下一页
                GotoNextPage();
            }
        }
        if (infoBar.value == 0)
        {
            if (infoBar.barSize < showLastSize[curPageNotsNum])
            {
                //显示上一页
                GotoLastPage();
            }
        }
    }

    /// <summary>
    /// 更新任务排行榜信息
    /// </summary>
    public void UpdateRankingInfoListCell()
    {
        // Serves both task boards: curType selects the finish or star list and which count each
        // row shows; for any other curType the list stays empty and every row becomes a
        // placeholder.
        List<BoundTaskLeaderBoardInfo> chooseList = new List<BoundTaskLeaderBoardInfo>();
        if (curType == RANKINGTYPE.FinishRanking)
        {
            chooseList = finishInfoList;
            // The player's own rank is shown only between 1 and 200; 0 or anything above shows the
            // unranked text.
            if (Player.Instance.bountyFinishIndex <= 200 && Player.Instance.bountyFinishIndex != 0)
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.bountyFinishIndex.ToString() + DataTableManager.Instance.GetTxtDataByID(80089);
            }
            else
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80769);
            }
        }
        else if (curType == RANKINGTYPE.StarRanking)
        {
            chooseList = starInfoList;
            if (Player.Instance.bountyStarIndex <= 200 && Player.Instance.bountyStarIndex != 0)
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.bountyStarIndex.ToString() + DataTableManager.Instance.GetTxtDataByID(80089);
            }
            else
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80769);
            }
        }

        // Every row pool shares infoGrid, so the other boards' rows are hidden before this board's
        // rows are filled.
        for (int i = 0; i < lkkInfoCellList.Count; i++)
        {
            lkkInfoCellList[i].SetActive(false);
        }
        for (int i = 0; i < ABRInfoCellList.Count; i++)
        {
            ABRInfoCellList[i].SetActive(false);
        }
        for (int i = 0; i < crossPKCellList.Count; i++)
        {
            crossPKCellList[i].SetActive(false);
        }
        for (int i = 0; i < infoCellList.Count; i++)
        {
            infoCellList[i].SetActive(false);
        }
        // Always fills exactly totalIndex rows, turning indices past the received list into
        // placeholders, so the grid keeps a fixed length. Shown rank is the page's start rank plus
        // the row index: start 21 and row 4 give rank 25.
        for (int i = 0; i < totalIndex; i++)
        {
            BountyRankingInfoPrefab prefab = infoCellList[i].transform.Find("BountyRankingInfoCell").GetComponent<BountyRankingInfoPrefab>();
            if (chooseList.Count > i)
            {
                int num = 0;
                int battlePoint = 0;
                if (curType == RANKINGTYPE.FinishRanking)
                {
                    num = chooseList[i].tasknum;
                    battlePoint = chooseList[i].battlePoint;
                }
                else
                {
                    num = chooseList[i].starnum;
                    battlePoint = chooseList[i].battlePoint;
                }
                // pro arrives as a numeric string; int.Parse throws on anything else, which would
                // stop the redraw partway through the rows.
                ENUM_PROFESSION pro = ((ENUM_PROFESSION)(int.Parse(chooseList[i].pro)));
                prefab.UpdateInfo(curType,
                    i + curPageStarIndex,
                    chooseList[i].roleId,
                    chooseList[i].roleName,
                    chooseList[i].viplevel,
                    num,
                    battlePoint,
                    string.Empty,
                    pro,chooseList[i].fashion_id,1
                    );

            }
            else
            {
                //没有的情况
                prefab.SetNotInfo(i + curPageStarIndex);
            }

            infoCellList[i].SetActive(true);
        }
        // Reposition lays out the newly activated rows, and ResetPosition returns the scroll view
        // to its starting position for the new page.
        infoGrid.Reposition();
        infoView.ResetPosition();
    }

    /// <summary>
    /// 更新运粮排行榜列表
    /// </summary>
    public void UpdateGrabGrainInfoListCell()
    {
        List<TransportationFoodDate> chooseList = new List<TransportationFoodDate>();
        if (curType == RANKINGTYPE.GrabGrain)
        {
            chooseList = grabGrainInfoList;
            // A ranked player, 1 to 200, sees the rank plus the reward it earns; 0 or above 200
            // hides the reward group.
            if (Player.Instance.PPTL.myGrabGrainIndex <= 200 && Player.Instance.PPTL.myGrabGrainIndex != 0)
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.PPTL.myGrabGrainIndex.ToString() + DataTableManager.Instance.GetTxtDataByID(80089);
                rankawardinfo.SetActive(true);
                // transportationfoodaward is read as ascending rank thresholds: entry i covers
                // ranks from its own index up to the next entry's index minus one, and the last
                // entry only closes the band before it. With indices 1, 4, 11, 21, rank 6 falls in
                // 4 to 10 and takes entry 1's point and itemnum, while rank 21 or beyond gets
                // zero.
                int maxNum = GameConfigManager.gameConfig.transportationfoodaward.Count;
                int nowNum0 = 0;
                int nowNum1 = 0;
                for (int i = 0; i < maxNum-1; i++)
                {
                    // The same test on every pass: a rank at or beyond the last threshold stops
                    // the search with zero rewards.
                    if (Player.Instance.PPTL.myGrabGrainIndex >= GameConfigManager.gameConfig.transportationfoodaward[maxNum-1].index)
                    {
                        nowNum0 = 0;
                        nowNum1 = 0;
                        break;
                    }
                    if (Player.Instance.PPTL.myGrabGrainIndex >= GameConfigManager.gameConfig.transportationfoodaward[i].index && Player.Instance.PPTL.myGrabGrainIndex < GameConfigManager.gameConfig.transportationfoodaward[i+1].index)
                    {
                        nowNum0 = GameConfigManager.gameConfig.transportationfoodaward[i].point;
                        nowNum1 = GameConfigManager.gameConfig.transportationfoodaward[i].itemnum;
                    }
                }
                awardS1.spriteName = "Main_Icon_Weiwang";
                awardS2.spriteName = "UI_Main_PeiYang_DanYao";
                awardL1.text = nowNum0.ToString();
                awardL2.text = nowNum1.ToString();
            }
            else
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80769);
                rankawardinfo.SetActive(false);
            }
        }

        for (int i = 0; i < lkkInfoCellList.Count; i++)
        {
            lkkInfoCellList[i].SetActive(false);
        }
        for (int i = 0; i < ABRInfoCellList.Count; i++)
        {
            ABRInfoCellList[i].SetActive(false);
        }
        for (int i = 0; i < crossPKCellList.Count; i++)
        {
            crossPKCellList[i].SetActive(false);
        }

        for (int i = 0; i < infoCellList.Count; i++)
        {
            infoCellList[i].SetActive(false);
        }
        for (int i = 0; i < totalIndex; i++)
        {
            BountyRankingInfoPrefab prefab = infoCellList[i].transform.Find("BountyRankingInfoCell").GetComponent<BountyRankingInfoPrefab>();
            if (chooseList.Count > i)
            {
                ENUM_PROFESSION pro = ((ENUM_PROFESSION)(int.Parse(chooseList[i].pro)));
                // The amount shown is the sum of the two food fields of the entry.
                int num = chooseList[i].foodnum + chooseList[i].constfoodnum;
                prefab.UpdateInfo(curType,
                    i + curPageStarIndex,
                    chooseList[i].rolemongoid,
                    chooseList[i].name,
                    chooseList[i].viplevel,
                    num,
                    chooseList[i].battlepoint,
                    string.Empty,
                    pro, chooseList[i].fashion_id,1
                    );

            }
            else
            {
                //没有的情况
                prefab.SetNotInfo(i + curPageStarIndex);
            }

            infoCellList[i].SetActive(true);
        }
        infoGrid.Reposition();
        infoView.ResetPosition();
    }

    /// <summary>
    /// 更多新场景信息
    /// </summary>
    public void UpdateSceneRankingInfoListCell()
    {
        List<SceneRankingInfo> chooseList = new List<SceneRankingInfo>();
        int TotalStarNum = 0;
        if (curType == RANKINGTYPE.SceneStartRanking)
        {
            chooseList = sceneStartInfo;
            // Total stars are summed from the player's own data over the first NormalChapterNum
            // chapters, not taken from the reply.
            for (int i = 0; i < GameConfigManager.gameConfig.NormalChapterNum; i++)
            {
                TotalStarNum += Player.Instance.GetChapterStar(i);
            }
            // The scene boards use a cutoff of 50 for the own-rank line, where the task boards use
            // 200.
            if (Player.Instance.SceneStartIndex <= 50 && Player.Instance.SceneStartIndex != 0)
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.SceneStartIndex.ToString() + DataTableManager.Instance.GetTxtDataByID(80089);
                TotalStarsText.text = TotalStarNum.ToString();
            }
            else
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80769);
                TotalStarsText.text = TotalStarNum.ToString();
            }
        }
        else if (curType == RANKINGTYPE.SceneProgressRanking)
        {
            chooseList = sceneProgressInfo;
            int chapterNum = 0;
            int gateNum = 0;
            // MainProgerss is split with 32 gates per chapter, and an exact multiple is shown as
            // the last gate of the previous chapter. 40 gives chapter 2 gate 8; 64 first gives
            // chapter 3 gate 0, which becomes chapter 2 gate 32; 0 ends as chapter 0 gate 0.
            TotalProgressNum = Player.Instance.MainProgerss;
            chapterNum = TotalProgressNum / 32 + 1;
            gateNum = TotalProgressNum % 32;
            if (chapterNum == 0)
            {
                chapterNum = (TotalProgressNum / 32) + 1;
            }
            if (TotalProgressNum % 32 == 0)
            {
                chapterNum -= 1;
            }
            if (TotalProgressNum > 0 && gateNum == 0)
            {
                gateNum = 32;
            }
            if (Player.Instance.SceneProgressIndex <= 50 && Player.Instance.SceneProgressIndex != 0)
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.SceneProgressIndex.ToString() + "名";
                TotalProgressText.text = DataTableManager.Instance.GetTxtDataByID(80413) + staticFun.PostNum(chapterNum) + "章" + gateNum.ToString() + "关";
            }
            else
            {
                TotalProgressText.text = DataTableManager.Instance.GetTxtDataByID(80413) + staticFun.PostNum(chapterNum) + "章" + gateNum.ToString() + "关";
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80769);
            }
        }


        for (int i = 0; i < lkkInfoCellList.Count; i++)
        {
            lkkInfoCellList[i].SetActive(false);
        }
        for (int i = 0; i < ABRInfoCellList.Count; i++)
        {
            ABRInfoCellList[i].SetActive(false);
        }
        for (int i = 0; i < crossPKCellList.Count; i++)
        {
            crossPKCellList[i].SetActive(false);
        }

        for (int i = 0; i < infoCellList.Count; i++)
        {
            infoCellList[i].SetActive(false);
        }
        for (int i = 0; i < totalIndex; i++)
        {
            BountyRankingInfoPrefab prefab = infoCellList[i].transform.Find("BountyRankingInfoCell").GetComponent<BountyRankingInfoPrefab>();
            if (chooseList.Count > i)
            {
                int num = 0;
                long BattlePoint = 0;
                // Both scene boards show the same point field; the branches differ only in which
                // list was chosen above.
                if (curType == RANKINGTYPE.SceneStartRanking)
                {
                    num = chooseList[i].point;
                    BattlePoint = chooseList[i].battlePoint;
                }
                else if (curType == RANKINGTYPE.SceneProgressRanking)
                {
                    num = chooseList[i].point;
                    BattlePoint = chooseList[i].battlePoint;
                }
                ENUM_PROFESSION pro = ((ENUM_PROFESSION)(int.Parse(chooseList[i].pro)));
                prefab.UpdateInfo(curType,
                    i + curPageStarIndex,
                    chooseList[i].roleId,
                    chooseList[i].roleName,
                    chooseList[i].viplevel,
                    num,
                    BattlePoint,
                    string.Empty,
                    pro, chooseList[i].fashion_id,1
                    );

            }
            else
            {
                //没有的情况
                prefab.SetNotInfo(i + curPageStarIndex);
            }

            infoCellList[i].SetActive(true);
        }
        infoGrid.Reposition();
        infoView.ResetPosition();
    }

    /// <summary>
    /// 翻牌排行榜
    /// </summary>
    public void UpdateTurnRankingInfoListCell()
    {
        List<TurnRankingPlayer> chooseList = new List<TurnRankingPlayer>();
        if (curType == RANKINGTYPE.TurnTableRanking)
        {
            // Rows come straight from Player.PPTL rather than from a reply stored in this panel,
            // and the own-rank cutoff is 50.
            chooseList = Player.Instance.PPTL.turnTableRankingInfoList;
            if (Player.Instance.PPTL.myluckyRanking > 0 && Player.Instance.PPTL.myluckyRanking <= 50)
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.PPTL.myluckyRanking.ToString() + DataTableManager.Instance.GetTxtDataByID(80089);
            }
            else
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80769);
                // The reward group is hidden only for an unranked player; a ranked player leaves
                // it in whatever state it already had.
                rankawardinfo.SetActive(false);
            }
        }
        // The player's own point total goes into the extra label that ChangePanelType retitled for
        // this board.
        renownAndKill.text = Player.Instance.PPTL.myLuckyturnPoint.ToString();
        // Draws into the table cells under infoTable, which ChangePanelType showed in place of
        // infoGrid, so the grid row pools are not touched here.
        for (int i = 0; i < tableTotalIndex; i++)
        {
            NewRankingInfoPrefab prefab = infoTCellList[i].transform.Find("RankingListInfoCell").GetComponent<NewRankingInfoPrefab>();
            if (chooseList.Count > i)
            {
                int curRank = 0;
                // Style 0 marks the top three absolute ranks: on the first page rows 0 to 2, ranks
                // 1 to 3, get 0 and the rest 1, while a page starting at 11 gives every row 1.
                if (i + curPageStarIndex - 1 < 3)
                {
                    curRank = 0;
                }
                else 
                {
                    curRank = 1;
                }

                prefab.UpdateInfo(curRank, 
                    i + curPageStarIndex,
                    chooseList[i].rolemongoid,
                    chooseList[i].name,
                    chooseList[i].viplevel,
                    chooseList[i].point,
                    chooseList[i].pointtime,
                    (ENUM_PROFESSION)(chooseList[i].pro),
                    chooseList[i].fashionID);
            }
            else
            {
                int curRank = 0;
                // Placeholder rows test only the row index, so the first three placeholders of any
                // page get style 0.
                if (i < 3)
                {
                    curRank = 0;
                }
                else
                {
                    curRank = 1;
                }
                prefab.SetNotInfo(i + curPageStarIndex, curRank);
            }

            infoTCellList[i].SetActive(true);
        }
        infoTable.Reposition();
        infoView.ResetPosition();
    }

    /// <summary>
    /// 军团声威帮
    /// </summary>
    public void UpdateBossArmyRankInfoCell()
    {
        List<ArmybosshuntingInfo> chooseList = new List<ArmybosshuntingInfo>();
        // No paging here: the reply list is shown from rank 1 on.
        chooseList = armyBossRankList;
        // An army ID of "0" is treated as belonging to no army, which shows a fixed text and hides
        // the army labels.
        if (Player.Instance.PLAYERSAVEINFO.armyinfo.armyId == "0")
        {
            infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80993);
            armyBossRankCurLabel.SetActive(false);
        }
        else
        {
            bool isRank = false;
            int curIndex = 0;
            for (int i = 0; i < chooseList.Count; i++)
            {
                // The player's army is found by name, and its rank is its list position plus one;
                // the first match wins.
                if(Player.Instance.PLAYERSAVEINFO.armyinfo.armname == chooseList[i].armyname)
                {
                    isRank = true;
                    curIndex = (i + 1);
                    break;
                }
            }
            if(isRank)
            {
                armyBossRankNum.text = DataTableManager.Instance.GetTxtDataByID(80413) + curIndex + DataTableManager.Instance.GetTxtDataByID(80089);
                armyBossPoint.text = myArmyBossPointNum.ToString();
            }
            else
            {
                armyBossRankNum.text = DataTableManager.Instance.GetTxtDataByID(80769);
                armyBossPoint.text = myArmyBossPointNum.ToString();
            }
            infoCurIndex.text = Player.Instance.PLAYERSAVEINFO.armyinfo.armname;
            armyBossRankCurLabel.SetActive(true);
        }

        for (int i = 0; i < infoCellList.Count; i++)
        {
            infoCellList[i].SetActive(false);
        }
        for (int i = 0; i < lkkInfoCellList.Count; i++)
        {
            lkkInfoCellList[i].SetActive(false);
        }
        for (int i = 0; i < ABRInfoCellList.Count; i++)
        {
            ABRInfoCellList[i].SetActive(false);
        }
        for (int i = 0; i < crossPKCellList.Count; i++)
        {
            crossPKCellList[i].SetActive(false);
        }
        // Always shows three rows, creating army cells on first use; rows past the list become
        // placeholders.
        for (int i = 0; i < 3; i++)
        {
            if (i >= ABRInfoCellList.Count)
            {
                GameObject addGo = GameObject.Instantiate(armyBossRankPrefab) as GameObject;
                infoGrid.AddChild(addGo.transform);		// 可排系列化器件中new_collectCell为其子器件  
                addGo.transform.localScale = Vector3.one;
                ABRInfoCellList.Add(addGo);
            }
            BountyBossRankPrefab prefab = ABRInfoCellList[i].transform.Find("BountyRankingInfoCell").GetComponent<BountyBossRankPrefab>();
            if (i < chooseList.Count)
            {
                prefab.UpdateInfo(i + 1, chooseList[i].point, chooseList[i].armyname);
                ABRInfoCellList[i].SetActive(true);
            }
            else
            {
                //没有的情况
                prefab.SetNotInfo(i + 1);
                ABRInfoCellList[i].SetActive(true);
            }

        }
        infoGrid.Reposition();
        infoView.ResetPosition();
    }

    /// <summary>
    /// 更新捕获排行榜信息
    /// </summary>
    public void UpdateHuntingInfoListCell()
    {
        List<BossHuntingRankInfo> chooseList = new List<BossHuntingRankInfo>();
        if (curType == RANKINGTYPE.BossHuntRenownRanking)
        {
            chooseList = huntingInfoList;
            // The renown board reads pointrank and the kill board reads levelrank, both written by
            // OnHuntingRankingMsgReply.
            if (Player.Instance.PPTL.BHPReply.pointrank <= 200 && Player.Instance.PPTL.BHPReply.pointrank != 0)
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.PPTL.BHPReply.pointrank + DataTableManager.Instance.GetTxtDataByID(80089);
                renownAndKill.gameObject.SetActive(false);
                rankawardinfo.SetActive(true);
                int rankNum = 0;
                // The rank is folded into a data table row: ranks 1 to 3 map to rows 1 to 3, then
                // 4-5 to row 4, 6-10 to 5, 11-30 to 6, 31-50 to 7, 51-100 to 8 and 101-200 to 9,
                // so rank 27 reads row 6.
                if (Player.Instance.PPTL.BHPReply.pointrank <= 3)
                {
                    rankNum = Player.Instance.PPTL.BHPReply.pointrank;
                }
                else if (Player.Instance.PPTL.BHPReply.pointrank <= 5)
                {
                    rankNum = 4;
                }
                else if (Player.Instance.PPTL.BHPReply.pointrank <= 10)
                {
                    rankNum = 5;
                }
                else if (Player.Instance.PPTL.BHPReply.pointrank <= 30)
                {
                    rankNum = 6;
                }
                else if (Player.Instance.PPTL.BHPReply.pointrank <= 50)
                {
                    rankNum = 7;
                }
                else if (Player.Instance.PPTL.BHPReply.pointrank <= 100)
                {
                    rankNum = 8;
                }
                else if (Player.Instance.PPTL.BHPReply.pointrank <= 200)
                {
                    rankNum = 9;
                }
                BossHuntingData data = DataTableManager.Instance.GetBossHuntedDataByID(rankNum);
                // The second reward's icon is resolved through the item table and then the icon
                // table, and is set by a coroutine started on StaticInstance rather than on this
                // panel.
                if (data != null)
                {
                    awardS1.spriteName = "Main_Icon_Guanyin";
                    awardL1.text = data.pointRankNum0.ToString();
                    awardL2.text = data.pointRankNum1.ToString();
                    ItemData itemData = DataTableManager.Instance.GetItemDataByID(data.pointRankID1);
                    IconData iconData = DataTableManager.Instance.GetIconDataByID(itemData.icon);
                    StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, awardS2, iconData.name));
                }
    
            }
            else
            {
                // An unranked player sees their own best value under a renown caption instead of
                // the reward group.
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80769);
                rankawardinfo.SetActive(false);
                renownAndKill.gameObject.SetActive(true);
                renownAndKill.text = Player.Instance.PPTL.BHPReply.pointmax.ToString();
                renownAKillTitle.text = DataTableManager.Instance.GetTxtDataByID(80929) + ":";
            }

        }
        else if (curType == RANKINGTYPE.BossHuntKillRanking)
        {
            chooseList = huntingInfoList;
            if (Player.Instance.PPTL.BHPReply.levelrank <= 200 && Player.Instance.PPTL.BHPReply.levelrank != 0)
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.PPTL.BHPReply.levelrank + DataTableManager.Instance.GetTxtDataByID(80089);
                renownAndKill.gameObject.SetActive(false);
                rankawardinfo.SetActive(true);
                int rankNum = 0;
                // Same banding as the renown branch, using levelrank and the level reward fields
                // of the row.
                if (Player.Instance.PPTL.BHPReply.levelrank <= 3)
                {
                    rankNum = Player.Instance.PPTL.BHPReply.levelrank;
                }
                else if (Player.Instance.PPTL.BHPReply.levelrank <= 5)
                {
                    rankNum = 4;
                }
                else if (Player.Instance.PPTL.BHPReply.levelrank <= 10)
                {
                    rankNum = 5;
                }
                else if (Player.Instance.PPTL.BHPReply.levelrank <= 30)
                {
                    rankNum = 6;
                }
                else if (Player.Instance.PPTL.BHPReply.levelrank <= 50)
                {
                    rankNum = 7;
                }
                else if (Player.Instance.PPTL.BHPReply.levelrank <= 100)
                {
                    rankNum = 8;
                }
                else if (Player.Instance.PPTL.BHPReply.levelrank <= 200)
                {
                    rankNum = 9;
                }
                BossHuntingData data = DataTableManager.Instance.GetBossHuntedDataByID(rankNum);
                if (data != null)
                {
                    awardS1.spriteName = "Main_Icon_Guanyin";
                    awardL1.text = data.levelRankNum0.ToString();
                    awardL2.text = data.levelRankNum1.ToString();
                    ItemData itemData = DataTableManager.Instance.GetItemDataByID(data.levelRankID1);
                    IconData iconData = DataTableManager.Instance.GetIconDataByID(itemData.icon);
                    StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, awardS2, iconData.name));
                }

            }
            else
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80769);
                rankawardinfo.SetActive(false);
                renownAndKill.gameObject.SetActive(true);
                renownAndKill.text = Player.Instance.PPTL.BHPReply.levelmax.ToString();
                renownAKillTitle.text = DataTableManager.Instance.GetTxtDataByID(80786) + ":";
            }
        }

        for (int i = 0; i < lkkInfoCellList.Count; i++)
        {
            lkkInfoCellList[i].SetActive(false);
        }
        for (int i = 0; i < ABRInfoCellList.Count; i++)
        {
            ABRInfoCellList[i].SetActive(false);
        }
        for (int i = 0; i < crossPKCellList.Count; i++)
        {
            crossPKCellList[i].SetActive(false);
        }

        for (int i = 0; i < infoCellList.Count; i++)
        {
            infoCellList[i].SetActive(false);
        }
        for (int i = 0; i < totalIndex; i++)
        {
            int pointrank = 0;
            long battlepoint = 0;
            BountyRankingInfoPrefab prefab = infoCellList[i].transform.Find("BountyRankingInfoCell").GetComponent<BountyRankingInfoPrefab>();
            if (chooseList.Count > i)
            {
                if (curType == RANKINGTYPE.BossHuntRenownRanking)
                {
                    pointrank = chooseList[i].pointmax;
                    battlepoint = chooseList[i].battlepoint;
                }
                else if (curType == RANKINGTYPE.BossHuntKillRanking)
                {
                    pointrank = chooseList[i].levelmax;
                    battlepoint = chooseList[i].battlepoint;
                }

                // A row whose pro is null gets no UpdateInfo call but is still activated below, so
                // it keeps the content it showed last.
                if (chooseList[i].pro != null)
                {
                    ENUM_PROFESSION pro = ((ENUM_PROFESSION)(int.Parse(chooseList[i].pro)));
                    prefab.UpdateInfo(curType,
                        i + curPageStarIndex,
                        chooseList[i].rolemongoid,
                        chooseList[i].rolename,
                        chooseList[i].viplevel,
                        pointrank,
                        battlepoint,
                        string.Empty,
                        pro, chooseList[i].fashion_id,1
                        );
                }

            }
            else
            {
                //没有的情况
                prefab.SetNotInfo(i + curPageStarIndex);
            }

            infoCellList[i].SetActive(true);
        }
        infoGrid.Reposition();
        infoView.ResetPosition();
    }
   
    /// <summary>
    /// 更新小兵绝灭战排行榜信息
    /// </summary>
    public void UpdateCampaignSceneRankingInfoListCell()
    {
        List<CampaignSceneRankingInfo> chooseList = new List<CampaignSceneRankingInfo>();
        if (curType == RANKINGTYPE.CampaignRanking)
        {
            chooseList = campaignProgressInfo;
            // Own rank is shown only between 1 and 50; rows show each entry's process value as
            // their count.
            if (Player.Instance.CampaignProcessIndex <= 50 && Player.Instance.CampaignProcessIndex != 0)
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.CampaignProcessIndex + DataTableManager.Instance.GetTxtDataByID(80089);
            }
            else
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80769);
            }
        }
        for (int i = 0; i < lkkInfoCellList.Count; i++)
        {
            lkkInfoCellList[i].SetActive(false);
        }
        for (int i = 0; i < ABRInfoCellList.Count; i++)
        {
            ABRInfoCellList[i].SetActive(false);
        }
        for (int i = 0; i < crossPKCellList.Count; i++)
        {
            crossPKCellList[i].SetActive(false);
        }

        for (int i = 0; i < infoCellList.Count; i++)
        {
            infoCellList[i].SetActive(false);
        }
        for (int i = 0; i < totalIndex; i++)
        {
            BountyRankingInfoPrefab prefab = infoCellList[i].transform.Find("BountyRankingInfoCell").GetComponent<BountyRankingInfoPrefab>();
            if (chooseList.Count > i)
            {
                int num = 0;
                int battlePoint = 0;
                // process and battlePoint are taken as they are from the entry, with no
                // board-specific choice.
                num = chooseList[i].process;
                battlePoint = chooseList[i].battlePoint;
                ENUM_PROFESSION pro = ((ENUM_PROFESSION)(int.Parse(chooseList[i].pro)));
                prefab.UpdateInfo(curType,
                    i + curPageStarIndex,
                    chooseList[i].roleId,
                    chooseList[i].roleName,
                    chooseList[i].viplevel,
                    num,
                    battlePoint,
                    string.Empty,
                    pro,chooseList[i].fashion_id,1
                    );

            }
            else
            {
                //没有的情况
                prefab.SetNotInfo(i + curPageStarIndex);
            }

            infoCellList[i].SetActive(true);
        }
        infoGrid.Reposition();
        infoView.ResetPosition();
    }

    /// <summary>
    /// 1vs1888更新
    /// </summary>
    public void UpdateLkkRankInfoListCell()
    {
        List<Messages.lkkiousenInfo> chooseList = new List<Messages.lkkiousenInfo>();
        // This board has no own-rank line and no paging: rows 1 to LkkitousenMax are always drawn,
        // regardless of curPageStarIndex.
        chooseList = lkkRankInfoList;
    
        //隐藏所有的ui格子
        for (int i = 0; i < ABRInfoCellList.Count; i++)
        {
            ABRInfoCellList[i].SetActive(false);
        }
        //隐藏所有的ui格子
        for (int i = 0; i < infoCellList.Count; i++)
        {
            infoCellList[i].SetActive(false);
        }
        //隐藏所有的ui格子
        for (int i = 0; i < lkkInfoCellList.Count; i++)
        {
            lkkInfoCellList[i].SetActive(false);
        }
        for (int i = 0; i < crossPKCellList.Count; i++)
        {
            crossPKCellList[i].SetActive(false);
        }

        //显示排行榜
        for (int i = 0; i < DataTableManager.Instance.LkkitousenMax; i++)
        {
            // Cells are created lazily the first time a row index needs one.
            if (i >= lkkInfoCellList.Count)
            {
                //添加一个UI格子
                GameObject addGo = GameObject.Instantiate(lkkRankPrefab) as GameObject;
                infoGrid.AddChild(addGo.transform);		// 可排系列化器件中new_collectCell为其子器件  
                addGo.transform.localScale = Vector3.one;
                lkkInfoCellList.Add(addGo);
            }
            //1vs1888只有 虚位以待和不虚位以待ui格子
            int index = -1;//查询有没有通关1888
            // Row i shows the entry whose passMax equals i + 1, found by a linear search in which
            // the first match wins, so the server's list order does not matter. An entry with
            // passMax 3 fills the third row, and a pass level no entry reached shows a
            // placeholder.
            if (chooseList != null)
            {
                for (int j = 0; j < chooseList.Count; j++)
                {
                    if (chooseList[j].passMax == i + 1)
                    {
                        index = j;
                        break;
                    }
                }
            }
            if (index == -1)
            {
                //没有的情况
                lkkInfoCellList[i].transform.Find("BountyRankingInfoCell").GetComponent<BountyLkkRankingPrefab>().SetNotInfo(i + 1);
            }
            else
            {
                // The sex field is cast to ENUM_PROFESSION and passed where the other boards pass
                // their profession value.
                lkkInfoCellList[i].transform.Find("BountyRankingInfoCell").GetComponent<BountyLkkRankingPrefab>().UpdateInfo(i + 1,
                                                                             chooseList[index].rolemogoID, chooseList[index].rolername, chooseList[index].viplevel, chooseList[index].battleScore,
                                                                             chooseList[index].passTime, (ENUM_PROFESSION)chooseList[index].sex, chooseList[index].fashion);
            }
            //显示
            lkkInfoCellList[i].SetActive(true);
        }
        infoGrid.Reposition();
        infoView.ResetPosition();
    }


    /// <summary>
    /// 坚固城排行榜
    /// </summary>
    public void UpdateJJcRankingInfoListCell()
    {
        List<JJcSceneRankingInfo> chooseList = new List<JJcSceneRankingInfo>();
        if (curType == RANKINGTYPE.JJcRanking)
        {
            chooseList = jjcRankInfo;
            // Own rank is shown only between 1 and 50.
            if (Player.Instance.JJcRankingIndex <= 50 && Player.Instance.JJcRankingIndex != 0)
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.JJcRankingIndex + DataTableManager.Instance.GetTxtDataByID(80089);
            }
            else
            {
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80769);
            }
        }
        for (int i = 0; i < ABRInfoCellList.Count; i++)
        {
            ABRInfoCellList[i].SetActive(false);
        }

        for (int i = 0; i < infoCellList.Count; i++)
        {
            infoCellList[i].SetActive(false);
        }
        for (int i = 0; i < lkkInfoCellList.Count; i++)
        {
            lkkInfoCellList[i].SetActive(false);
        }
        for (int i = 0; i < crossPKCellList.Count; i++)
        {
            crossPKCellList[i].SetActive(false);
        }
        for (int i = 0; i < totalIndex; i++)
        {
            BountyRankingInfoPrefab prefab = infoCellList[i].transform.Find("BountyRankingInfoCell").GetComponent<BountyRankingInfoPrefab>();
            if (chooseList.Count > i)
            {
                int num = 0;
                int battlePoint = 0;
                // Rows pass the entry's index as the count, its armyName as the text and its type
                // as the final argument, where the other boards pass an empty string and 1.
                num = chooseList[i].index;
                battlePoint = chooseList[i].battlePoint;
                ENUM_PROFESSION pro = ((ENUM_PROFESSION)(int.Parse(chooseList[i].pro)));
                prefab.UpdateInfo(curType,
                    i + curPageStarIndex,
                    chooseList[i].roleId,
                    chooseList[i].roleName,
                    chooseList[i].viplevel,
                    num,
                    battlePoint,
                    chooseList[i].armyName,
                    pro, chooseList[i].fashion_id,chooseList[i].type
                    );

            }
            else
            {
                //没有的情况
                prefab.SetNotInfo(i + curPageStarIndex);
            }

            infoCellList[i].SetActive(true);
        }
        infoGrid.Reposition();
        infoView.ResetPosition();
    }

    /// <summary>
    /// 跨服排行榜
    /// </summary>
    public void UpdateCrossPKRankingInfoListCell()
    {
        List<MultiserverKofRankInfo> chooseList = new List<MultiserverKofRankInfo>();
        if (curType == RANKINGTYPE.CrossPKRanking)
        {
            chooseList = multiserverKofRankInfo;
            infoCurIndex.gameObject.SetActive(true);
            crossPKPointNumLabel.text = DataTableManager.Instance.GetTxtDataByID(80521) + "：";
            crossPKNextRankTimeLabel.text = DataTableManager.Instance.GetTxtDataByID(81024) + "：";
            // Point and rank come from Player only while CrossPkPanel exists; otherwise the labels
            // show 0 and the unranked text. The rank cutoff is 200.
            if (CrossPkPanel.instance != null)
            {
                crossPKPointNum.text = Player.Instance.MyJiFen.ToString();
                if (Player.Instance.MyRank > 0 && Player.Instance.MyRank <= 200)
                {
                    infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.MyRank + DataTableManager.Instance.GetTxtDataByID(80089);
                }
                else
                {
                    infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80769);
                }
                
            }
            else
            {
                crossPKPointNum.text = "0";
                infoCurIndex.text = DataTableManager.Instance.GetTxtDataByID(80769);
                
            }

            // The countdown is cancelled before being restarted, so repeated redraws never stack
            // two repeating invokes; it ticks once a second starting immediately.
            if (Player.Instance.IsCrossPKDay())
            {
                base.CancelInvoke("UpdateCrossPKRankTime");
                crossPKNextRankTime.gameObject.SetActive(true);
                base.InvokeRepeating("UpdateCrossPKRankTime", 0, 1.0f);
            }
            else
            {
                base.CancelInvoke("UpdateCrossPKRankTime");
                crossPKNextRankTime.gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < lkkInfoCellList.Count; i++)
        {
            lkkInfoCellList[i].SetActive(false);
        }
        for (int i = 0; i < ABRInfoCellList.Count; i++)
        {
            ABRInfoCellList[i].SetActive(false);
        }
        for (int i = 0; i < crossPKCellList.Count; i++)
        {
            crossPKCellList[i].SetActive(false);
        }

        for (int i = 0; i < infoCellList.Count; i++)
        {
            infoCellList[i].SetActive(false);
        }
        // Draws up to crossPKTotalIndex rows, creating cross-server cells on first use.
        for (int i = 0; i < crossPKTotalIndex; i++)
        {
            if (i >= crossPKCellList.Count)
            {
                GameObject addGo = GameObject.Instantiate(crossPKRankPrefab) as GameObject;
                infoGrid.AddChild(addGo.transform);
                addGo.transform.localScale = Vector3.one;
                crossPKCellList.Add(addGo);
            }
            CrossPKRankingInfoPrefab prefab = crossPKCellList[i].transform.Find("CrossPKRankingInfoCell").GetComponent<CrossPKRankingInfoPrefab>();
            if (chooseList.Count > i)
            {
                string severServerID = string.Empty;
                List<ServerInfo> sList = Login_SelectServer.Instance.serverInfos;
                // The server ID becomes a bracketed display name; an ID missing from the server
                // list yields empty brackets.
                severServerID = "[" + ServerID2Name(chooseList[i].serverID) + "]";

                
                // roleSex is parsed as the profession value passed to the row, and int.Parse
                // throws on a non-numeric string.
                ENUM_PROFESSION pro = ((ENUM_PROFESSION)(int.Parse(chooseList[i].roleSex)));
                prefab.UpdateInfo(curType,
                    i + curPageStarIndex,
                    chooseList[i].roleMongoId,
                    chooseList[i].roleName,
                    chooseList[i].vipLevel,
                    chooseList[i].point,
                    chooseList[i].battlePoint,
                    chooseList[i].killNum,
                    severServerID,
                    pro, chooseList[i].fashionId
                    );

            }
            else
            {
                //没有的情况
                prefab.SetNotInfo(i + curPageStarIndex);
            }

            crossPKCellList[i].SetActive(true);
        }
        infoGrid.Reposition();
        infoView.ResetPosition();
    }

    /// <summary>
    /// Ticks once a second through InvokeRepeating while the cross-server board is up, and cancels
    /// itself as soon as the panel is hidden.
    /// </summary>
    void UpdateCrossPKRankTime()
    {
        if (!IsShow())
        {
            base.CancelInvoke("UpdateCrossPKRankTime");
            return;
        }
        // The countdown is measured against server time, not the device clock.
        System.DateTime curTime = ServersTimeManage.Instance.GetCurServersTime();
        if (crossPKRankTime > curTime)
        {
            System.TimeSpan ts = crossPKRankTime - curTime;

            // Only the Minutes and Seconds parts of the span are formatted, each padded to two
            // digits: 4 minutes 7 seconds gives 04:07, and 1 hour 5 minutes 3 seconds gives 05:03
            // because hours are not shown.
            string minString;
            if (ts.Minutes < 10)
            {
                minString = "0" + ts.Minutes;
            }
            else
            {
                minString = ts.Minutes.ToString();
            }

            string secondString;
            if (ts.Seconds < 10)
            {
                secondString = "0" + ts.Seconds;
            }
            else
            {
                secondString = ts.Seconds.ToString();
            }

            crossPKNextRankTime.text = minString + ":" + secondString;
        }
        else
        {
            // Once the time has passed, the page last requested is fetched again and this timer
            // stops; the reply's redraw restarts it on a cross-server day, counting down to the
            // new time carried by that reply.
            crossPKNextRankTime.text = "00:00";
            SendGetMultiserverKofListMsg(currentCrossPKPage);
            base.CancelInvoke("UpdateCrossPKRankTime");
        }
    }

    /// <summary>
    /// Looks the numeric server ID up in the login server list and returns its name, or an empty
    /// string with an error log when no entry matches. serverInfo is parsed inside the search, so a
    /// non-numeric ID throws whenever the list has an entry to compare.
    /// </summary>
    string ServerID2Name(string serverInfo)
    {
        ServerInfo curServerInfo = new ServerInfo();
        string name = string.Empty;
        List<ServerInfo> curServerInfoList = Login_SelectServer.Instance.serverInfos;
        curServerInfo = curServerInfoList.Find(si => int.Parse(serverInfo) == si.serverID);
        if (curServerInfo != null)
        {
            name = curServerInfo.serverName;
        }
        else
        {
            Debug.LogError("找不到对应的服务器名称！");
        }
        
        return name;
    }
    #endregion

    #region rankingAward
    /// <summary>
    /// 添加实例化预设列表
    /// </summary>
    public void AddRankingPrefabGoList()
    {
        // Each call appends totalIndex more inactive cells to infoGrid, which is why InitPrefab
        // guards it to run once.
        for (int i = 0; i < totalIndex; i++)
        {
            GameObject preFabGo = GameObject.Instantiate(rankingInfoPrefab) as GameObject;
            if (preFabGo != null)
            {
                infoCellList.Add(preFabGo);
                infoGrid.AddChild(preFabGo.transform);		// 可排系列化器件中new_collectCell为其子器件  
                preFabGo.transform.localScale = Vector3.one;
                preFabGo.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 添加实例化预设列表 --新
    /// </summary>
    public void AddRankingPrefabGoListToTable()
    {
        for (int i = 0; i < tableTotalIndex; i++)
        {
            // NGUITools.AddChild instantiates the prefab already parented under infoTable, so no
            // separate parenting step is needed.
            GameObject preFabGo = NGUITools.AddChild(infoTable.gameObject, newRankingInfoPrefab);
            if (preFabGo != null)
            {
                infoTCellList.Add(preFabGo);
                preFabGo.transform.localScale = Vector3.one;
                preFabGo.SetActive(false);
            }
        }
    }

   /// <summary>
   /// Creates seven award cells and parents them straight to bossHuntAwardGrid's transform; unlike
   /// the other pools they are left active.
   /// </summary>
   public void AddBossHuntAwardCellList()
    {
        for (int i = 0; i < 7; i++)
        {
            GameObject preFabGo = GameObject.Instantiate(bossAwardPrefab) as GameObject;
            if (preFabGo != null)
            {
                bossHuntAwardCellList.Add(preFabGo);
                preFabGo.transform.parent = bossHuntAwardGrid.transform;		// 可排系列化器件中new_collectCell为其子器件  
                preFabGo.transform.localScale = Vector3.one;
            }
        }

    }

    /// <summary>
    /// 显示或隐藏排名奖励列表
    /// </summary>
    /// <param name="b"></param>
    public void IsShowRankingAwardCell(bool b)
    {
        // The rule boards share their views, so each rule redraw turns its own pool on and the
        // other two pools off before filling.
        for (int i = 0; i < awardCellList.Count; i++)
        {
            awardCellList[i].SetActive(b);
        }
    }
    
    /// <summary>
    /// 显示或隐藏捕获奖励列表
    /// </summary>
    /// <param name="b"></param>
    public void IsShowHuntRankAwardCell(bool b)
    {
        for (int i = 0; i < huntingAwardCellList.Count; i++)
        {
            huntingAwardCellList[i].SetActive(b);
        }
    }

    /// <summary>
    /// 显示跨服排名排行榜列表
    /// </summary>
    /// <param name="b"></param>
    public void IsShowCrossPKRankAwardCell(bool b)
    {
        for (int i = 0; i < crossPKAwardCellList.Count; i++)
        {
            crossPKAwardCellList[i].SetActive(b);
        }
    }

    /// <summary>
    /// 更新planprefab信息
    /// </summary>
    public void UpdateRankingAwardListCell()
    {
        IsShowRankingAwardCell(true);
        IsShowHuntRankAwardCell(false);
        IsShowCrossPKRankAwardCell(false);
        int index = 0;
        // All cells are hidden again so only the rows filled below end up visible.
        for (int i = 0; i < awardCellList.Count; i++)
        {
            awardCellList[i].SetActive(false);
        }

        // Walks the task reward bands but stops before the last entry; each row covers ranks from
        // the previous entry's index plus one up to its own index. With indices 1, 3, 10, 20 the
        // rows read 1 to 1, 2 to 3 and 4 to 10, and the entry 20 is not drawn.
        foreach (var data in GameConfigManager.gameConfig.bountytask_tasknum_reward)
        {
            if (index >= GameConfigManager.gameConfig.bountytask_tasknum_reward.Count - 1)
            {
                break;
            }
            if (awardCellList.Count > index)
            {
                int rankingMin = GameConfigManager.gameConfig.bountytask_tasknum_reward[index].index;
                int rankingMax = GameConfigManager.gameConfig.bountytask_tasknum_reward[index].index;
                if (index > 0)
                {
                    rankingMin = GameConfigManager.gameConfig.bountytask_tasknum_reward[index - 1].index + 1;
                }
                int popNum = data.point;
                // The second amount comes from bountytask_starnum_reward at the same position, so
                // that list must be at least as long as the rows drawn.
                int score = GameConfigManager.gameConfig.bountytask_starnum_reward[index].point;
                // The final 0 marks these as task reward rows; the grab grain rows pass 1.
                awardCellList[index].transform.Find("BountyRankingAwardCell").GetComponent<BountyRankingAwardPrefab>().UpdateInfo(index, rankingMin, rankingMax, popNum,score,0);
                awardCellList[index].SetActive(true);
            }
            else
            {
                //没有的情况
                AddRankingAwardToList(index);
            }
            index++;
        }
        awardGrid.Reposition();
        awardView.ResetPosition();
    }

    /// <summary>
    /// 更新运粮排行榜列表
    /// </summary>
    public void UpdateGrabGrainAwardListCell()
    {
        IsShowRankingAwardCell(true);
        IsShowHuntRankAwardCell(false);
        IsShowCrossPKRankAwardCell(false);
        int index = 0;
        for (int i = 0; i < awardCellList.Count; i++)
        {
            awardCellList[i].SetActive(false);
        }
        // Each row covers ranks from its own index up to the next entry's index minus one, the
        // opposite pairing to the task rules; with indices 1, 4, 11, 21 the rows read 1 to 3, 4 to
        // 10 and 11 to 20, matching the lookup in UpdateGrabGrainInfoListCell.
        foreach (var data in GameConfigManager.gameConfig.transportationfoodaward)
        {
            if (index >= GameConfigManager.gameConfig.transportationfoodaward.Count - 1)
            {
                break;
            }
            if (awardCellList.Count > index)
            {
                int rankingMin = GameConfigManager.gameConfig.transportationfoodaward[index].index;
                int rankingMax = GameConfigManager.gameConfig.transportationfoodaward[index].index;
                if (index < GameConfigManager.gameConfig.transportationfoodaward.Count)
                {
                    rankingMax = GameConfigManager.gameConfig.transportationfoodaward[index + 1].index - 1;
                }
                int popNum = data.point;
                // point and itemnum are passed as the two reward amounts, with the final flag 1.
                int score = data.itemnum;
                awardCellList[index].transform.Find("BountyRankingAwardCell").GetComponent<BountyRankingAwardPrefab>().UpdateInfo(index, rankingMin, rankingMax, popNum, score,1);
                awardCellList[index].SetActive(true);
            }
            else
            {
                //没有的情况
                AddGrabGrainAwardToList(index);
            }
            index++;
        }
        awardGrid.Reposition();
        awardView.ResetPosition();
    }
    /// <summary>
    /// 更新捕获元宝排行榜列表
    /// </summary>
    public void UpdateHuntingAwardListCell()
    {
        IsShowRankingAwardCell(false);
        IsShowHuntRankAwardCell(true);
        IsShowCrossPKRankAwardCell(false);
        for (int i = 0; i < huntingAwardCellList.Count; i++)
        {
            huntingAwardCellList[i].SetActive(false);
        }
        // Walks boss hunt data rows 1 to allRankingNum and draws only those whose pointRankAward
        // is not -1. allRankingNum is 50 unless ShowByPanelType last opened the JJc board, which
        // leaves it at 30.
        for (int i = 0; i < allRankingNum; i++)
        {
            BossHuntingData data = DataTableManager.Instance.GetBossHuntedDataByID(i + 1);

            if (data.pointRankAward != -1)
            {
                // Cells are matched to row positions by index, and a new one is appended when the
                // pool is shorter.
                if (huntingAwardCellList.Count > i)
                {
                    huntingAwardCellList[i].transform.Find("HuntingRankingAwardCell").GetComponent<HuntingRankingAwardPrefab>().UpdateInfo(i + 1, data);
                    huntingAwardCellList[i].SetActive(true);
                }
                else
                {
                    AddHuntingAwardToList(i + 1, data);
                }
            }
        }

        // These cells sit in awardGrid together with the task and grain rule cells, which were
        // hidden above.
        awardGrid.Reposition();
        awardView.ResetPosition();
    }

    /// <summary>
    /// 添加单个排名奖励ui表格
    /// </summary>
    /// <param name="index"></param>
    public void AddRankingAwardToList(int index)
    {
        GameObject preFabGo = GameObject.Instantiate(rankingAwardPrefab) as GameObject;
        if (preFabGo != null)
        {
            BountyRankingAwardPrefab elementPre = preFabGo.transform.Find("BountyRankingAwardCell").GetComponent<BountyRankingAwardPrefab>();
            awardCellList.Add(preFabGo);
            awardGrid.AddChild(preFabGo.transform);		// 可排系列化器件中new_collectCell为其子器件  
            preFabGo.transform.localScale = Vector3.one;
            // Same band rule as UpdateRankingAwardListCell: from the previous entry's index plus
            // one up to this entry's index.
            int rankingMin = GameConfigManager.gameConfig.bountytask_tasknum_reward[index].index;
            int rankingMax = GameConfigManager.gameConfig.bountytask_tasknum_reward[index].index;
            if (index > 0)
            {
                rankingMin = GameConfigManager.gameConfig.bountytask_tasknum_reward[index - 1].index + 1;
            }
            int popNum = GameConfigManager.gameConfig.bountytask_tasknum_reward[index].point;
            int score = GameConfigManager.gameConfig.bountytask_starnum_reward[index].point;
            elementPre.UpdateInfo(index,rankingMin,rankingMax, popNum,score, 0);
        }
        else
        {
            Debug.LogError("BountyRankingAwardPrefab初始化失败！");
        }
    }

    /// <summary>
    /// 添加运粮排行榜ui表格
    /// </summary>
    /// <param name="index"></param>
    public void AddGrabGrainAwardToList(int index)
    {
        GameObject preFabGo = GameObject.Instantiate(rankingAwardPrefab) as GameObject;
        if (preFabGo != null)
        {
            BountyRankingAwardPrefab elementPre = preFabGo.transform.Find("BountyRankingAwardCell").GetComponent<BountyRankingAwardPrefab>();
            awardCellList.Add(preFabGo);
            awardGrid.AddChild(preFabGo.transform);		// 可排系列化器件中new_collectCell为其子器件  
            preFabGo.transform.localScale = Vector3.one;
            // Same band rule as UpdateGrabGrainAwardListCell, from this entry's index to the next
            // entry's index minus one; its caller only passes positions below the last entry, so
            // index + 1 exists.
            int rankingMin = GameConfigManager.gameConfig.transportationfoodaward[index].index;
            int rankingMax = GameConfigManager.gameConfig.transportationfoodaward[index].index;
            if (index < GameConfigManager.gameConfig.transportationfoodaward.Count)
            {
                rankingMax = GameConfigManager.gameConfig.transportationfoodaward[index + 1].index - 1;
            }
            int popNum = GameConfigManager.gameConfig.transportationfoodaward[index].point;
            int score = GameConfigManager.gameConfig.transportationfoodaward[index].itemnum;
            elementPre.UpdateInfo(index, rankingMin, rankingMax, popNum, score, 1);
        }
        else
        {
            Debug.LogError("BountyRankingAwardPrefab初始化失败！");
        }
    }

    /// <summary>
    /// 添加预设狩猎ui表格
    /// </summary>
    /// <param name="index"></param>
    public void AddHuntingAwardToList(int index,BossHuntingData data)
    {
        // Appends one boss hunt rule cell to awardGrid and fills it from data; a prefab without
        // the expected component gets the cell added but left unfilled, with an error log.
        GameObject preFabGo = GameObject.Instantiate(huntRankAwardPrefab) as GameObject;
        if (preFabGo != null)
        {
            HuntingRankingAwardPrefab huntingPrefab = preFabGo.transform.Find("HuntingRankingAwardCell").GetComponent<HuntingRankingAwardPrefab>();
            huntingAwardCellList.Add(preFabGo);
            awardGrid.AddChild(preFabGo.transform);
            preFabGo.transform.localScale = Vector3.one;
            if (huntingPrefab != null)
            {
                huntingPrefab.UpdateInfo(index,data);
            }
            else
            {
                Debug.LogError("缺少HuntingRankingAwardCell脚本！");
            }
        }
        else
        {
            Debug.LogError("HuntingRankingAwardPrefab初始化失败！");
        }
    }
    #endregion

    #region message
    /// <summary>
    /// 发送完成任务排行榜信息
    /// </summary>
    public void SendGetFinishRankingMsg(int pageNum)
    {
        // Asks the server for one page of the task finish board; pageNum is zero based.
        RequestTaskNumLeaderBoard msg = new RequestTaskNumLeaderBoard();
        msg.pagenum = pageNum;
        NetworkManager.Instance.bountyfinishRankingMsg.SendMessage(msg);
    }

    /// <summary>
    /// On an ok result, stores the page, its first rank, its row count and the player's own rank;
    /// the redraw runs on any result while shown, so a failed reply redraws the previous page.
    /// BountyTaskPanel is asked to refresh in both cases.
    /// </summary>
    public void OnFinishRankingMsgReply(RequestTaskNumLeaderBoardReply reply)
    {
        if (reply.result == "ok")
        {
            curPageStarIndex = reply.pageStartNum;
            // The row count feeds the next-page tests and the tip thresholds.
            curPageNotsNum = reply.leaderboard.Count;
            finishInfoList = reply.leaderboard;
            Player.Instance.bountyFinishIndex = reply.myIndex;
        }
        if (IsShow())
        {
            UpdateRankingInfoListCell();
        }
        // Runs whether or not this panel is shown.
        if ((BountyTaskPanel.Instance))
        {
            BountyTaskPanel.Instance.UpdateRankingInfo();
        }
        
    }

    /// <summary>
    /// 发送获取完成任务星星数量排行榜信息
    /// </summary>
    public void SendGetStarRankingMsg(int pageNum)
    {
        RequestTaskStarNumLeaderBoard msg = new RequestTaskStarNumLeaderBoard();
        msg.pagenum = pageNum;
        NetworkManager.Instance.bountyStarRankingMsg.SendMessage(msg);
    }

    /// <summary>
    /// Same flow as the finish reply, applied to the star board and the player's star rank.
    /// </summary>
    public void OnStarRankingMsgReply(RequestTaskStarNumLeaderBoardReply reply)
    {
        if (reply.result == "ok")
        {
            curPageStarIndex = reply.pageStartNum;
            curPageNotsNum = reply.leaderboard.Count;
            starInfoList = reply.leaderboard;
            Player.Instance.bountyStarIndex = reply.myIndex;
        }
        if (IsShow())
        {
            UpdateRankingInfoListCell();
        }
        if ((BountyTaskPanel.Instance))
        {
            BountyTaskPanel.Instance.UpdateRankingInfo();
        }

    }

    /// <summary>
    /// 发送运粮榜信息
    /// </summary>
    public void SendGetGrabGrainRankingMsg(int pageNum)
    {
        RequestTFRankingListMsg msg = new RequestTFRankingListMsg();
        msg.pagenum = pageNum;
        NetworkManager.Instance.grabGrianRankingMsg.SendMessage(msg);
    }

    /// <summary>
    /// 获取运粮榜信息回调
    /// </summary>
    /// <param name="reply"></param>
    public void OnGrabGrainRankingMsgReply(RequestTFRankingListMsgReply reply)
    {
        // On an ok result, also pushes the player's new rank to GrabGrainPanel; unlike the task
        // replies, nothing outside this panel is refreshed on failure.
        if (reply.result == "ok")
        {
            grabGrainInfoList = reply.rankinglist;
            curPageNotsNum = grabGrainInfoList.Count;
            curPageStarIndex = reply.pageStartNum;
            Player.Instance.PPTL.myGrabGrainIndex = reply.myIndex;
            if ((GrabGrainPanel.Instance))
            {
                GrabGrainPanel.Instance.UpdateMyGrainInfo();
            }
        }
        if (IsShow())
        {
            UpdateGrabGrainInfoListCell();
        }
    }

    /// <summary>
    /// 点击Boss狩猎排行榜
    /// </summary>
    void SendButingBossRankMsg()
    {
        // The army rank request carries no fields.
        GetArmybosshuntingRank reply = new GetArmybosshuntingRank();
        NetworkManager.Instance.getArmyBossRank.SendMessage(reply);
    }

    //军团声威评论
    public void OnBossArmyRankMsgReply(GetArmybosshuntingRankReply reply)
    {
        // No result check: the list and the army's own point total are taken from every reply.
        armyBossRankList = reply.ranklist;
        myArmyBossPointNum = reply.myarmypoint;
        if (IsShow())
        {
            UpdateBossArmyRankInfoCell();
        }
    }

    /// <summary>
    /// 点击Hunting排行榜
    /// </summary>
    public void SendHuntingRankingMsg(int t,int pagenum)
    {
        // t is 1 for the renown board and 2 for the kill board; pagenum is zero based.
        RequestBossRankList msg = new RequestBossRankList();
        msg.type = t;
        msg.pagenum = pagenum;
        NetworkManager.Instance.requestHuntingRank.SendMessage(msg);
    }

    public void OnHuntingRankingMsgReply(RequestBossRankListReply reply)
    {
        if (reply.result == "ok")
        {
            huntingInfoList = reply.ranklist;
            // The returned rank is stored by the board current when the reply arrives, into
            // levelrank for the kill board and pointrank otherwise.
            if (curType == RANKINGTYPE.BossHuntKillRanking)
                Player.Instance.PPTL.BHPReply.levelrank = reply.rank;
            else
                Player.Instance.PPTL.BHPReply.pointrank = reply.rank;
            curPageStarIndex = reply.pageStartNum;
            curPageNotsNum = reply.ranklist.Count;
        }
        if (IsShow())
        {
            UpdateHuntingInfoListCell();
        }
    }

    /// <summary>
    /// 更新捕获战报prefab列表
    /// </summary>
    public void UpdateRenownAwardPrefab(int t)
    {
        // t equal to 1 builds the renown reward list, any other value the kill list. Each entry
        // gets a state: 1 while its threshold is not reached, 2 when already claimed, 0 otherwise.
        if (t == 1)
        {
            // Renown is the hunt cost sum divided by the config divisor and truncated by the int
            // cast, so 2550 / 100 gives 25.
            renownSum= (int)(Player.Instance.PPTL.BHPBossCostSum / GameConfigManager.gameConfig.bosshunting_pointfix);
            infoCurIndex.text = renownSum.ToString();
            List<BossHuntingData> dataList = DataTableManager.Instance.bossHuntPointAwardList;
            awardInfoList.Clear();
            for (int i = 0; i < dataList.Count; i++)
            {
                int stat = 0;
                // Not reached is tested before claimed, so a claimed threshold above the current
                // renown still gets state 1.
                if (renownSum < dataList[i].pointAward)
                    stat = 1;
                else if (Player.Instance.PPTL.BHPReply.pointaward.Contains(dataList[i].pointAward))
                    stat = 2;

                BossHuntingDataEX exData = new BossHuntingDataEX(dataList[i], t,stat);
                awardInfoList.Add(exData);
            }
        }
        else
        {
            infoCurIndex.text = Player.Instance.PPTL.BHPReply.levelmax.ToString();
            List<BossHuntingData> dataList = DataTableManager.Instance.bossHuntLevelAwardList;
            awardInfoList.Clear();
            for (int i = 0; i < dataList.Count; i++)
            {
                int stat = 0;
                // Kill rewards compare against serverlevelmax, while the label above shows the
                // player's own levelmax.
                if (Player.Instance.PPTL.BHPReply.serverlevelmax < dataList[i].levelAward)
                    stat = 1;
                else if (Player.Instance.PPTL.BHPReply.levelaward.Contains(dataList[i].levelAward))
                    stat = 2;

                BossHuntingDataEX exData = new BossHuntingDataEX(dataList[i], t, stat);
                awardInfoList.Add(exData);
            }
        }

        //排序
        awardInfoList.Sort();
        //赋值个数
        bossHuntAwardGrid.maxIndex = awardInfoList.Count -1;
        // Window bound from the sorted list: with 8 entries maxIndex is 7, value is 6 * 110 - 75 =
        // 585, and the window spans -585 to 585. An empty list gives maxIndex -1 and value -295.
        int value = (bossHuntAwardGrid.maxIndex-1) * 110 - 75;
        if (t == 1)
        {
            // The item callback is assigned before ResetWindow and the top callback before
            // UpdateTopChildren, so each is in place before the call that follows it.
            bossHuntAwardGrid.onInitializeItem = UpdateBHRenownPrefabInfo;
            bossHuntAwardGrid.ResetWindow(-value,value);
            bossHuntAwardGrid.onInitTopPrefabs = OnInitBHRTopPrefabs;
            bossHuntAwardGrid.UpdateTopChildren();
            
        }
        else
        {
            bossHuntAwardGrid.onInitializeItem = UpdateBHKillPrefabInfo;
            bossHuntAwardGrid.ResetWindow(-value, value);
            bossHuntAwardGrid.onInitTopPrefabs = OnInitBHKTopPrefabs;
            bossHuntAwardGrid.UpdateTopChildren();
        }
       
    }
    /// <summary>
    /// 更新捕获战报信息
    /// </summary>
    /// <param name="cellPrefab"></param>
    /// <param name="index"></param>
    /// <param name="realIndex"></param>
    public void UpdateBHRenownPrefabInfo(GameObject cellPrefab, int index, int realIndex)
    {
        BossHuntingAwardPrefab preInfo = cellPrefab.transform.Find("ActiveGetAwardCell").GetComponent<BossHuntingAwardPrefab>();
        // A non-negative realIndex is used in preference to index, and the resulting num must be
        // below the list count.
        int num = realIndex >= 0 ? realIndex : index;

        // The cell is refilled only when its stored myId differs from this entry's pointAward, so
        // a cell already showing that entry is left as it is.
        if (preInfo.myId != awardInfoList[awardInfoList.Count - 1 - num].pointAward)
        {
            //因为awardInfoList是反序的，awardInfoList里面是0 1 2 3 4; 滑动的时候 0 1 2是空的，所以index是要取 4 3 2 1 0从4往前开始的
            preInfo.UpdateInfo(1, awardInfoList[awardInfoList.Count - 1 - num]);
        }
    }

    /// <summary>
    /// 更新显赫Boss信息
    /// </summary>
    /// <param name="cellPrefab"></param>
    /// <param name="index"></param>
    /// <param name="realIndex"></param>
    public void UpdateBHKillPrefabInfo(GameObject cellPrefab, int index, int realIndex)
    {
        BossHuntingAwardPrefab preInfo = cellPrefab.transform.Find("ActiveGetAwardCell").GetComponent<BossHuntingAwardPrefab>();
        int num = realIndex >= 0 ? realIndex : index;
        // Same reverse read and skip rule as the renown version, comparing levelAward instead.
        if (preInfo.myId != awardInfoList[awardInfoList.Count - 1 - num].levelAward)
        {
            preInfo.UpdateInfo(2, awardInfoList[awardInfoList.Count - 1 - num]);
        }
    }

    /// <summary>
    /// 初始化顶部预制件（声望奖励）
    /// </summary>
    /// <param name="cellPrefabs"></param>
    public void OnInitBHRTopPrefabs(List<Transform> cellPrefabs)
    {
        // Top cells read awardInfoList from the front in order, the opposite direction to the item
        // callbacks, and there must not be more cells than entries.
        for (int i = 0; i < cellPrefabs.Count; i++)
        {
            BossHuntingAwardPrefab bossHuntingAwardPrefab = cellPrefabs[i].transform.Find("ActiveGetAwardCell").GetComponent<BossHuntingAwardPrefab>();
            bossHuntingAwardPrefab.UpdateInfo(1, awardInfoList[i]);
        }
    }

    /// <summary>
    /// 初始化顶部预制件（击杀奖励）
    /// </summary>
    /// <param name="cellPrefabs"></param>
    public void OnInitBHKTopPrefabs(List<Transform> cellPrefabs)
    {
        // Kill-reward counterpart of OnInitBHRTopPrefabs, filling each top cell with type 2.
        for (int i = 0; i < cellPrefabs.Count; i++)
        {
            BossHuntingAwardPrefab bossHuntingAwardPrefab = cellPrefabs[i].transform.Find("ActiveGetAwardCell").GetComponent<BossHuntingAwardPrefab>();
            bossHuntingAwardPrefab.UpdateInfo(2, awardInfoList[i]);
        }
    }

    /// <summary>
    /// 添加单个奖励ui表格--达成强调
    /// </summary>
    void AddOneAwardPrefabToList()
    {
        // Creates one inactive boss award cell in infoGrid and records it in bossAwardList.
        GameObject preFabGo = GameObject.Instantiate(bossAwardPrefab) as GameObject;
        if (preFabGo != null)
        {
            bossAwardList.Add(preFabGo);
            infoGrid.AddChild(preFabGo.transform);		// 可排系列化器件中new_collectCell为其子器件  
            preFabGo.transform.localScale = Vector3.one;
            preFabGo.SetActive(false);
        }
        else
        {
            Debug.LogError("ActiveGetAwardCellPrefab初始化失败！");
        }
    }

    /// <summary>
    /// 发送捕获战报奖励
    /// </summary>
    public void SendGetBossAwardMessage(int type,int id)
    {
        // type follows the same 1 for renown, 2 for kill convention as UpdateRenownAwardPrefab.
        GetBossAward msg = new GetBossAward();
        msg.type = type;
        msg.awardindex = id;
        NetworkManager.Instance.getBossAward.SendMessage(msg);
    }

    /// <summary>
    /// 获取捕获战报奖励回调消息
    /// </summary>
    /// <param name="reply"></param>
    public void OnGetAwardBossMessageReply(GetBossAwardReply reply)
    {
        // On success the echoed awardindex goes into the claimed list that UpdateRenownAwardPrefab
        // checks each threshold against.
        if (reply.result == "ok")
        {
            // The reply carries the new money total, so the gain is the difference: 1000 before
            // and 1500 in the reply shows 500; a difference of zero or less shows no money entry.
            int oldMoney = Player.Instance.MONEY;
            Player.Instance.SetMoney(reply.money);
            int addMoney = reply.money - oldMoney;
            if (addMoney > 0)
            {
                GetAwardPanel.Instance.SetItemToPanel(CommonItemID.money, addMoney);//铜钱
            }

            // reply.awards is JSON whose items are added to the player, while reply.showItems,
            // parsed next, only lists entries for the reward popup; the two are handled
            // separately.
            TempItemInfos tmpitemInfos = new TempItemInfos();
            tmpitemInfos = JsonReader.Deserialize<TempItemInfos>(reply.awards);
            if (tmpitemInfos != null)
            {
                foreach (ItemSaveInfo info in tmpitemInfos.items)
                {
                    Player.Instance.AddItem(info);
                }
            }

            Awards bagitemInfos = new Awards();
            bagitemInfos = JsonReader.Deserialize<Awards>(reply.showItems);

            if (bagitemInfos != null && bagitemInfos.awards.Length>0)
            {
                for (int i = 0; i < bagitemInfos.awards.Length; i++)
                {
                    GetAwardPanel.Instance.SetItemToPanel(bagitemInfos.awards[i].id, bagitemInfos.awards[i].num);
                }
            }

            // The claimed index is recorded before the list is rebuilt, so that entry comes back
            // with state 2.
            if (reply.type == 1)
            {
                Player.Instance.PPTL.BHPReply.pointaward.Add(reply.awardindex);
            }
            else
            {
                Player.Instance.PPTL.BHPReply.levelaward.Add(reply.awardindex);
            }
            GetAwardPanel.Instance.ShowAwardPanel();
            // Rebuilds the reward list whether or not this panel is shown.
            UpdateRenownAwardPrefab(reply.type);
            if (BossHuntingPanel.Instance != null)
            {
                BossHuntingPanel.Instance.UpdateButtonFlag();
            }
            // Tab flags 0 and 1 are refreshed the same way UpdateBnListCell does for the
            // boss-hunted group.
            if (Player.Instance.CanGetBossRAward())
            {
                SetBnState(0, true);
            }
            else
            {
                SetBnState(0, false);
            }
            if (Player.Instance.CanGetBossKAward())
            {
                SetBnState(1, true);
            }
            else
            {
                SetBnState(1, false);
            }
        }
        else if (reply.result == "errorlevel")
        {
            // Each failure result shows a notice with its own text, with noinfo and noawardinfo
            // sharing one; any other result does nothing.
            if (NoticePanel.Instance != null)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129), 0);
        }
        else if (reply.result == "errortime")
        {
            if (NoticePanel.Instance != null)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80130), 0);
        }
        else if (reply.result == "noinfo")
        {
            if (NoticePanel.Instance != null)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80139), 0);
        }
        else if (reply.result == "haveget")
        {
            if (NoticePanel.Instance != null)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80248), 0);
        }
        else if (reply.result == "noawardinfo")
        {
            if (NoticePanel.Instance != null)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80139), 0);
        }
    }

    public void SendSceneInfoMessage(int type, int page)
    {
        // type 1 is the star board and 2 the progress board, matching how OnGetSceneInfoReply
        // sorts the reply.
        GetSceneRankInfoMsg msg = new GetSceneRankInfoMsg();
        msg.type = type;
        msg.pagenum = page;
        NetworkManager.Instance.getSceneInfo.SendMessage(msg);
    }

    public void OnGetSceneInfoReply(GetSceneRankInfoMsgReply reply)
    {
        if (reply.result == "ok")
        {
            // Any reply type other than 1 is stored as progress data.
            if (reply.type == 1)
            {
                sceneStartInfo = reply.sceneInfo;
                curPageStarIndex = reply.firstindex;
                curPageNotsNum = sceneStartInfo.Count;
                Player.Instance.SceneStartIndex = reply.myRank;
            }
            else
            {
                sceneProgressInfo = reply.sceneInfo;
                curPageStarIndex = reply.firstindex;
                curPageNotsNum = sceneProgressInfo.Count;
                Player.Instance.SceneProgressIndex = reply.myRank;
            }
        }
        if (IsShow())
        {
            UpdateSceneRankingInfoListCell();
        }
    }

    /// <summary>
    /// 发送小兵绝灭战排名信息
    /// </summary>
    public void SendCampaignSceneInfoMessage(int page)
    {
        GetCampaignSceneRankInfoMsg msg = new GetCampaignSceneRankInfoMsg();
        msg.pagenum = page;
        NetworkManager.Instance.getCampaignRankInfo.SendMessage(msg);
    }

    /// <summary>
    /// 发送小兵绝灭战排名信息回调
    /// </summary>
    public void OnGetCampaignSceneInfoReply(GetCampaignSceneRankInfoMsgReply reply)
    {
        if (reply.result == "ok")
        {
            campaignProgressInfo = reply.sceneInfo;
            // firstindex gives the page's first rank, and the row count comes from the received
            // list.
            curPageStarIndex = reply.firstindex;
            curPageNotsNum = campaignProgressInfo.Count;
            Player.Instance.CampaignProcessIndex = reply.myRank;
        }
        if (IsShow())
        {
            UpdateCampaignSceneRankingInfoListCell();
        }
    }

    /// <summary>
    /// 发送1vs1888排名信息
    /// </summary>
    public void SendOneVsthousandRankInfoMessage()
    {
        // The OneVsThousand request carries no page number.
        Messages.GetlkkitousenListMsg msg = new Messages.GetlkkitousenListMsg();
        NetworkManager.Instance.getLkkRankInfo.SendMessage(msg);
    }

    /// <summary>
    /// 发送1vs1888排名信息回调
    /// </summary>
    public void OnGetOneVsThousanRankInfoMsgReply(GetlkkitousenListMsgReply reply)
    {
        if (reply.result == "ok")
        {
            // Only the list is stored; this board has no page start or row count.
            lkkRankInfoList = reply.lkkiouseninfolist;
        }
        if (IsShow())
        {
            UpdateLkkRankInfoListCell();
        }
    }

    /// <summary>
    /// 发送坚固城排行榜
    /// </summary>
    /// <param name="page"></param>
    public void SendJJcRankingInfoMessage(int page)
    {
        GetJJcRankingMsg msg = new GetJJcRankingMsg();
        msg.pagenum = page;
        NetworkManager.Instance.jjcRankingInfo.SendMessage(msg);
    }

    /// <summary>
    /// 接受坚固城排行榜回调
    /// </summary>
    /// <param name="reply"></param>
    public void OnGetJJcRankingInfoReply(GetJJcRankingMsgReply reply)
    {
        if (reply.result == "ok")
        {
            jjcRankInfo = reply.rankInfo;
            // The start rank is derived from the zero-based page, so page 2 gives 21;
            // curPageNotsNum is not updated by this reply.
            curPageStarIndex = reply.pagenum * 10 + 1;
            Player.Instance.JJcRankingIndex = reply.myRank;
        }
        if (IsShow())
        {
            UpdateJJcRankingInfoListCell();
        }
    }

    public void SendGetMultiserverKofListMsg(int pagenum)
    {
        // The zero-based page is kept for the countdown's refresh, while the server receives it
        // plus one, so page 0 is sent as 1.
        currentCrossPKPage = pagenum;
        GetMultiserverKofListMsg msg = new GetMultiserverKofListMsg();
        msg.page = pagenum + 1;     
        NetworkManager.Instance.getMultiserverKofListMsg.SendMessage(msg);
    }

    public void OnGetMultiserverKofListMsgReply(GetMultiserverKofListMsgReply reply)
    {
        if (reply.result == "ok")
        {
            multiserverKofRankInfo = reply.rankList;
            curPageNotsNum = multiserverKofRankInfo.Count;
            // The reply's one-based page gives the start rank: page 2 gives (2 - 1) * 10 + 1 = 11.
            curPageStarIndex = (reply.page - 1) * 10 + 1;
            if (CrossPkPanel.instance != null)
            {
                CrossPkPanel.instance.SetPointRank(reply.pointRank);
            }
            System.DateTime time = new System.DateTime(1970, 1, 1);
            // rankTime is read as seconds counted from the epoch built just above, and the next
            // ranking time adds the config value times 60 seconds: a config value of 30 adds 1800
            // seconds.
            crossPKRankTime = new System.DateTime((reply.rankTime + GameConfigManager.gameConfig.multiserver_kof_rank_time * 60) * System.TimeSpan.TicksPerSecond + time.Ticks);
        }
        if (IsShow())
        {
            UpdateCrossPKRankingInfoListCell();
        }
    }

    /// <summary>
    /// 更新排名规则
    /// </summary>
    public void UpdateCrossPKAwardListCell()
    {
        IsShowRankingAwardCell(false);
        IsShowHuntRankAwardCell(false);
        IsShowCrossPKRankAwardCell(true);
        for (int i = 0; i < crossPKAwardCellList.Count; i++)
        {
            crossPKAwardCellList[i].SetActive(false);
        }

        // Walks data rows by ID from 1 to the row count, skipping missing rows and rows with rank
        // 0 or less. Each row covers from the previous ID's rank plus one to its own rank, so
        // ranks 1, 3, 10 read 1 to 1, 2 to 3 and 4 to 10; when the previous ID is missing the row
        // covers only its own rank.
        for (int i = 0; i < DataTableManager.Instance.multiServerKofData.Count; i++)
        {
            MultiServerKofData data = DataTableManager.Instance.GetMultiServerKofDataByID(i + 1);
            if (data == null)
            {
                continue;
            }
            if (data.rank <= 0)
            {
                continue;
            }
            if (i >= DataTableManager.Instance.multiServerKofData.Count)
            {
                break;
            }
            // Cells are matched to position i, and a new one is appended when the pool is shorter.
            if (crossPKAwardCellList.Count > i)
            {
                int rankingMin = data.rank;
                int rankingMax = data.rank;
                if (i > 0)
                {
                    MultiServerKofData lastData = DataTableManager.Instance.GetMultiServerKofDataByID(i);
                    if (lastData != null)
                    {
                        rankingMin = lastData.rank + 1;
                    }
                }
                if (crossPKAwardCellList.Count > i)
                {
                    crossPKAwardCellList[i].transform.Find("CrossPKRankingAwardCell").GetComponent<CrossPKRankingAwardPrefab>().UpdateInfo(i, rankingMin, rankingMax, data);
                    crossPKAwardCellList[i].SetActive(true);
                }
            }
            else
            {
                //没有的情况
                AddCrossPKAwardToList(i);
            }
        }
        // Lays out crossPKGrid and resets crossPKView, the pair ChangePanelType showed for this
        // board.
        crossPKGrid.Reposition();
        crossPKView.ResetPosition();
    }

    /// <summary>
    /// Appends a cross-server rule cell and fills it from data row i + 1 with the same band rule; a
    /// missing row or one with rank 0 or less leaves the new cell unfilled and logs an error.
    /// </summary>
    public void AddCrossPKAwardToList(int i)
    {
        GameObject preFabGo = GameObject.Instantiate(crossPKRankingAwardPrefab) as GameObject;
        if (preFabGo != null)
        {
            CrossPKRankingAwardPrefab elementPre = preFabGo.transform.Find("CrossPKRankingAwardCell").GetComponent<CrossPKRankingAwardPrefab>();
            crossPKAwardCellList.Add(preFabGo);
            crossPKGrid.AddChild(preFabGo.transform);		// 可排系列化器件中new_collectCell为其子器件  
            preFabGo.transform.localScale = Vector3.one;
            MultiServerKofData data = DataTableManager.Instance.GetMultiServerKofDataByID(i + 1);
            if (data == null || data.rank <= 0)
            {
                Debug.LogError("CrossPKRankingAwardPrefab初始化失败！");
            }
            else
            {
                if (crossPKAwardCellList.Count > i)
                {
                    int rankingMin = data.rank;
                    int rankingMax = data.rank;
                    if (i > 0)
                    {
                        MultiServerKofData lastData = DataTableManager.Instance.GetMultiServerKofDataByID(i);
                        if (lastData != null)
                        {
                            rankingMin = lastData.rank + 1;
                        }
                    }
                    elementPre.UpdateInfo(i, rankingMin, rankingMax, data);
                }
            }
        }
    }
    #endregion
}
