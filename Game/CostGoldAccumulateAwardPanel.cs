/*
 * Shows the list of rewards for an event that counts accumulated gold spending. The event's start
 * date, end date and award group come from Player.Instance.PPTL. Show loads the group's rows from
 * DataTableManager, starts a TimeShow countdown that runs once a second, and calls RefreshInfo.
 * RefreshInfo reuses pooled cells under itemGrid and orders them: claimable first, then
 * unfinished, then claimed. RequestGetCGAAward sends one claim. Its reply reaches
 * GetCGAAwardCallBack, wired in Awake, which applies the rewards, stores the new claim flags and
 * re-sorts the list. Hide has to run to stop the repeating TimeShow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Messages;
using JsonFx.Json;

public class CostGoldAccumulateAwardPanel : PanelCommon
{
	/// <summary>
	/// Set in Awake, so the most recently awakened panel is the one the Instance property returns.
	/// </summary>
	public static CostGoldAccumulateAwardPanel instance;
    /// <summary>
    /// Both dates are ints whose decimal digits TimeShow splits into year, month and day. A start
    /// of -1 makes Show return before anything is displayed.
    /// </summary>
    private int myStartDate;        //开始时间
    private int myEndDate;           //结束时间
    /// <summary>
    /// Group id given to GetAllCostGoldAwardByGroup to choose which reward rows this panel lists.
    /// </summary>
    private int myAwardGroup;        //奖励型款

    public GameObject cellPrefab;
    public UIScrollView scrollView;
    public UIGrid itemGrid;
    public UILabel explainLabel;      //说明
    public UILabel timeTitle;          //时间标题
    public UILabel timeLabel;          //时间label
    /// <summary>
    /// Pool of created cells. A cell's position in this list is its display slot; cells are reused
    /// across refreshes and never destroyed here.
    /// </summary>
    private List<GameObject> cellList = new List<GameObject>();           //用来保存排序

    private List<CostGoldAwardInfo> awardData = new List<CostGoldAwardInfo>();       //奖励列表
   
    void Awake()
    {
		instance = this;
        // The reply handler is wired before any claim can be sent, and the panel starts hidden.
        NetworkManager.Instance.getCGAAwardMsg.OnTRCallBack = GetCGAAwardCallBack;
        Hide();
    }
	
	public static CostGoldAccumulateAwardPanel Instance
    {
		get{return instance;}
    }

    #region UI操作
    public override void Show()
    {
        myEndDate = Player.Instance.PPTL.cGAAwardEndDate;
        myStartDate = Player.Instance.PPTL.cGAAwardStartDate;
        myAwardGroup = Player.Instance.PPTL.cGAAwardGroup;
        // Returns before base.Show, so when no event is set the panel stays hidden and no timer
        // starts.
        if (myStartDate == -1)
            return;

        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.CostGoldAccumulateAwardPanel;
        }
        if (Player.Instance.IsCostGoldAccumulateAwardStart())
        {
            Player.Instance.RequestCostGoldAccumulateAwardMsg();
        }

        // The string has to match the TimeShow method name. A delay of 0 fills the label at once,
        // then it repeats every second until Hide cancels it.
        InvokeRepeating("TimeShow", 0, 1.0f);
        timeTitle.text = DataTableManager.Instance.GetTxtDataByID(80416) + ":";           //设置标题
        // This fetch only supplies the explanation text, taken from the first row's txt id.
        // RefreshInfo fetches the list again itself.
        awardData = DataTableManager.Instance.GetAllCostGoldAwardByGroup(myAwardGroup);
        if (awardData != null)
        {
            explainLabel.text = DataTableManager.Instance.GetTxtDataByID(awardData[0].txt);     
        }
        else
        {
            explainLabel.text = DataTableManager.Instance.GetTxtDataByID(2005);
        } 

        RefreshInfo();
        base.Show();
        // Records the start date of the event last opened in the player's local info.
        if (Player.Instance.PPTL.cGAAwardStartDate != -1)
        {
           Player.Instance.PLAYERLOCALINFO.lastCGAccumulateTime = Player.Instance.PPTL.cGAAwardStartDate;
        }
       
        // Run after RefreshInfo has placed the cells, so the list starts scrolled to its top.
        scrollView.ResetPosition();
        BoonActivePanel.Instance.SetSelectPanelState();
    }

    public override void Hide()
    {
        // Guarded so that hiding a panel that never started its timer does nothing extra.
        if (IsInvoking("TimeShow"))
        {
            CancelInvoke("TimeShow");
        }
        base.Hide();
    }

    public void TimeShow()
    {
        // Each date is read as decimal digits YYYYMMDDxx. Dividing by 1000000 keeps the year,
        // %1000000/10000 gives the month and %10000/100 the day. The last two digits are dropped,
        // so each DateTime below is midnight of its day.
        int iEndYear = myEndDate / 1000000;
        int iEndMonth = (myEndDate % 1000000) / 10000;
        int iEndDay = (myEndDate % 10000) / 100;
        int iStartYear = myStartDate / 1000000;
        int iStartMonth = (myStartDate % 1000000) / 10000;
        int iStartDay = (myStartDate % 10000) / 100;
        DateTime formatServerCurTime = ServersTimeManage.Instance.GetCurServersTime();   //获取当前时间
        DateTime endDate = new DateTime(iEndYear, iEndMonth, iEndDay);
        DateTime startDate = new DateTime(iStartYear, iStartMonth, iStartDay);
        // The countdown runs to midnight at the start of the end day. Days, Hours, Minutes and
        // Seconds are separate components fed in that order to format text 81032.
        TimeSpan span = endDate - formatServerCurTime;
        int day = span.Days;
        int hours = span.Hours;
        int minutes = span.Minutes;
        int seconds =span.Seconds;
 
        // Before the start, text 80132 is shown; after the end, text 80131 is shown. Both of these
        // hide the explanation. Strictly between the two, the countdown is shown. A time exactly
        // equal to either boundary matches no branch, so the label keeps its previous text.
        if(formatServerCurTime < startDate)
        {
            timeLabel.text = DataTableManager.Instance.GetTxtDataByID(80132);
            explainLabel.gameObject.SetActive(false);
        }
        else if(formatServerCurTime > endDate)
        {
            timeLabel.text = DataTableManager.Instance.GetTxtDataByID(80131);
            explainLabel.gameObject.SetActive(false);
        }
        else if(formatServerCurTime > startDate && formatServerCurTime < endDate)
        {
            timeLabel.text = String.Format(DataTableManager.Instance.GetTxtDataByID(81032),day,hours,minutes,seconds); 
            explainLabel.gameObject.SetActive(true);
        }
    }

    public void RefreshInfo()
    {
        // The old list is emptied before the variable is pointed at a fresh fetch from the table.
        if (awardData != null)
            awardData.Clear();
        awardData = DataTableManager.Instance.GetAllCostGoldAwardByGroup(myAwardGroup);
        // When the end date is not positive or the group has no rows, nothing is placed or hidden,
        // so cells from an earlier refresh stay as they were.
        if (myEndDate > 0 && awardData != null)
        {
            // first is the next free display slot, shared by all three passes. Example: rows A
            // unfinished, B claimable, C claimed land in slot 0 (B), slot 1 (A) and slot 2 (C).
            // Each cell still gets its 1-based row number i + 1, so B gets 2.
            int first = 0;
            for (int i = 0; i < awardData.Count; i++)        //先放可领取的
            {
                if (Player.Instance.PPTL.IsCGAAwardFinish(awardData[i].index) && (!Player.Instance.PPTL.IsCGAAwardGet(awardData[i].index)))
                {
                    AddToGrid(first, i + 1, awardData[i]);
                    first++;
                }
            }

            for (int i = 0; i < awardData.Count; i++)        //放未完成的
            {
                if (!Player.Instance.PPTL.IsCGAAwardFinish(awardData[i].index))
                {
                    AddToGrid(first, i + 1, awardData[i]);
                    first++;
                }
            }

            for (int i = 0; i < awardData.Count; i++)        //放已领取
            {
                if (Player.Instance.PPTL.IsCGAAwardGet(awardData[i].index))
                {
                    AddToGrid(first, i + 1, awardData[i]);
                    first++;
                }
            }

            // Slots at or beyond the row count are hidden, so leftover cells from a larger earlier
            // group disappear.
            for (int i = awardData.Count; i < cellList.Count; i++)
            {
                cellList[i].gameObject.SetActive(false);          //超出部分设为关闭
            }          
        }   
    }

    /// <summary>
    /// Re-reads the three event fields without touching the UI. A later RefreshInfo or TimeShow
    /// tick then uses the new values.
    /// </summary>
    public void RefreshPanelTimeInfo()    //刷新面板时间相关数据
    {
        myEndDate = Player.Instance.PPTL.cGAAwardEndDate;
        myStartDate = Player.Instance.PPTL.cGAAwardStartDate;
        myAwardGroup = Player.Instance.PPTL.cGAAwardGroup;
    }

    /// <summary>
    /// Grows the pool by one cell when index reaches its size. The shown callers pass 0, 1, 2 and
    /// so on in order, so one new cell covers each call. NGUITools.AddChild creates the prefab
    /// under itemGrid.
    /// </summary>
    private void AddToGrid(int index, int dayIndex, CostGoldAwardInfo awardInfo)
    {
        if (index >= cellList.Count)
        {
            GameObject obj = NGUITools.AddChild(itemGrid.gameObject, cellPrefab);
            if (obj != null)
            {
                cellList.Add(obj);
            }
        }
        cellList[index].SetActive(true);
        cellList[index].gameObject.GetComponent<CostGoldAccumulateAwardCellPrefab>().UpdateInfo(dayIndex, awardInfo);
    }

    public void RequestGetCGAAward(int id,int index)
    {
        // When the server switch for this event is off, text 80131 is shown and no message is
        // sent.
        bool isOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.CGAAWARD);
        if (!isOpen)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80131), 0);
            }
            return;
        }
        // The award id and its index go to the server. The answer arrives later in
        // GetCGAAwardCallBack.
        GetCostGoldAccumulateAwardMsg msg = new GetCostGoldAccumulateAwardMsg();
        msg.awardID = id;
        msg.index = index;
        NetworkManager.Instance.getCGAAwardMsg.SendMessage(msg);
    }

    private void GetCGAAwardCallBack(GetCostGoldAccumulateAwardMsgReply reply)
    {
        // Only "ok" and "haveget" are handled; any other result is ignored with no notice.
        if (reply.result == "ok")
        {
            // reply.getitems is JSON holding an array of typed entries. For currency types an
            // entry's value is a number string; for "item" it is nested JSON.
            TempOpenEmailGetItem tempOpenItemPack = JsonReader.Deserialize<TempOpenEmailGetItem>(reply.getitems);

            for (int i = 0; i < tempOpenItemPack.getitems.Length; i++)
            {
                if (tempOpenItemPack.getitems[i] != null)
                {
                    // For each currency, the server value is the new total. The panel stores it
                    // and shows the gain as new minus old; for example, 100 before and 150 after
                    // shows 50. Each currency type passes its own negative id to SetItemToPanel.
                    if (tempOpenItemPack.getitems[i].type == "money")
                    {
                        int newmoney = int.Parse(tempOpenItemPack.getitems[i].value);
                        int oldmoney = Player.Instance.MONEY;
                        Player.Instance.SetMoney(newmoney);
                        GetAwardPanel.Instance.SetItemToPanel(-1, newmoney - oldmoney,false,false,false,false,false);
                    }
                    else if (tempOpenItemPack.getitems[i].type == "item")
                    {
                        Messages.TempItemInfos iteminfos = new Messages.TempItemInfos();
                        iteminfos = JsonReader.Deserialize<Messages.TempItemInfos>(tempOpenItemPack.getitems[i].value);
                        // Item counts are read before and after AddItem, so the award panel shows
                        // the amount actually added under the item's id.
                        foreach (ItemSaveInfo info in iteminfos.items)
                        {
                            int oldnum = Player.Instance.GetItemNumByExcelID(info.id);
                            Player.Instance.AddItem(info);
                            int newnum = Player.Instance.GetItemNumByExcelID(info.id);
                            int itemid = info.id;
                            GetAwardPanel.Instance.SetItemToPanel(itemid, newnum - oldnum,false,false,false,false,false);
                        }
                    }

                    else if (tempOpenItemPack.getitems[i].type == "gold")  //yuan bao
                    {
                        int newgold = int.Parse(tempOpenItemPack.getitems[i].value);
                        int oldgold = Player.Instance.GOLD;
                        Player.Instance.SetGold(newgold);
                        GetAwardPanel.Instance.SetItemToPanel(-2, newgold - oldgold,false,false,false,false,false);
                    }
                    else if (tempOpenItemPack.getitems[i].type == "jjcpoint")  //jing ji chang
                    {
                        int newjjcpoint = int.Parse(tempOpenItemPack.getitems[i].value);
                        int oldjjcpoint = Player.Instance.JjcPoint;
                        Player.Instance.JjcPoint = newjjcpoint;
                        GetAwardPanel.Instance.SetItemToPanel(-3, newjjcpoint - oldjjcpoint,false,false,false,false,false);
                    }
                    else if (tempOpenItemPack.getitems[i].type == "bountymoney")   //track reward
                    {
                        int newbountymoney = int.Parse(tempOpenItemPack.getitems[i].value);
                        int oldbountymoney = Player.Instance.BountyMoney;
                        Player.Instance.SetBountyMoney(newbountymoney);
                        GetAwardPanel.Instance.SetItemToPanel(-10,newbountymoney- oldbountymoney, false,false,false,false,false);
                    }
                    else if (tempOpenItemPack.getitems[i].type == "lkkpoint")     //lue kong kun
                    {
                        int newlkkpoint = int.Parse(tempOpenItemPack.getitems[i].value);
                        int oldlkkpoint = Player.Instance.LkkitousenPoint;
                        Player.Instance.LkkitousenPoint = newlkkpoint;
                        GetAwardPanel.Instance.SetItemToPanel(-11, newlkkpoint - oldlkkpoint,false,false,false,false,false);
                    }
                    else if (tempOpenItemPack.getitems[i].type == "luckydrawpoint")  //luckydraw
                    {
                        int newluckypoint = int.Parse(tempOpenItemPack.getitems[i].value);
                        int oldluckypoint = Player.Instance.LuckyDrawPoint;
                        Player.Instance.LuckyDrawPoint = newluckypoint;
                        GetAwardPanel.Instance.SetItemToPanel(-9, newluckypoint - oldluckypoint,false,false,false,false,false);
                    }
                }
            }

            // After the loop the award panel opens. Gold is then set again from reply.gold, which
            // overrides any value a "gold" entry wrote.
            GetAwardPanel.Instance.ShowAwardPanel();
            Player.Instance.SetGold(reply.gold);
            // The claim flags are stored before RefreshInfo, so the re-sort can place the claimed
            // award with the claimed rows.
            Player.Instance.PLAYERSAVEINFO.costgoldaccumulateawardgetflag = reply.costgoldaccumulateawardgetflag;

            RefreshInfo();
             
            // Lets the parent boon panel refresh the state of its tabs from MoneyBegin to
            // MoneyEnd.
            BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.MoneyBegin,BOONACTIVETYPE.MoneyEnd);
        }
        else if (reply.result == "haveget")
        {
            // The server reports this award as already claimed, so only notice 81354 is shown.
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81354), 0);
        }
    }
    #endregion
}
