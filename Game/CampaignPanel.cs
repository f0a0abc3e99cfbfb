/*
 * Runs a campaign chapter screen as a singleton panel. Show copies the player's boss lists and
 * fills a pool of frame objects with the current chapter's scenes and award entries. On the next
 * LateUpdate it scrolls the content so the last played scene is in view. Dragging or the two arrow
 * buttons go through ChangeDrag, which throttles input, blocks moving past unlocked progress,
 * advances uiCL and turns a wheel tween. Start and ChangeCSBattlePanel turn a scene ID into
 * chapterNum, using campaign progress when the ID is 30000 or above or not in the table. The panel
 * also shows the daily attempt count, buys extra attempts, and runs a boss list with a countdown
 * to the next server midnight.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class CampaignPanel : PanelCommon
{
	
    /// <summary>
    /// Singleton handle, set by the first instance to wake. Any later copy is destroyed in Awake
    /// before it can replace this one.
    /// </summary>
    public static CampaignPanel Instance;

    public UIEventListener touchGO;
    public UIEventListener gotoForward;
    public UIEventListener gotoNext;
    public UICurveList uiCL;
    
    [HideInInspector]
    public GameObject frameEffect;

    public GameObject FramePrefab;

    public TweenRotation tr;
    public UIScrollBar sb;

    public UIGrid prefabGrid;

    /// <summary>
    /// Parallel pool with frameGoList: the same index refers to the same instantiated frame,
    /// because every creation path adds to both lists together.
    /// </summary>
    private List<CampaignFrame> frameList = new List<CampaignFrame>();
    private List<GameObject> frameGoList = new List<GameObject>();

    public UIPanel conPanel;

    private UIScrollView sv;


    /// <summary>
    /// Set to true on every drag or arrow press, including presses that the half-second throttle
    /// then ignores.
    /// </summary>
    public bool setLastScene = false;

    public UILabel countNum;

    public GameObject countFlag;

    public GameObject showItem;

    public GameObject bossBn;

    public GameObject bossNewFlag;

    public GameObject bossEffect;

    public GameObject bossPanel;

    public UILabel[] chapterNums;

    public UILabel[] chapterNames;

    public UIGrid bossGrid;

    public GameObject bossInfoPanel;

    public UITexture bossPic;

    public UILabel chapter;

    public UILabel bossName;

    public UILabel tipsLabel;

    public UIGrid awardGrid;

    List<GameObject> bossList = new List<GameObject>();

    List<GameObject> awardList = new List<GameObject>();

    /// <summary>
    /// After Show this points at the player's own list, not a copy, so the Sort in Show also
    /// reorders the player's data.
    /// </summary>
    List<int> bossIDList = new List<int>();
    List<int> bossKilledIDList = new List<int>();

    /// <summary>
    /// Boss chosen in the most recent ShowBossInfoPanel call, and later sent by RequestBossComeon.
    /// </summary>
    int tempBossID;

    [HideInInspector]
    public bool isNeedTween = true;

    /// <summary>
    /// Reused once per second by BackTime, which clears it by setting Length to zero before
    /// rebuilding the countdown.
    /// </summary>
    System.Text.StringBuilder timeSB = new System.Text.StringBuilder();

    /// <summary>
    /// Read only through UpdateIconBg at index star + 4, so the eight entries cover star values
    /// from -4 to 3.
    /// </summary>
    static string[] itemNames = new string[] { "Com_Hui","Com_Bai","Com_Lv","Com_Lan","Com_Zi","Com_Cheng","Com_Fen","Com_Jin"};

    void Awake()
	{
		// The return stops a duplicate from running the rest of Awake and rebinding the shared
		// listeners.
		if( Instance != null )
		{
			DestroyImmediate( gameObject, true );
			return;
		}
		
		Instance = this;

        // The curve list gets one node more than the highest chapter type, which leaves room for
        // chapter 0, used as the fallback chapter.
        uiCL.nodeNum = DataTableManager.Instance.campaignChapterMaxType+1;

        // Dragging on any of the three listeners changes chapter; the arrow clicks call ChangeDrag
        // with a fixed vertical delta instead.
        touchGO.onDrag = ChangeDrag;
        gotoForward.onDrag = ChangeDrag;
        gotoForward.onClick = GotoForwardChapter;
        gotoNext.onDrag = ChangeDrag;
        gotoNext.onClick = GotoNextChapter;

		setLastScene = false;

        // Starts hidden. Hide also cancels any boss countdown and calls ShowReleaseBCOP on the
        // player's data.
        Hide();

        sv = conPanel.GetComponent<UIScrollView>();
    }

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;

    // Use this for initialization
    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80692);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80694);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80693) + ":";
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80695) + ":";
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80696) + ":";
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80697);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80698);

        // Purchase replies from the server arrive in OnbuyCampaignMsgReply, which overwrites gold
        // and the bought count.
        NetworkManager.Instance.buyCampaign.OnTRCallBack = OnbuyCampaignMsgReply;

        // During the campaign guide step the scene is forced to 19999, which LateUpdate places at
        // the first slot position.
        if(Player.Instance.NewPlayerGuide == GuideStep.Step_Campaign )
        {
            Player.Instance.LastCampaignSceneID = 19999;
        }

        // IDs below 30000 are looked up as campaign scenes. Other IDs fall back to the player's
        // progress scene.
        if (Player.Instance.LastCampaignSceneID < 30000)
        {
            CampaignSceneData csd = DataTableManager.Instance.GetCampaignSceneData(Player.Instance.LastCampaignSceneID);
            if (csd != null)
            {
                chapterNum = csd.chapterType;
                // chapterType is set only when the last scene resolves, and LateUpdate scrolls to
                // the scene only while chapterNum equals it.
                chapterType = csd.chapterType;
                uiCL.OpenPos(chapterNum - 1);
            }
            else
            {
                csd = DataTableManager.Instance.GetCampaignSceneData(Player.Instance.CampaignProgerss);
                if (csd != null)
                {
                    chapterNum = csd.chapterType;
                    uiCL.OpenPos(chapterNum - 1);
                    // The unknown last scene is replaced by the progress scene, so LateUpdate
                    // computes its offset from a scene that exists.
                    Player.Instance.LastCampaignSceneID = Player.Instance.CampaignProgerss;
                }
                else
                {
                    // With neither scene found, chapter 0 is shown and the curve list is opened at
                    // -1.
                    chapterNum = 0;
                    uiCL.OpenPos(-1);
                }
            }
        }
        else
        {
            //可能是活动 拿到推图进度
            CampaignSceneData csd = DataTableManager.Instance.GetCampaignSceneData(Player.Instance.CampaignProgerss);
            if (csd != null)
            {
                chapterNum = csd.chapterType;
                uiCL.OpenPos(chapterNum - 1);
                Player.Instance.LastCampaignSceneID = Player.Instance.CampaignProgerss;
            }
            else
            {
                chapterNum = 0;
                uiCL.OpenPos(-1);
            }
        }
    }

    bool initPrefab = false;
    /// <summary>
    /// Guards CreateFrameGo so the eight starting frames are built on the first Show only; later
    /// chapters reuse the pool.
    /// </summary>
    void InitPrefab()
    {
        if (!initPrefab)
        {
            CreateFrameGo();

            initPrefab = true;
        }
    }

    /// <summary>
    /// The boss lists must be loaded before ChangeChapterPanel, which reads them to tag each scene
    /// frame with its boss and killed state.
    /// </summary>
    public override void Show()
    {
        bossIDList = Player.Instance.PPTL.bossIDList;

        bossKilledIDList = Player.Instance.PPTL.bossKilledIDList;

        if (bossIDList != null)
        {
            // Sorting fixes the slot order used by ShowBossComeOnePanel and ShowBossInfo0 to
            // ShowBossInfo5, so slot n is the nth smallest boss ID.
            bossIDList.Sort();
        }

        InitPrefab();

        MainMenuPanel.Instance.panelType = PANELTYPE.CampaiginPanel;

        UpdataCountNumLb();

        UpdateGetAwardState();

        base.Show();

        // Makes the next LateUpdate reset the scroll, move to the last scene and start the entry
        // tween.
        isSetLastScene = true;

        ChangeChapterPanel(chapterNum);

		ShowExAwardPanel();

        bossPanel.SetActive(false);

        bossInfoPanel.SetActive(false);

        if (bossIDList != null && bossIDList.Count > 0)
        {

            bossBn.SetActive(true);

            // The new flag and effect appear only while the player can still fight a boss; the
            // button itself shows whenever any boss is listed.
            if (Player.Instance.CanCampaignBoss())
            {
                bossNewFlag.SetActive(true);

                bossEffect.SetActive(true);
            }
            else
            {
                bossNewFlag.SetActive(false);
                bossEffect.SetActive(false);
            }
        }
        else
        {
            bossBn.SetActive(false);
        }


    }

    public override void Hide()
    {
        // Stops the repeating countdown started by ShowBossInfoPanel so it does not keep updating
        // a hidden label.
        CancelInvoke("BackTime");

        Player.Instance.PPTL.ShowReleaseBCOP();

        base.Hide();
    }

    /// <summary>
    /// Remaining attempts are the VIP daily allowance plus attempts bought today minus attempts
    /// used today. For example, 10 + 2 - 5 = 7. The flag is hidden when the result is zero or
    /// below.
    /// </summary>
    void UpdataCountNumLb()
    {
        VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);

        long countN = vipAward.dailycampaigncount + Player.Instance.GetdailyLimitTimes("dailyBuyCampaign");

        long cur = countN - Player.Instance.GetdailyLimitTimes("passCampaign");

        countNum.text = cur.ToString();

        if (cur > 0)
        {
            countFlag.SetActive(true);
        }
        else
        {
            countFlag.SetActive(false);
        }
    }

    void ShowExAwardPanel()
    {
        //这个界面绑定的监听太多，如果在胜利界面和获奖界面之间再报跳转获奖 途径太多 console 太烦 所以这样写一个迂回
        if (CampaignManager.Instance != null && CampaignManager.Instance.isFirstWin && Player.Instance.CampaignProgerss == CampaignManager.Instance.sceneNum)
        {
            // A coroutine is used because the award panel and the loading screen may not be ready
            // at the moment Show runs.
            StartCoroutine(ShowExAward());
        }
    }

    IEnumerator ShowExAward()
    {        
        // Polls once per frame until the award panel exists and the loading panel exists and is
        // inactive.
        while(GetAwardPanel.Instance == null || LoadingPanel.Inst == null || LoadingPanel.Inst.gameObject.activeSelf)
        {
            yield return null;
        }

		// The flag is cleared after the wait, so a second Show during the wait does not give the
		// gold a second time.
		CampaignManager.Instance.isFirstWin = false;

        //展示奖励谷子的
        CampaignSceneData camSceneData = DataTableManager.Instance.GetCampaignSceneData(CampaignManager.Instance.sceneNum);

        GetAwardPanel.Instance.SetItemToPanel(CommonItemID.gold, camSceneData.gold, false, false, false, false, false);

        GetAwardPanel.Instance.ShowAwardPanel();

        //奖励条目缺东西 直接加到本地 GetAwardPanel 对应的地方有东西修改的话 这里也要修改。
        Player.Instance.SetGold(Player.Instance.GOLD + camSceneData.gold);
    }

    /// <summary>
    /// Pre-builds eight frames under prefabGrid; ChangeChapterPanel adds more when a chapter needs
    /// them.
    /// </summary>
    void CreateFrameGo()
    {
        for (int i = 0; i < 8; i++)
        {
            //生成一个PREFAB
            GameObject goFrame = Instantiate(FramePrefab) as GameObject;
            if (goFrame)
            {
                prefabGrid.AddChild(goFrame.transform);
                goFrame.transform.localScale = Vector3.one;
                frameGoList.Add(goFrame);

                CampaignFrame cf = goFrame.GetComponent<CampaignFrame>();

                frameList.Add(cf);
            }
        }
    }

    public void GotoForwardChapter(GameObject go)
    {
        // A negative vertical delta goes to the previous chapter and turns the wheel back 30
        // degrees when uiCL allows it.
        Vector2 delta = new Vector2(0, -1);
        ChangeDrag(null, delta);
    }

    public void GotoNextChapter(GameObject go)
    {
        // A positive vertical delta goes to the next chapter, subject to the progress check in
        // ChangeDrag.
        Vector2 delta = new Vector2(0, 1);
        ChangeDrag(null, delta);
    }

    float tempTickCount;

    void ChangeDrag(GameObject go, Vector2 delta)
    {
        setLastScene = true;

        float tick = Time.realtimeSinceStartup;

        // Throttle: presses less than 0.5 seconds of real time after the last accepted one are
        // dropped. tempTickCount changes only when a press is accepted.
        if( tick - tempTickCount < 0.5f )
        {
            return;
        }

        int tchapterNum = chapterNum;

        tempTickCount = tick;

		// Blocks moving forward when a next scene exists, progress is below 30000, the displayed
		// chapter has already reached the next scene's chapter, and that chapter is below the
		// maximum. For example, if the next unplayed scene is in chapter 2 and chapter 2 is
		// showing, moving forward shows a notice and stops.
		if (DataTableManager.Instance.GetCampaignSceneData(Player.Instance.CampaignProgerss + 1) != null &&
            delta.y > 0f && 
            tchapterNum >= DataTableManager.Instance.GetChapterIDByCampaignSceneID(Player.Instance.CampaignProgerss + 1) &&
            Player.Instance.CampaignProgerss < 30000 &&
            DataTableManager.Instance.GetChapterIDByCampaignSceneID(Player.Instance.CampaignProgerss + 1) < DataTableManager.Instance.campaignChapterMaxType )
        {
            if (null != NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81034), 0);
            }
            return;
        }

        // A zero vertical delta counts as moving backward here and in the branch for delta.y <= 0.
        uiCL.OnChange(delta.y > 0f);

        if (delta.y > 0f )
        {
            if (uiCL.IsCanSlip(true))
            {
                // The tween starts from the current angle, so repeated turns add up in steps of 30
                // degrees instead of returning to a fixed angle.
                Vector3 et = tr.gameObject.transform.eulerAngles;

                et.z += 30;

                tr.from = tr.gameObject.transform.eulerAngles;
                tr.to = et;
                tr.ResetToBeginning();
                tr.PlayForward();
            }
        }
        if (delta.y <= 0f )
        {
            if(uiCL.IsCanSlip(false))
            {
                Vector3 et = tr.gameObject.transform.eulerAngles;
                et.z -= 30;

                tr.from = tr.gameObject.transform.eulerAngles;
                tr.to = et;
                tr.ResetToBeginning();
                tr.PlayForward();
            }
        }
    }

    [HideInInspector]
    public bool isSetLastScene = false;

    /// <summary>
    /// Runs once for each Show, in LateUpdate, so the scroll reset and positioning happen after the
    /// frame's layout work.
    /// </summary>
    void LateUpdate()
    {
        if (isSetLastScene)
        {
            if (sv)
            {
                sv.SetDragAmount(0, 0, false);
            }

            if (chapterType == chapterNum)
            {
                int lastSceneID = Player.Instance.LastCampaignSceneID;
                int posX = 0;
                if (lastSceneID == 19999) //新手引导的特殊情况
                {
                    posX = 328;
                }
                else
                {
                    // Finds the scene's slot in its chapter by assuming eight IDs per chapter,
                    // then converts the slot to an x offset. For scene 20019 in chapter 2: 19 - 16
                    // = 3, then 3 + 3/2 = 4 in integer division, so 328 - 4 * 240 = -632. Slot 0
                    // gives 328, and slot 6 or more is clamped to -1426.
                    posX = lastSceneID % 20000 - chapterNum * 8;
                    if (posX >= 6)
                    {
                        posX = -1426;
                    }
                    else
                    {
                        posX = 328 - (posX + posX / 2) * 240;
                    }
                }
                conPanel.transform.localPosition = new Vector3(posX, 0f, 0f);
            }

            // The tween starts after a short delay instead of right away, once the positioning
            // above has taken effect.
            Invoke("StartTween", 0.05f);

            isSetLastScene = false;
        }
    }


    /// <summary>
    /// Resets the scroll view's drag amount to zero; this is the same reset LateUpdate does before
    /// positioning.
    /// </summary>
    public void ResetSVP()
    {
        if (sv)
        {
            sv.SetDragAmount(0, 0, false);
        }
    }

    void StartTween()
    {
        // isNeedTween is forced to true before the check, so whether the tween restarts depends
        // only on tp being set. The play itself is deferred to the next Update through resetScale.
        isNeedTween = true;
        if (isNeedTween && tp)
        {
            tp.ResetToBeginning();
            resetScale = true;
        }
        isNeedTween = true;
    }

    /// <summary>
    /// Refreshes the award flag on every award frame in the pool, including frames hidden from
    /// earlier chapters, then refreshes uiCL.
    /// </summary>
    public void UpdatePanelState()
    {
        for (int i = 0; i < frameList.Count; i++)
        {
            if(frameList[i].isAwardScene )
            {
                frameList[i].UpdateGetAwardFlag();
            }
        }
        UpdateGetAwardState();

    }

    public void UpdateGetAwardState()
    {
        uiCL.UpdateChildState();
    }

    /// <summary>
    /// Lays out chapter n as one frame per scene, each followed by an award frame when that scene
    /// has award data. For example, three scenes where only the second has an award use pool slots
    /// 0 to 3, with the award in slot 2. Unused slots are hidden at the end.
    /// </summary>
    public void ChangeChapterPanel(int n)
    {

        chapterNum = n;

        List<CampaignSceneData> list = DataTableManager.Instance.GetCampaignSceneDatabyType(n);

        int index = 0;
        for (int i = 0; i < list.Count; i++)
        {
            // Grows the pool by one frame when the chapter needs more slots than exist. This is
            // the same creation as in CreateFrameGo.
            if (frameList.Count <= index)
            {
                GameObject goFrame = Instantiate(FramePrefab) as GameObject;
                if (goFrame)
                {
                    prefabGrid.AddChild(goFrame.transform);
                    goFrame.transform.localScale = Vector3.one;
                    frameGoList.Add(goFrame);

                    CampaignFrame cf = goFrame.GetComponent<CampaignFrame>();

                    frameList.Add(cf);
                }
            }

            // When several listed bosses point at this scene, the last match in the sorted list
            // wins because the loop does not break. The value stays -1 when there is none.
            int curBoosID = -1;
            if( bossIDList != null )
            {
                for (int j = 0; j < bossIDList.Count; j++)
                {
                    BossComeonData bcd = DataTableManager.Instance.GetBossComeonDataByID(bossIDList[j]);
                    if( bcd.campaignid == list[i].id )
                    {
                        curBoosID = bossIDList[j];
                    }
                }
            }

            bool isKilled = false;

            // Killed state is looked up only for a positive boss ID, so scenes without a boss are
            // always passed as not killed.
            if(curBoosID > 0 && bossKilledIDList != null )
            {
                for (int j = 0; j < bossKilledIDList.Count; j++)
                {
                    if(bossKilledIDList[j] == curBoosID )
                    {
                        isKilled = true;

                        break;
                    }
                }
            }

            frameGoList[index].SetActive(true);
            frameList[index].OnInit(n, list[i], curBoosID, isKilled);

            ++index;

            // The award lookup uses the scene ID, and its frame goes right after the scene frame,
            // at the slot after it.
            SceneAwardData sad = DataTableManager.Instance.GetSceneAwardByID(list[i].id);


            if (sad != null)
            {
                if (frameList.Count <= index)
                {
                    GameObject goFrame = Instantiate(FramePrefab) as GameObject;
                    if (goFrame)
                    {
                        prefabGrid.AddChild(goFrame.transform);
                        goFrame.transform.localScale = Vector3.one;
                        frameGoList.Add(goFrame);

                        CampaignFrame cf = goFrame.GetComponent<CampaignFrame>();

                        frameList.Add(cf);
                    }
                }

                frameGoList[index].SetActive(true);
                frameList[index].OnInit(n, sad);

                ++index;
            }
        }

        for (int i = index; i < frameGoList.Count; i++)
        {
            frameGoList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Does the same scene-to-chapter work as Start for a given scene ID, then jumps the content to
    /// one of two fixed offsets and resets the curve items. chapterType changes only when csID
    /// itself resolves.
    /// </summary>
    public void ChangeCSBattlePanel( int csID , int chapterTypeNum )
    {
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_Campaign )
        {
            csID = 19999;
        }

        if ( csID < 30000 )
        {
            CampaignSceneData csd = DataTableManager.Instance.GetCampaignSceneData(csID);
            if (csd != null)
            {
                chapterNum = csd.chapterType;
                chapterType = csd.chapterType;
                uiCL.OpenPos(chapterNum - 1);
            }
            else
            {
                csd = DataTableManager.Instance.GetCampaignSceneData(Player.Instance.CampaignProgerss);
                if (csd != null)
                {
                    chapterNum = csd.chapterType;
                    uiCL.OpenPos(chapterNum - 1);
                    csID = Player.Instance.CampaignProgerss;
                }
                else
                {
                    chapterNum = 0;
                    uiCL.OpenPos(- 1);
                }
            }
        }
        else
        {
            //可能是活动 拿到推图进度
            CampaignSceneData csd = DataTableManager.Instance.GetCampaignSceneData(Player.Instance.CampaignProgerss);
            if (csd != null)
            {
                chapterNum = csd.chapterType;
                uiCL.OpenPos(chapterNum - 1);
                csID = Player.Instance.CampaignProgerss;
            }
            else
            {
                chapterNum = 0;
                uiCL.OpenPos(-1);
            }
        }

        // Splits the eight IDs of a chapter into a front half and a back half. For example, 20013
        // gives 13 % 8 = 5, so the content moves to -484, while 20002 stays at 328.
        if ( csID % 20000 % 8 < 4)
        {
            conPanel.transform.localPosition = new Vector3(328f, 0, 0);
        }
        else
        {
            conPanel.transform.localPosition = new Vector3(-484f, 0, 0);
        }

        uiCL.InitItemPos();

        if (frameEffect)
        {
            frameEffect.SetActive(false);
        }
    }

    bool resetScale = false;
    /// <summary>
    /// Plays the position tween one frame after StartTween rewound it, then clears the request.
    /// </summary>
    void Update()
    {
        if(resetScale)
        {
            tp.PlayForward();
            resetScale = false;
        }
    }

    /// <summary>
    /// Refreshes each pooled frame's finished marker, then recomputes the remaining attempt count.
    /// </summary>
    public void UpdateFinishTips()
    {
        for (int i = 0; i < frameList.Count; i++)
        {
            frameList[i].RefreshFinishGo();
        }

        UpdataCountNumLb();
    }

    //购买战役次数
    public void StartBuyCampaignTimes()
    {
        // Purchases are limited by the current VIP level's daily buy count. At the limit, the
        // player is told which level raises it.
        VIPAward curVipAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);

        long curHaveBuy = Player.Instance.GetdailyLimitTimes("dailyBuyCampaign");

        if (curHaveBuy >= curVipAward.dailybuycampaigncount)
        {
            //提示vip不够 
            int needVipLevel = -1;
            int needVipAwardTimes = 0;
            int needExp = 0;
            // Checks the VIP levels above the current one, up to level 15, and stops at the first
            // whose buy limit is higher. It reports that level, the experience still needed, and
            // the new limit.
            for (int i = Player.Instance.VipLevel + 1; i <= 15; i++)
            {
                VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(i);
                if (vipAward.dailybuycampaigncount > curVipAward.dailybuycampaigncount)
                {
                    needVipLevel = i;
                    needVipAwardTimes = vipAward.dailybuycampaigncount;               
                    needExp = (vipAward.needExp - Player.Instance.VipExp);
                    break;
                }
            }

            if (needVipLevel != -1)
            {
                if(ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(80885), needVipLevel, needExp, needVipAwardTimes));
                }                
            }
            else
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80886), 0);
            }

            return;
        }

        // The cost depends on how many purchases were made today. The last argument passed to the
        // confirm panel is the number of purchases still allowed.
        int cost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.buycampaign, curHaveBuy);

        ShowPanel.Inst.ShowExchangeMakeSurePanel(14, 0, cost, 1, curVipAward.dailybuycampaigncount - curHaveBuy);
    }

    public void OnbuyCampaignMsgReply(Messages.BuyCampaignTimesMsgReply reply)
    {
        // On success the gold and bought count from the server replace the local values before the
        // count label is refreshed. Results other than the three checked here are ignored.
        if (reply.result == "ok")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80327), 0);

            Player.Instance.SetGold(reply.gold);

            Player.Instance.SetdailyLimitTimes("dailyBuyCampaign", reply.times);

            UpdataCountNumLb();
        }
        else if (reply.result == "nogold")
        {
            if( NoticePanel.Instance )
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940), 0);
            }
        }
        else if( reply.result == "notimes" )
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81035), 0);
            }
        }
    }

    public void ShwoRankingPanel()
    {
        if (BountyRankingPanel.Instance)
        {
            BountyRankingPanel.Instance.ShowByPanelType(RANKINGTYPE.CampaignRanking);
        }
    }

    /// <summary>
    /// Fills at most six boss entries, because the loop breaks once i passes 5. The label arrays
    /// are indexed by the same i, so they need at least that many elements.
    /// </summary>
    public void ShowBossComeOnePanel()
    {
        bossPanel.SetActive(true);
        for (int i = 0; i < chapterNums.Length; i++)
        {
            chapterNums[i].gameObject.SetActive(false);
        }

        // Every entry and chapter label is hidden first, so entries left from a longer earlier
        // list do not stay visible.
        for (int i = 0; i < bossList.Count; i++)
        {
            bossList[i].SetActive(false);
        }

        if (bossIDList.Count > 0)
        {
            for (int i = 0; i < bossIDList.Count; i++)
            {
                if (i > 5)
                    break;

                BossComeonData bcd = DataTableManager.Instance.GetBossComeonDataByID(bossIDList[i]);

                CampaignSceneData csd = DataTableManager.Instance.GetCampaignSceneData(bcd.campaignid);

                if (csd != null)
                {
                    // The label is built from chapterType + 1, so a scene of chapter type 0 is
                    // shown as chapter 1.
                    chapterNums[i].text = GetChapterTxt(csd.chapterType + 1);

                    chapterNames[i].text = DataTableManager.Instance.GetTxtDataByID(csd.postName);
                }

                chapterNums[i].gameObject.SetActive(true);

                if (i >= bossList.Count )
                {
                    GameObject go = Instantiate(showItem) as GameObject;

                    bossGrid.AddChild(go.transform);

                    go.transform.localScale = Vector3.one;

                    bossList.Add(go);
                }

                ShowItemInfo sii = bossList[i].GetComponent<ShowItemInfo>();

                sii.showName = true;

                // Boss quality is shifted by 5 when passed to the icon, and by 4 in UpdateIconBg,
                // so each call uses its own scale.
                sii.InitByIcon(bcd.bossIcon, DataTableManager.Instance.GetTxtDataByID(bcd.bossName) + DataTableManager.Instance.GetTxtDataByID(81036), bcd.bossquality + 5);

                sii.icon.color = Color.white;

                sii.bk.color = Color.white;

                sii.iconBg.gameObject.SetActive(false);

                UpdateIconBg(sii.bk, bcd.bossquality);

                bossList[i].SetActive(true);

                // Killed bosses get the killed flag and a black icon and frame. The white colours
                // set above are the starting state for each refresh.
                if(bossKilledIDList != null)
                {
                    for (int j = 0; j < bossKilledIDList.Count; j++)
                    {
                        if(bossKilledIDList[j] == bossIDList[i] )
                        {
                            sii.killedflag.SetActive(true);
                            sii.icon.color = Color.black;
                            sii.bk.color = Color.black;
                            break;
                        }
                    }
                }
            }
        }
    }

    public void HideBossComeOnePanel()
    {
        bossPanel.SetActive(false);
    }

    public void ShowBossCOHelp()
    {
        string heleText = DataTableManager.Instance.GetTxtDataByID(162);

        if( TipsPanel.Instance )
        {
            TipsPanel.Instance.ShowStringTips(heleText);
        }
    }

    public void HideBossCOHelp()
    {
        if (TipsPanel.Instance)
        {
            TipsPanel.Instance.Hide();
        }
    }

    /// <summary>
    /// Calls BackTime once so the label is filled at once. CancelInvoke then stops any earlier
    /// repeat before a new one-second repeat starts, so only one countdown runs.
    /// </summary>
    public void ShowBossInfoPanel( int id )
    {
        bossInfoPanel.SetActive(true);

        BackTime();

        CancelInvoke("BackTime");

        InvokeRepeating("BackTime", 1, 1);

        tempBossID = id;

        BossComeonData bcd = DataTableManager.Instance.GetBossComeonDataByID(tempBossID);

        IconData iconData = DataTableManager.Instance.GetIconDataByID(bcd.bossIcon);

        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.texture, bossPic));

        CampaignSceneData csd = DataTableManager.Instance.GetCampaignSceneData(bcd.campaignid);

        chapter.text = GetChapterTxt(csd.chapterType + 1) + " " + DataTableManager.Instance.GetTxtDataByID(csd.postName);

        // The prefix comes from GetBossNameHead, which has text for qualities 0 to 2 only. The
        // colour uses the same quality shifted by 5.
        bossName.text = GetBossNameHead(bcd.bossquality) + " " + DataTableManager.Instance.GetTxtDataByID(bcd.bossName);

        bossName.color = FontColorManager.instance.GetItemNameColorByStar(bcd.bossquality + 5);

        for(int i = 0; i < awardList.Count; i++ )
        {
            awardList[i].SetActive(false);
        }

        BossComeonSceneData bcsd = DataTableManager.Instance.GetBossComeonSceneDataByID(bcd.sceneid);

        // Checks the boss scene's three reward slots. A slot is shown only when its item ID is
        // positive, its first amount is not negative and its second amount is positive.
        for (int i = 0; i < 3; i++)
        {
            int itemid = FakeItem.GetTrueItemID(bcsd.GetItemID(i));

            int itemNum1 = bcsd.GetItemNum1(i);

            int itemNum2 = bcsd.GetItemNum2(i);

            if (itemid > 0 && itemNum1 > -1 && itemNum2 > 0)
            {
                if (i >= awardList.Count)
                {
                    GameObject go = Instantiate(showItem) as GameObject;

                    awardGrid.AddChild(go.transform);

                    go.transform.localScale = Vector3.one;

                    awardList.Add(go);
                }

                ShowItemInfo sii = awardList[i].GetComponent<ShowItemInfo>();

                // Money shows its exact first amount. Other items are set up with no count, then
                // the label shows the range, for example "2~5".
                if (itemid == CommonItemID.money)
                {
                    sii.Init(itemid, itemNum1);
                }
                else
                {
                    sii.Init(itemid, -1);
                    sii.num.text = itemNum1 + "~" + itemNum2;
                }

                awardList[i].SetActive(true);
            }
        }
    }

    public void HideBossInfoPanel()
    {
        CancelInvoke("BackTime");

        bossInfoPanel.SetActive(false);
    }

    /// <summary>
    /// Counts down to the next server midnight: one day is added to the server time and the time of
    /// day is dropped. For example, at 21:15:30 the span is 2:44:30, shown with hours "02", minutes
    /// "44:" and seconds "30".
    /// </summary>
    void BackTime()
    {
        timeSB.Length = 0;

        System.DateTime curTime = ServersTimeManage.Instance.GetCurServersTime() ;

        System.DateTime tomorrow = curTime + new TimeSpan(1, 0, 0, 0);

        System.DateTime timeDate = new System.DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, 0, 0, 0);

        System.TimeSpan span = timeDate - curTime;

        if (span.Hours >= 10)
        {
            timeSB.AppendFormat(DataTableManager.Instance.GetTxtDataByID(81037) + ":", span.Hours);
        }
        else
        {
            // Hours under 10 are padded with ToString("00"); minutes and seconds are padded by
            // putting a literal zero in front of their format.
            timeSB.AppendFormat(DataTableManager.Instance.GetTxtDataByID(81037) + ":", span.Hours.ToString("00"));
        }

        if (span.Minutes >= 10)
        {
            timeSB.AppendFormat("{0}:", span.Minutes);
        }
        else
        {
            timeSB.AppendFormat("0{0}:", span.Minutes);
        }

        if (span.Seconds >= 10)
        {
            timeSB.AppendFormat( DataTableManager.Instance.GetTxtDataByID(81038), span.Seconds);
        }
        else
        {
            timeSB.AppendFormat("0" + DataTableManager.Instance.GetTxtDataByID(81038), span.Seconds);
        }

        tipsLabel.text = timeSB.ToString();
    }

    /// <summary>
    /// Enters the boss last opened in ShowBossInfoPanel. Before any boss is opened, tempBossID is
    /// still its default of zero.
    /// </summary>
    public void RequestBossComeon()
    {
        if (BossComeOnManager.Instance)
        {
            BossComeOnManager.Instance.EnterBossComeOn(tempBossID);
        }
    }

    /// <summary>
    /// Handles slot 0: with no boss it shows one notice, and with the boss already killed it shows
    /// another; otherwise it opens the info panel. ShowBossInfo1 to ShowBossInfo5 do the same for
    /// their own slot index.
    /// </summary>
    public void ShowBossInfo0()
    {
        if(bossIDList == null || bossIDList.Count <= 0  )
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81039), 0);
            }

            return;
        }

        if(bossKilledIDList != null)
        {
            for (int i = 0; i < bossKilledIDList.Count; i++)
            {
                if (bossIDList[0] == bossKilledIDList[i])
                {
                    if (NoticePanel.Instance)
                    {
                        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80994), 0);
                    }

                    return;
                }
            }
        }

        ShowBossInfoPanel(bossIDList[0]);
    }

    public void ShowBossInfo1()
    {

        // Slot 1 needs at least two bosses. Because the list was sorted in Show, this is the
        // second smallest boss ID.
        if (bossIDList == null || bossIDList.Count <= 1)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81039), 0);
            }

            return;
        }

        if(bossKilledIDList != null) 
        {
            for (int i = 0; i < bossKilledIDList.Count; i++)
            {
                if (bossIDList[1] == bossKilledIDList[i])
                {
                    if (NoticePanel.Instance)
                    {
                        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80994), 0);
                    }

                    return;
                }
            }
        }

        ShowBossInfoPanel(bossIDList[1]);
    }

    public void ShowBossInfo2()
    {
        // Slot 2 needs at least three bosses in the list.
        if (bossIDList == null || bossIDList.Count <= 2)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81039), 0);
            }

            return;
        }

        if(bossKilledIDList != null)
        {
            for (int i = 0; i < bossKilledIDList.Count; i++)
            {
                if (bossIDList[2] == bossKilledIDList[i])
                {
                    if (NoticePanel.Instance)
                    {
                        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80994), 0);
                    }

                    return;
                }
            }
        }

        ShowBossInfoPanel(bossIDList[2]);
    }

    public void ShowBossInfo3()
    {
        // Slot 3 needs at least four bosses in the list.
        if (bossIDList == null || bossIDList.Count <= 3)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81039), 0);
            }

            return;
        }

        if(bossKilledIDList != null)
        {
            for (int i = 0; i < bossKilledIDList.Count; i++)
            {
                if (bossIDList[3] == bossKilledIDList[i])
                {
                    if (NoticePanel.Instance)
                    {
                        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80994), 0);
                    }

                    return;
                }
            }
        }

        ShowBossInfoPanel(bossIDList[3]);
    }

    public void ShowBossInfo4()
    {
        // Slot 4 needs at least five bosses in the list.
        if (bossIDList == null || bossIDList.Count <= 4)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81039), 0);
            }

            return;
        }

        if (bossKilledIDList != null)
        {
            for (int i = 0; i < bossKilledIDList.Count; i++)
            {
                if (bossIDList[4] == bossKilledIDList[i])
                {
                    if (NoticePanel.Instance)
                    {
                        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80994), 0);
                    }

                    return;
                }
            }
        }

        ShowBossInfoPanel(bossIDList[4]);
    }

    public void ShowBossInfo5()
    {
        // Slot 5 needs at least six bosses, the most that ShowBossComeOnePanel lists.
        if (bossIDList == null || bossIDList.Count <= 5)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81039), 0);
            }

            return;
        }

        if (bossKilledIDList != null)
        {
            for (int i = 0; i < bossKilledIDList.Count; i++)
            {
                if (bossIDList[5] == bossKilledIDList[i])
                {
                    if (NoticePanel.Instance)
                    {
                        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80994), 0);
                    }

                    return;
                }
            }
        }

        ShowBossInfoPanel(bossIDList[5]);
    }

    /// <summary>
    /// Builds a chapter title from digit texts. For index 23 it joins text 80413, digit 2, text
    /// 81050, digit 3 and text 81040. For a tens digit of 1 the digit is left out, and for a ones
    /// digit of 0 only the suffix text is added.
    /// </summary>
    string GetChapterTxt( int index )
    {
        string chapterTxt = DataTableManager.Instance.GetTxtDataByID(80413);

        // Indexes of 100 or more give a tens value above 9, which GetChapterNum turns into an
        // empty string.
        int twoIndex = index / 10;

        if (twoIndex > 0)
        {
            int curIndex = twoIndex;

            if (curIndex == 1)
            {
                chapterTxt = chapterTxt + DataTableManager.Instance.GetTxtDataByID(81050);
            }
            else
            {
                chapterTxt = chapterTxt + GetChapterNum(curIndex) + DataTableManager.Instance.GetTxtDataByID(81050);
            }

            curIndex = index % 10;

            if (curIndex == 0)
            {
                chapterTxt = chapterTxt + DataTableManager.Instance.GetTxtDataByID(81040);
            }
            else
            {
                chapterTxt = chapterTxt + GetChapterNum(curIndex) + DataTableManager.Instance.GetTxtDataByID(81040);
            }

            return chapterTxt;
        }
        else
        {
            chapterTxt = chapterTxt + GetChapterNum(index) + DataTableManager.Instance.GetTxtDataByID(81040);

            return chapterTxt;
        }
    }

    /// <summary>
    /// Maps digits 1 to 9 to their text entries. Any other value, including 0, gives an empty
    /// string.
    /// </summary>
    string GetChapterNum(int index)
    {
        string curTxt = string.Empty;

        switch (index)
        {
            case 1:
                curTxt = DataTableManager.Instance.GetTxtDataByID(81041);
                break;

            case 2:
                curTxt = DataTableManager.Instance.GetTxtDataByID(81042);
                break;

            case 3:
                curTxt = DataTableManager.Instance.GetTxtDataByID(81043);
                break;

            case 4:
                curTxt = DataTableManager.Instance.GetTxtDataByID(81044);
                break;

            case 5:
                curTxt = DataTableManager.Instance.GetTxtDataByID(81045);
                break;

            case 6:
                curTxt = DataTableManager.Instance.GetTxtDataByID(81046);
                break;

            case 7:
                curTxt = DataTableManager.Instance.GetTxtDataByID(81047);
                break;

            case 8:
                curTxt = DataTableManager.Instance.GetTxtDataByID(81048);
                break;

            case 9:
                curTxt = DataTableManager.Instance.GetTxtDataByID(81049);
                break;
        }
        return curTxt;
    }

    /// <summary>
    /// Only qualities 0, 1 and 2 get a prefix text; any other quality gives an empty string.
    /// </summary>
    string GetBossNameHead(int level)
    {
        string head = string.Empty;

        switch (level)
        {
            case 0:
                head = DataTableManager.Instance.GetTxtDataByID(81051);
                break;

            case 1:
                head = DataTableManager.Instance.GetTxtDataByID(81052);
                break;

            case 2:
                head = DataTableManager.Instance.GetTxtDataByID(81053);
                break;
        }

        return head;
    }

    public void UpdateIconBg( UISprite iconBk , int star )
    {
        // A star of 0 selects the fifth name. Values outside -4 to 3 fall outside the array.
        iconBk.spriteName = itemNames[star + 4];
    }



    /// <summary>
    /// Content position tween: StartTween rewinds it and the next Update plays it forward.
    /// </summary>
    public TweenPosition tp;

    /// <summary>
    /// Chapter currently shown in the frame pool. ChangeChapterPanel sets it, and it is compared
    /// with the progress chapter in ChangeDrag.
    /// </summary>
    int chapterNum;
    /// <summary>
    /// Chapter of the last resolved scene. LateUpdate positions the content only when it equals
    /// chapterNum.
    /// </summary>
    int chapterType;

}
