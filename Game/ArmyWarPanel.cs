/*
 * Drives the legion-war screen: it asks the server for the current enemy stage, draws five enemy
 * slots (remaining strength, progress bars, broken or active state and award buttons), and sends
 * attack, buy-attempt and award-claim requests. Each request is a message sent through
 * NetworkManager, and its reply arrives at the matching On...Reply handler registered in Start.
 * The fields requestLevel, curFinishLevel and enemyNum are shared state: requestLevel is the stage
 * being viewed, and enemyNum holds the remaining strength per slot from the last info reply. Two
 * one-second timers, started in Start, keep the attack-recovery countdown and the "attacks
 * available" flag current.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ArmyWarPanel : PanelCommon
{
    /// <summary>
    /// Set in Awake, so other code can reach the panel once it has loaded; a second instance would
    /// replace the first.
    /// </summary>
    public static ArmyWarPanel instance;
    public UILabel recoverTime;
    public UILabel leftTimes;
    public UILabel armyContributeNum;
    public GameObject[] attackEffect;
    /// <summary>
    /// Reused buffers for the hour, minute and second parts of the recovery countdown. They are
    /// cleared with Length = 0 each tick rather than rebuilt.
    /// </summary>
    StringBuilder sbHours = new StringBuilder();
    StringBuilder sbMin = new StringBuilder();
    StringBuilder sbSec = new StringBuilder();
    StringBuilder sbTime = new StringBuilder();
    public GameObject[] brokenState;
    /// <summary>
    /// Battle token taken from a successful attack reply and kept here for the battle that follows.
    /// </summary>
    [HideInInspector]
    public int token;       //战斗验证码

    /// <summary>
    /// The arrays below are indexed by enemy slot, 0 to 4. Index i matches enemyNum[i] and the
    /// ArmyWarType value i + 1 used by ForwardEnemy through BackEnemy.
    /// </summary>
    public UILabel[] enemyLevel;
    public UILabel[] leftEnemyNum;
    public UIProgressBar[] progressBar;
    public GameObject[] grayGroup;
    public GameObject[] whiteGroup;
    public GameObject[] awardBN;
    public GameObject flag;
    public GameObject awardFlag;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;
    public UILabel txtLabel8;

    public AddUIEffect[] effect;

    /// <summary>
    /// Recovery period in minutes: the config value times 60. AttackTimesRecover then multiplies it
    /// by 60 again to get seconds.
    /// </summary>
    private int timesRecover = 0;
    private long curAttackNum = 0;
    /// <summary>
    /// Start of the current recovery period. AttackTimesRecover moves it forward each time an
    /// attack is regained.
    /// </summary>
    private DateTime beginTime;

    /// <summary>
    /// Remaining strength of each enemy slot. It starts empty and is replaced by the list from each
    /// info reply, so code that indexes it needs an ok reply to have arrived first.
    /// </summary>
    private List<long> enemyNum = new List<long>();
    int curEnemyLevel = 0;
    /// <summary>
    /// requestLevel is the stage on screen, which ShowLast and ShowNext change. curFinishLevel is
    /// the server's finished stage, the upper limit for stepping forward without a new request.
    /// </summary>
    int requestLevel = 0;
    int curFinishLevel = 0;
    long timesbuy = 0;

    /// <summary>
    /// haveGetAward holds the last award id checked, built as level * 10 + slot. haveGetType holds
    /// the slot (1 to 5) of the last claim, read back when the claim reply arrives.
    /// </summary>
    int haveGetAward = 0;
    int haveGetType = 0;

    /// <summary>
    /// False while an attack request is waiting for its reply, so a second tap cannot send a
    /// duplicate request.
    /// </summary>
    bool canClick = true;

    void Awake()
    {
        instance = this;
        DateTime curTime = ServersTimeManage.Instance.GetCurServersTime();
        // The war start is today's server date at the configured hour, with minutes and seconds at
        // zero. The recovery countdown is measured from this moment.
        beginTime = new DateTime(curTime.Year, curTime.Month, curTime.Day, GameConfigManager.gameConfig.army_war_begin_time, 0, 0);
        timesRecover = GameConfigManager.gameConfig.army_war_recover_time * 60;
        // The panel starts hidden. Show is what fetches data and makes it visible.
        Hide();
    }

    // Use this for initialization
    void Start()
    {
        leftTimes.text = this.curAttackNum.ToString();
        // Both timers fire at once and then every second. AttackTimesRecover cancels itself once
        // the war is over, while AttackTime keeps running.
        this.InvokeRepeating("AttackTimesRecover", 0, 1);
        this.InvokeRepeating("AttackTime", 0, 1);

        // Resets the base attack count to the configured number. AttackTimesRecover then adds one
        // per recovery period elapsed.
        Player.Instance.PPTL.armyWarAttackTime = GameConfigManager.gameConfig.army_war_num;

        // Routes each reply type to its handler on this panel. The send methods depend on this
        // wiring having run first.
        NetworkManager.Instance.getArmyWarInfoMsg.OnTRCallBack = OnGetArmyWarInfoMsgReply;
        NetworkManager.Instance.requestArmyWarMsg.OnTRCallBack = OnRequestArmyWarMsgReply;
        NetworkManager.Instance.buyArmyWarNumMsg.OnTRCallBack = OnBuyArmyWarNumMsgReply;
        NetworkManager.Instance.getFinishEnemyAwardMsg.OnTRCallBack = OnGetFinishEnemyAwardMsgReply;
        // Static labels filled from the text table by id.
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80493);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80296);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80297);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80298);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80299);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80295);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80640) + ":";
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80639) + ":";
    }

    /// <summary>
    /// 显示上一关
    /// </summary>
    public void ShowLast()
    {
        // At stage 1 or below, only a notice is shown, and the early return skips the redraw.
        if (requestLevel > 1)
        {
            requestLevel--;

        }
        else if (NoticePanel.Instance)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80322), 0);
            return;
        }
        UpdatePanelInfo();
    }

    /// <summary>
    /// 显示下一关
    /// </summary>
    public void ShowNext()
    {
        // Browsing is allowed up to the finished stage. Going past it does not move requestLevel
        // locally; the server is asked again, and its reply sets requestLevel to the current
        // stage.
        if (requestLevel < curFinishLevel)
        {
            requestLevel++;


            UpdatePanelInfo();
        }
        else if (requestLevel == curFinishLevel)
        {
            // At the finished stage, the server is asked for the current stage, which the info
            // reply then shows.
            SendGetArmyWarInfoMsg();
            ShowEffect();
        }
        else if (NoticePanel.Instance)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80323), 0);
            SendGetArmyWarInfoMsg();
            return;
        }

    }

    /// <summary>
    /// 显示 下一关还是上一关
    /// </summary>
    public void UpdatePanelInfo()
    {
        // Runs once per award slot. It resets the slot's visuals, fixes enemyNum[j], redraws all
        // bars from enemyNum, then sets the slot's labels and award button. It indexes
        // enemyNum[j], so enemyNum must hold at least awardBN.Length entries.
        for (int j = 0; j < awardBN.Length; j++)
        {
            brokenState[j].SetActive(true);
            attackEffect[j].SetActive(false);
            progressBar[j].value = 0;

            List<ArmyWarData> awarData = DataTableManager.Instance.armyWarData;
            // A browsed stage other than the last one in the table has its slot strength set to 0,
            // so it is drawn as fully broken. On the last stage, fresh data is requested instead;
            // this happens once for each slot.
            if (requestLevel != awarData.Count)
            {
                enemyNum[j] = 0;
            }
            else
            {
                SendGetArmyWarInfoMsg();
            }
            ArmyWarData data = DataTableManager.Instance.GetArmyWarDataByID(requestLevel);
            if (data != null)
            {
                for (int i = 0; i < enemyNum.Count; i++)
                {
                    if (data.armyNum != 0)
                    {
                        // Remaining strength as a whole percentage. For example, 250 left of 1000
                        // gives (int)25.0, shown as "25%", and the bar value 1 - 750/1000 = 0.25.
                        float progress = (int)((float)enemyNum[i] / (float)data.armyNum * 100);
                        leftEnemyNum[i].text = progress.ToString() + "%";
                    }
                    else
                        leftEnemyNum[i].text = 0.ToString() + "%";

                    // This line is not inside the armyNum != 0 check, so a zero armyNum divides by
                    // zero here.
                    progressBar[i].value = 1.0f - ((float)(data.armyNum - enemyNum[i]) / data.armyNum);
                }
            }
            whiteGroup[j].SetActive(false);
            grayGroup[j].SetActive(true);
            enemyLevel[j].text = this.EnemyLevel(requestLevel).ToString() + DataTableManager.Instance.GetTxtDataByID(80226);

            // Award id is level * 10 + slot number. For example, requestLevel 3 and j = 2 give 33,
            // and 33 % 10 = 3 selects awardBN[2]. This is the same layout the claim methods send.
            haveGetAward = ((j) + requestLevel * 10) + 1;
            int id = haveGetAward % 10;
            // An award already collected hides its button; otherwise the button is shown.
            if (Player.Instance.GetArmyWarAwardState(haveGetAward))
            {
                awardBN[id - 1].SetActive(false);
            }
            else
                awardBN[id - 1].SetActive(true);
            ShowEffect();
        }
    }

    public override void Show()
    {
        // Fresh stage data is requested before the panel opens. The reply fills the slots
        // afterwards, so until then the labels keep their old values.
        SendGetArmyWarInfoMsg();
        SetAttackEffect(true);
        AwardFlag();
        armyContributeNum.text = Player.Instance.PLAYERSAVEINFO.armyPoint.ToString();
        base.Show();

        // Tells the main menu which panel is open, when a main menu exists.
        if (MainMenuPanel.Instance != null)
            MainMenuPanel.Instance.panelType = PANELTYPE.ArmyWarPanel;
    }

    public override void Hide()
    {
        // Effects are switched off before hiding, so they do not keep playing while the panel is
        // closed.
        SetAttackEffect(false);
        base.Hide();
    }

    void AttackTime()
    {
        // Runs every second, showing the flag while at least one attack is available.
        if (AttackTimes() > 0)
        {
            flag.SetActive(true);

        }
        else
        {
            flag.SetActive(false);
        }
    }

    public void AwardFlag()
    {
        // Shows the award flag when the player has a broken-enemy award to collect.
        if (Player.Instance.IsCanGetArmyBrokenAward())
        {
            awardFlag.SetActive(true);
        }
        else
        {
            awardFlag.SetActive(false);
        }
    }

    void AttackTimesRecover()
    {
        // If the war ends while the panel is open, the panel closes and the legion main panel
        // opens instead. The return only happens when ShowPanel exists; otherwise the war check
        // below runs and stops the timer.
        if (!Player.Instance.IsArmyWar() && IsShow())
        {
            this.Hide();
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowArmyMainPanel();
                return;
            }
        }
        if (Player.Instance.IsArmyWar())
        {
            DateTime curTime = ServersTimeManage.Instance.GetCurServersTime();
            TimeSpan _ts = curTime - beginTime;
            // Seconds left in the current recovery period: the period in seconds minus the time
            // elapsed since beginTime. A zero or negative value means one or more periods have
            // passed.
            int seconds = timesRecover * 60 - (int)_ts.TotalSeconds;
            // Each pass adds one attack and moves beginTime forward one period, so several missed
            // periods are all made up in one tick. For example, with a 120-minute period and
            // beginTime at 20:00, 0 + 120 >= 120 snaps the time to 20:00 and adds 2 hours, giving
            // 22:00.
            while (seconds <= 0)
            {
                Player.Instance.PPTL.armyWarAttackTime += 1;
                seconds += timesRecover * 60;
                if (beginTime.Minute + timesRecover >= 120)
                {
                    // Rebuilt on today's server date at the hour only, then pushed forward two
                    // hours.
                    beginTime = new DateTime(curTime.Year, curTime.Month, curTime.Day, beginTime.Hour, 0, 0);
                    beginTime += new TimeSpan(2, 0, 0);
                }
                else
                {
                    // Otherwise beginTime keeps its hour and minute on today's date and moves
                    // forward by timesRecover minutes.
                    beginTime = new DateTime(curTime.Year, curTime.Month, curTime.Day, beginTime.Hour, beginTime.Minute, 0);
                    beginTime += new TimeSpan(0, timesRecover, 0);
                }
            }

            _ts = TimeSpan.FromSeconds(seconds);

            // Each part is padded to two digits. For example, 3725 seconds becomes 01, 02 and 05,
            // which are passed to the text-table format string.
            if (_ts.Hours < 10)
            {
                sbHours.Length = 0;
                sbHours.AppendFormat("0{0}", _ts.Hours);
            }
            else
            {
                sbHours.Length = 0;
                sbHours.Append(_ts.Hours);
            }
            if (_ts.Minutes < 10)
            {
                sbMin.Length = 0;
                sbMin.AppendFormat("0{0}", _ts.Minutes);
            }
            else
            {
                sbMin.Length = 0;
                sbMin.Append(_ts.Minutes);
            }
            if (_ts.Seconds < 10)
            {
                sbSec.Length = 0;
                sbSec.AppendFormat("0{0}", _ts.Seconds);
            }
            else
            {
                sbSec.Length = 0;
                sbSec.Append(_ts.Seconds);
            }
            sbTime.Length = 0;
            sbTime.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80324), sbHours, sbMin, sbSec);
            recoverTime.text = sbTime.ToString();
            // Attacks left = base attacks + attacks bought today - attacks used today. For
            // example, 5 + 1 - 3 = 3.
            curAttackNum = Player.Instance.PPTL.armyWarAttackTime + Player.Instance.GetdailyLimitTimes("buyArmyWarNum") - Player.Instance.GetdailyLimitTimes("armyWarNum");
            leftTimes.text = this.curAttackNum.ToString();

        }
        else
            this.CancelInvoke("AttackTimesRecover");
    }

    /// <summary>
    /// Recomputes curAttackNum with the same formula as the countdown. It returns 0 when no Player
    /// exists.
    /// </summary>
    public long AttackTimes()
    {
        if (Player.Instance != null)
        {
            curAttackNum = Player.Instance.PPTL.armyWarAttackTime + Player.Instance.GetdailyLimitTimes("buyArmyWarNum") - Player.Instance.GetdailyLimitTimes("armyWarNum");

            return curAttackNum;
        }
        return 0;
    }

    /// <summary>
    /// Turns every slot's attack effect on or off together, whatever each slot's remaining
    /// strength.
    /// </summary>
    public void SetAttackEffect(bool state)
    {

        for (int i = 0; i < attackEffect.Length; i++)
        {
            attackEffect[i].SetActive(state);

        }

    }
    /// <summary>
    /// 显示攻击效果
    /// </summary>
    public void ShowAttackEffect()
    {
        // Shows the attack effect only on slots that still have strength left.
        for (int i = 0; i < enemyNum.Count; i++)
        {
            if (enemyNum[i] == 0)
                attackEffect[i].SetActive(false);
            else
                attackEffect[i].SetActive(true);
        }
    }

    public void ReFreshInfo()
    {
        armyContributeNum.text = Player.Instance.PLAYERSAVEINFO.armyPoint.ToString();
    }

    public void ShowRule()
    {
        if (RuleTextPanel.Instance)
        {
            RuleTextPanel.Instance.Show(140);
        }
    }

    /// <summary>
    /// The five Show...Tips methods each show one fixed text-table entry in the tips panel.
    /// </summary>
    public void ShowQiangTips()
    {
        string str = DataTableManager.Instance.GetTxtDataByID(142);
        if (TipsPanel.Instance)
            TipsPanel.Instance.ShowStringTips(str);
    }

    public void ShowDaoTips()
    {
        string str = DataTableManager.Instance.GetTxtDataByID(141);
        if (TipsPanel.Instance)
            TipsPanel.Instance.ShowStringTips(str);
    }

    public void ShowZhongTips()
    {

        string str = DataTableManager.Instance.GetTxtDataByID(143);
        if (TipsPanel.Instance)
            TipsPanel.Instance.ShowStringTips(str);
    }

    public void ShowGongTips()
    {
        string str = DataTableManager.Instance.GetTxtDataByID(145);
        if (TipsPanel.Instance)
            TipsPanel.Instance.ShowStringTips(str);
    }

    public void ShowTengTips()
    {
        string str = DataTableManager.Instance.GetTxtDataByID(144);
        if (TipsPanel.Instance)
            TipsPanel.Instance.ShowStringTips(str);
    }

    public void HideTipsPanel()
    {
        if (TipsPanel.Instance)
            TipsPanel.Instance.Hide();
    }

    #region 添加攻击次数
    public void AddAttackTimes()
    {
        // VIP data for the current level sets how many attack purchases are allowed per day.
        VIPAward vipInfo = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);

        timesbuy = Player.Instance.GetdailyLimitTimes("buyArmyWarNum");
        // When today's purchases have reached the limit, this looks for the first VIP level above
        // the current one, up to 15, that allows more. It then offers a top-up message with that
        // level, the experience still needed and the higher count. If no such level exists, a
        // plain notice is shown instead.
        if (timesbuy >= vipInfo.buyArmyWarCount)
        {
            if (NoticePanel.Instance)
            {
                int tempLevel = -1;
                int tempTimes = 0;
                int tempexp = 0;
                for (int i = Player.Instance.VipLevel + 1; i <= 15; i++)
                {
                    VIPAward vipInfo1 = DataTableManager.Instance.GetVipDataByLevel(i);
                    if (vipInfo1.buyArmyWarCount > vipInfo.buyArmyWarCount)
                    {
                        tempLevel = i;
                        tempTimes = vipInfo1.buyArmyWarCount;
                        tempexp = vipInfo1.needExp - Player.Instance.VipExp;
                        break;
                    }
                }
                if (tempLevel != -1)
                {
                    if (ShowPanel.Inst)
                        ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(80885), tempLevel, tempexp, tempTimes));
                }
                else
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80886), 0);
                }

            }
            return;
        }
        // Buying is refused outside war time.
        if (!Player.Instance.IsArmyWar() && NoticePanel.Instance != null)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80131), 0);
            return;
        }
        // The confirm panel gets the purchases left today and the cost of the next one, which
        // depends on how many were already bought.
        long limittimes = vipInfo.buyArmyWarCount - timesbuy;
        int neednum = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.armyWar, timesbuy);
        ShowPanel.Inst.ShowExchangeMakeSurePanel(16, 0, neednum, 1, limittimes, string.Empty, -1, -1, 1);
    }

    public void OnBuyArmyWarNumMsgReply(Messages.BuyArmyWarNumMsgReply reply)
    {
        // On success, gold is set from the reply and today's purchase count becomes timesbuy + 1.
        // The remaining attacks are then recomputed so the label includes the new purchase.
        if (reply.result == "ok")
        {
            Player.Instance.SetGold(reply.newGold);
            // This first assignment writes the count from before the purchase. The recomputed
            // value written a few lines below replaces it.
            this.leftTimes.text = this.curAttackNum.ToString();
            Player.Instance.UpdateLimitInfo("buyArmyWarNum", timesbuy + 1, 0);
            curAttackNum = Player.Instance.PPTL.armyWarAttackTime + Player.Instance.GetdailyLimitTimes("buyArmyWarNum") - Player.Instance.GetdailyLimitTimes("armyWarNum");
            leftTimes.text = this.curAttackNum.ToString();

            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80327), 0);
            }
        }
        else if (reply.result == "errorarmylevel")
        {
            if (NoticePanel.Instance)
            { NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80313), 0); }
            return;
        }
        else if (reply.result == "errortime")
        {
            if (NoticePanel.Instance)
            { NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80130), 0); }
            return;
        }
        else if (reply.result == "buymax")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80328), 0);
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
    #endregion
    /// <summary>
    /// 全歼奖励
    /// </summary>
    public void AllKillAward()
    {
        if (ShowPanel.Inst)
            ShowPanel.Inst.ShowArmyAwardPanel();
    }

    /// <summary>
    /// 军团成员战斗信息
    /// </summary>
    public void ShowMemberBattleInfo()
    {
        if (ShowPanel.Inst)
            ShowPanel.Inst.ShowArmyBattleMemberInfoPanel();
    }

    /// <summary>
    /// 获取敌人信息
    /// </summary>
    int EnemyLevel(int ID)
    {
        // Looks up the stage row by id. It also stores the enemy level in curEnemyLevel, which the
        // info reply uses for every slot label. An unknown id returns 0 and leaves curEnemyLevel
        // unchanged.
        ArmyWarData data = DataTableManager.Instance.GetArmyWarDataByID(ID);
        if (data != null)
        {
            curEnemyLevel = data.enemyLevel;
            return curEnemyLevel;
        }
        return 0;
    }

    #region   军团战斗Boss信息（军队的信息）
    /// <summary>
    /// 发送获取军团战斗Boss信息
    /// </summary>
    public void SendGetArmyWarInfoMsg()
    {
        // The request has no fields; the server replies with the player's current stage.
        Messages.GetArmyWarInfoMsg reqInfo = new Messages.GetArmyWarInfoMsg();
        NetworkManager.Instance.getArmyWarInfoMsg.SendMessage(reqInfo);
    }


    /// <summary>
    /// 收到获取军团战斗Boss信息
    /// </summary>
    /// <param name="reply"></param>
    public void OnGetArmyWarInfoMsgReply(Messages.GetArmyWarInfoMsgReply reply)
    {
        if (reply.result == "ok")
        {
            // The server's current stage replaces whatever stage was being browsed. The current
            // and finished stage ids are also copied to Player.
            requestLevel = reply.nowId;
            EnemyLevel(reply.nowId);
            Player.Instance.PPTL.requestLevel = reply.nowId;
            curFinishLevel = reply.finishId;
            Player.Instance.PPTL.finishLevel = reply.finishId;

            ArmyWarData data = DataTableManager.Instance.GetArmyWarDataByID(requestLevel);

            if (data != null)
            {

                // Bars and percentages are drawn from the reply list before enemyNum is replaced.
                // The list must not hold more entries than the label and bar arrays.
                for (int i = 0; i < reply.enemyList.Count; i++)
                {
                    if (data.armyNum != 0)
                    {
                        float progress = (int)((float)reply.enemyList[i] / (float)data.armyNum * 100);
                        leftEnemyNum[i].text = progress.ToString() + "%";
                    }
                    else
                        leftEnemyNum[i].text = 0.ToString() + "%";
                    progressBar[i].value = 1.0f - (float)((data.armyNum - reply.enemyList[i])) / data.armyNum;
                    progressBar[i].fillDirection = UIProgressBar.FillDirection.LeftToRight;
                }
            }

            // From here on, enemyNum is the reply's list itself. It is used by UpdatePanelInfo,
            // the attack methods and GetBossHP.
            enemyNum = reply.enemyList;

            for (int j = 0; j < enemyLevel.Length; j++)
            {
                enemyLevel[j].text = curEnemyLevel.ToString() + DataTableManager.Instance.GetTxtDataByID(80226);
            }

            Player.Instance.PPTL.finishArmyWarType = reply.finishEnemyList;
            // A slot at 0 is drawn as broken, in gray, with its award button shown. A slot with
            // strength left shows its attack effect and a white group, with no award button.
            for (int i = 0; i < reply.enemyList.Count; i++)
            {
                if (reply.enemyList[i] == 0)
                {//全被破坏
                    brokenState[i].SetActive(true);
                    attackEffect[i].SetActive(false);
                    whiteGroup[i].SetActive(false);
                    grayGroup[i].SetActive(true);
                    awardBN[i].SetActive(true);
                }
                else
                {
                    brokenState[i].SetActive(false);
                    attackEffect[i].SetActive(true);
                    whiteGroup[i].SetActive(true);
                    grayGroup[i].SetActive(false);
                    awardBN[i].SetActive(false);
                }
            }

            // Award buttons whose award was already collected for this stage are hidden again,
            // using the same level * 10 + slot id layout.
            for (int i = 0; i < awardBN.Length; i++)
            {
                haveGetAward = ((i) + reply.nowId * 10) + 1;
                int id = haveGetAward % 10;
                if (Player.Instance.GetArmyWarAwardState(haveGetAward))
                {
                    awardBN[id - 1].SetActive(false);
                }
            }
        }
        else if (reply.result == "errorarmylevel")
        {
            if (NoticePanel.Instance)
            { NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80313), 0); }
            return;
        }
        else if (reply.result == "errortime")
        {
            if (NoticePanel.Instance)
            { NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80130), 0); }
            return;

        }
        else if (reply.result == "noinfo")
        {
            if (NoticePanel.Instance)
            { NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80249), 0); }
            return;
        }
    }
    #endregion


    #region   攻打敌人请求
    /// <summary>
    /// 发送攻打敌人请求
    /// </summary>
    public void SendRequestArmyWarMsg()
    {
        // Checks in order: a request already pending, a full bag, then attacks left. Only when all
        // pass does a request go out.
        if (!canClick)
            return;
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }
        // With no attacks left, the player is offered a purchase if today's purchase limit is not
        // reached; otherwise a notice is shown. No request is sent in either case. If the VIP data
        // is null, nothing is shown.
        if (AttackTimes() < 1)
        {
            VIPAward vipInfo = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
            long times = Player.Instance.GetdailyLimitTimes("buyArmyWarNum");
            if (vipInfo != null)
            {
                if (times >= vipInfo.buyArmyWarCount)
                {
                    if (NoticePanel.Instance)
                    { NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80329), 0); }
                }
                else
                {
                    AddAttackTimes();
                }
            }
            return;
        }
        Messages.RequestArmyWarMsg requestInfo = new Messages.RequestArmyWarMsg();
        // The target stage and slot come from LogicManage, which the slot methods below set before
        // calling here.
        requestInfo.requestId = LogicManage.Instance.ArmyWarID;
        requestInfo.requestType = LogicManage.Instance.ArmyWarType;
        NetworkManager.Instance.requestArmyWarMsg.SendMessage(requestInfo);
        // Cleared in the reply handler, so further taps are ignored until the server answers.
        canClick = false;
    }

    /// <summary>
    /// 收到攻打敌人请求
    /// </summary>
    /// <param name="reply"></param>
    public void OnRequestArmyWarMsgReply(Messages.RequestArmyWarMsgReply reply)
    {
        // Any reply re-enables tapping, including the early-return error branches.
        canClick = true;
        if (reply.result == "ok")
        {
            // On success, the confirmed stage and slot are stored and the battle scene is entered.
            // The battle token is kept, and the boss HP is set from the slot's remaining strength.
            LogicManage.Instance.ArmyWarType = reply.requestType;
            LogicManage.Instance.ArmyWarID = reply.requestId;
            LogicManage.Instance.ChangeLogic(LOGICMODE.ArmyWarScene);
            token = reply.token;
            GetBossHP(reply.requestType);
        }
        else if (reply.result == "errorarmylevel")
        {
            if (NoticePanel.Instance)
            { NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80313), 0); return; }
        }
        else if (reply.result == "errortime")
        {
            if (NoticePanel.Instance)
            { NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80130), 0); return; }
        }
        else if (reply.result == "errornum")
        {
            if (NoticePanel.Instance)
            { NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80138), 0); return; }
        }
        else if (reply.result == "noinfo")
        {
            if (NoticePanel.Instance)
            { NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80249), 0); return; }
        }
        else if (reply.result == "errorlevel")
        {
            // A stale stage or slot means local data is out of date, so fresh stage data is
            // requested after the notice.
            if (NoticePanel.Instance)
            { NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80330), 0); }
            SendGetArmyWarInfoMsg();
        }
        else if (reply.result == "errortype")
        {
            if (NoticePanel.Instance)
            { NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80330), 0); }
            SendGetArmyWarInfoMsg();
        }
        canClick = true;
    }

    public void ForwardEnemy()
    {
        // Slot 0 is type 1. A broken slot shows a notice and sends no attack. The other four
        // methods below follow the same pattern for slots 1 to 4, types 2 to 5.
        if (enemyNum[0] == 0)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80330), 0);
                return;
            }
        }
        else
            LogicManage.Instance.ArmyWarType = 1;
        LogicManage.Instance.ArmyWarID = requestLevel;
        this.SendRequestArmyWarMsg();
    }

    public void LeftEnemy()
    {
        if (enemyNum[1] == 0)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80330), 0);
                return;
            }
        }
        else
        {
            LogicManage.Instance.ArmyWarType = 2;
            LogicManage.Instance.ArmyWarID = requestLevel;
            this.SendRequestArmyWarMsg();
        }
    }

    public void RightEnemy()
    {
        if (enemyNum[2] == 0)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80330), 0);
                return;
            }
        }
        else
        {
            LogicManage.Instance.ArmyWarType = 3;
            LogicManage.Instance.ArmyWarID = requestLevel;
            this.SendRequestArmyWarMsg();
        }
    }
    public void MainEnemy()
    {
        if (enemyNum[3] == 0)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80330), 0);
                return;
            }
        }
        else
        {
            LogicManage.Instance.ArmyWarType = 4;
            LogicManage.Instance.ArmyWarID = requestLevel;
            this.SendRequestArmyWarMsg();
        }
    }

    public void BackEnemy()
    {
        if (enemyNum[4] == 0)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80330), 0);
                return;
            }
        }
        else
        {
            LogicManage.Instance.ArmyWarType = 5;
            LogicManage.Instance.ArmyWarID = requestLevel;
            this.SendRequestArmyWarMsg();
        }
    }
    #endregion

    #region 击破敌人奖励
    /// <summary>
    /// 发送获得击破敌人奖励
    /// </summary>
    public void SendGetFinishEnemyAwardMsg(int ID)
    {
        // The award id encodes stage and slot as level * 10 + slot.
        Messages.GetFinishEnemyAwardMsg informAwardInfo = new Messages.GetFinishEnemyAwardMsg();

        informAwardInfo.awardId = ID;


        NetworkManager.Instance.getFinishEnemyAwardMsg.SendMessage(informAwardInfo);

    }

    /// <summary>
    /// 收到获得击破敌人奖励
    /// </summary>
    /// <param name="reply"></param>
    public void OnGetFinishEnemyAwardMsgReply(Messages.GetFinishEnemyAwardMsgReply reply)
    {
        if (reply.result == "ok")
        {
            // The reply carries the items as JSON. For each item, the amount shown is the new
            // stack count minus the count held before AddItem.
            Messages.TempItemInfos tempItemInfos = new Messages.TempItemInfos();
            tempItemInfos = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(reply.items);
            if (tempItemInfos != null)
            {
                if (tempItemInfos.items.Length > 0)
                {
                    for (int i = 0; i < tempItemInfos.items.Length; i++)
                    {
                        int old = Player.Instance.GetItemNumByExcelID(tempItemInfos.items[i].id);
                        Award award = new Award();
                        Player.Instance.AddItem(tempItemInfos.items[i]);
                        award.id = tempItemInfos.items[i].id;
                        award.num = tempItemInfos.items[i].curNum;
                        GetAwardPanel.Instance.SetItemToPanel(award.id, award.num - old);
                    }
                }
            }
            int tempgold = reply.gold;
            int tempmoney = reply.money;
            // Money and gold in the reply are treated as new totals. The panel shows the gain: for
            // example, old 1000 and reply 1500 show 500. Ids -1 and -2 in SetItemToPanel stand for
            // money and gold.
            if (tempmoney > 0)
            {
                int getMoney = tempmoney;
                int old = Player.Instance.MONEY;
                Player.Instance.SetMoney(getMoney);
                GetAwardPanel.Instance.SetItemToPanel(-1, getMoney - old);
            }
            if (tempgold > 0)
            {
                int tempInt = tempgold;
                int old = Player.Instance.GOLD;
                Player.Instance.SetGold(tempInt);
                GetAwardPanel.Instance.SetItemToPanel(-2, tempInt - old);
            }
            GetAwardPanel.Instance.ShowAwardPanel();
            // Records the claim as level * 10 + slot. The slot comes from haveGetType, which the
            // claim methods set just after sending, before the reply can arrive.
            Player.Instance.AddDailyLimitContent("finishEnemyAward", requestLevel * 10 + haveGetType);
        }
        else if (reply.result == "haveget")
        {
            if (NoticePanel.Instance)
            { NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80248), 0); }

        }
        else if (reply.result == "noinfo")
        {
            if (NoticePanel.Instance)
            { NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80249), 0); }

        }
        else if (reply.result == "notfinish")
        {
            if (NoticePanel.Instance)
            { NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80250), 0); }
        }
        else if (reply.result == "errorinfo")
        {
            if (NoticePanel.Instance)
            { NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80251), 0); }
        }
        // After any result, the panel redraws the stage being viewed if it is within the finished
        // range. Otherwise it reopens, which requests fresh stage data.
        if (requestLevel <= curFinishLevel)
        {
            this.UpdatePanelInfo();
        }
        else
            Show();

    }

    public void ForwardAward()
    {
        // Stage and slot are sent together as one id. For example, requestLevel 4 gives 41.
        SendGetFinishEnemyAwardMsg(requestLevel * 10 + 1);//1正面、2左、3右、4膛、5后，最后一位为方位定义
        haveGetType = 1;
    }

    public void LeftAward()
    {
        SendGetFinishEnemyAwardMsg(requestLevel * 10 + 2);
        haveGetType = 2;
    }

    public void RightAward()
    {
        SendGetFinishEnemyAwardMsg(requestLevel * 10 + 3);
        haveGetType = 3;
    }
    public void MainAward()
    {
        SendGetFinishEnemyAwardMsg(requestLevel * 10 + 4);
        haveGetType = 4;
    }


    public void BackAward()
    {
        SendGetFinishEnemyAwardMsg(requestLevel * 10 + 5);
        haveGetType = 5;
    }
    #endregion

    public void ShowEffect()
    {
        // Plays every UI effect each time it is called. It is used when changing stage and on each
        // slot redraw.
        for (int i = 0; i < effect.Length; i++)
        {
            effect[i].Play();
        }
    }

    /// <summary>
    /// 获取Boss的血量
    /// </summary>
    /// <param name="type"></param>
    public void GetBossHP(int type)
    {
        // Slot types 1 to 5 map to enemyNum[type - 1], so the battle starts with the slot's
        // remaining strength as boss HP. Any other type leaves ArmyWarBossHP unchanged.
        switch (type)
        {
            case 1:
                LogicManage.Instance.ArmyWarBossHP = enemyNum[0];
                break;
            case 2:
                LogicManage.Instance.ArmyWarBossHP = enemyNum[1];
                break;
            case 3:
                LogicManage.Instance.ArmyWarBossHP = enemyNum[2];
                break;
            case 4:
                LogicManage.Instance.ArmyWarBossHP = enemyNum[3];
                break;
            case 5:
                LogicManage.Instance.ArmyWarBossHP = enemyNum[4];
                break;
            default:
                break;
        }
    }

}
