/*
 * Drives the cross-server three-versus-three screen as a small state machine. RUNNING and END show
 * the lobby or the closed view, SEARCHING shows the matchmaking view, and UpdateState turns the
 * current state into which child objects are active. Start sets the localized labels, the
 * per-second timers and the network reply callbacks, and Show resets the panel each time it opens.
 * A match runs StartPK, then SearchCountDown sends the request, the match reply fills both teams
 * and starts staggered reveal coroutines and ReadyCountDown, and the 60-second CountDown or the
 * enter button sends the begin message whose reply loads the battle scene. Team lists and the
 * token are shared with CrossPKManage, and coroutines are started by name so StopCoroutine and
 * StopAllCoroutines can cut the sequence short.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 跨服PK面板
/// </summary>
public class CrossPkPanel : PanelCommon
{
    /// <summary>
    /// 跨服PK当前状态
    /// </summary>
    public enum CrossPKState
    {
        /// <summary>
        /// Numbering starts at 1, so an unassigned state field (default 0) matches no member and
        /// UpdateState changes no layout until PanelState or a search assigns a real state.
        /// </summary>
        RUNNING = 1,
        END,
        SEARCHING,
        SEARCHED
    }

    /// <summary>
    /// Assigned in Awake; other screens reach the panel through this static reference.
    /// </summary>
    public static CrossPkPanel instance;
    /// <summary>
    /// Read by UpdateState. Set by PanelState and UpdatePanelInfo from the contest-day check, and
    /// set to SEARCHING by StartPK and SearchCountDown.
    /// </summary>
    private CrossPKState state;

    public UILabel leftTimes;               // 主界面剩余次数
    public UILabel jifenRank;               // 主界面积分排名
    public UILabel jifen;                   // 主界面积分

    public UILabel endJifen;                // 结束界面积分
    public UILabel endRank;                 // 结束界面积分排名
    public UILabel killNum;                 // 主界面胜利场次
    public UILabel endKillNum;              // 结束界面胜利场次
    public UILabel time;                    // 结束界面时间
    public GameObject flag;                 // 每日不只剩余挑战次数旁边标志
    public UILabel playerName;              // 玩家名（主界面）
    /// <summary>
    /// Index 0 holds the ones digit, index 1 the tens, and so on up to six digits; BattlePoint
    /// fills and hides these and the matching shadowBattlePointNum sprites together.
    /// </summary>
    public UISprite[] battlePointNum;       // 主界面角色战力数字
    public GameObject battlePointWan;
    public GameObject battlePointNumPosition;
    public GameObject runningShow;          // 正在进行的界面
    public GameObject endShow;              // 结束界面
    public GameObject searchShow;
    public GameObject playerInfo;           // 玩家信息（左上角）
    public GameObject getAwardBN;           // 上一届领取奖励按钮
    public GameObject getAwardFlag;         // 领取奖励按钮上的红点提示
    public GameObject rankingBN;            // 排行榜按钮
    public GameObject bottonBK;             // 底部按钮背景
    public GameObject tipsBN;               // 提示按钮
    public GameObject exchangeBN;           // 兑换按钮
    public GameObject panelBK;              // 面板背景
    public GameObject searchBK;             // 匹配背景
    public GameObject shentie;              // 右边的人物模型
    public GameObject leftNum;              // 卡片1
    public GameObject panelInfo;            // 面板信息显示
    public UILabel kofNum;                  // 当前匹配积分总值
    public UISprite countTime;              // 匹配倒计时
    public UISprite countTime1;
    public GameObject readyText;            // 匹配提示文字
    public GameObject searchText;           // 匹配中提示文字
    public GameObject[] shadow;             // 遮罩 
    public GameObject[] searchingIcon;      // 匹配动态提示
    public GameObject crossPKPlayerInfoPrefab;  // 匹配双方信息
    public UIScrollView infoView;
    public GameObject changedArrow;             // 切换自己位置箭头
    public GameObject battleSprite;             // 队伍一
    public GameObject enterBattleSceneBN;       // 进入战场按钮
    public UISprite kofIcon;                    // 积分字样图片
    public UILabel shadowName;                  // 影子名
    public UISprite[] shadowBattlePointNum;     // 影子战力数字
    public GameObject shadowBattlePointWan;
    public GameObject shadowBattlePointNumPosition;

    public GameObject rematchingBN;             // 重新匹配按钮

    #region 文本UI
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;
    public UILabel txtLabel8;
    public UILabel txtLabel9;
    public UILabel txtLabel10;
    public UILabel txtLabel11;
    public UILabel txtLabel12;
    public UILabel txtLabel13;
    public UILabel txtLabel14;
    public UILabel txtLabel15;
    public UILabel txtLabel16;
    public UILabel txtLabel17;
    #endregion

    /// <summary>
    /// Holds the value last computed by AttackTimes; base attempts plus bought attempts minus used
    /// attempts.
    /// </summary>
    private long curAttackNum;                      // 剩余挑战次数
    /// <summary>
    /// Written by AddPKTimes before the purchase dialog opens. OnBuyMultiserverKofNumMsgReply then
    /// stores timesbuy + 1 as the new bought count, so it relies on AddPKTimes having run first.
    /// </summary>
    private long timesbuy;                          // 购买了的次数
    /// <summary>
    /// The array index equals the digit drawn, so numberSprite[7] is the sprite for 7.
    /// </summary>
    private string[] numberSprite = {"Main_ZhanLi_0", "Main_ZhanLi_1", "Main_ZhanLi_2",
                                     "Main_ZhanLi_3", "Main_ZhanLi_4", "Main_ZhanLi_5", 
                                     "Main_ZhanLi_6", "Main_ZhanLi_7", "Main_ZhanLi_8", "Main_ZhanLi_9"};       // 数字精灵

    /// <summary>
    /// A digit is appended to this prefix to pick a countdown sprite, e.g. prefix + "5". The atlas
    /// needs sprites for 0 to 9.
    /// </summary>
    private string countSpriteName = "Main_3V3_DaoJiShi_";

    /// <summary>
    /// Slots 0 to 2 (negative x) hold the player's own team and slots 3 to 5 (positive x) hold the
    /// opponents. Index i here matches cellList[i] and shadow[i].
    /// </summary>
    private Vector3[] playerPosition ={  new Vector3(-159,-75,0),
                                        new Vector3(-280,75,0),
                                        new Vector3(-409,-75,0),
                                        new Vector3(170,-75,0),
                                        new Vector3(292,75,0),
                                        new Vector3(409,-75,0)
                                      };

    /// <summary>
    /// Info cells created on demand by AddToList; cell i is always placed at playerPosition[i].
    /// </summary>
    private List<GameObject> cellList = new List<GameObject>();
    /// <summary>
    /// Filled from the match reply; UpdatePlayerPKInfo inserts the local player at index 0, giving
    /// three entries for a full team.
    /// </summary>
    private List<MultiserverKofPlayerInfo> myTeam = new List<MultiserverKofPlayerInfo>();
    private List<MultiserverKofPlayerInfo> otherTeam = new List<MultiserverKofPlayerInfo>();
    /// <summary>
    /// Guards UpdatePlayerPKInfo so the local player is inserted and cells are built once per
    /// match; Show and Rematching clear it.
    /// </summary>
    private bool haveLoad = false;
    /// <summary>
    /// Five delays in seconds, each between 0.5 and 4.9. Index 0 to 4 feed ShowPlayer2 to
    /// ShowPlayer6; after sorting, index 4 is also the ReadyCountDown delay.
    /// </summary>
    private List<float> randomTime = new List<float>();
    /// <summary>
    /// Set when a match reply succeeds so SendRequestMultiserverKofMsg sends no second request;
    /// Show and ReadyCountDown clear it.
    /// </summary>
    private bool haveSendMsg = false;
    /// <summary>
    /// Real time of the last drag that was acted on; MovePosition ignores drags within 0.5 s of it.
    /// </summary>
    private float tempTickCount = 0;
    /// <summary>
    /// Seconds left before the begin message is sent automatically. ReadyCountDown sets 62, and the
    /// first CountDown tick shows 61.
    /// </summary>
    private int count60Time = 0;

    void Awake()
    {
        // Sets the static reference before hiding, so other panels can call Show on this object
        // while it is hidden.
        instance = this;
        Hide();
    }

    /// <summary>
    /// 显示跨服PK面板
    /// </summary>
    public override void Show()
    {
            // Tells the main menu which panel is open; StartPK later switches this to the search
            // panel type.
            if (MainMenuPanel.Instance)
            {
                MainMenuPanel.Instance.panelType = PANELTYPE.CrossPKPanel;
            }

            // Asks the server for fresh lobby data each time the panel opens. The labels filled
            // below use the values Player holds at this moment.
            SendGetMultiserverKofInfoMsg();

            rematchingBN.SetActive(false);

            // The state must be chosen before UpdateState applies the layout, otherwise the
            // previous state's view would stay.
            PanelState();
            UpdatePlayerInfo();
            UpdateCurPoint();
            UpdateState();

            // Resets the match view: every slot shows its shadow and every info cell is hidden,
            // ready for the next search.
            for (int i = 0; i < shadow.Length; ++i)
            {
                shadow[i].SetActive(true);
            }

            for (int i = 0; i < cellList.Count; ++i)
            {
                cellList[i].SetActive(false);
            }

            haveSendMsg = false;
            haveLoad = false;

            // Stops a ready-phase countdown left over from an earlier match and restores the
            // 60-second value.
            CancelInvoke("CountDown");
            count60Time = 60;
            base.Show();
    }

    void Start()
    {
        // Label text comes from the text table by ID, so changing wording means editing the table
        // and not this code.
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80224);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80793);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80794);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80795) + ":";
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80796) + ":";
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80797);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80798);
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80799);
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(80493);
        txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80800);
        txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80521) + ":";
        txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(80801);
        txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(80802);
        txtLabel14.text = DataTableManager.Instance.GetTxtDataByID(80478);
        txtLabel15.text = DataTableManager.Instance.GetTxtDataByID(80803);
        txtLabel16.text = DataTableManager.Instance.GetTxtDataByID(80224);
        txtLabel17.text = DataTableManager.Instance.GetTxtDataByID(80793);
        // Both run every second for the life of the object: one keeps the attempts marker current,
        // the other refreshes the closing countdown and the layout.
        InvokeRepeating("UpdateAccackTimeState", 0, 1);
        InvokeRepeating("UpdatePanelInfo", 0, 1);

        playerName.text = Player.Instance.PLAYERSAVEINFO.name;
        shadowName.text = Player.Instance.PLAYERSAVEINFO.name;
        // Sets the daily base attempts from the game config before AttackTimes is first read for
        // the label.
        Player.Instance.PPTL.crossPK_times = GameConfigManager.gameConfig.multiserver_kof_join_num;
        leftTimes.text = AttackTimes().ToString();

        // Dragging the arrow reorders the player's own team in MovePosition.
        UIEventListener.Get(changedArrow).onDrag = MovePosition;

        // The reply handlers for match, begin and buy are registered here, so replies reach this
        // panel only after Start has run.
        NetworkManager.Instance.requestMultiserverKofMsg.OnTRCallBack = OnRequestMultiserverKofMsgReply;
        NetworkManager.Instance.beginMultiserverKofMsg.OnTRCallBack = OnBeginMultiserverKofMsgReply;
        NetworkManager.Instance.buyMultiserverKofNumMsg.OnTRCallBack = OnBuyMultiserverKofNumMsgReply;
    }

    void Update()
    {
       
    }

    /// <summary>
    /// 每秒更新左上角红点
    /// </summary>
    private void UpdateAccackTimeState()
    {
        // The marker shows while at least one attempt is left, e.g. base 5, bought 0, used 4 gives
        // 1 and shows it.
        if (AttackTimes() > 0)
        {
            flag.SetActive(true);
        }
        else
        {
            flag.SetActive(false);
        }
    }

    /// <summary>
    /// 更新玩家积分和我的排名
    /// </summary>
    public void UpdatePlayerInfo()
    {
        // Draws the player's combat power with digit sprites on both the main view and the shadow
        // copy.
        BattlePoint(Player.Instance.BATTLESCROE);
        jifen.text = Player.Instance.MyJiFen.ToString();
        endJifen.text = Player.Instance.MyJiFen.ToString();
        // Also writes the rank back to Player.Instance.MyRank and chooses between the ranked and
        // unranked text.
        SetPointRank(Player.Instance.MyRank);
        // With no wins, both win labels and the main score label read 0, while the end-screen
        // score keeps the stored value set above.
        if (Player.Instance.TeamKillNum > 0)
        {
            killNum.text = Player.Instance.TeamKillNum.ToString();
            endKillNum.text = Player.Instance.TeamKillNum.ToString();
            jifen.text = Player.Instance.MyJiFen.ToString();
        }
        else
        {
            killNum.text = "0";
            endKillNum.text = "0";
            jifen.text = "0";
        }
        // Re-checks the reward marker because the win count may have changed.
        UpdateNewAwardFlag();
    }

    /// <summary>
    /// 累计掌门争霸
    /// </summary>
    public void UpdateCurPoint()
    {
        kofNum.text = Player.Instance.PLAYERSAVEINFO.kofPoint.ToString();
    }

    /// <summary>
    /// 判断领取累积奖励按钮红点是否显示
    /// </summary>
    public void UpdateNewAwardFlag()
    {
        // Shows the marker if any reward tier has its kill requirement met and is not yet recorded
        // as claimed. It stops at the first such tier; if none qualify, or the table is empty, the
        // marker is hidden.
        List<MultiServerKofData> mlist = new List<MultiServerKofData>();
        mlist = DataTableManager.Instance.multiServerKofData;
        for (int i = 0; i < mlist.Count; ++i)
        {
            if (Player.Instance.TeamKillNum >= mlist[i].killNum && !Player.Instance.FindDailyLimitContent("multiserverKofGetAward", mlist[i].id))
            {
                getAwardFlag.SetActive(true);
                return;
            }
        }
        getAwardFlag.SetActive(false);
    }

    /// <summary>
    /// 每秒更新倒计时关闭时间
    /// </summary>
    public void UpdatePanelInfo()
    {
        // On contest days this counts down to 23:59:59 of the current server day and adds a
        // whole-day count; otherwise it shows the closed text and switches to END.
        if (Player.Instance.IsCrossPKDay())
        {
            DateTime curServerTime = ServersTimeManage.Instance.GetCurServersTime();
            // DayOfWeek gives Sunday as 0; mapping it to 7 makes the week run Monday 1 to Sunday
            // 7, the same numbering the begin and end day settings are compared against.
            int nowDayWeek = (int)curServerTime.DayOfWeek;
            if (nowDayWeek == 0)
            {
                nowDayWeek = 7;
            }
            int beginDay = GameConfigManager.gameConfig.multiserver_kof_begin_day;
            int endDay = GameConfigManager.gameConfig.multiserver_kof_end_day;
            DateTime countTime = new DateTime(curServerTime.Year, curServerTime.Month, curServerTime.Day, 23, 59, 59);
            TimeSpan timeSpan = countTime - curServerTime;
            int dayResult;
            // Example with begin 1, end 7: on Friday (5) dayResult = 7 - 5 - 1 = 1, so one full
            // day plus the hours left today is shown. When the range wraps past Sunday, e.g. end
            // day 2 on Saturday (6), 2 + 6 - 6 = 2.
            if (beginDay < endDay)
            {
                dayResult = endDay - nowDayWeek - 1; //结束时间到现在日期相差天数
            }
            else
            {
                dayResult = nowDayWeek <= endDay ? endDay - nowDayWeek - 1 : endDay + 6 - nowDayWeek; 
            }            
            string hour;
            string minute;
            string second;
            // Each part is padded to two digits, e.g. 5 hours 3 minutes 9 seconds becomes "05",
            // "03", "09"; hours use TotalHours as an int.
            if ((int)timeSpan.TotalHours < 10)
            {
                hour = "0" + ((int)timeSpan.TotalHours).ToString();
            }
            else
            {
                hour = ((int)timeSpan.TotalHours).ToString();
            }
            if (timeSpan.Minutes < 10)
            {
                minute = "0" + timeSpan.Minutes.ToString();
            }
            else
            {
                minute = timeSpan.Minutes.ToString();
            }
            if (timeSpan.Seconds < 10)
            {
                second = "0" + timeSpan.Seconds.ToString();
            }
            else
            {
                second = timeSpan.Seconds.ToString();
            }
            // With days remaining, the format shows days, hours and minutes; on the last day it
            // shows hours, minutes and seconds instead.
            if (dayResult > 0)
            {
                time.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81103), dayResult, hour, minute);
            }
            else
            {
                time.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81104), hour, minute, second);
            }
           // Reapplies the layout every second, so the view always follows the current state,
           // including SEARCHING during a match.
           UpdateState();
        }
        else
        {
            time.text = DataTableManager.Instance.GetTxtDataByID(81105);
            state = CrossPKState.END;
            UpdateState();
            // Stops the per-second refresh once the contest is over; the END layout and closed
            // text stay in place.
            CancelInvoke("UpdatePanelInfo");
        }
    }

    /// <summary>
    /// 设置面板当前阶段
    /// </summary>
    public void PanelState()
    {
        // The contest-day check alone decides between the lobby and the closed view; searching is
        // set only by StartPK.
        if (Player.Instance.IsCrossPKDay())
        {
            state = CrossPKState.RUNNING;
        }
        else if (!Player.Instance.IsCrossPKDay())
        {
            state = CrossPKState.END;
        }
    }

    /// <summary>
    /// 开始匹配
    /// </summary>
    public void StartPK()
    {
        // Checks run in this order: contest day, the LimitPKTime(5) check, bag space, then
        // attempts. With no attempts left, the buy flow opens and the search does not start.
        if (!Player.Instance.IsCrossPKDay())
        {
            return;
        }
        if (!Player.Instance.LimitPKTime(5))
        {
            return;
        }
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }

        if (this.AttackTimes() < 1)
        {
            AddPKTimes();
            return;
        }
        // State and menu type change before UpdateState, so the search layout replaces the lobby
        // at once.
        state = CrossPKState.SEARCHING;
        if (MainMenuPanel.Instance)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.CrossPKSearchPanel;
        }
        UpdateState();

        // Started by name so ReadyCountDown can stop it with StopCoroutine("SearchCountDown").
        StartCoroutine("SearchCountDown");
    }

    /// <summary>
    /// 显示领取奖励界面
    /// </summary>
    public void ShowAwardPanel()
    {
        if (ShowPanel.Inst)
        {
            ShowPanel.Inst.ShowActiveGetAwardPanel(ENUM_ACTIVEAWARD_TYPE.crossPKAward);
        }
    }

    /// <summary>
    /// 显示排行榜
    /// </summary>
    public void ShowRankingPanel()
    {
        if (BountyRankingPanel.Instance != null)
        {
           BountyRankingPanel.Instance.ShowByPanelType(RANKINGTYPE.CrossPKRanking);
        }
    }

    /// <summary>
    /// 显示兑换界面
    /// </summary>
    public void ShowExchanegPanel()
    {
        if (ShowPanel.Inst)
        {
            ShowPanel.Inst.ShowCrossPKExchangePanel();
        }
    }

    /// <summary>
    /// 显示跨服PK提示
    /// </summary>
    public void ShowRulePanel()
    {
        if (RuleTextPanel.Instance)
        {
            RuleTextPanel.Instance.Show(157);
        }
    }

    /// <summary>
    /// 增加PK次数
    /// </summary>
    public void AddPKTimes()
    {
        // The current VIP level's row sets the daily purchase cap; the bought count is also kept
        // in timesbuy for the buy reply.
        VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
        timesbuy = Player.Instance.GetdailyLimitTimes("multiserverKofBuyNum");
        // At the cap, the loop looks for the lowest higher VIP level (up to 15) whose cap is
        // larger. Example: level 3 with cap 2 and level 5 the first with cap 4 shows level 5, the
        // experience still needed, and the new cap 4.
        if (timesbuy >= vipAward.buyMultiserverKof)
        {
            if (NoticePanel.Instance)
            {
                int vipLevel = -1;
                int buyTimes = 0;
                int needExp = 0;
                for (int i = Player.Instance.VipLevel + 1; i <= 15; ++i)
                {
                    VIPAward tmpAward = DataTableManager.Instance.GetVipDataByLevel(i);
                    if (tmpAward.buyMultiserverKof > vipAward.buyMultiserverKof)
                    {
                        vipLevel = i;
                        buyTimes = tmpAward.buyMultiserverKof;
                        needExp = tmpAward.needExp - Player.Instance.VipExp;
                        break;
                    }
                }
                // No higher level offers more purchases, so only a notice is shown.
                if (vipLevel != -1)
                {
                    if (ShowPanel.Inst)
                    {
                        ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(81106), vipLevel, needExp, buyTimes));
                    }    
                }
                else
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80145), 0);
                }                    
            }           
        }
        else
        {
            // Below the cap, purchases are still refused outside contest days.
            if (!Player.Instance.IsCrossPKDay() && NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80130), 0);
                return;
            }
            // Example: cap 5 with 2 bought leaves 3 purchases; the price depends on how many were
            // bought already.
            long leftCount = vipAward.buyMultiserverKof - timesbuy;
            int need = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.crossPK, timesbuy);
            ShowPanel.Inst.ShowExchangeMakeSurePanel(17, 0, need, 1, leftCount, string.Empty, -1, -1, 1);        
        }
    }

    /// <summary>
    /// 返回当前剩余挑战次数
    /// </summary>
    public long AttackTimes()
    {
        // Example: base 5, bought 2, used 4 gives 3. If Player is not set, 0 is returned and
        // curAttackNum keeps its old value.
        if (Player.Instance != null)
        {
            curAttackNum = Player.Instance.PPTL.crossPK_times + Player.Instance.GetdailyLimitTimes("multiserverKofBuyNum") - Player.Instance.GetdailyLimitTimes("multiserverKofNum");
            return curAttackNum;
        }
        return 0;
    }

    /// <summary>
    /// 根据跨服匹配当前状态更新面板信息
    /// </summary>
    public void UpdateState()
    {
        // Each state switches the same set of objects. RUNNING shows the lobby with the attempts
        // card, END hides that card and shows the end view, SEARCHING hides the lobby controls and
        // shows the match view. Any other state leaves them unchanged.
        if (state == CrossPKState.RUNNING)
        {
            playerInfo.SetActive(true);
            runningShow.SetActive(true);
            searchShow.SetActive(false);
            infoView.gameObject.SetActive(false);
            endShow.SetActive(false);
            getAwardBN.SetActive(true);
            rankingBN.SetActive(true);
            tipsBN.SetActive(true);
            bottonBK.SetActive(true);
            panelBK.SetActive(true);
            searchBK.SetActive(false);
            leftNum.SetActive(true);
            shentie.SetActive(true);
            exchangeBN.SetActive(true);
            panelInfo.SetActive(true);
        }
        else if (state == CrossPKState.END)
        {
            playerInfo.SetActive(true);
            runningShow.SetActive(false);
            searchShow.SetActive(false);
            infoView.gameObject.SetActive(false);
            endShow.SetActive(true);
            getAwardBN.SetActive(true);
            rankingBN.SetActive(true);
            tipsBN.SetActive(true);
            bottonBK.SetActive(true);
            panelBK.SetActive(true);
            searchBK.SetActive(false);
            leftNum.SetActive(false);
            shentie.SetActive(true);
            exchangeBN.SetActive(true);
            panelInfo.SetActive(true);
        }
        else if (state == CrossPKState.SEARCHING)
        {
            playerInfo.SetActive(false);
            runningShow.SetActive(false);
            infoView.gameObject.SetActive(true);
            searchShow.SetActive(true);
            endShow.SetActive(false);
            getAwardBN.SetActive(false);
            rankingBN.SetActive(false);
            tipsBN.SetActive(false);
            bottonBK.SetActive(false);
            panelBK.SetActive(false);
            searchBK.SetActive(true);
            leftNum.SetActive(false);
            shentie.SetActive(false);
            exchangeBN.SetActive(false);
            panelInfo.SetActive(true);
        }
    }

    /// <summary>
    /// 购买跨服PK挑战次数消息返回
    /// </summary>
    /// <param name="reply"></param>
    public void OnBuyMultiserverKofNumMsgReply(Messages.BuyMultiserverKofNumMsgReply reply)
    {
        // On success the gold and the bought count are stored locally, and the attempts label is
        // recomputed from them. The other results only show a notice.
        if (reply.result == "ok")
        {
            Player.Instance.SetGold(reply.newGold);
            Player.Instance.UpdateLimitInfo("multiserverKofBuyNum", timesbuy + 1,0);
            leftTimes.text = AttackTimes().ToString();
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80327), 0);
            }
        }
        else if (reply.result == "errortime")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80130), 0);
            }
        }
        else if (reply.result == "buymax")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80382), 0);
            }
        }
        else if (reply.result == "nogold")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940), 0);
            }           
        }
    }

    /// <summary>
    /// 设置主角战力值
    /// </summary>
    /// <param name="battlePoint"></param>
    private void BattlePoint(long battlePoint)
    {
        // Starting offsets of the digit groups. Each unused digit slot moves its group 20 units
        // left so the shown digits stay in place.
        Vector3 vec = new Vector3(100f, -20f, 0f);
        Vector3 vec1 = new Vector3(95f, -15, 0f);

        // Values of 1,000,000 or more are shown in units of ten thousand with the battlePointWan
        // marker, e.g. 1,234,567 becomes 123.
        if (battlePoint > 999999)
        {
            battlePoint = battlePoint / 10000;
            battlePointWan.SetActive(true);
            shadowBattlePointWan.SetActive(true);
        }
        else
        {
            battlePointWan.SetActive(false);
            shadowBattlePointWan.SetActive(false);
        }

        // Digits are drawn from the ones place upward. Example: 123 fills slots 0 to 2 with 3, 2,
        // 1 and hides slots 3 to 5, moving the group from x 100 to 40. A value of 0 shows a single
        // 0 in slot 0, with the group at x 0. Digits past the sixth are not drawn.
        for (int i = 0; i < 6; i++)
        {                       
            if (battlePoint > 0)
            {
                battlePointNum[i].gameObject.SetActive(true);
                battlePointNum[i].spriteName = numberSprite[battlePoint % 10];
                battlePointNum[i].MakePixelPerfect();

                shadowBattlePointNum[i].gameObject.SetActive(true);
                shadowBattlePointNum[i].spriteName = numberSprite[battlePoint % 10];
                shadowBattlePointNum[i].MakePixelPerfect();

                battlePoint /= 10;
            }
            else if (i == 0)
            {
                battlePointNum[i].gameObject.SetActive(true);
                battlePointNum[i].spriteName = numberSprite[0];
                battlePointNum[i].MakePixelPerfect();

                shadowBattlePointNum[i].gameObject.SetActive(true);
                shadowBattlePointNum[i].spriteName = numberSprite[0];
                shadowBattlePointNum[i].MakePixelPerfect();
            }
            else
            {
                battlePointNum[i].gameObject.SetActive(false);
                shadowBattlePointNum[i].gameObject.SetActive(false);
                vec.x -= 20;
                vec1.x -= 20;
            }
        }

        battlePointNumPosition.transform.localPosition = vec;
        shadowBattlePointNumPosition.transform.localPosition = vec1;
    }

    //匹配倒计时
    private IEnumerator SearchCountDown()
    {
        // Resets the match view, waits 0.2 s, sends the match request, then counts down 5 to 1 on
        // countTime one second at a time. The countdown sprite stays hidden until the match reply
        // turns it on.
        state = CrossPKState.SEARCHING;

        randomTime.Clear();
        for (int i = 0; i < cellList.Count; ++i)
        {
            Destroy(cellList[i]);
        }
        cellList.Clear();

        readyText.SetActive(false);
        searchText.SetActive(false);
        battleSprite.SetActive(true);
        infoView.gameObject.SetActive(true);
        countTime.gameObject.SetActive(false);
        countTime1.gameObject.SetActive(false);
        changedArrow.SetActive(false);
        enterBattleSceneBN.SetActive(false);

        // The short wait also means Rematching clears haveLoad before any match reply can be
        // handled.
        yield return new WaitForSeconds(0.2f);

        searchText.SetActive(false);
        SendRequestMultiserverKofMsg();

        // The delays are filled right after the request is sent, before this coroutine next
        // yields, so the reveal coroutines started by the reply find all five.
        for (int i = 0; i < 5; ++i)
        {
            randomTime.Add(UnityEngine.Random.Range(0.5f, 4.9f));
        }

        // Clears a ready-phase countdown from an earlier match before the search digits are
        // reused.
        CancelInvoke("CountDown");

        countTime.gameObject.SetActive(false);
        countTime1.gameObject.SetActive(false);
        countTime.transform.localPosition = new Vector3(0, -80, 0);
        countTime.spriteName = countSpriteName + "5";

        yield return new WaitForSeconds(1f);
        countTime.spriteName = countSpriteName + "4";

        yield return new WaitForSeconds(1f);
        countTime.spriteName = countSpriteName + "3";

        yield return new WaitForSeconds(1f);
        countTime.spriteName = countSpriteName + "2";

        yield return new WaitForSeconds(1f);
        countTime.spriteName = countSpriteName + "1";

        yield return new WaitForSeconds(1f);
    }

    //匹配结束后准备阶段的倒计时
    private IEnumerator ReadyCountDown()
    {
        // Runs after a match reply; by then randomTime is sorted, so index 4 is the longest delay
        // and the ready stage starts no earlier than the last reveal.
        yield return new WaitForSeconds(randomTime[4]);
        StopCoroutine("SearchCountDown");
        rematchingBN.SetActive(true);
        searchText.SetActive(false);
        readyText.SetActive(true);
        infoView.gameObject.SetActive(true);
        changedArrow.SetActive(true);
        enterBattleSceneBN.SetActive(true);
        battleSprite.SetActive(false);
        // CountDown runs once right away, so the first digits shown are 61, and it reaches 0 after
        // about 61 one-second ticks.
        count60Time = 62;
        haveSendMsg = false;
        InvokeRepeating("CountDown", 0, 1);
    }

    private IEnumerator EnterCrossPKScene()
    {
        // Waits one frame before switching the game logic to the cross-server battle scene.
        yield return null;
        PKSceneManager.instance.SceneType = PKSceneType.CrossPK;
        LogicManage.Instance.ChangeLogic(LOGICMODE.CrossPKScene);
    }

    private void AddToList()
    {
        // Each new cell is a child of the scroll view, and its index in cellList is its slot
        // number.
        GameObject infoCell = NGUITools.AddChild(infoView.gameObject, crossPKPlayerInfoPrefab);

        if (infoCell != null)
        {
            cellList.Add(infoCell);
        }

    }

    public void UpdatePlayerPKInfo()
    {
        if (haveLoad)
        {
            return;
        }
        // Runs once per match. It builds an entry for the local player from Player data, puts it
        // first in myTeam, and places every cell: own team in slots 0 to 2, opponents from slot
        // myTeam.Count on. Cells stay hidden until the ShowPlayer coroutines reveal them.
        if (myTeam == null || otherTeam == null)
        {
            return;
        }

        for (int i = 0; i < cellList.Count; ++i)
        {
            cellList[i].SetActive(false);
        }

        MultiserverKofPlayerInfo info = new MultiserverKofPlayerInfo();
        info.roleMongoId = Player.Instance.MongodbID;
        info.roleName = Player.Instance.PLAYERSAVEINFO.name;
        info.roleSex = Player.Instance.PLAYERSAVEINFO.sex.ToString();
        info.roleLevel = Player.Instance.PLAYERSAVEINFO.level;
        info.weaponType = (int)Player.Instance.PLAYERSAVEINFO.weapontype;
        info.equipItems = Player.Instance.PLAYERSAVEINFO.equipItems;
        info.destinyList = Player.Instance.PLAYERSAVEINFO.destinyList;
        info.battlePoint = Player.Instance.BATTLESCROE;
        info.titleList = Player.Instance.PLAYERSAVEINFO.titleEquipList;

        // myTeam is the same list object that was given to CrossPKManage in the match reply, so
        // the local player also appears first there.
        myTeam.Insert(0, info); // 0-1-2

        for (int i = 0; i < myTeam.Count; ++i)
        {
            // Cells are created only when the list is short; SearchCountDown destroys the
            // previous match's cells, so each match makes its own.
            if (cellList.Count < (i + 1))
            {
                AddToList();
            }

            cellList[i].SetActive(false);
            cellList[i].transform.localPosition = playerPosition[i];
            cellList[i].transform.GetComponent<CrossPKPlayerInfoPrefab>().UpdateInfo(myTeam[i]);
        }

        for (int i = myTeam.Count; i < (myTeam.Count + otherTeam.Count); ++i)
        {
            if (cellList.Count < (i + 1))
            {
                AddToList();
            }
            cellList[i].SetActive(false);
            // Slot positions come from a six-entry array, so the two teams together fill six
            // slots.
            cellList[i].transform.localPosition = playerPosition[i];
            cellList[i].transform.GetComponent<CrossPKPlayerInfoPrefab>().UpdateInfo(otherTeam[i-myTeam.Count]);
        }

        haveLoad = true;
    }
    /// <summary>
    /// 发送主界面信息请求协议
    /// </summary>
    public void SendGetMultiserverKofInfoMsg()
    {
        // The request carries no fields; the server's reply is handled outside this class.
        Messages.GetMultiserverKofInfoMsg msg = new Messages.GetMultiserverKofInfoMsg();
        NetworkManager.Instance.getMultiserverKofInfoMsg.SendMessage(msg);
    }
    /// <summary>
    /// 设置排名
    /// </summary>
    /// <param name="rank"></param>
    public void SetPointRank(int rank)
    {
        Player.Instance.MyRank = rank;
        // Ranks 1 to 200 are shown inside full-width brackets with the text-table prefix and
        // suffix; 0 and anything above 200 show the unranked text.
        if (Player.Instance.MyRank != 0 && Player.Instance.MyRank <= 200)
        {
            jifenRank.text = "（" + DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.MyRank.ToString() + DataTableManager.Instance.GetTxtDataByID(80089) + "）";
            endRank.text =   "（" + DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.MyRank.ToString() + DataTableManager.Instance.GetTxtDataByID(80089) + "）";
        }
        else
        {
            jifenRank.text = DataTableManager.Instance.GetTxtDataByID(80769);
            endRank.text =   DataTableManager.Instance.GetTxtDataByID(80769);
        }
    }

    /// <summary>
    /// 发送跨服PK匹配对手协议
    /// </summary>
    public void SendRequestMultiserverKofMsg()
    {
        // Sends nothing once a match has been accepted (haveSendMsg) or when LimitPKTime(5) fails.
        if (!haveSendMsg && Player.Instance.LimitPKTime(5))
        {
            Messages.RequestMultiserverKofMsg msg = new Messages.RequestMultiserverKofMsg();
            NetworkManager.Instance.requestMultiserverKofMsg.SendMessage(msg);
        }
    }

    /// <summary>
    /// 跨服PK匹配对手协议返回
    /// </summary>
    /// <param name="reply"></param>
    public void OnRequestMultiserverKofMsgReply(Messages.RequestMultiserverKofMsgReply reply)
    {
        // On success the teams and token are stored here and in CrossPKManage, the cells are
        // built, and the staggered reveal and ready countdown start. ShowPlayerInfo must start
        // before ReadyCountDown so the delays are sorted before ReadyCountDown reads them.
        if (reply.result == "ok")
        {
            myTeam = reply.myTeam;
            otherTeam = reply.otherTeam;
            if (CrossPKManage.instance != null)
            {
                CrossPKManage.instance.Token = reply.token;
            }
            haveSendMsg = true;
            CrossPKManage.instance.myTeam = myTeam;
            CrossPKManage.instance.otherTeam = otherTeam;
            searchText.SetActive(true);
            countTime.gameObject.SetActive(true);

            UpdatePlayerPKInfo();
            StartCoroutine("ShowPlayerInfo");
            StartCoroutine("ReadyCountDown");
            UpdateState();
        }
        else if (reply.result == "errormatch")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81107),0);
            }
            StopAllCoroutines();
            searchText.SetActive(false);
            countTime.gameObject.SetActive(false);
            StartCoroutine("ReturnShow");
        }
        else if (reply.result == "errortime")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80130), 0);
            }
            // Time-window, not-eligible and unknown results all reset the panel through Show.
            Show();
        }
        else if (reply.result == "notpk")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80884), 0);
            }
            Show();
        }
        else
        {
            Show();
        }
    }

    /// <summary>
    /// 发送进入战场协议
    /// </summary>
    public void SendBeginMultiserverKofMsg()
    {
        Messages.BeginMultiserverKofMsg msg = new Messages.BeginMultiserverKofMsg();
        // With no CrossPKManage, token 0 is sent.
        if (CrossPKManage.instance != null)
        {
            msg.token = CrossPKManage.instance.Token;
        }
        else
        {
            msg.token = 0;
        }
        NetworkManager.Instance.beginMultiserverKofMsg.SendMessage(msg);
    }

    /// <summary>
    /// 发送进入战场消息返回
    /// </summary>
    /// <param name="reply"></param> 
    public void OnBeginMultiserverKofMsgReply(Messages.BeginMultiserverKofMsgReply reply)
    {
        // On success one use is recorded locally, so AttackTimes drops by one before the scene
        // changes; the new token is kept for the battle.
        if (reply.result == "ok")
        {
            long times = Player.Instance.GetdailyLimitTimes("multiserverKofNum");
            Player.Instance.SetdailyLimitTimes("multiserverKofNum", times + 1,-1);
 
            if (CrossPKManage.instance != null)
            {
                CrossPKManage.instance.Token = reply.token;
            }
            
            StartCoroutine("EnterCrossPKScene");
        }
        else if (reply.result == "errortoken")
        {
            NoticePanel.Instance.ShowNotice("数据错误", 0);
        }
    }

    /// <summary>
    /// 更改自己在匹配界面位置
    /// </summary>
    /// <param name="go"></param>
    /// <param name="delta"></param>
    public void MovePosition(GameObject go, Vector2 delta)
    {
        // Drags within 0.5 s of the last accepted one are ignored, so one swipe moves the team at
        // most once.
        float tempCount = Time.realtimeSinceStartup;
        if (tempCount - tempTickCount < 0.5)
        {
            return;
        }
        tempTickCount = tempCount;
        Vector2 xx = new Vector2(1, 1);
        //判断角色移动方向
        float yy =  Vector3.Cross(new Vector3(1, 1, 1), new Vector3(delta.x, delta.y, 1)).y;
        
        if(yy < -1.0f)
        {
            MoveToRight();
        }
        else if (yy > 1.0f)
        {
            MoveToLeft();
        }
    }

    /// <summary>
    /// 移动左边
    /// </summary>
    private void MoveToLeft()
    {
        // Rotates the three slots: the new order is old[2], old[0], old[1], so each member moves
        // one slot up and the last wraps to slot 0. The mod 3 assumes exactly three members.
        List<MultiserverKofPlayerInfo> infolist = new List<MultiserverKofPlayerInfo>();
        for (int i = 0; i < CrossPKManage.instance.myTeam.Count; ++i)
        {
            infolist.Add(CrossPKManage.instance.myTeam[(i + 2) % 3]);      // (0+2)%3=2 (1+2)%3=0  (2+2)%3=1
        }
        // Only the CrossPKManage list is replaced; the panel's myTeam keeps the order shown at
        // reveal time.
        CrossPKManage.instance.myTeam = infolist;
        for (int i = 0; i < CrossPKManage.instance.myTeam.Count; ++i)
        {
            cellList[i].transform.localPosition = playerPosition[i];
            cellList[i].transform.GetComponent<CrossPKPlayerInfoPrefab>().UpdateInfo(CrossPKManage.instance.myTeam[i]);
        }
    }

    /// <summary>
    /// 移动右边
    /// </summary>
    private void MoveToRight()
    {
        // Rotates the other way: the new order is old[1], old[2], old[0], so each member moves one
        // slot down and slot 0 wraps to slot 2.
        List<MultiserverKofPlayerInfo> infolist = new List<MultiserverKofPlayerInfo>();
        for (int i = 0; i < CrossPKManage.instance.myTeam.Count; ++i)
        {
            infolist.Add(CrossPKManage.instance.myTeam[(i + 1) % 3]);
        }
        CrossPKManage.instance.myTeam = infolist;
        for (int i = 0; i < CrossPKManage.instance.myTeam.Count; ++i)
        {
            cellList[i].transform.localPosition = playerPosition[i];
            cellList[i].transform.GetComponent<CrossPKPlayerInfoPrefab>().UpdateInfo(CrossPKManage.instance.myTeam[i]);
        }
    }

    #region 匹配成功显示对方信息
    private IEnumerator ShowPlayerInfo()
    {
        // Each reveal coroutine reads its delay when it starts, before the sort below, so the sort
        // changes only what ReadyCountDown reads later.
        StartCoroutine("ShowPlayer1");
        StartCoroutine("ShowPlayer2");
        StartCoroutine("ShowPlayer3");
        StartCoroutine("ShowPlayer4");
        StartCoroutine("ShowPlayer5");
        StartCoroutine("ShowPlayer6");
        randomTime.Sort();
        yield return null;
    }

    private IEnumerator ShowPlayer1()
    {
        // The local player's slot is revealed first, after 0.1 s; the others wait their random
        // delays.
        yield return new WaitForSeconds(0.1f);
        // Hides the shadow and shows the cell for slot 0; each ShowPlayer coroutine does the same
        // for its own slot.
        shadow[0].SetActive(false);
        cellList[0].SetActive(true);
        cellList[0].transform.localPosition = playerPosition[0];
        cellList[0].transform.GetComponent<CrossPKPlayerInfoPrefab>().UpdateInfo(myTeam[0]);
    }

    private IEnumerator ShowPlayer2()
    {
        float second = UnityEngine.Random.Range(0.5f, 4.9f);
        // Slots 1 and 2 show the two teammates, and slots 3 to 5 show the opponents in reply
        // order.
        yield return new WaitForSeconds(randomTime[0]);
        shadow[1].SetActive(false);
        cellList[1].SetActive(true);
        cellList[1].transform.localPosition = playerPosition[1];
        cellList[1].transform.GetComponent<CrossPKPlayerInfoPrefab>().UpdateInfo(myTeam[1]);
    }

    private IEnumerator ShowPlayer3()
    {
        float second = UnityEngine.Random.Range(0.5f, 4.9f);
        yield return new WaitForSeconds(randomTime[1]);
        shadow[2].SetActive(false);
        cellList[2].SetActive(true);
        cellList[2].transform.localPosition = playerPosition[2];
        cellList[2].transform.GetComponent<CrossPKPlayerInfoPrefab>().UpdateInfo(myTeam[2]);
    }

    private IEnumerator ShowPlayer4()
    {
        float second = UnityEngine.Random.Range(0.5f, 4.9f);
        yield return new WaitForSeconds(randomTime[2]);
        shadow[3].SetActive(false);
        cellList[3].SetActive(true);
        cellList[3].transform.localPosition = playerPosition[3];
        cellList[3].transform.GetComponent<CrossPKPlayerInfoPrefab>().UpdateInfo(otherTeam[0]);
    }

    private IEnumerator ShowPlayer5()
    {
        float second = UnityEngine.Random.Range(0.5f, 4.9f);
        yield return new WaitForSeconds(randomTime[3]);
        shadow[4].SetActive(false);
        cellList[4].SetActive(true);
        cellList[4].transform.localPosition = playerPosition[4];
        cellList[4].transform.GetComponent<CrossPKPlayerInfoPrefab>().UpdateInfo(otherTeam[1]);
    }

    private IEnumerator ShowPlayer6()
    {
        float second = UnityEngine.Random.Range(0.5f, 4.9f);
        yield return new WaitForSeconds(randomTime[4]);
        shadow[5].SetActive(false);
        cellList[5].SetActive(true);
        cellList[5].transform.localPosition = playerPosition[5];
        cellList[5].transform.GetComponent<CrossPKPlayerInfoPrefab>().UpdateInfo(otherTeam[2]);
    }

    /// <summary>
    /// 进入跨服PK场景
    /// </summary>
    public void EnterScene()
    {
        // Stops the reveal and ready coroutines before asking the server to begin; the scene
        // changes only on an ok reply.
        StopAllCoroutines();
        SendBeginMultiserverKofMsg();
    }
    #endregion

    #region 进入场景倒计时
    public void CountDown()
    {
        // Counts down one second per call and stops at zero; ShowSeconds redraws and, at zero,
        // sends the begin message.
        if (count60Time > 0)
        {
            count60Time--;
        }
        ShowSeconds();
    }

    public void ShowSeconds()
    {
        // Example: 37 gives tens 3 on countTime1 and units 7 on countTime, moved to x 10 to sit
        // beside it. Below 10 only countTime is shown, centred at x 0.
        int tenSeconds = count60Time / 10;
        int seconds = count60Time % 10;



        if (count60Time >= 10)
        {
            countTime1.gameObject.SetActive(true);
            countTime.gameObject.SetActive(true);
            countTime1.spriteName = countSpriteName + tenSeconds;
            countTime.transform.localPosition = new Vector3(10, -80, 0);
            countTime.spriteName = countSpriteName + seconds;
        }
        else
        {
            
            countTime1.gameObject.SetActive(false);
            countTime.transform.localPosition = new Vector3(0, -80, 0);
            countTime.spriteName = countSpriteName + seconds;
            if (count60Time == 0)
            {
                CancelInvoke("CountDown");
                SendBeginMultiserverKofMsg();
            }
        }
    }

    #endregion

    #region 匹配失败后显示主界面
    private IEnumerator ReturnShow()
    {
        // Gives the failure notice five seconds on screen before Show resets the lobby.
        yield return new WaitForSeconds(5f);
        Show();
    }
    #endregion

    #region 重新匹配
    public void Rematching()
    {
        // Restores the empty match view: cells hidden, shadows and searching icons shown.
        for (int i = 0; i < cellList.Count; ++i)
        {
            cellList[i].SetActive(false);
        }

        for (int i = 0; i < shadow.Length; ++i)
        {
            shadow[i].SetActive(true);
        }

        for (int i = 0; i < searchingIcon.Length; ++i)
        {
            searchingIcon[i].SetActive(true);
        }

        // Stops the running reveal and countdown coroutines before StartPK starts a new search;
        // StartPK can still return early through its checks.
        StopAllCoroutines();
        StartPK();
        // The ready countdown runs through InvokeRepeating, so it is cancelled separately here.
        CancelInvoke("CountDown");
        haveLoad = false;
        rematchingBN.SetActive(false);
    }
    #endregion

}
