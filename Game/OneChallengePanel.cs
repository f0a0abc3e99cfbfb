/*
 * Drives the challenge list screen: a fixed pool of six OCInfoPrefab cells inside an
 * SGUIWrapContent is bound to the rows from DataTableManager and scrolled to the player's
 * progress. Show builds the pool once, reloads the rows, and sets the wrap's scroll limit and
 * start index from lkkBossProgerss. It then refreshes the remaining-attempts label.
 * BuyLkkBossCount either points the player to a higher VIP level or opens a purchase confirmation,
 * and the server reply, registered in Start, updates gold and the local bought count. After the
 * latest boss is cleared for the first time, its extra award is shown once loading ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Messages;

public class OneChallengePanel : PanelCommon
{
    /// <summary>
    /// Set in Awake; OCInfoPrefab.GoOneChallenge reaches BuyLkkBossCount through it.
    /// </summary>
    public static OneChallengePanel Instance = null;
    public GameObject OneChallengePrefab;
    public SGUIWrapContent contextPanel;
    public UIScrollView sv;
    public UILabel leftTimes;
    public GameObject countFlag;
    public UIScrollBar sb;
    public UILabel txtLabel1;

    private List<OCInfoPrefab> cellList = new List<OCInfoPrefab>();
    /// <summary>
    /// Pool size, also used in the scroll-limit and start-index arithmetic.
    /// </summary>
    private int prefabsNum = 6;
    /// <summary>
    /// Guards createPostGo so the pool is instantiated only once per panel.
    /// </summary>
    private bool initPrefab = false;
    private List<GameObject> postGoList = new List<GameObject>();
    private List<LkkBossData> lkkBossDataList = new List<LkkBossData>();

    public int curSceneID;
    private int curFirstIndex = 0;

    void Awake()
    {      
        txtLabel1.text= DataTableManager.Instance.GetTxtDataByID(80692);
        Instance = this;
    }

    void Start()
    {
        // Replies to attempt purchases arrive through this callback.
        NetworkManager.Instance.buyLkkBossNum.OnTRCallBack = OnBuyLkkBossNumMsgReply;
    }

    /// <summary>
    /// The pool must exist before UpdateInfo binds cells, and base.Show runs before the scroll view
    /// is reset.
    /// </summary>
    public override void Show()
    {
        if (MainMenuPanel.Instance)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.OneChallengePanel;
        }
        createPostGo();
        UpdateInfo();
        base.Show();

        sv.ResetPosition();

        ShowExAwardPanel();
    }

    private void ShowExAwardPanel()
    {
        // Only when the controller flags a first win and the player's progress equals the boss it
        // recorded, so that boss is the furthest one cleared.
        if (OneChallengeController.Instance != null && OneChallengeController.Instance.isFirstWin && Player.Instance.PLAYERSAVEINFO.lkkBossProgerss == OneChallengeController.Instance.LkkBossNum)
        {
            StartCoroutine(ShowExAward());
        }
    }

    IEnumerator ShowExAward()
    {
        // Waits frame by frame until the award panel exists and no loading screen is active.
        while (GetAwardPanel.Instance == null || LoadingPanel.Inst == null || LoadingPanel.Inst.gameObject.activeSelf)
        {
            yield return null;
        }
        // Cleared before showing, so a later Show does not repeat the award.
        OneChallengeController.Instance.isFirstWin = false;
        LkkBossData camSceneData = DataTableManager.Instance.GetLkkBossDataByID(OneChallengeController.Instance.LkkBossNum);
        GetAwardPanel.Instance.SetItemToPanel(CommonItemID.lkkitousenPoint, camSceneData.firstItemNum, false);
        GetAwardPanel.Instance.ShowAwardPanel();
    }

    public void createPostGo()
    {
        if (!initPrefab)
        {
            for (int i = 0; i < prefabsNum; i++)
            {
                
                GameObject go = Instantiate(OneChallengePrefab) as GameObject;

                if (go != null)
                {
                    // Reparented under the wrap content with scale reset to one, since assigning
                    // parent this way keeps the world scale.
                    go.transform.parent = contextPanel.transform;
                    go.transform.localScale = Vector3.one;

                    postGoList.Add(go);

                    OCInfoPrefab cell = go.GetComponent<OCInfoPrefab>();
                    cellList.Add(cell);
                }
            }
            initPrefab = true;
        }
    }

    private void UpdateInfo()
    {
        UpdateInfoList();
        // Scrolling stops four rows past progress until the end is near: with 20 rows, progress 5
        // gives maxIndex 9, and from progress 16 on it is 19, the last row.
        if (Player.Instance.PLAYERSAVEINFO.lkkBossProgerss < lkkBossDataList.Count - prefabsNum + 2)
        {
            contextPanel.maxIndex = Player.Instance.PLAYERSAVEINFO.lkkBossProgerss + prefabsNum - 2;
        }
        else
        {
            contextPanel.maxIndex = lkkBossDataList.Count - 1;
        }
        // The item callback is cleared while the window is reset and the children are placed and
        // filled through onInitPrefabs; it is reassigned only afterwards.
        contextPanel.onInitializeItem = null;
        int wrapMaxHeight = -553;
        contextPanel.ResetWindow(wrapMaxHeight, -wrapMaxHeight);

        // With 20 rows, progress 0 starts at index 0, progress 5 at 4, progress 15 to 18 at 14,
        // and progress 19 or more at 15, which keeps the last rows in view near the end.
        int startIndex;
        if (Player.Instance.PLAYERSAVEINFO.lkkBossProgerss == 0)
        {
            startIndex = 0;
        }
        else
        {
            if (Player.Instance.PLAYERSAVEINFO.lkkBossProgerss > lkkBossDataList.Count - 2)
            {
                startIndex = lkkBossDataList.Count - prefabsNum + 1;
            }
            else if (Player.Instance.PLAYERSAVEINFO.lkkBossProgerss > lkkBossDataList.Count - prefabsNum)
            {
                startIndex = lkkBossDataList.Count - prefabsNum;
            }
            else
            {
                startIndex = Player.Instance.PLAYERSAVEINFO.lkkBossProgerss - 1;
            }
        }

        contextPanel.SetChildrenPosition(startIndex);
        contextPanel.onInitPrefabs = OnInitPost;
        contextPanel.UpdateChildren(startIndex);
        contextPanel.onInitializeItem = UpdatePrefabInfo;

        UpdataLeftTimes();
    }

    /// <summary>
    /// Wrap callback: i1 goes to the cell as its index and i2 picks the data row; calls with
    /// out-of-range values are ignored.
    /// </summary>
    public void UpdatePrefabInfo(GameObject go, int i1, int i2)
    {
        if (i1 < lkkBossDataList.Count && i2 >= 0)
        {
            OCInfoPrefab script = go.GetComponent<OCInfoPrefab>();
            if (go)
            {
                script.OnInit(i1, lkkBossDataList[i2]);
            }
        }
    }

    public void OnInitTopPost(List<Transform> goList)
    {
        InitTopPost(goList, 0);
    }

    public void OnInitPost(List<Transform> goList, int index)
    {
        InitTopPost(goList, index);
    }

    /// <summary>
    /// Fills consecutive pooled cells starting at data index index, capped at the row count. Index
    /// 0 fills all six cells; any other index fills prefabsNum - 1 cells, e.g. index 4 binds rows 4
    /// to 8 into goList[0] to goList[4].
    /// </summary>
    public void InitTopPost(List<Transform> goList, int index)
    {
        int maxValue;
        if (index == 0)
        {
            maxValue = prefabsNum;
        }
        else
        {
            maxValue = prefabsNum + index - 1;
        }
        int max = lkkBossDataList.Count < maxValue ? lkkBossDataList.Count : maxValue;
        for (int i = index; i < max; i++)
        {
            OCInfoPrefab script = goList[i - index].GetComponent<OCInfoPrefab>();
            if (lkkBossDataList[i] != null && script != null)
            {
                if (!goList[i - index].gameObject.activeSelf)
                {
                    goList[i - index].gameObject.SetActive(true);
                }
                script.OnInit(i, lkkBossDataList[i]);
            }
        }
    }

    /// <summary>
    /// Replaces the rows with the table's full list, whose order decides which row each list index
    /// shows.
    /// </summary>
    private void UpdateInfoList()
    {
        lkkBossDataList.Clear();
        lkkBossDataList = DataTableManager.Instance.GetAllLkkBossData();
    }

    public void UpdataLeftTimes()
    {
        // Same daily formula as OCInfoPrefab.GoOneChallenge; the flag shows only while attempts
        // remain.
        long sumCount = GameConfigManager.gameConfig.dailyLkkBossNum + Player.Instance.GetdailyLimitTimes("buyLkkBossNum");
        long leftCount = sumCount - Player.Instance.GetdailyLimitTimes("lkkBossNum");
        leftTimes.text = leftCount.ToString();
        if (leftCount > 0)
        {
            countFlag.SetActive(true);
        }
        else
        {
            countFlag.SetActive(false);
        }
    }

    /// <summary>
    /// At the VIP purchase cap, this runs the same level search as OCInfoPrefab to report the next
    /// level that raises the cap; the whole branch needs NoticePanel.Instance.
    /// </summary>
    public void BuyLkkBossCount()
    {
        VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);

        long haveBuyCount = Player.Instance.GetdailyLimitTimes("buyLkkBossNum");
        if (haveBuyCount >= vipAward.buyLkkBossNum)
        {
            if (NoticePanel.Instance)
            {
                int nextCouldBuyCountNeedVipLevel = -1;
                int nextCouldBuyCountNum = 0;
                int nextNeedExp = 0;
                for (var lv = Player.Instance.VipLevel + 1; lv <= 15; lv++)
                {
                    var nextVipAward = DataTableManager.Instance.GetVipDataByLevel(lv);
                    if (nextVipAward.buyLkkBossNum > vipAward.buyLkkBossNum)
                    {
                        nextCouldBuyCountNeedVipLevel = lv;
                        nextCouldBuyCountNum = nextVipAward.buyLkkBossNum;
                        nextNeedExp = nextVipAward.needExp - Player.Instance.VipExp;
                        break;
                    }
                }
                if (nextCouldBuyCountNeedVipLevel != -1)
                {
                    if (ShowPanel.Inst)
                    {
                        ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(81393), nextCouldBuyCountNeedVipLevel, nextNeedExp, nextCouldBuyCountNum));
                    }
                }
                else
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80145));
                }
            }
            return;
        }

        // The purchases left today and the gold price of the next one, based on how many were
        // already bought, are passed to the confirmation panel.
        long buyLimit = vipAward.buyLkkBossNum - haveBuyCount;
        int needGold = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.lkkBoss, haveBuyCount);
        ShowPanel.Inst.ShowExchangeMakeSurePanel(20, 0, needGold, 1, buyLimit);
    }

    /// <summary>
    /// On "ok" the server's gold total is applied, and today's bought count is raised by one
    /// locally so the label matches. "buymax" and "nogold" only show a notice, and any other result
    /// does nothing.
    /// </summary>
    public void OnBuyLkkBossNumMsgReply(BuyLkkBossNumReply reply)
    {
        if (reply.result == "ok")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80327));
            }
            Player.Instance.SetGold(reply.nowGold);
            long num = Player.Instance.GetdailyLimitTimes("buyLkkBossNum");
            Player.Instance.SetdailyLimitTimes("buyLkkBossNum", num + 1);
            UpdataLeftTimes();
        }
        else if (reply.result == "buymax")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80328));
            }
        }
        else if (reply.result == "nogold")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940));
            }
        }
    }

    /// <summary>
    /// Opens the rule text panel with this screen's rule entry, if that panel exists.
    /// </summary>
    public void ShowRule()
    {
        if (RuleTextPanel.Instance != null)
        {
            RuleTextPanel.Instance.Show(114);
        }
    }
}
