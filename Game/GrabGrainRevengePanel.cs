/*
 * Drives the grain-raid revenge panel. On Show it fixes today's event window from server time and
 * config hours, sends a request for the enemy list and redraws the notice record. UpdatePanelInfo
 * copies the player's enemy list into up to five pooled cells at fixed spots, and refreshes the
 * own cart sprite, the grain total and the remaining tries. Update runs each frame to tick the
 * countdown and keep the revenge dot in step with the remaining tries. AddRevengeTiems checks the
 * VIP purchase cap and gold before opening a confirmation panel, and the purchase reply handler
 * registered in Start bumps the daily purchase counter and redraws.
 */
using UnityEngine;
using Messages;
using System;
using System.Collections.Generic;
/// <summary>
/// 抢粮复仇
/// </summary>
public class GrabGrainRevengePanel : PanelCommon
{
    /// <summary>
    /// Assigned in Awake and never cleared, so Instance refers to the most recently awakened panel.
    /// </summary>
    private static GrabGrainRevengePanel instance;
    public static GrabGrainRevengePanel Instance
    {
        get { return instance; }
    }
    /// <summary>
    /// 行情cell的预制体
    /// </summary>
    public GameObject cellPrefab;
    /// <summary>
    /// cell对象的父物体
    /// </summary>
    public UIScrollView infoView;
    /// <summary>
    ///  当当前没有敌人时，提示(ACTIVE)
    /// </summary>
    public GameObject activeTips;
    /// <summary>
    /// 己方粮车
    /// </summary>
    public UISprite myVoiture;
    /// <summary>
    /// 运粮赛车持续时间(时间剩余) HH：MM：SS
    /// </summary>
    public UILabel leftTime;
    /// <summary>
    /// 己方粮食数量
    /// </summary>
    public UILabel myGrainNum;
    /// <summary>
    /// 剩余抢粮次数
    /// </summary>
    public UILabel leftTimes;
    /// <summary>
    /// 所有粮车出现时的特效
    /// </summary>
    public GameObject voitureEffect;
    /// <summary>
    /// 主界面复仇白点图标
    /// </summary>
    public GameObject RevengeNumFlag;
    /// <summary>
    /// 记录view
    /// </summary>
    public UIScrollView recordView;
    /// <summary>
    /// 记录label
    /// </summary>
    public UILabel recordLabel;
    /// <summary>
    /// 记录tips
    /// </summary>
    public UILabel recordTips;
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    /// <summary>
    /// Local copy of Player.Instance.PPTL.enemyList, refilled by UpdatePanelInfo; only its first
    /// five entries get cells.
    /// </summary>
    private List<TransportationFoodDate> infoList = new List<TransportationFoodDate>();   //获得的敌人列表
    /// <summary>
    /// Pooled cell instances, grown on demand by AddOneCellToList and only hidden, never destroyed.
    /// </summary>
    private List<GameObject> cellList = new List<GameObject>();  							  //cell列表
    /// <summary>
    /// One slot per shown enemy: infoList[i] goes to positionEnemy[i], which is why UpdateListInfo
    /// stops at five.
    /// </summary>
    private Vector3[] positionEnemy = new Vector3[]{new Vector3(32, -103, 0),
                                                    new Vector3(274, -15, 0),
                                                    new Vector3(-252, -41, 0),
                                                    new Vector3(183, 114, 0),
                                                    new Vector3(-116, 106, 0)};	//cell的位置坐标
    public Vector3 voiturePos1 = new Vector3(-141, 54, 0);							//当前没有敌人时，己方粮车坐标
    public Vector3 voiturePos2 = new Vector3(66, 53, 0);							//当前有敌人时，己方粮车坐标
    /// <summary>
    /// Both are recomputed on every Show from the server's current date, so the window always lies
    /// on the server's calendar day.
    /// </summary>
    private DateTime startTime;											      //活动开始时间
    private DateTime endTime;												  //活动结束时间
    private TransportationFoodDate myInfo;									  //己方粮食信息
    /// <summary>
    /// Hide runs right after the instance is registered, so the panel starts closed but Instance is
    /// already usable.
    /// </summary>
    void Awake()
    {
        instance = this;
        Hide();
    }

    /// <summary>
    /// Labels are filled from the text table once, and purchase replies are routed to
    /// OnBuyGrapRevengeTimesReply from Start onward.
    /// </summary>
    void Start()
    {        
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80772) + ":";
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81581) + ":";
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81182);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80781);
        NetworkManager.Instance.addGrabRevengeTimesMsg.OnTRCallBack = OnBuyGrapRevengeTimesReply;
    }
    /// <summary>
    /// 显示客户端运粮赛车界面，并申请敌人信息
    /// </summary>
    public override void Show()
    {
        // Marking the main menu's panel type lets Hide tell that this panel was the active one and
        // hand control back to GrabGrainPanel.
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.GrabGrainRevengePanel;
        }
        // The underlying GrabGrainPanel's cart effects are hidden while this panel covers it; Hide
        // shows them again with the same argument.
        if (GrabGrainPanel.Instance && GrabGrainPanel.Instance.IsShow())
            GrabGrainPanel.Instance.HideAllVoitureEffect(4);
        base.Show();
        // Cached here and read by UpdatePanelInfo, so UpdatePanelInfo relies on Show having run at
        // least once.
        myInfo = Player.Instance.PPTL.myGrainInfo;
        DateTime serverTime = ServersTimeManage.Instance.GetCurServersTime();
        // Example: begin hour 20 and duration 2 give 20:00 to 22:00 on the server's day; begin
        // plus duration must stay within 0 to 23 for the DateTime constructor.
        startTime = new DateTime(serverTime.Year, serverTime.Month, serverTime.Day, GameConfigManager.gameConfig.transportationfood_begintime, 0, 0);
        endTime = new DateTime(serverTime.Year, serverTime.Month, serverTime.Day,
            GameConfigManager.gameConfig.transportationfood_begintime + GameConfigManager.gameConfig.transportationfood_time, 0, 0);
        // The request is only sent; nothing waits for the reply here, so enemy cells are not
        // rebuilt by Show, while the record is redrawn at once from saved data.
        SendRequestTFEnemyListMsg();
        UpdateRecordInfo();
    }
    public override void Hide()
    {
        base.Hide();
        // The type is handed back only if this panel still owns it, so hiding after another panel
        // took over leaves that panel's type alone.
        if (MainMenuPanel.Instance && MainMenuPanel.Instance.panelType == PANELTYPE.GrabGrainRevengePanel)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.GrabGrainPanel;

            if (GrabGrainPanel.Instance && GrabGrainPanel.Instance.IsShow())
                GrabGrainPanel.Instance.ShowAllVoitureEffect(4);
        }
        // Runs on both branches so GrabGrainPanel's revenge dot matches the current remaining
        // tries.
        GrabGrainPanel.Instance.UpdateRevengeFlag();
    }
    /// <summary>
    /// 更新运粮赛车界面的UI信息
    /// </summary>
    public void UpdatePanelInfo()
    {
        // Cleared and recopied each time so enemies no longer in the player's list disappear; a
        // null enemyList yields no cells and shows the no-enemy tip.
        infoList.Clear();
        if (Player.Instance.PPTL.enemyList != null)
        {
            foreach (TransportationFoodDate info in Player.Instance.PPTL.enemyList)
            {
                infoList.Add(info);
            }
        }

        UpdateListInfo();
        UpdateRecordInfo();
        if (infoList.Count > 0)
        {
            myVoiture.transform.localPosition = voiturePos2;
            activeTips.SetActive(false);
        }
        else
        {
            myVoiture.transform.localPosition = voiturePos1;
            activeTips.SetActive(true);
        }
        // The sprite uses foodnum alone while the label adds constfoodnum: constfoodnum 3000 and
        // foodnum 8000 show 11000 but pick the 7200 to 11199 sprite.
        SetVoitureColor(myVoiture, myInfo.foodnum);
        myGrainNum.text = (myInfo.constfoodnum + myInfo.foodnum).ToString();
        long time = GetLeftTiems();
        leftTimes.text = time.ToString();
    }
    /// <summary>
    /// 得到剩余抢粮次数
    /// </summary>
    /// <returns></returns>
    public long GetLeftTiems()
    {
        // Two free tries per day plus purchased ones minus used ones, read from Player's daily
        // counters by key; e.g. 1 bought and 2 used leaves 1.
        long times = 2L + Player.Instance.GetdailyLimitTimes("buytransportationfoodrevenge") -
            Player.Instance.GetdailyLimitTimes("transportationfoodrevenge");
        return times;
    }
    void Update()
    {
        // Refreshing the dot every frame lets it follow purchases and uses without a separate
        // call.
        UpdateRevengeFlag();
        DateTime serverTime = ServersTimeManage.Instance.GetCurServersTime();
        // Comparisons are strict, so at exactly startTime or endTime, as well as outside the
        // window, the label reads all zeros.
        if (serverTime < endTime && serverTime > startTime)
        {
            TimeSpan span = endTime - serverTime;
            string h = "";
            string m = "";
            string s = "";
            // Each part is zero-padded to two digits, e.g. 1 h 5 min 9 s left gives 01:05:09; days
            // are not shown, and the same-day window keeps the span under 24 hours.
            if (span.Hours < 10)
                h = "0" + span.Hours.ToString();
            else
                h = span.Hours.ToString();
            if (span.Minutes < 10)
                m = "0" + span.Minutes.ToString();
            else
                m = span.Minutes.ToString();
            if (span.Seconds < 10)
                s = "0" + span.Seconds.ToString();
            else
                s = span.Seconds.ToString();
            leftTime.text = h + ":" + m + ":" + s;
        }
        else
        {
            leftTime.text = "00:00:00";
        }
    }
    /// <summary>
    /// 更新复仇图标显示
    /// </summary>
    public void UpdateRevengeFlag()
    {
        // SetActive is called only when the state actually changes.
        if (GetLeftTiems() > 0)
        {
            if (!RevengeNumFlag.activeSelf)
            {
                RevengeNumFlag.SetActive(true);
            }
        }
        else
        {
            if (RevengeNumFlag.activeSelf)
            {
                RevengeNumFlag.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 更新敌人信息列表
    /// </summary>
    private void UpdateListInfo()
    {
        // Hiding every pooled cell first keeps cells from a longer earlier list from staying
        // visible.
        for (int i = 0; i < cellList.Count; i++)
        {
            cellList[i].SetActive(false);
        }
        for (int i = 0; i < infoList.Count && i < 5; i++)
        {
            // Cells are made lazily: with 3 enemies and 1 pooled cell, new cells are added at i =
            // 1 and i = 2.
            if (cellList.Count < i + 1)
            {
                AddOneCellToList();
            }
            cellList[i].SetActive(true);
            cellList[i].transform.localPosition = positionEnemy[i];
            // Each cell prefab needs a child named GrabGrainCell carrying GrabGrainCellPrefab; 1
            // is passed as UpdateInfo's first argument.
            cellList[i].transform.FindChild("GrabGrainCell").GetComponent<GrabGrainCellPrefab>().UpdateInfo(1, infoList[i]);
        }
    }
    /// <summary>
    /// 更新粮食记录
    /// </summary>
    private void UpdateRecordInfo()
    {
        // The saved list itself is sorted in place with PlunderNoticeInfo's own default ordering,
        // so the new order stays in the player's save data.
        List<PlunderNoticeInfo> tempList = Player.Instance.PLAYERSAVEINFO.plunderNoticeList;
        if (tempList.Count > 0)
        {
            recordTips.gameObject.SetActive(false);

            tempList.Sort();
            string record = string.Empty;
            DateTime startTime = new DateTime(1970, 1, 1);
            //根据时间顺序排列
            for (int i = 0; i < tempList.Count; i++)
            {
                // noticeTime is read as whole seconds after 1970-01-01, e.g. 86400 gives
                // 1970-01-02 00:00, and is then compared directly with server time.
                DateTime time = new DateTime(tempList[i].noticeTime * TimeSpan.TicksPerSecond + startTime.Ticks);
                // Types 1 and 3 show the name and the amount contentInt, types 2 and 4 only the
                // name; any other type adds no line text but still gets a time suffix.
                switch (tempList[i].noticeType)
                {
                    case 1:
                        record += string.Format(DataTableManager.Instance.GetTxtDataByID(81322), tempList[i].userName, tempList[i].contentInt);
                        break;
                    case 2:
                        record += string.Format(DataTableManager.Instance.GetTxtDataByID(81323), tempList[i].userName);
                        break;
                    case 3:
                        record += "[AEE9F4]玩家[FF9209]" + tempList[i].userName + "[-]抢夺了你的粮车，你失去了[FF0000]" + tempList[i].contentInt + "[-]粮草。";
                        break;
                    case 4:
                        record += string.Format(DataTableManager.Instance.GetTxtDataByID(81324), tempList[i].userName);
                        break;
                    default:
                        break;
                }
                TimeSpan span = ServersTimeManage.Instance.GetCurServersTime() - time;
                string spanText = string.Empty;
                // Checks go from coarse to fine: 15 days gives 2 weeks, 3 days gives days, 5 hours
                // gives hours, 2 or more minutes gives minutes, and anything shorter uses the last
                // text, which has no leading space.
                if (span.Days >= 7)
                {
                    int week = span.Days / 7;
                    spanText += " " + string.Format(DataTableManager.Instance.GetTxtDataByID(81325), week) + "\n";
                }
                else if (span.Days >= 1 && span.Days < 7)
                {
                    spanText += " " + string.Format(DataTableManager.Instance.GetTxtDataByID(81326), span.Days) + "\n";
                }
                else if (span.Hours >= 1 && span.Hours < 24)
                {
                    spanText += " " + string.Format(DataTableManager.Instance.GetTxtDataByID(81327), span.Hours) + "\n";
                }
                else if (span.Minutes > 1)
                {
                    spanText += " " + string.Format(DataTableManager.Instance.GetTxtDataByID(81328), span.Minutes) + "\n";
                }
                else
                {
                    spanText += DataTableManager.Instance.GetTxtDataByID(81329) + "\n";
                }
                record += spanText;
            }
            recordLabel.text = record;
            // Scrolls the record view back to its start after the text is replaced.
            recordView.SetDragAmount(0, 0, false);
        }
        else
        {
            string tips = DataTableManager.Instance.GetTxtDataByID(333);
            recordTips.text = "[AEE9F4]" + tips;
            recordTips.gameObject.SetActive(true);
        }
        // The new-record flag is cleared on every redraw, with or without entries.
        Player.Instance.PPTL.grabNewRecord = false;
    }
    /// <summary>
    /// 增加一次抢粮记录
    /// </summary>
    public void AddOneRecord()
    {
        // Adds nothing by itself: it redraws the whole record from the saved notice list, which
        // must already hold the new entry.
        UpdateRecordInfo();
    }
    /// <summary>
    /// 根据粮食数量设置粮车颜色
    /// </summary>
    /// <param name="voiture"></param>
    /// <param name="grainNum"></param>
    private void SetVoitureColor(UISprite voiture, int grainNum)
    {
        // Bands on foodnum: below 7200, 7200 to 11199, 11200 to 15999, and 16000 or more; e.g.
        // 12000 picks the third sprite.
        if (7200 > grainNum)
        {
            voiture.spriteName = "UI_Qiang_Liang_Lv.png";
        }
        else if (11200 > grainNum)
        {
            voiture.spriteName = "UI_Qiang_Liang_Lan.png";
        }
        else if (16000 > grainNum)
        {
            voiture.spriteName = "UI_Qiang_Liang_Zi.png";
        }
        else
        {
            voiture.spriteName = "UI_Qiang_Liang_Cheng.png";
        }
    }
    /// <summary>
    /// 在列表中添加一个cell
    /// </summary>
    private void AddOneCellToList()
    {
        // NGUITools.AddChild creates the clone as a child of the scroll view's object; a null
        // result is not added to the pool.
        GameObject obj = NGUITools.AddChild(infoView.gameObject, cellPrefab);
        if (obj != null)
        {
            cellList.Add(obj);
        }
    }
    /// <summary>
    /// 向服务器申请敌人列表
    /// </summary>
    public void SendRequestTFEnemyListMsg()
    {
        RequestTFEnemyInfoMsg msg = new RequestTFEnemyInfoMsg();
        NetworkManager.Instance.requestTFEnemyList.SendMessage(msg);
    }
    /// <summary>
    /// 徐服务器发送购买复仇次数申请
    /// </summary>
    public void SendBuyGrabRevengeTimesMsg()
    {
        BuytransportationfoodrevengenumMsg msg = new BuytransportationfoodrevengenumMsg();
        NetworkManager.Instance.addGrabRevengeTimesMsg.SendMessage(msg);
    }
    /// <summary>
    /// 购买复仇次数后，服务器返回的信息
    /// </summary>
    /// <param name="reply"></param>
    public void OnBuyGrapRevengeTimesReply(BuytransportationfoodrevengenumMsgReply reply)
    {
        // Only "ok" changes state: gold takes the server's value and the daily purchase count
        // rises by one, which raises GetLeftTiems by one before the redraw; other known results
        // show a notice, and unknown ones do nothing.
        if (reply.result == "ok")
        {
            Player.Instance.SetGold(reply.gold);
            Player.Instance.SetdailyLimitTimes("buytransportationfoodrevenge", Player.Instance.GetdailyLimitTimes("buytransportationfoodrevenge") + 1);
            UpdatePanelInfo();
        }
        else if (reply.result == "insuffcientlevel")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129));
        }
        else if (reply.result == "maxnum")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81035));
        }
        else if (reply.result == "insuffcientgold")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940));
        }
    }

    /// <summary>
    /// 增加复仇次数
    /// </summary>
    public void AddRevengeTiems()
    {
        // The purchase cap comes from the VIP row of the player's current level.
        VIPAward award = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
        // At the cap, the loop finds the first higher VIP level with a bigger cap; e.g. cap 2 at
        // level 3 with caps 2 and 4 at levels 4 and 5 picks level 5, 4 purchases and that level's
        // exp minus the player's.
        if (Player.Instance.GetdailyLimitTimes("buytransportationfoodrevenge") >= award.buytransportationfoodrevenge)
        {
            int vipLevel = -1;
            int needExp = 0;
            int buyTimes = 0;
            for (int i = Player.Instance.VipLevel + 1; i <= (int)VIPLEVEL.LeaderVIP; i++)
            {
                VIPAward nextAward = DataTableManager.Instance.GetVipDataByLevel(i);
                if (nextAward.buytransportationfoodrevenge > award.buytransportationfoodrevenge)
                {
                    vipLevel = i;
                    buyTimes = nextAward.buytransportationfoodrevenge;
                    needExp = nextAward.needExp - Player.Instance.VipExp;
                    break;
                }
            }
            // When no higher level raises the cap, a plain notice replaces the pay prompt.
            if (vipLevel != -1)
            {
                if (ShowPanel.Inst)
                    ShowPanel.Inst.ShowGoPayPanel( string.Format(DataTableManager.Instance.GetTxtDataByID(80885), vipLevel, needExp, buyTimes));
            }
            else
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80886));
            }
        }
        else
        {
            // The cost is looked up by the count already bought, so the price of the next purchase
            // depends on how many came before it.
            if (GetBuyTimesCost(Player.Instance.GetdailyLimitTimes("buytransportationfoodrevenge")) > Player.Instance.GOLD)
            {
                if (ShowPanel.Inst)
                    ShowPanel.Inst.ShowGoToPayPanel();
                return;
            }

            // Purchases still allowed today are passed with the next unit cost to the confirmation
            // panel; 6 and -1 are passed as they stand.
            long times = award.buytransportationfoodrevenge - Player.Instance.GetdailyLimitTimes("buytransportationfoodrevenge");
            ShowPanel.Inst.ShowExchangeMakeSurePanel(6, -1, GetBuyTimesCost(Player.Instance.GetdailyLimitTimes("buytransportationfoodrevenge")),1, times);
        }
    }
	/// <summary>
    /// 计算购买次数所需元宝数
    /// </summary>
    /// <param name="times"></param>
    private int GetBuyTimesCost(long times)
    {
		// Delegates to Player with the revenge cost type and the count already bought.
		return Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.grabgrainrevenge, times);
    }

    /// <summary>
    /// 显示所以粮车特效
    /// </summary>
    public void ShowAllVoitureEffect()
    {
        // Takes no argument, unlike the GrabGrainPanel versions called with 4.
        voitureEffect.SetActive(true);
    }
    /// <summary>
    /// 隐藏所有粮车特效
    /// </summary>
    public void HideAllVoitureEffect()
    {
        voitureEffect.SetActive(false);
    }

    /// <summary>
    /// 重置敌人列表
    /// </summary>
    public void ResetEnemyList() 
    {
        // Clears only the local copy; the player's enemyList and the visible cells are left until
        // the next UpdateListInfo.
        infoList.Clear();
    }
}
