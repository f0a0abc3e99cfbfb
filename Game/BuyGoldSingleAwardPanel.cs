/*
 * Drives the panel for the timed single-purchase gold reward event: it lists the reward rows of
 * the current group, shows a countdown updated every second, and sends and handles claims. Show
 * copies the dates and group from the player, starts TimeShow repeating and calls RefreshInfo.
 * RefreshInfo orders rows as claimable, unfinished and claimed, and passes each to a reused row
 * object through AddToGrid. A row's claim button calls RequestGetBGSAward, and GetBGSAwardCallBack
 * applies the reply to the player's balances, shows the award popup and redraws the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 购买元宝的分时间段活动(单独) 消费赠送
/// </summary>
public class BuyGoldSingleAwardPanel : PanelCommon
{
    /// <summary>
    /// Assigned in Awake; row objects call back into the panel through it.
    /// </summary>
    public static BuyGoldSingleAwardPanel instance;
    public GameObject cellPrefab;
    public UIScrollView scrollView;
    public UIGrid itemGrid;
    public UILabel explainLabel;
    public UILabel timeLabel;
    public UILabel txtLabel1;

    /// <summary>
    /// Pooled row objects, reused across refreshes; this class only appends to the list.
    /// </summary>
    private List<GameObject> cellList = new List<GameObject>();
    private List<BuyGoldAwardInfo> awardData = new List<BuyGoldAwardInfo>();

    /// <summary>
    /// Date integers laid out as year, two-digit month, two-digit day and two trailing digits that
    /// TimeShow drops; a start of -1 stops Show early.
    /// </summary>
    private int myStartDate;
    private int myEndDate;

    /// <summary>
    /// Group id used to fetch this event's reward rows, read from the player's bGSAwareGroup.
    /// </summary>
    private int myAwardGroup;
    public static BuyGoldSingleAwardPanel Instance
    {
        get { return instance; }
    }

    // Use this for initialization
    void Awake()
    {
        // The claim reply handler is hooked up before the first Show; Hide then keeps the panel
        // closed until Show is called.
        instance = this;
        NetworkManager.Instance.getBGSAwardMsg.OnTRCallBack = GetBGSAwardCallBack;
        Hide();
    }

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80416) + ":"; //"领取条件"
    }

    public override void Show()
    {
        myEndDate = Player.Instance.PPTL.bGSAwardEndDate;
        myStartDate = Player.Instance.PPTL.bGSAwardStartDate;
        myAwardGroup = Player.Instance.PPTL.bGSAwareGroup;

        // With no start date the panel is never shown and no timer starts.
        if (myStartDate == -1)
        {
            return;
        }

        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.BuyGoldSingleAwardPanel;
        }

        // Starts TimeShow at once and then every second until Hide cancels it; calling Show twice
        // without Hide would start a second timer.
        InvokeRepeating("TimeShow", 0f, 1f);

        awardData = DataTableManager.Instance.GetAllBuyGoldAwardByGroup(myAwardGroup);
        if (awardData != null)
        {
            // The explanation text id comes from the group's first row.
            explainLabel.text = DataTableManager.Instance.GetTxtDataByID(awardData[0].txt);
        }
        else
        {
            explainLabel.text = DataTableManager.Instance.GetTxtDataByID(338);  //"没有这个活动"
        }
        // Rows are drawn before base.Show makes the panel visible.
        RefreshInfo();
        base.Show();

        if (Player.Instance.PPTL.bGSAwardStartDate != -1)
        {
            // Records this event's start date locally as the last one seen.
            Player.Instance.PLAYERLOCALINFO.lastBGSingleTime = Player.Instance.PPTL.bGSAwardStartDate;
        }

        // Scroll is reset once the rows exist, so it sees their final layout.
        scrollView.ResetPosition();
        BoonActivePanel.Instance.SetSelectPanelState();
    }

    public override void Hide()
    {
        // Stops the countdown before hiding.
        if (IsInvoking("TimeShow"))
        {
            CancelInvoke("TimeShow");
        }
        base.Hide();
    }

    //刷新时间显示
    public void TimeShow()
    {
        //结束时间
        int year1 = myEndDate / 1000000;
        // Month and day come from the middle digits: for yyyymmddxx, % 1000000 then / 10000 gives
        // mm, and % 10000 then / 100 gives dd.
        int month1 = (myEndDate % 1000000) / 10000;
        int day1 = (myEndDate % 10000) / 100;

        //开始时间
        int year2 = myStartDate / 1000000;
        int month2 = (myStartDate % 1000000) / 10000;
        int day2 = (myStartDate % 10000) / 100;

        DateTime dtNow = ServersTimeManage.Instance.GetCurServersTime();
        // Both bounds fall at midnight of their day, so the event counts down to the moment the
        // end day begins.
        DateTime dtEnd = new DateTime(year1, month1, day1);
        DateTime dtStart = new DateTime(year2, month2, day2);
        // Remaining time to the end; 1 day, 5 hours and 30 minutes left yields 1, 5, 30, 0 for the
        // format text.
        TimeSpan tSpanLeftTime = dtEnd - dtNow;

        //剩余天
        int msgDay = tSpanLeftTime.Days;
        int msgHour = tSpanLeftTime.Hours;
        int msgMinute = tSpanLeftTime.Minutes;
        int msgSecond = tSpanLeftTime.Seconds;

        // Before the start: shows the not-yet-open text and hides the explanation.
        if (dtNow < dtStart)
        {
            timeLabel.text = DataTableManager.Instance.GetTxtDataByID(81031); //"即将开放"
            explainLabel.gameObject.SetActive(false);
        }
        else if (dtNow > dtEnd)
        {
            // Past the end: shows the ended text.
            timeLabel.text = DataTableManager.Instance.GetTxtDataByID(80131); //"已结束"
            explainLabel.gameObject.SetActive(false);
        }
        else if ((dtNow > dtStart) && (dtNow < dtEnd))
        {
            // Inside the range: shows the time left. When now equals start or end exactly, no
            // branch runs and the label keeps its previous text.
            timeLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81032), msgDay, msgHour, msgMinute, msgSecond);
            explainLabel.gameObject.SetActive(true);
        }
    }

    //刷新界面
    public void RefreshInfo()
    {

        if (awardData != null)
        {
            // The old list is emptied before the table is read again.
            awardData.Clear();
        }
        // A missing group becomes an empty list, so the passes below still run and all pooled
        // cells end up hidden.
        awardData = DataTableManager.Instance.GetAllBuyGoldAwardByGroup(myAwardGroup) ?? new List<BuyGoldAwardInfo>();
        // Only a positive end date lets rows be drawn; otherwise the cells keep their previous
        // state.
        if (myEndDate > 0)
        {
            // Next free grid slot, filled in three passes: claimable rows, then unfinished rows,
            // then claimed rows.
            int myNum = 0;

            //活动未过期 且未领取物品 且已达到领取标准
            for (int i = 0; i < awardData.Count; ++i)
            {
                if (Player.Instance.PPTL.IsBGSAwardFinish(awardData[i].index) && !Player.Instance.PPTL.IsBGSAwardGet(awardData[i].index))
                {
                    // Passes the row's 1-based table position as dayIndex.
                    AddToGrid(myNum, i + 1, awardData[i]);
                    myNum++;
                }
            }

            //活动未过期 且未领取物品 且没达到领取标准
            for (int i = 0; i < awardData.Count; ++i)
            {
                if (!Player.Instance.PPTL.IsBGSAwardFinish(awardData[i].index))
                {
                    AddToGrid(myNum, i + 1, awardData[i]);
                    myNum++;
                }
            }

            //已领取
            for (int i = 0; i < awardData.Count; ++i)
            {
                if (Player.Instance.PPTL.IsBGSAwardGet(awardData[i].index))
                {
                    AddToGrid(myNum, i + 1, awardData[i]);
                    myNum++;
                }
            }

            // Hides cells past the row count left over from a longer list; 2 rows and 4 cells
            // hides cells 2 and 3.
            for (int i = awardData.Count; i < cellList.Count; ++i)
            {
                cellList[i].gameObject.SetActive(false);
            }

        }
    }

    public void RefreshPanelTimeInfo()
    {
        // Copies the dates and group from the player without redrawing; the next Show or
        // RefreshInfo uses them.
        myEndDate = Player.Instance.PPTL.bGSAwardEndDate;
        myStartDate = Player.Instance.PPTL.bGSAwardStartDate;
        myAwardGroup = Player.Instance.PPTL.bGSAwareGroup;
    }
    //添加物品
    private void AddToGrid(int index, int dayIndex, BuyGoldAwardInfo awardInfo)
    {
        // Slots are filled in order, so at most one new cell is needed. It is created under the
        // grid from cellPrefab and appended so it sits at this index.
        if (index >= cellList.Count)
        {
            GameObject tempGa = NGUITools.AddChild(itemGrid.gameObject, cellPrefab);
            if (tempGa != null)
            {
                cellList.Add(tempGa);
            }
        }
        cellList[index].SetActive(true);
        // Each pooled object must carry a BuyGoldSingleAwardCellPrefab component.
        cellList[index].gameObject.GetComponent<BuyGoldSingleAwardCellPrefab>().UpdateInfo(dayIndex, awardInfo);
    }

    #region 协议相关
    public void RequestGetBGSAward(int id,int index)
    {
        // With the server switch off, only a notice is shown, using the same text id as the ended
        // state, and nothing is sent.
        bool result = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.BGSAWARD);
        if (!result)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80131), 0);
            }
            return;
        }
        Messages.GetBuyGoldSingleAwardMsg msg = new Messages.GetBuyGoldSingleAwardMsg();
        msg.awardID = id;
        msg.index = index;
        // The reply comes back through GetBGSAwardCallBack, which was hooked up in Awake.
        NetworkManager.Instance.getBGSAwardMsg.SendMessage(msg);

    }

    private void GetBGSAwardCallBack(Messages.GetBuyGoldSingleAwardMsgReply reply)
    {
        if (reply.result == "ok")
        {
            // reply.getitems is JSON listing the granted entries, each with a type and a value.
            TempOpenEmailGetItem getItemOpenEmail = JsonFx.Json.JsonReader.Deserialize<TempOpenEmailGetItem>(reply.getitems);

            for (int i = 0; i < getItemOpenEmail.getitems.Length; ++i)
            {
                if (getItemOpenEmail.getitems[i] != null)
                {
                    if (getItemOpenEmail.getitems[i].type == "money")
                    {
                        // The value is the new total: the player's total is set to it and the
                        // popup shows the difference, e.g. 120 before and 200 received shows 80.
                        int changeMoney = int.Parse(getItemOpenEmail.getitems[i].value);
                        int oldMoney = Player.Instance.MONEY;
                        Player.Instance.SetMoney(changeMoney);
                        // Each currency branch passes its own negative code as the first argument
                        // instead of an item id.
                        GetAwardPanel.Instance.SetItemToPanel(-1, changeMoney - oldMoney, false, false, false, false, false);
                    }
                    else if (getItemOpenEmail.getitems[i].type == "item")
                    {
                        Messages.TempItemInfos tempInfos = new Messages.TempItemInfos();
                        // Item values are nested JSON holding an item list; each gain is measured
                        // as the count after adding minus the count before.
                        tempInfos = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(getItemOpenEmail.getitems[i].value);
                        foreach (ItemSaveInfo information in tempInfos.items)
                        {
                            int itemOldNum = Player.Instance.GetItemNumByExcelID(information.id);
                            Player.Instance.AddItem(information);
                            int itemNowNum = Player.Instance.GetItemNumByExcelID(information.id);
                            GetAwardPanel.Instance.SetItemToPanel(information.id, itemNowNum - itemOldNum, false, false, false, false, false);
                        }
                    }
                    else if (getItemOpenEmail.getitems[i].type == "gold")
                    {
                        int changeGold = int.Parse(getItemOpenEmail.getitems[i].value);
                        int oldGold = Player.Instance.GOLD;
                        Player.Instance.SetGold(changeGold);
                        GetAwardPanel.Instance.SetItemToPanel(-2, changeGold - oldGold, false, false, false, false, false);
                    }
                    else if (getItemOpenEmail.getitems[i].type == "jjcpoint")
                    {
                        int changeJJC = int.Parse(getItemOpenEmail.getitems[i].value);
                        int oldJJC = Player.Instance.JjcPoint;
                        Player.Instance.JjcPoint = changeJJC;
                        GetAwardPanel.Instance.SetItemToPanel(-3, changeJJC - oldJJC, false, false, false, false, false);
                    }
                    else if (getItemOpenEmail.getitems[i].type == "bountymoney")
                    {
                        int tmpBountyMoney = int.Parse(getItemOpenEmail.getitems[i].value);
                        int oldBountyMoney = Player.Instance.BountyMoney;
                        Player.Instance.SetBountyMoney(tmpBountyMoney);
                        GetAwardPanel.Instance.SetItemToPanel(-10, tmpBountyMoney - oldBountyMoney, false, false, false, false, false);
                    }
                    else if (getItemOpenEmail.getitems[i].type == "lkkpoint")
                    {
                        int lkkitouenPoint = int.Parse(getItemOpenEmail.getitems[i].value);
                        int oldLkkitousenPoint = Player.Instance.LkkitousenPoint;
                        Player.Instance.LkkitousenPoint = lkkitouenPoint;
                        GetAwardPanel.Instance.SetItemToPanel(-11, lkkitouenPoint - oldLkkitousenPoint, false, false, false, false, false);
                    }
                    else if (getItemOpenEmail.getitems[i].type == "luckydrawpoint")
                    {
                        int luckyDrawPoint = int.Parse(getItemOpenEmail.getitems[i].value);
                        int oldLuckyDrawPoint = Player.Instance.LuckyDrawPoint;
                        Player.Instance.LuckyDrawPoint = luckyDrawPoint;
                        GetAwardPanel.Instance.SetItemToPanel(-9, luckyDrawPoint - oldLuckyDrawPoint, false, false, false, false, false);
                    }
                }
            }
            // One popup for all queued entries.
            GetAwardPanel.Instance.ShowAwardPanel();

            // Gold is then set from reply.gold, replacing any gold total set by an entry above.
            Player.Instance.SetGold(reply.gold);
            Player.Instance.PLAYERSAVEINFO.buygoldsingleawardgetflag = reply.buygoldsingleawardgetflag;
            // Redraws the list so the claimed row moves into the claimed group.
            RefreshInfo();

            // Lets the boon panel update its entries between MoneyBegin and MoneyEnd.
            BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.MoneyBegin, BOONACTIVETYPE.MoneyEnd);

        }
        else if (reply.result == "haveget")
        {
            //"这个物品已经领取过了"
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80532), 0);
        }
    }
    #endregion
}
