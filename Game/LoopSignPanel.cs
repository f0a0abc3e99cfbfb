/*
 * Panel for the looping sign-in event. Show copies the event dates and reward groups from
 * Player.Instance.PPTL, starts a once-per-second countdown and builds one LoopSignCellPrefab row
 * per reward day. Rows are reused across refreshes and ordered claimable first, then not yet
 * reached, then claimed. Claims go out through RequestGetLoopSignAward. The reply applies each
 * reward to the player, shows the award panel, stores the new claimed-day count and rebuilds the
 * rows. Hide stops the countdown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoopSignPanel : PanelCommon
{
    static LoopSignPanel instance;
    public GameObject cellPrefab;              //cell预制体
    /// <summary>
    /// Rows created so far; they are reused and never destroyed, so the list only grows.
    /// </summary>
    List<GameObject> cellList = new List<GameObject>();
    public UIScrollView scrollView;            //滑块组件
    public UIGrid itemGrid;                    //按钮父物体
    public UILabel explainLabel;               //领取规则
    public UILabel timeLabel;                  //倒计时
    public UILabel txtLabel1;                  //标题
    public UILabel txtLabel2;                  //倒计时标题

    /// <summary>
    /// Both dates are integers of the form year*10000 + month*100 + day, split back into parts in
    /// TimeShow.
    /// </summary>
    private int myStartDate;                    //活动开始日期
    private int myEndDate;                      //活动结束日期
    private LoopSingDataT awardData;            //活动内容Data

    public static LoopSignPanel Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        NetworkManager.Instance.getLSAwardMsg.OnTRCallBack = GetLoopSignAwardCallBack;
        Hide();
    }

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80970);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80416);
        explainLabel.text = DataTableManager.Instance.GetTxtDataByID(80415);
    }

    public override void Show()
    {
        myEndDate = Player.Instance.PPTL.loopEndDate;
        myStartDate = Player.Instance.PPTL.loopStartDate;
        awardData = Player.Instance.PPTL.loopSignData;

        // A start date of -1 leaves the panel hidden, with no countdown started and no rows built.
        if (myStartDate == -1) return;

        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.LoopSignPanel;
        }
        // Runs TimeShow at once and then every second until Hide cancels it.
        InvokeRepeating("TimeShow", 0, 1);
        RefreshInfo();
        base.Show();
        // The scroll position is reset after base.Show, once the rows have been refreshed.
        scrollView.ResetPosition();
        BoonActivePanel.Instance.SetSelectPanelState();
    }

    public override void Hide()
    {
        if (IsInvoking("TimeShow"))
        {
            CancelInvoke("TimeShow");
        }
        base.Hide();
    }

    void TimeShow()
    {
        int yy = myEndDate / 10000;
        int mm = (myEndDate % 10000) / 100;
        int dd = myEndDate % 100;

        int startYY = myStartDate / 10000;
        int startMM = (myStartDate % 10000) / 100;
        int startDD = myStartDate % 100;

        DateTime _curTime = ServersTimeManage.Instance.GetCurServersTime();
        // The event lasts through 23:59:59 of the end day and begins at midnight of the start day.
        DateTime _endTime = new DateTime(yy, mm, dd, 23, 59, 59);
        DateTime _startTime = new DateTime(startYY, startMM, startDD);
        // The TimeSpan parts give the countdown, e.g. 1 day 2 h 3 min 4 s left fills format text
        // 81384 with 1, 2, 3 and 4.
        TimeSpan time = _endTime - _curTime;
        int Day = time.Days;
        int Hour = time.Hours;
        int Minutes = time.Minutes;
        int Seconds = time.Seconds;

        // Before the start and after the end the explain label is hidden and a status text
        // replaces the countdown.
        if (_curTime < _startTime)
        {
            timeLabel.text = DataTableManager.Instance.GetTxtDataByID(80132);
            explainLabel.gameObject.SetActive(false);
        }
        else if (_curTime > _endTime)
        {
            timeLabel.text = DataTableManager.Instance.GetTxtDataByID(80131);
            explainLabel.gameObject.SetActive(false);
        }
        else if (_curTime > _startTime && _curTime < _endTime)
        {
            timeLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81384), new object[] { Day, Hour, Minutes, Seconds });
            explainLabel.gameObject.SetActive(true);
        }
    }

    public void RefreshPanelTimeInfo()
    {
        // Only reloads the cached values; the label changes on the next TimeShow tick and the rows
        // on the next RefreshInfo.
        myEndDate = Player.Instance.PPTL.loopEndDate;
        myStartDate = Player.Instance.PPTL.loopStartDate;
        awardData = Player.Instance.PPTL.loopSignData;
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    public void RefreshInfo()
    {
        // No rows are built or hidden while the end date is zero or less.
        if (myEndDate > 0)
        {
            // Each day falls into exactly one of the three passes, so index ends equal to the
            // group count. Example: 7 groups, 4 signed days and 2 claimed give the order 3, 4, 5,
            // 6, 7, 1, 2.
            int index = 0;
            for (int i = 0; i < awardData.grouplist.Count; i++)
            {
                if (i + 1 <= Player.Instance.PLAYERSAVEINFO.loopsigndays && i + 1 > Player.Instance.PLAYERSAVEINFO.loopsigngetawarddays)
                {
                    AddToGrid(index, i + 1, awardData.grouplist[i]);
                    index++;
                }
            }
            for (int i = 0; i < awardData.grouplist.Count; i++)
            {
                if (i + 1 > Player.Instance.PLAYERSAVEINFO.loopsigndays)
                {
                    AddToGrid(index, i + 1, awardData.grouplist[i]);
                    index++;
                }
            }
            for (int i = 0; i < awardData.grouplist.Count; i++)
            {
                if (i + 1 <= Player.Instance.PLAYERSAVEINFO.loopsigndays && i+1 <= Player.Instance.PLAYERSAVEINFO.loopsigngetawarddays)
                {
                    AddToGrid(index, i + 1, awardData.grouplist[i]);
                    index++;
                }
            }
            // Rows left over from a larger earlier list are hidden rather than destroyed.
            for (int i = awardData.grouplist.Count; i < cellList.Count; i++)               //把那些超出应有的cell对象隐藏
            {
                cellList[i].gameObject.SetActive(false);
            }
        }
    }

    void AddToGrid(int index, int dayIndex, FlashSaleGroup award)
    {
        // index grows by one per call, so at most one new row is ever needed; NGUITools.AddChild
        // clones the prefab under the grid.
        if (index >= cellList.Count)
        {
            GameObject tempBarButton = NGUITools.AddChild(itemGrid.gameObject, cellPrefab);
            if (tempBarButton != null)
            {
                cellList.Add(tempBarButton);
            }
        }
        cellList[index].SetActive(true);
        cellList[index].gameObject.GetComponent<LoopSignCellPrefab>().UpdateInfo(dayIndex, award);
    }

    #region Msg

    public void RequestGetLoopSignAward(int group, int index)
    {
        Messages.GetLoopSignAwardMsg sendMsg = new Messages.GetLoopSignAwardMsg();
        sendMsg.groupid = group;
        sendMsg.itemindex = index;
        NetworkManager.Instance.getLSAwardMsg.SendMessage(sendMsg);
    }

    void GetLoopSignAwardCallBack(Messages.GetLoopSignAwardMsgReply reply)
    {
        if (reply.result == "ok")
        {
            // getitems is a JSON string of typed entries. For currency types the value is the
            // player's new total, so the gain shown is new minus old, e.g. money 500 before and
            // 800 received shows 300.
            TempOpenEmailGetItem AllItem = JsonFx.Json.JsonReader.Deserialize<TempOpenEmailGetItem>(reply.getitems);
            for (int i = 0; i < AllItem.getitems.Length; i++)
            {
                if (AllItem.getitems[i] != null)
                {
                    if (AllItem.getitems[i].type == "money")
                    {
                        int value = int.Parse(AllItem.getitems[i].value);
                        int old = Player.Instance.MONEY;
                        Player.Instance.SetMoney(value);
                        GetAwardPanel.Instance.SetItemToPanel(-1, value - old, false, false, false, false, false);
                    }
                    else if (AllItem.getitems[i].type == "item")
                    {
                        Messages.TempItemInfos getItemList = new Messages.TempItemInfos();
                        getItemList = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(AllItem.getitems[i].value);
                        foreach (ItemSaveInfo newItemData in getItemList.items)
                        {
                            // Item gains are counted before and after AddItem, so the panel shows
                            // the actual change in the player's stock.
                            int itemDataNum = Player.Instance.GetItemNumByExcelID(newItemData.id);
                            Player.Instance.AddItem(newItemData);
                            int _itemDataNum = Player.Instance.GetItemNumByExcelID(newItemData.id);
                            int newNum = newItemData.id;
                            GetAwardPanel.Instance.SetItemToPanel(newNum, _itemDataNum - itemDataNum, false, false, false, false, false);
                        }
                    }
                    else if (AllItem.getitems[i].type == "gold")
                    {
                        int value = int.Parse(AllItem.getitems[i].value);
                        int old = Player.Instance.GOLD;
                        Player.Instance.SetGold(value);
                        GetAwardPanel.Instance.SetItemToPanel(-2, value - old, false, false, false, false, false);
                    }
                    else if (AllItem.getitems[i].type == "jjcpoint")
                    {
                        int value = int.Parse(AllItem.getitems[i].value);
                        int old = Player.Instance.JjcPoint;
                        Player.Instance.JjcPoint = value;
                        GetAwardPanel.Instance.SetItemToPanel(-3, value - old, false, false, false, false, false);
                    }
                    else if (AllItem.getitems[i].type == "bountymoney")
                    {
                        int value = int.Parse(AllItem.getitems[i].value);
                        int old = Player.Instance.BountyMoney;
                        Player.Instance.SetBountyMoney(value);
                        GetAwardPanel.Instance.SetItemToPanel(-10, value - old, false, false, false, false, false);
                    }
                    else if (AllItem.getitems[i].type == "lkkpoint")
                    {
                        int value = int.Parse(AllItem.getitems[i].value);
                        int old = Player.Instance.LkkitousenPoint;
                        Player.Instance.LkkitousenPoint = value;
                        GetAwardPanel.Instance.SetItemToPanel(-11, value - old, false, false, false, false, false);
                    }
                    else if (AllItem.getitems[i].type == "luckydrawpoint")
                    {
                        int value = int.Parse(AllItem.getitems[i].value);
                        int old = Player.Instance.LuckyDrawPoint;
                        Player.Instance.LuckyDrawPoint = value;
                        GetAwardPanel.Instance.SetItemToPanel(-9, value - old, false, false, false, false, false);
                    }
                }
            }
            // Gold is set again from reply.gold after the per-entry updates, so the reply's field
            // is the value that remains.
            GetAwardPanel.Instance.ShowAwardPanel();

            Player.Instance.SetGold(reply.gold);
            // The claimed-day count is stored before RefreshInfo so the claimed row moves to the
            // end and every row's button updates.
            Player.Instance.PLAYERSAVEINFO.loopsigngetawarddays = reply.getdays;
            RefreshInfo();
            BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.BoonBegin, BOONACTIVETYPE.BoonEnd);      //刷新红点
        }
        else if (reply.result == "haveget")
        {
            // Results other than "ok" and "haveget" give no feedback.
            NoticePanel.Instance.ShowNotice("请不要重复领取!");
        }
    }

    #endregion Msg
}
