/*
 * Runs a holiday event panel with three tab lists built from config tables: welfare rewards (award
 * table type 1), top-up tasks (award table type 2) and limited discounts (exchange table type 1).
 * Each list keeps only entries for the player's active holiday id. A tab refresh rebuilds its
 * filtered data list, then reuses a pool of row prefabs held in parallel GameObject and component
 * lists, adding rows on demand and hiding extra ones. Rows call back through the static instance
 * to send claim requests. The reply handlers registered in Start credit items and currency to the
 * player, replace the saved holiday record and refresh whichever list is on screen.
 */
using System.Collections.Generic;
using UnityEngine;
using Messages;

public class HolidayWelfarePanel : PanelCommon
{
    /// <summary>
    /// Assigned in Awake, so row prefabs and reply handlers reach whichever panel ran Awake last.
    /// </summary>
    public static HolidayWelfarePanel instance;
    public UILabel txtLabel;

    public GameObject welfarePrefab;
    public UIGrid welfareGrid;
    public UIScrollView welfareView;
    /// <summary>
    /// welfareGoList and welfarePrefabList are appended together by AddWelfarePrefab, so index i in
    /// both lists refers to the same row.
    /// </summary>
    private List<GameObject> welfareGoList = new List<GameObject>();
    private List<HolidayWelfarePrefab> welfarePrefabList = new List<HolidayWelfarePrefab>();
    /// <summary>
    /// Filtered and sorted welfare entries, rebuilt on every refresh; row i of the pool displays
    /// entry i.
    /// </summary>
    private List<HolidayAwardDataEx> holidayAwardDataEx = new List<HolidayAwardDataEx>();

    public UIGrid taskGrid;
    public UIScrollView taskView;
    /// <summary>
    /// Pool for the task tab; its rows are also copies of welfarePrefab.
    /// </summary>
    private List<GameObject> taskGoList = new List<GameObject>();
    private List<HolidayWelfarePrefab> taskPrefabList = new List<HolidayWelfarePrefab>();
    /// <summary>
    /// Filtered and sorted type-2 award entries for the task tab.
    /// </summary>
    private List<HolidayAwardDataEx> holidayTaskAwardDataEx = new List<HolidayAwardDataEx>();

    public GameObject discountPrefab;
    public UIGrid discountGrid;
    public UIScrollView discountView;
    /// <summary>
    /// Pool for the discount tab, built from discountPrefab rows that carry HolidayExchangePrefab.
    /// </summary>
    private List<GameObject> discountGoList = new List<GameObject>();
    private List<HolidayExchangePrefab> discountPrefabList = new List<HolidayExchangePrefab>();
    private List<HolidayExchangeAwardDataEx> holidayExchangeAwardDataEx = new List<HolidayExchangeAwardDataEx>();

    public UILabel activityTime;
    private string[] behavior = { "singlepay","totalPay","jjc","pvp","jyFB","friendpk","plundercity","mainFB","chaotingBounty","lkkitousenreset","lkkitousen","login", "YunyouReset","rollmoneytree"};
    /// <summary>
    /// Indicator that ExchangeBNFlag turns on or off depending on whether an exchange can be
    /// claimed.
    /// </summary>
    public GameObject flag;
    #region Mono

    void Awake()
    {
        instance = this;
        txtLabel.text = DataTableManager.Instance.GetTxtDataByID(80465) + ":";
        // Hidden at the end of Awake, so the panel stays invisible until Show is called.
        Hide();
    }

	// Use this for initialization
	void Start () 
    {
        // Reply handlers are attached here, so claim replies are only processed after this Start
        // has run; assignment replaces any handler set earlier on these message objects.
        NetworkManager.Instance.getBehaviorAwardMsg.OnTRCallBack = OnGetBehaviorAwardMsgReply;
        NetworkManager.Instance.getHolidayExchangeAwardMsg.OnTRCallBack = OnGetHolidayExchangeAwardMsgReply;
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}

    #endregion

    #region Welfare

    public override void Show()
    {
        // Records the open panel type on the main menu only when a main menu instance exists.
        if (MainMenuPanel.Instance)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.HolidayWelfare;
        }

        // Start and end times are packed as year*10000 + month*100 + day and split apart by
        // ActivityDate.
        ActivityDate(Player.Instance.PPTL.holidayStartTime, Player.Instance.PPTL.holidayEndTime);
        // Welfare is the default tab: its grid is shown and the other two views are hidden before
        // the list is refreshed.
        welfareGrid.gameObject.SetActive(true);
        discountView.gameObject.SetActive(false);
        taskView.gameObject.SetActive(false);
        HolidayActivePanel.Instance.SetSelectPanelState();
        base.Show();
        ExchangeBNFlag();

        // Rows are filled before Reposition so the grid lays out the final set of active children;
        // SetDragAmount(0, 0, false) then scrolls the view back to its start.
        UpdateWelfareInfo();
        welfareGrid.Reposition();
        welfareView.SetDragAmount(0, 0, false);
    }

    /// <summary>
    /// Creates one welfare row under welfareGrid and records it in both pool lists; a copy without
    /// a HolidayWelfarePrefab component is not recorded, which keeps the two lists the same length.
    /// </summary>
    public void AddWelfarePrefab()
    {
        GameObject go = Instantiate(welfarePrefab) as GameObject;
        if (go != null)
        {
            HolidayWelfarePrefab prefab = go.GetComponent<HolidayWelfarePrefab>();
            if (prefab != null)
            {
                welfareGrid.AddChild(go.transform);
                // Scale is set to one after parenting so the row keeps its authored size inside
                // the grid.
                go.transform.localScale = Vector3.one;
                go.SetActive(true);

                welfareGoList.Add(go);
                welfarePrefabList.Add(prefab);
            }
        }
    }

    /// <summary>
    /// Refreshes the welfare tab by adding rows only when there are more entries than rows,
    /// updating rows 0..n-1 and hiding the rest; with 3 entries and 5 pooled rows it fills rows 0–2
    /// and hides rows 3 and 4, and with 7 entries it adds two rows first.
    /// </summary>
    void UpdateWelfareInfo()
    {
        UpdateWelfareInfoList();
        for(int i = 0; i < holidayAwardDataEx.Count; i++)
        {
            if(welfarePrefabList.Count <= i)
            {
                AddWelfarePrefab();
            }
            welfarePrefabList[i].UpdateInfo(holidayAwardDataEx[i]);
            welfarePrefabList[i].gameObject.SetActive(true);
        }
        for(int i = holidayAwardDataEx.Count; i < welfarePrefabList.Count; i++)
        {
            welfarePrefabList[i].gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Rebuilds holidayAwardDataEx from the whole award table, wrapping each row with its state
    /// from Player.JudgeWelfareState and keeping it only if type is 1 and holidayId equals
    /// PPTL.actholidayid; Clear runs first so repeated refreshes do not pile up entries.
    /// </summary>
    void UpdateWelfareInfoList()
    {
        holidayAwardDataEx.Clear();
        List<HolidayAwardData> list = DataTableManager.Instance.holidayAwardDataList;
        for (int i = 0; i < list.Count; i++)
        {
            HolidayAwardDataEx data = new HolidayAwardDataEx(list[i], Player.Instance.JudgeWelfareState(list[i]));
            if (data.type == 1 && data.holidayId == Player.Instance.PPTL.actholidayid)
            {
                holidayAwardDataEx.Add(data);
            }
        }

        // Sort uses HolidayAwardDataEx's default comparison, so the display order is whatever that
        // type defines.
        holidayAwardDataEx.Sort();
    }

    /// <summary>
    /// Index-based variant that updates the row at index or, if the pool is too short, appends one
    /// row and calls itself again; index 4 with two pooled rows adds three rows before row 4 is
    /// updated.
    /// </summary>
    void UpdateWelfareInfo(int index, HolidayAwardDataEx info)
    {
        if (index < welfarePrefabList.Count)
        {
            welfarePrefabList[index].UpdateInfo(info);
            welfareGoList[index].SetActive(true);
        }
        else
        {
            AddWelfarePrefab();
            UpdateWelfareInfo(index, info);
        }
    }

    #endregion

    #region Task
    /// <summary>
    /// 显示充值任务界面
    /// </summary>
    public void ShowTaskPanel()
    {
        // Switches to the task tab, hiding the welfare grid and the discount view, then fills,
        // lays out and rewinds the task list as Show does for welfare.
        welfareGrid.gameObject.SetActive(false);
        discountView.gameObject.SetActive(false);
        taskView.gameObject.SetActive(true);
        HolidayActivePanel.Instance.SetSelectPanelState();
        UpdateTaskInfo();
        taskGrid.Reposition();
        taskView.SetDragAmount(0, 0, false);
    }

    /// <summary>
    /// Task rows are copies of welfarePrefab placed under taskGrid, so both tabs use the same
    /// HolidayWelfarePrefab row type.
    /// </summary>
    public void AddTaskPrefab()
    {
        GameObject go = Instantiate(welfarePrefab) as GameObject;
        if (go != null)
        {
            HolidayWelfarePrefab prefab = go.GetComponent<HolidayWelfarePrefab>();
            if (prefab != null)
            {
                taskGrid.AddChild(go.transform);
                go.transform.localScale = Vector3.one;
                go.SetActive(true);

                taskGoList.Add(go);
                taskPrefabList.Add(prefab);
            }
        }
    }

    /// <summary>
    /// Uses the same add/update/hide loop as UpdateWelfareInfo, over holidayTaskAwardDataEx and the
    /// task pool.
    /// </summary>
    void UpdateTaskInfo()
    {
        UpdateTaskInfoList();
        for(int i = 0; i < holidayTaskAwardDataEx.Count; i++)
        {
            if(taskPrefabList.Count <= i)
            {
                AddTaskPrefab();
            }
            taskPrefabList[i].UpdateInfo(holidayTaskAwardDataEx[i]);
            taskPrefabList[i].gameObject.SetActive(true);
        }
        for(int i = holidayTaskAwardDataEx.Count; i < taskPrefabList.Count; i++)
        {
            taskPrefabList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same filter as UpdateWelfareInfoList but keeps type 2 entries, which HolidayWelfarePrefab
    /// shows with a go button and a progress count.
    /// </summary>
    void UpdateTaskInfoList()
    {
        holidayTaskAwardDataEx.Clear();
        List<HolidayAwardData> list = DataTableManager.Instance.holidayAwardDataList;
        for (int i = 0; i < list.Count; i++)
        {
            HolidayAwardDataEx data = new HolidayAwardDataEx(list[i], Player.Instance.JudgeWelfareState(list[i]));
            if (data.type == 2 && data.holidayId == Player.Instance.PPTL.actholidayid)
            {
                holidayTaskAwardDataEx.Add(data);
            }
        }

        holidayTaskAwardDataEx.Sort();
    }

    /// <summary>
    /// Recursive index-based variant for the task pool; it grows the pool one row per call as the
    /// welfare version does.
    /// </summary>
    void UpdateTaskInfo(int index, HolidayAwardDataEx info)
    {
        if (index < taskPrefabList.Count)
        {
            taskPrefabList[index].UpdateInfo(info);
            taskGoList[index].SetActive(true);
        }
        else
        {
            AddTaskPrefab();
            UpdateTaskInfo(index, info);
        }
    }
    #endregion

    #region DisCount
    /// <summary>
    /// 显示限时折扣界面
    /// </summary>
    public void ShowDisCountPanel()
    {
        // Switches to the discount tab and hides the welfare grid and task view before filling the
        // discount list.
        welfareGrid.gameObject.SetActive(false);
        discountView.gameObject.SetActive(true);
        taskView.gameObject.SetActive(false);
        HolidayActivePanel.Instance.SetSelectPanelState();
        UpdateDisCountInfo();
        discountGrid.Reposition();
        discountView.SetDragAmount(0, 0, false);
    }

    /// <summary>
    /// Discount rows come from discountPrefab and are recorded only when they carry
    /// HolidayExchangePrefab.
    /// </summary>
    public void AddDiscountPrefab()
    {
        GameObject go = Instantiate(discountPrefab) as GameObject;
        if (go != null)
        {
            HolidayExchangePrefab prefab = go.GetComponent<HolidayExchangePrefab>();
            if (prefab != null)
            {
                discountGrid.AddChild(go.transform);
                go.transform.localScale = Vector3.one;
                go.SetActive(true);

                discountGoList.Add(go);
                discountPrefabList.Add(prefab);
            }
        }
    }

    /// <summary>
    /// Uses the same add/update/hide loop over the exchange entries and the discount pool.
    /// </summary>
    void UpdateDisCountInfo()
    {
        UpdateDisCountInfoList();
        for(int i = 0; i < holidayExchangeAwardDataEx.Count; i++)
        {
            if(discountPrefabList.Count <= i)
            {
                AddDiscountPrefab();
            }
            discountPrefabList[i].UpdateInfo(holidayExchangeAwardDataEx[i]);
            discountPrefabList[i].gameObject.SetActive(true);
        }
        for(int i = holidayExchangeAwardDataEx.Count; i < discountPrefabList.Count; i++)
        {
            discountPrefabList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Exchange entries are wrapped with a fixed state of 0 rather than a per-player state, and
    /// only type 1 entries for the active holiday id are kept.
    /// </summary>
    void UpdateDisCountInfoList()
    {
        holidayExchangeAwardDataEx.Clear();
        List<HolidayExchangeAwardData> list = DataTableManager.Instance.holidayExchangeAwardData;
        for (int i = 0; i < list.Count; i++)
        {
            HolidayExchangeAwardDataEx data = new HolidayExchangeAwardDataEx(list[i], 0);
            if (data.type == 1 && data.holidayId == Player.Instance.PPTL.actholidayid)
            {
                holidayExchangeAwardDataEx.Add(data);
            }
        }

        holidayExchangeAwardDataEx.Sort();
    }

    /// <summary>
    /// Recursive index-based variant for the discount pool.
    /// </summary>
    void UpdateDisCountInfo(int index, HolidayExchangeAwardDataEx info)
    {
        if (index < discountPrefabList.Count)
        {
            discountPrefabList[index].UpdateInfo(info);
            discountGoList[index].SetActive(true);
        }
        else
        {
            AddDiscountPrefab();
            UpdateDisCountInfo(index, info);
        }
    }
        
    #endregion

    #region 领取福利
    /// <summary>
    /// 领取福利
    /// </summary>
    /// <param name="id"></param>
    /// <param name="selectIndex"></param>
    public void SendGetBehaviorAwardMsg(int id, int selectIndex)
    {
        GetBehaviorAwardMsg msg = new GetBehaviorAwardMsg();
        HolidayAwardData data = DataTableManager.Instance.GetHolidayAwardDataByID(id);
        if (data != null)
        {
            // The request carries the award item id, not the slot index: selectIndex 0–3 becomes
            // awardID1–awardID4 of the configured row, so 2 sends awardID3; if the id has no row,
            // or selectIndex is outside 0–3, the raw value is sent unchanged.
            switch (selectIndex)
            {
                case 0:
                    selectIndex = data.awardID1;
                    break;
                case 1:
                    selectIndex = data.awardID2;
                    break;
                case 2:
                    selectIndex = data.awardID3;
                    break;
                case 3:
                    selectIndex = data.awardID4;
                    break;
                default:
                    break;
            }
        }
        msg.id = id;
        msg.selectID = selectIndex;

        // The answer arrives later through OnGetBehaviorAwardMsgReply, registered in Start.
        NetworkManager.Instance.getBehaviorAwardMsg.SendMessage(msg);
    }

    /// <summary>
    /// 领取福利返回
    /// </summary>
    /// <param name="reply"></param>
    public void OnGetBehaviorAwardMsgReply(GetBehaviorAwardMsgReply reply)
    {
        string tipText = string.Empty;
        // "ok" is the only success path; each known error code shows a localized notice, and any
        // other result string does nothing.
        if(reply.result == "ok")
        {
            TempItemInfos tempItem = new TempItemInfos();
            // The items JSON replaces the empty instance created on the line above.
            tempItem = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.items);
            int oldNum = 0;
            if (tempItem != null && tempItem.items.Length > 0)
            {
                for (int i = 0; i < tempItem.items.Length; i++)
                {
                    // The mapped id is used only for the award display; the player is credited
                    // under the raw id.
                    int trueItemId = FakeItem.GetTrueItemID(tempItem.items[i].id);
                    Award award = new Award();
                    // Ids 1 to 10 are credited as currencies with AddMoneyNum; every other id is
                    // added to the item bag.
                    if (tempItem.items[i].id <= 10 && tempItem.items[i].id > 0)
                    {
                        // oldNum is read before crediting so the award panel shows curNum minus
                        // oldNum; curNum 80 with oldNum 50 shows 30.
                        oldNum = Player.Instance.GetMoneyNum(tempItem.items[i].id);
                        Player.Instance.AddMoneyNum(tempItem.items[i].id, tempItem.items[i].curNum);
                    }
                    else
                    {
                        oldNum = Player.Instance.GetItemNumByExcelID(tempItem.items[i].id);
                        Player.Instance.AddItem(tempItem.items[i]);
                    }

                    award.id = trueItemId;//translate the online item to the true item id 
                    award.num = tempItem.items[i].curNum;
                    GetAwardPanel.Instance.SetItemToPanel(award.id, award.num - oldNum, false, false, false, false,false);
                }
            }

            // The award panel is shown even when no items were parsed.
            GetAwardPanel.Instance.ShowAwardPanel();

            // The saved type-1 record with the reply's id is replaced by the server copy; when
            // none exists the reply record is appended, so at most one matching type-1 record is
            // kept.
            PlayerHolidayInfo info = Player.Instance.PLAYERSAVEINFO.holidayinfo.Find(x => x.type == 1 && x.id == reply.holidayinfo.id);
            if (info != null)
            {
                Player.Instance.PLAYERSAVEINFO.holidayinfo.Remove(info);
                Player.Instance.PLAYERSAVEINFO.holidayinfo.Add(reply.holidayinfo);
            }
            else
            {
                Player.Instance.PLAYERSAVEINFO.holidayinfo.Add(reply.holidayinfo);
            }

            // Only type-1 records refresh a list here, and the tab reported by HolidayActivePanel
            // decides whether the welfare or the task list is rebuilt.
            if (reply.holidayinfo.type == 1)
            {
                if(HolidayActivePanel.Instance.GetHolidayActivetype() == HOLIDAYACTIVETYPE.HolidayWelfare)
                {
                    UpdateWelfareInfo();
                }else
                {
                    UpdateTaskInfo();
                }
            }
            // Refreshes the state of each holiday child panel in the HolidayBegin to HolidayEnd
            // range.
            HolidayActivePanel.Instance.UpdateChildPanelState(HOLIDAYACTIVETYPE.HolidayBegin, HOLIDAYACTIVETYPE.HolidayEnd);
        }
        else if (reply.result == "errorIsGet")
        {
            // Each error branch shows a fixed text id, and only when NoticePanel exists.
            tipText = DataTableManager.Instance.GetTxtDataByID(958);
            if(NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(tipText, 0);
            }
        }
        else if (reply.result == "errornologin")
        {
            tipText = DataTableManager.Instance.GetTxtDataByID(959);
            if(NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(tipText, 0);
            }
        }
        else if (reply.result == "errornosinglepay")
        {
            tipText = DataTableManager.Instance.GetTxtDataByID(960);
            if(NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(tipText, 0);
            }
        }
        else if (reply.result == "errornototalpay")
        {
            tipText = DataTableManager.Instance.GetTxtDataByID(961);
            if(NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(tipText, 0);
            }
        }
        else if (reply.result == "errornotimes")
        {
            tipText = DataTableManager.Instance.GetTxtDataByID(962);
            if(NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(tipText, 0);
            }
        }
        else if (reply.result == "errorHolidayAwardID")
        {
            tipText = DataTableManager.Instance.GetTxtDataByID(963);
            if(NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(tipText, 0);
            }
        }
        else if (reply.result == "errorHolidayID")
        {
            tipText = DataTableManager.Instance.GetTxtDataByID(964);
            if(NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(tipText, 0);
            }
        }
        else if (reply.result == "errorAwardType")
        {
            tipText = DataTableManager.Instance.GetTxtDataByID(965);
            if(NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(tipText, 0);
            }
        }
    }
    /// <summary>
    /// 领取限时折扣
    /// </summary>
    /// <param name="id"></param>
    /// <param name="selectIndex"></param>
    public void SendGetHolidayExchangeAwardMsg(int id, int selectIndex)
    {
        GetHolidayExchangeAwardMsg msg = new GetHolidayExchangeAwardMsg();
        HolidayExchangeAwardData data = DataTableManager.Instance.GetHolidayExchangeAwardDataByID(id);
        if (data != null)
        {
            // Same slot-to-award-id mapping as SendGetBehaviorAwardMsg: 0–3 become
            // awardID1–awardID4, other values go through unchanged.
            switch (selectIndex)
            {
                case 0:
                    selectIndex = data.awardID1;
                    break;
                case 1:
                    selectIndex = data.awardID2;
                    break;
                case 2:
                    selectIndex = data.awardID3;
                    break;
                case 3:
                    selectIndex = data.awardID4;
                    break;
                default:
                    break;
            }
        }
        msg.id = id;
        msg.selectID = selectIndex;

        // The answer arrives later through OnGetHolidayExchangeAwardMsgReply.
        NetworkManager.Instance.getHolidayExchangeAwardMsg.SendMessage(msg);
    }

    /// <summary>
    /// 领取限时折扣返回
    /// </summary>
    /// <param name="reply"></param>
    public void OnGetHolidayExchangeAwardMsgReply(GetHolidayExchangeAwardMsgReply reply)
    {
        string tipText = string.Empty;
        // The success path mirrors the behavior reply and also handles cards and deducts the
        // exchange cost.
        if (reply.result == "ok")
        {
            TempItemInfos tempItem = new TempItemInfos();
            int oldNum = 0;
            tempItem = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.items);
            if (tempItem != null && tempItem.items.Length > 0)
            {
                for (int i = 0; i < tempItem.items.Length; i++)
                {
                    int trueItemId = FakeItem.GetTrueItemID(tempItem.items[i].id);
                    Award award = new Award();
                    award.id = trueItemId;
                    if (tempItem.items[i].id <= 10 && tempItem.items[i].id > 0)
                    {
                        oldNum = Player.Instance.GetMoneyNum(tempItem.items[i].id);
                        Player.Instance.AddMoneyNum(tempItem.items[i].id, tempItem.items[i].curNum);
                    }
                    else
                    {
                        // Ids whose quotient by 10000 is 2 are looked up as cards (20315 / 10000 =
                        // 2); a found card is added to the award panel once with count 1 and the
                        // bag copy's haveCard flag, or false when the bag holds no copy.
                        if ((award.id / 10000) == 2)
                        {
                            CardData cd = DataTableManager.Instance.GetCardDataByID(award.id);
                            if (cd != null)
                            {
                                Card c = Player.Instance.FindCardFromBagByID(award.id) as Card;
                                if (c != null)
                                {
                                    GetAwardPanel.Instance.SetItemToPanel(cd.id, 1, true, c.haveCard, false, false, false);
                                }
                                else
                                {
                                    GetAwardPanel.Instance.SetItemToPanel(cd.id, 1, true, false, false, false, false);
                                }
                            }
                        }
                        // oldNum is read before AddItem so the gain can be shown.
                        oldNum = Player.Instance.GetItemNumByExcelID(award.id);
                        Player.Instance.AddItem(tempItem.items[i]);
                    }


                    award.num = tempItem.items[i].curNum;
                    // Card ids were already sent to the award panel above, so they are skipped
                    // here to avoid a second entry.
                    if((award.id / 10000) != 2)
                    {
                        GetAwardPanel.Instance.SetItemToPanel(award.id, award.num - oldNum, false, false, false, false,false);
                    }

                }
                // The exchange cost is applied only when items were parsed: consumeItemType 0
                // removes consumeItemNum of the mapped item, and any other type passes
                // consumeItemNum to AddMoneyNum as given.
                if (reply.consumeItemType == 0)
                {
                    Player.Instance.MinusItemNum(FakeItem.GetTrueItemID(reply.consumeItemID), reply.consumeItemNum);
                }
                else
                {
                    Player.Instance.AddMoneyNum(reply.consumeItemID, reply.consumeItemNum);
                }

            }

            GetAwardPanel.Instance.ShowAwardPanel();

            // The saved type-2 record with the reply's id is replaced or appended, as in the
            // behavior reply.
            PlayerHolidayInfo info = Player.Instance.PLAYERSAVEINFO.holidayinfo.Find(x => x.type == 2 && x.id == reply.holidayinfo.id);
            if (info != null)
            {
                Player.Instance.PLAYERSAVEINFO.holidayinfo.Remove(info);
                Player.Instance.PLAYERSAVEINFO.holidayinfo.Add(reply.holidayinfo);
            }
            else
            {
                Player.Instance.PLAYERSAVEINFO.holidayinfo.Add(reply.holidayinfo);
            }

            if (reply.holidayinfo.type == 2)
            {
                // When HolidayExchangePanel is open, its exchange list and item counts are
                // refreshed instead of this panel's discount list.
                if (HolidayExchangePanel.instance && HolidayExchangePanel.instance.IsShow())
                {
                    HolidayExchangePanel.instance.UpdateExchangeInfo();
                    HolidayExchangePanel.instance.UpdateItemNum();
                }
                else
                {
                    UpdateDisCountInfo();
                }
            }
            HolidayActivePanel.Instance.UpdateChildPanelState(HOLIDAYACTIVETYPE.HolidayBegin, HOLIDAYACTIVETYPE.HolidayEnd);

        }
        else if (reply.result == "errorIsGet")
        {
            tipText = DataTableManager.Instance.GetTxtDataByID(958);
            if(NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(tipText, 0);
            }
        }
        else if (reply.result == "errornotimes")
        {
            tipText = DataTableManager.Instance.GetTxtDataByID(962);
            if(NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(tipText, 0);
            }
        }
        else if (reply.result == "errorHolidayAwardID")
        {
            tipText = DataTableManager.Instance.GetTxtDataByID(963);
            if(NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(tipText, 0);
            }
        }
        else if (reply.result == "errorHolidayID")
        {
            tipText = DataTableManager.Instance.GetTxtDataByID(964);
            if(NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(tipText, 0);
            }
        }
        else if (reply.result == "errorAwardType")
        {
            tipText = DataTableManager.Instance.GetTxtDataByID(965);
            if(NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(tipText, 0);
            }
        }
        else if (reply.result == "errornostuff")
        {
            // Only the exchange reply handles this result code.
            tipText = DataTableManager.Instance.GetTxtDataByID(966);
            if(NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(tipText, 0);
            }
        }
    }
    #endregion
    public void ShowHolidayExchangePanel()
    {
        // Opening goes through ShowPanel and does nothing when it has no instance.
        if (ShowPanel.Inst)
        {
            ShowPanel.Inst.ShowHolidayExchangePanel();
        }
    }

    /// <summary>
    /// Splits packed dates with division and modulo: 12345678 gives 1234, 56 and 78, which are
    /// joined with localized unit texts and a dash between start and end.
    /// </summary>
    private void ActivityDate(int startDate, int endDate)
    {
        int starty = startDate  / 10000;
        int startm = startDate  / 100 % 100;
        int startd = startDate  % 100;

        int endy = endDate  / 10000;
        int endm = endDate  / 100%100;
        int endd = endDate  % 100;

        activityTime.text = starty.ToString() + DataTableManager.Instance.GetTxtDataByID(80466) + startm.ToString() + DataTableManager.Instance.GetTxtDataByID(80467) + startd.ToString() + DataTableManager.Instance.GetTxtDataByID(80468)
            +"—"+ endy.ToString() + DataTableManager.Instance.GetTxtDataByID(80466) + endm.ToString()+  DataTableManager.Instance.GetTxtDataByID(80467) + endd.ToString()+ DataTableManager.Instance.GetTxtDataByID(80468);
    }
    /// <summary>
    /// 文本显示
    /// </summary>
    public void ShowRule()
    {
        if(RuleTextPanel.Instance)
        {
            // Opens the rule text panel with rule id 160 when that panel exists.
            RuleTextPanel.Instance.Show(160);
        }
    }
    public void ExchangeBNFlag()
    {
        // The indicator is shown exactly when Player.CanGetHolidayExchange returns true.
        if(Player.Instance.CanGetHolidayExchange())
        {
            flag.SetActive(true);
        }else
        {
            flag.SetActive(false);
        }
    }

}
