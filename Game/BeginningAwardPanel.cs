/*
 * Drives the beginner reward panel for the first 7 or 14 days. It reads the day the player has
 * reached from Player, lets the user pick a day, and lists that day's award groups as pooled
 * BeginningAwardPrefab rows. Show must run first, because it loads the day tables, clamps the
 * selection and fills the list; the SelectDay handlers then move selectDay and refresh the
 * highlight and the rows. Two timers started in Start tick once a second and count down to the
 * activity and award deadlines. Claims go out through GetAward and come back to
 * OnGetBeginningAwardReply, which applies the new totals, shows the gains and refreshes the rows
 * in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using Messages;
using JsonFx.Json;

public class BeginningAwardPanel : PanelCommon
{
    public UILabel beginTimeLabel;
    public UILabel overTimeLabel;

    public UISprite[] dayBkL;
    public UISprite[] dayBkR;

    public UILabel[] dayTips;
    public GameObject[] dayLights;
    public GameObject[] newAwardFlags;

    public UIScrollBar daySCBar;
    public UIScrollView dayView;

    public UIScrollView awardView;
    public UIGrid awardGrid;
    public GameObject awardPrefab;
    public GameObject[] dayPrefab;

    /// <summary>
    /// Award table rows indexed by day minus one. The array is sized for 7 days and is replaced
    /// with a 14-slot array in Awake when the 14-day switch is on, before InitPanel fills it.
    /// </summary>
    private BeginningAwardData[] awardData = new BeginningAwardData[7]; //前7天的奖励
    /// <summary>
    /// Pool of row instances. Rows are created on demand and reused, never destroyed, and rows
    /// beyond the current day's group count are hidden.
    /// </summary>
    private List<BeginningAwardPrefab> prefabList = new List<BeginningAwardPrefab>();

    /// <summary>
    /// Set once InitPanel has loaded the tables, so later Show calls skip reloading them.
    /// </summary>
    private bool isInit = false;

    /// <summary>
    /// Number of days shown: 7, or 14 when the BEGIN14 switch is on. It bounds every per-day loop,
    /// so dayBkL, dayBkR, dayTips and newAwardFlags need at least this many entries.
    /// </summary>
    int beginDays = 7;

    /// <summary>
    /// Last awakened panel; rows use it to send claims back through GetAward.
    /// </summary>
    public static BeginningAwardPanel instance;

    /// <summary>
    /// Day the player has reached, as returned by Player; it is reread on each Show and
    /// UpdateButtonL.
    /// </summary>
    private int nowDay = 0;
    /// <summary>
    /// One-based selected day. Show clamps it into 1..beginDays, and the SelectDay handlers other
    /// than day 1 only move it to a day not after nowDay.
    /// </summary>
    private int selectDay = 0;

    private DateTime activeEndTime;
    private DateTime awardEndTime;
    private int endDay = 0;
    private int endHour = 0;
    private int endMinute = 0;
    private int endSecond = 0;

    private StringBuilder sbActiveEndTime = new StringBuilder();
    private StringBuilder sbAwardEndTime = new StringBuilder();
    /// <summary>
    /// Info for the selected day, or for the nearest earlier day that has info; it is handed to
    /// each row.
    /// </summary>
    private BeginningDaysInfo selectDaysInfo;

    void Awake()
    {
        instance = this;
        // Both deadlines are read once here, and the timers compare them with server time on each
        // tick.
        activeEndTime = Player.Instance.GetBeginningActiveLimit();
        awardEndTime = Player.Instance.GetBeginningAwardLimit();
        endDay = awardEndTime.Day;

        if (awardEndTime.Hour <= 0)
        {
            endDay -= 1;
            endHour += 24;
        }
        if (awardEndTime.Minute <= 0)
        {
            endHour -= 1;
            endMinute += 60;
        }
        // The switch decides the day count before Show runs. The extra day objects are enabled
        // here and then narrowed again by InitPanel and UpdateSelectDay depending on nowDay.
        if (DataTableManager.Instance.GetSwitchState(SYSSWITCHER.BEGIN14))
        {           
            beginDays = 14;
            awardData = new BeginningAwardData[14];

            for (int i = 0; i < dayPrefab.Length; i++)
            {
                dayPrefab[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < dayPrefab.Length; i++)
            {
                dayPrefab[i].SetActive(false);
            }
        }
    }

    void Start()
    {
        // Registers the reply handler before any claim can be sent from the panel.
        NetworkManager.Instance.getBeginningAward.OnTRCallBack = OnGetBeginningAwardReply;

        // Both countdowns start immediately and repeat every second, and each cancels itself once
        // its deadline passes.
        InvokeRepeating("GetActiveTimer", 0f, 1f);
        InvokeRepeating("GetAwardTimer", 0f, 1f);
    }

    public int SelectDay
    {
        get { return selectDay; }
    }

    /// <summary>
    /// Sets the main menu panel type, reloads nowDay and runs InitPanel once before the base class
    /// shows the panel.
    /// </summary>
    public override void Show()
    {
        if (MainMenuPanel.Instance != null)
            MainMenuPanel.Instance.panelType = PANELTYPE.BeginningAwardPanel;
        nowDay = Player.Instance.GetBeginningAwardDay();
        if (!isInit)
        {
            InitPanel();
        }

        base.Show();

        // Scrolls the day strip to its end when the player is past day 7, so the current day is
        // visible, and to its start otherwise.
        if (nowDay > 7)
        {
            dayView.SetDragAmount(0f, 1f, false);
        }
        else
        {
            dayView.SetDragAmount(0f, 0f, false);
        }

        // Days already reached are drawn white and the rest black. Index i is day i+1, so with
        // nowDay 3 indices 0 to 2 are white.
        for (int i = 0; i < beginDays; i++)
        {
            if (i < nowDay)
            {
                dayBkL[i].color = Color.white;
                dayBkR[i].color = Color.white;
            }
            else
            {
                dayBkL[i].color = Color.black;
                dayBkR[i].color = Color.black;
            }
        }

        // Clamps the selection into 1..beginDays: nowDay 0 selects day 1, and nowDay 20 with 14
        // days selects day 14.
        if (nowDay > beginDays)
        {
            selectDay = beginDays;
        }
        else if (nowDay < 1)
        {
            selectDay = 1;
        }
        else
        {
            selectDay = nowDay;
        }

        UpdateSelectDay();

        // Passing true repositions the grid and scroll view, because the row count may differ from
        // the last day shown.
        UpdateAwardGruop(true);
    }

    /// <summary>
    /// Refreshes the reached-day colors and the new-award flags without touching the selection or
    /// the rows, for callers that only need the day strip updated.
    /// </summary>
    public void UpdateButtonL()
    {
        nowDay = Player.Instance.GetBeginningAwardDay();

        for (int i = 0; i < beginDays; i++)
        {
            if (i < nowDay)
            {
                dayBkL[i].color = Color.white;
                dayBkR[i].color = Color.white;
            }
            else
            {
                dayBkL[i].color = Color.black;
                dayBkR[i].color = Color.black;
            }
            UpdateFlag(i);
        }
    }

    private void InitPanel()
    {
        // The extra day objects stay hidden until the player has passed day 7 in 14-day mode;
        // UpdateSelectDay enables them when that holds.
        if (nowDay <= 7 || beginDays <= 7)
        {
            for (int i = 0; i < dayPrefab.Length; i++)
            {
                dayPrefab[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < dayPrefab.Length; i++)
            {
                dayPrefab[i].SetActive(true);
            }
        }

        // Loads each day's award row and tip text and sets its flag. The award rows must be loaded
        // before UpdateAwardGruop indexes awardData.
        for (int i = 0; i < beginDays; i++)
        {
            awardData[i] = DataTableManager.Instance.GetBeginningAwardData(i);
            dayTips[i].text = DataTableManager.Instance.GetTxtDataByID(awardData[i].awardTips);
            UpdateFlag(i);
        }
        
        isInit = true;
    }

    /// <summary>
    /// Rebuilds the activity countdown text each second. The builder is cleared first so each tick
    /// starts from an empty string.
    /// </summary>
    private void GetActiveTimer()
    {
        sbActiveEndTime.Length = 0;
        // Once server time reaches the end, the label shows the fixed ended text and the repeating
        // call stops.
        if (ServersTimeManage.Instance.GetCurServersTime() >= activeEndTime)
        {
            sbActiveEndTime.Append(DataTableManager.Instance.GetTxtDataByID(80938));

            beginTimeLabel.text = sbActiveEndTime.ToString();
            CancelInvoke("GetActiveTimer");
        }
        else
        {
            // Days, hours and minutes of the remaining time are appended through text-table
            // formats. Hours and minutes each pick between two formats depending on whether the
            // value has one digit or two.
            TimeSpan graduatedEndTime = activeEndTime - ServersTimeManage.Instance.GetCurServersTime();

            sbActiveEndTime.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80930),
                graduatedEndTime.Days);


            if (graduatedEndTime.Hours < 10)
            {
                sbActiveEndTime.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80931),
                    graduatedEndTime.Hours);
            }
            else
            {                
                sbActiveEndTime.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80932),
                    graduatedEndTime.Hours);
            }

            if (graduatedEndTime.Minutes < 10)
            {                
                sbActiveEndTime.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80933),
                    graduatedEndTime.Minutes);
            }
            else
            {                
                sbActiveEndTime.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80934),
                    graduatedEndTime.Minutes);
            }

            beginTimeLabel.text = sbActiveEndTime.ToString();
        }
    }
    /// <summary>
    /// Same countdown as GetActiveTimer, but for the award deadline; on expiry it formats its end
    /// text with four zero values.
    /// </summary>
    private void GetAwardTimer()
    {
        sbAwardEndTime.Length = 0;
        if (ServersTimeManage.Instance.GetCurServersTime() >= awardEndTime)
        {
            sbAwardEndTime.Append(string.Format(DataTableManager.Instance.GetTxtDataByID(81032), 0, 0, 0, 0));

            overTimeLabel.text = sbAwardEndTime.ToString();
            CancelInvoke("GetAwardTimer");
        }
        else
        {
            TimeSpan graduatedEndTime = awardEndTime - ServersTimeManage.Instance.GetCurServersTime();

            sbAwardEndTime.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80930),
                graduatedEndTime.Days);


            if (graduatedEndTime.Hours < 10)
            {
                sbAwardEndTime.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80931),
                    graduatedEndTime.Hours);
            }
            else
            {
                sbAwardEndTime.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80932),
                    graduatedEndTime.Hours);
            }

            if (graduatedEndTime.Minutes < 10)
            {
                sbAwardEndTime.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80933),
                    graduatedEndTime.Minutes);
            }
            else
            {
                sbAwardEndTime.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80934),
                    graduatedEndTime.Minutes);
            }

            overTimeLabel.text = sbAwardEndTime.ToString();
        }
    }

    /// <summary>
    /// Lights only the marker at index selectDay minus one, so selecting day 4 lights dayLights[3]
    /// and turns the others off.
    /// </summary>
    public void UpdateSelectDay()
    {
        if (nowDay > 7 && beginDays > 7)
        {
            for (int i = 0; i < dayPrefab.Length; i++)
            {
                dayPrefab[i].SetActive(true);
            }
        }

        for (int i = 0; i < dayLights.Length; i++)
        {
            if(i == selectDay - 1)
            {
                dayLights[i].SetActive(true);
            }
            else
            {
                dayLights[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills the row list for selectDay. Pass false to keep the scroll position, as the claim reply
    /// does.
    /// </summary>
    public void UpdateAwardGruop(bool isRePos)
    {
        selectDaysInfo = Player.Instance.GetBeginningDaysInfo(selectDay);
        // When the selected day has no info, this steps back one day at a time until Player
        // returns info for an earlier day, and the rows use that info.
        if(selectDaysInfo == null)
        {
            int day = selectDay;
            while(selectDaysInfo == null)
            {
                day--;
                selectDaysInfo = Player.Instance.GetBeginningDaysInfo(day);
            }
        }

        int showAward = 0;

        // Each day holds 12 award slots, and a negative group id is an empty slot. Valid groups
        // are packed into consecutive rows, so if only slots 0 and 5 are set they fill rows 0 and
        // 1.
        for (int i = 0; i < 12; i++)
        {
            int groupID = awardData[selectDay - 1].GetAward(i);
            if (groupID >= 0)
            {
                UpdatePrefab(showAward, groupID);
                showAward++;
            }            
        }

        // Rows left over from a day with more groups are hidden rather than removed, so the pool
        // can reuse them.
        for (int i = showAward; i < prefabList.Count; i++)
        {
            prefabList[i].HidePrefab();
        }

        if (isRePos)
        {
            // The grid is repositioned first so the scroll view resets against the rebuilt layout.
            awardGrid.Reposition();
            awardView.ResetPosition();
        }
    }

    /// <summary>
    /// Grows the pool until row prefabID exists, then shows the group in that row with the current
    /// day context.
    /// </summary>
    private void UpdatePrefab(int prefabID, int groupID)
    {
        while (prefabList.Count <= prefabID)
        {
            AddNewPrefab();
        }

        prefabList[prefabID].ShowPrefab(nowDay, selectDay, selectDaysInfo, groupID);
    }

    /// <summary>
    /// 生成
    /// </summary>
    private void AddNewPrefab()
    {
        // A new row is parented under the grid with unit scale, and it is pooled only when it
        // carries a BeginningAwardPrefab.
        GameObject newPrefab = Instantiate(awardPrefab) as GameObject;

        if (newPrefab != null)
        {
            BeginningAwardPrefab newBeginningAwardPrefab = newPrefab.GetComponent<BeginningAwardPrefab>();

            if (newBeginningAwardPrefab != null)
            {
                awardGrid.AddChild(newPrefab.transform);
                newPrefab.transform.localScale = Vector3.one;

                prefabList.Add(newBeginningAwardPrefab);
            }
        }
    }

    /// <summary>
    /// Day 1 is never locked, so this handler only skips reselecting the current day.
    /// </summary>
    public void SelectDay1()
    {
        if (selectDay == 1)
        {
            return;
        }

        selectDay = 1;
        UpdateSelectDay();
        UpdateAwardGruop(true);
    }

    /// <summary>
    /// Days after nowDay are locked and show a notice instead of changing the selection. SelectDay3
    /// to SelectDay14 follow the same pattern with their own day number.
    /// </summary>
    public void SelectDay2()
    {
        if (selectDay == 2)
        {
            return;
        }
        else if (nowDay < 2)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80939), MsgQcationType.TypeOnly);
            return;
        }

        selectDay = 2;
        UpdateSelectDay();
        UpdateAwardGruop(true);
    }

    public void SelectDay3()
    {
        if (selectDay == 3)
        {
            return;
        }
        else if (nowDay < 3)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80939), MsgQcationType.TypeOnly);
            return;
        }

        selectDay = 3;
        UpdateSelectDay();
        UpdateAwardGruop(true);
    }

    public void SelectDay4()
    {
        if (selectDay == 4)
        {
            return;
        }
        else if (nowDay < 4)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80939), MsgQcationType.TypeOnly);
            return;
        }

        selectDay = 4;
        UpdateSelectDay();
        UpdateAwardGruop(true);
    }

    public void SelectDay5()
    {
        if (selectDay == 5)
        {
            return;
        }
        else if (nowDay < 5)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80939), MsgQcationType.TypeOnly);
            return;
        }

        selectDay = 5;
        UpdateSelectDay();
        UpdateAwardGruop(true);
    }
    public void SelectDay6()
    {
        if (selectDay == 6)
        {
            return;
        }
        else if (nowDay < 6)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80939), MsgQcationType.TypeOnly);
            return;
        }

        selectDay = 6;
        UpdateSelectDay();
        UpdateAwardGruop(true);
    }

    public void SelectDay7()
    {
        if (selectDay == 7)
        {
            return;
        }
        else if (nowDay < 7)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80939), MsgQcationType.TypeOnly);
            return;
        }

        selectDay = 7;
        UpdateSelectDay();
        UpdateAwardGruop(true);
    }

    //大于七天
    public void SelectDay8()
    {
        if (selectDay == 8)
        {
            return;
        }
        else if (nowDay < 8)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80939), MsgQcationType.TypeOnly);
            return;
        }

        selectDay = 8;
        UpdateSelectDay();
        UpdateAwardGruop(true);
    }
    public void SelectDay9()
    {
        if (selectDay == 9)
        {
            return;
        }
        else if (nowDay < 9)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80939), MsgQcationType.TypeOnly);
            return;
        }

        selectDay = 9;
        UpdateSelectDay();
        UpdateAwardGruop(true);
    }
    public void SelectDay10()
    {
        if (selectDay == 10)
        {
            return;
        }
        else if (nowDay < 10)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80939), MsgQcationType.TypeOnly);
            return;
        }

        selectDay = 10;
        UpdateSelectDay();
        UpdateAwardGruop(true);
    }

    public void SelectDay11()
    {
        if (selectDay == 11)
        {
            return;
        }
        else if (nowDay < 11)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80939), MsgQcationType.TypeOnly);
            return;
        }

        selectDay = 11;
        UpdateSelectDay();
        UpdateAwardGruop(true);
    }
    public void SelectDay12()
    {
        if (selectDay == 12)
        {
            return;
        }
        else if (nowDay < 12)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80939), MsgQcationType.TypeOnly);
            return;
        }

        selectDay = 12;
        UpdateSelectDay();
        UpdateAwardGruop(true);
    }
    public void SelectDay13()
    {
        if (selectDay == 13)
        {
            return;
        }
        else if (nowDay < 13)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80939), MsgQcationType.TypeOnly);
            return;
        }

        selectDay = 13;
        UpdateSelectDay();
        UpdateAwardGruop(true);
    }
    public void SelectDay14()
    {
        if (selectDay == 14)
        {
            return;
        }
        else if (nowDay < 14)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80939), MsgQcationType.TypeOnly);
            return;
        }

        selectDay = 14;
        UpdateSelectDay();
        UpdateAwardGruop(true);
    }


    /// <summary>
    /// Sends a claim for a group on the selected day; index is the picked option and defaults to 0.
    /// The result arrives in OnGetBeginningAwardReply.
    /// </summary>
    public void GetAward(int groupId, int index = 0)
    {
        GetBeginningAwardMsg getBeginningAwardMsg = new GetBeginningAwardMsg();
        getBeginningAwardMsg.getDay = selectDay;
        getBeginningAwardMsg.groupId = groupId;
        getBeginningAwardMsg.selectIndex = index;
        NetworkManager.Instance.getBeginningAward.SendMessage(getBeginningAwardMsg);
    }

    /// <summary>
    /// Handles the server reply for a claim; only an ok result changes player state.
    /// </summary>
    public void OnGetBeginningAwardReply(GetBeginningAwardMsgReply reply)
    {
        if (reply.result == "ok")
        {
            // money, gold and the two point fields carry new totals, not gains. The gain is the
            // total minus the local value before it is replaced, so 500 money locally and 800 in
            // the reply shows 300. A zero field leaves the local value unchanged, and a gain of
            // zero or less is not shown.
            if (reply.money > 0)
            {
                int addMoney = Player.Instance.MONEY;
                Player.Instance.SetMoney(reply.money);
                int allMoney = reply.money - addMoney;
                if (allMoney > 0)
                {
                    GetAwardPanel.Instance.SetItemToPanel(CommonItemID.money, allMoney);
                }
            }

            if (reply.gold > 0)
            {
                int addGold = Player.Instance.GOLD;
                Player.Instance.SetGold(reply.gold);
                int allGold = reply.gold - addGold;
                if (allGold > 0)
                {
                    GetAwardPanel.Instance.SetItemToPanel(CommonItemID.gold, allGold);
                }
            }

            if (reply.luckyPoint > 0)
            {
                int add = Player.Instance.LuckyDrawPoint;
                Player.Instance.LuckyDrawPoint = reply.luckyPoint;
                int all = reply.luckyPoint - add;
                if (all > 0)
                {
                    GetAwardPanel.Instance.SetItemToPanel(CommonItemID.luckydrawPoint, all);
                }
            }

            if (reply.lkkPoint > 0)
            {
                int add = Player.Instance.LkkitousenPoint;
                Player.Instance.LkkitousenPoint = reply.lkkPoint;
                int all = reply.lkkPoint - add;
                if (all > 0)
                {
                    GetAwardPanel.Instance.SetItemToPanel(CommonItemID.lkkitousenPoint, all);
                }

            }

            // showItems lists what to display. Ids from 20000 to 29999 (id / 10000 == 2) are
            // looked up as cards and shown with count 1, plus the bag card's haveCard value when
            // the bag has that card; any other id is shown with its own count.
            Awards awards = new Awards();
            awards = JsonReader.Deserialize<Awards>(reply.showItems);
            if (awards != null && awards.awards.Length > 0)
            {
                for (int i = 0; i < awards.awards.Length; i++)
                {
                    if (awards.awards[i].id / 10000 == 2)
                    {
                        CardData cardData = DataTableManager.Instance.GetCardDataByID(awards.awards[i].id);
                        if (cardData != null)
                        {
                            Card havecard = Player.Instance.FindCardFromBagByID(awards.awards[i].id) as Card;
                            if (havecard != null)
                            {
                                GetAwardPanel.Instance.SetItemToPanel(cardData.id, 1, true, havecard.haveCard);
                            }
                            else
                            {
                                GetAwardPanel.Instance.SetItemToPanel(cardData.id, 1, true, false);
                            }
                        }
                    }
                    else
                    {
                        GetAwardPanel.Instance.SetItemToPanel(awards.awards[i].id, awards.awards[i].num);
                    }
                }
            }

            // The awards field carries the item records added to the player's inventory, separate
            // from the display list above.
            TempItemInfos tempItems = new TempItemInfos();
            tempItems = JsonReader.Deserialize<TempItemInfos>(reply.awards);
            if (tempItems != null)
            {
                foreach (ItemSaveInfo item in tempItems.items)
                {
                    Player.Instance.AddItem(item);
                }
            }



            // Rows are refreshed without repositioning so the list stays where the user scrolled.
            GetAwardPanel.Instance.ShowAwardPanel();

            UpdateAwardGruop(false);
        }
        else if (reply.result == "errorday" || reply.result == "errorgetday" || reply.result == "noinfo")
        {
            // Day errors reuse the locked-day notice, while a repeated claim and an unmet
            // condition get their own notices; any other result is ignored.
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80939), MsgQcationType.TypeOnly);
        }
        else if (reply.result == "haveget")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80532), MsgQcationType.TypeOnly);
        }
        else if (reply.result == "unfinish")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80940), MsgQcationType.TypeOnly);
        }
    }

    // 更新当前天数的角标
    public void UpdateFlag(int index)
    {
        // Day 0 info is read alongside the day's own info. The flag shows only when both exist and
        // Player.IsFinishAward returns true for them and the day's award row.
        BeginningDaysInfo dayInfo = Player.Instance.GetBeginningDaysInfo(0);
        BeginningDaysInfo daysInfo = Player.Instance.GetBeginningDaysInfo(index + 1);
        if (dayInfo != null && daysInfo != null && Player.Instance.IsFinishAward(dayInfo, daysInfo, awardData[index]))
        {
            newAwardFlags[index].SetActive(true);
        }
        else
        {
            newAwardFlags[index].SetActive(false);
        }
    }
}
