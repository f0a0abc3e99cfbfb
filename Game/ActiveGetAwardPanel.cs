/*
 * Shows a reward list for one of four activity kinds, lets the player claim rewards, and applies
 * the server's reply to the local player state. A caller picks the kind with ShowPanelByType,
 * which stores it in panelType; from then on the helpers that return the activity name, progress
 * and description text all read that field. Three kinds reuse one pooled grid of cells, each row
 * marked claimable, not reached or claimed. The fourth kind fills three boss cells from drop
 * tables. Each claim reply updates currencies and items, feeds GetAwardPanel, then rebuilds the
 * list so the claimed row changes state.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public class ActiveGetAwardPanel : PanelCommon
{
    /// <summary>
    /// Singleton handle, assigned in Awake and read through Instance; it holds the most recently
    /// awakened panel.
    /// </summary>
    static ActiveGetAwardPanel instance;
    public GameObject activeInfoPanel;
    public GameObject lkkInfoPanel;
    public UISprite infoPanelBk;
    public GameObject title1;
    public GameObject title2;
    public GameObject activeGetAwardCell;
    public UIGrid infoGrid;
    public UIScrollView infoView;

    public GameObject lkkAwardCell;
    public UIGrid lkkInfoGrid;
    public UILabel lkkAwardTitle;

    public GameObject curScheduleGo;
    public UILabel curScheduleText;
    public UILabel curScheduleNum;

    /// <summary>
    /// Stays as set by ShowPanelByType until the next call; reply handlers also use it to pick the
    /// activity name they record, so a reply is interpreted under whatever type is current when it
    /// arrives.
    /// </summary>
    private ENUM_ACTIVEAWARD_TYPE panelType;
    private List<ActivityAwardDataEx> infoList = new List<ActivityAwardDataEx>();
    /// <summary>
    /// Cell pool shared by the active, bounty and cross-server layouts; cells are only ever added,
    /// and rows past the current list length are hidden rather than destroyed.
    /// </summary>
    private List<GameObject> prefabList = new List<GameObject>();

    private List<BountyAwardDataEx> bAInfoList = new List<BountyAwardDataEx>();

    /// <summary>
    /// Separate pool for the boss-reward layout, which fills exactly three cells.
    /// </summary>
    private List<GameObject> lkkPrefabList = new List<GameObject>();

    /// <summary>
    /// Condition of the last activity-award request; OnGetAwardMessageReply reads it back to record
    /// which row was claimed, so overlapping requests would record only the latest value.
    /// </summary>
    private int willGetAwardschedule = 0;

    private List<MultiServerKofDataEx> crossPKInfoList = new List<MultiServerKofDataEx>();
    public static ActiveGetAwardPanel Instance
    {
        get { return ActiveGetAwardPanel.instance; }
    }

    /// <summary>
    /// Hiding in Awake makes the panel start closed, and also runs the effect-restoring part of
    /// Hide.
    /// </summary>
    void Awake()
    {
        ActiveGetAwardPanel.instance = this;
        Hide();
    }


    void Start()
    {
        // Registers the three network reply callbacks; any reply arriving before Start runs is not
        // routed here.
        NetworkManager.Instance.getActAwardMsg.OnTRCallBack = OnGetAwardMessageReply;
        NetworkManager.Instance.getBountyAward.OnTRCallBack = OnGetBountyAwardReply;
        
        NetworkManager.Instance.getMultiserverKofAwardMsg.OnTRCallBack = OnGetMultiserverKofAwardMsgReply;
    }

    /// <summary>
    /// Turns off effects on the other two panels while this one is open; Hide turns them back on.
    /// </summary>
    public override void Show()
    {
        if (OneVSThousandPanel.Instance != null)
        {
            OneVSThousandPanel.Instance.SetCityEffectState(false);
        }
        if (GrabGrainPanel.Instance != null && GrabGrainPanel.Instance.IsShow())
        {
            GrabGrainPanel.Instance.HideAllVoitureEffect(1);
        }            
        base.Show();

        // Resets the scroll view to its start position so a reopened list does not keep the old
        // scroll offset.
        infoView.SetDragAmount(0, 0, false);
    }

    public override void Hide()
    {
        base.Hide();
        if (OneVSThousandPanel.Instance != null)
        {
            OneVSThousandPanel.Instance.SetCityEffectState(true);
        }

        if (GrabGrainPanel.Instance != null && GrabGrainPanel.Instance.IsShow())
        {
            GrabGrainPanel.Instance.ShowAllVoitureEffect(1);
        }
        
    }

    /// <summary>
    /// The type is stored before any list is built because every helper branches on panelType; an
    /// unrecognised type falls back to the activity-award layout.
    /// </summary>
    public void ShowPanelByType(ENUM_ACTIVEAWARD_TYPE type)
    {
        panelType = type;
        Show();
        if (type == ENUM_ACTIVEAWARD_TYPE.active)
            UpdatePanelInfo();
        else if (type == ENUM_ACTIVEAWARD_TYPE.bountyAward)
            UpdateBountyAwardInfo();
        else if (type == ENUM_ACTIVEAWARD_TYPE.lkkAward)
            UpdateLkkAwardInfo();
        else if (panelType == ENUM_ACTIVEAWARD_TYPE.crossPKAward)
            UpdateCrossPKAwardInfo();
        else
            UpdatePanelInfo();

        // Resets scrolling again because the rebuild may change the content size.
        infoView.SetDragAmount(0, 0, false);
    }

    /// <summary>
    /// Rebuilds the current type's list without changing type or calling Show, for callers that
    /// only need to refresh after data changes.
    /// </summary>
    public void ResetPanelInfo()
    {
        if (panelType == ENUM_ACTIVEAWARD_TYPE.active)
            UpdatePanelInfo();
        else if (panelType == ENUM_ACTIVEAWARD_TYPE.bountyAward)
            UpdateBountyAwardInfo();
        else if (panelType == ENUM_ACTIVEAWARD_TYPE.lkkAward)
            UpdateLkkAwardInfo();
        else if (panelType == ENUM_ACTIVEAWARD_TYPE.crossPKAward)
            UpdateCrossPKAwardInfo();
        else
            UpdatePanelInfo();
        
        infoView.SetDragAmount(0, 0, false);
    }

    /// <summary>
    /// Lays out the shared grid, fills it with activity-award rows, then refreshes the progress
    /// line.
    /// </summary>
    private void UpdatePanelInfo()
    {
        activeInfoPanel.SetActive(true);
        lkkInfoPanel.SetActive(false);
        title1.SetActive(true);
        title2.SetActive(false);

        // Height 526 and y 4 are the grid-layout values; the boss layout uses 472 and -6.
        infoPanelBk.height = 526;
        infoPanelBk.transform.localPosition = new Vector3(0, 4, 0);
        curScheduleGo.SetActive(true);
        lkkAwardTitle.gameObject.SetActive(false);
        

        UpdateInfoList();
        // Grows the pool only as far as needed: with 3 pooled cells and 5 rows, two cells are
        // created at i = 3 and 4.
        for (int i = 0; i < infoList.Count; i++)
        {
            if (prefabList.Count <= i)
                AddOnePrefabToList();
            prefabList[i].gameObject.SetActive(true);
            // The description is the same for every row because it depends only on panelType.
            string describeStr = GetAwardDescribeByType();
            prefabList[i].transform.FindChild("ActiveGetAwardCell").GetComponent<ActiveGetAwardCellPrefab>().UpdateInfo(describeStr, infoList[i]);                
        }
        //隐藏多余得道具
        for (int i = infoList.Count; i < prefabList.Count; i++)
        {
            prefabList[i].SetActive(false);
        }

        // Must run after the list is built so the progress number matches the states just
        // computed.
        UpdateCurScheduleGo();
    }

    /// <summary>
    /// Only the active, bounty and cross-server types show a progress line; the boss type hides it.
    /// </summary>
    private void UpdateCurScheduleGo()
    {
        if (panelType == ENUM_ACTIVEAWARD_TYPE.active)
        {
            curScheduleGo.SetActive(true);
            curScheduleText.text = DataTableManager.Instance.GetTxtDataByID(80857);
            curScheduleNum.text = GetActiveSchelduleByType().ToString();
        }
        else if (panelType == ENUM_ACTIVEAWARD_TYPE.bountyAward)
        {
            curScheduleGo.SetActive(true);
            curScheduleText.text = DataTableManager.Instance.GetTxtDataByID(80858);
            curScheduleNum.text = GetActiveSchelduleByType().ToString();
        }
        else if (panelType == ENUM_ACTIVEAWARD_TYPE.crossPKAward)
        {
            curScheduleGo.SetActive(true);
            curScheduleText.text = DataTableManager.Instance.GetTxtDataByID(80859);
            curScheduleNum.text = GetActiveSchelduleByType().ToString();
        }
        else
        {
            curScheduleGo.SetActive(false);
        }
    }

    /// <summary>
    /// New cells are parented to the grid, given unit scale, and left inactive until the caller
    /// fills and shows them.
    /// </summary>
    private void AddOnePrefabToList()
    {
        GameObject tempCell = Instantiate(activeGetAwardCell) as GameObject;
        if (tempCell != null)
        {
            prefabList.Add(tempCell);
            infoGrid.AddChild(tempCell.transform);
            tempCell.transform.localScale = Vector3.one;
            tempCell.SetActive(false);
        }
        else
            Debug.LogError("ActiveGetAwardCellPrefab初始化失败！");
    }

    /// <summary>
    /// Rebuilds infoList from the award table for the current activity name. A stored claim record
    /// wins over progress: a row with condition 100 and progress 120 is 0 if unclaimed, 2 if
    /// already claimed; with progress 80 it is 1.
    /// </summary>
    private void UpdateInfoList()
    {
        infoList.Clear();
        string activeName = GetActiveNameByType();
        List<ActivityAwardData> activityAwardList = new List<ActivityAwardData>();
        activityAwardList = DataTableManager.Instance.GetActivityAwardDataByActiveName(activeName);
        // Progress is read once, before the loop, and compared against each row's condition.
        int activeSchedule = GetActiveSchelduleByType();
        for (int i = 0; i < activityAwardList.Count; i++)
        {
            ActivityAwardDataEx myData = new ActivityAwardDataEx(activityAwardList[i]);
            if (Player.Instance.IsHaveGetActivityAward(myData.activityname, myData.condition))
            {
                myData.awardState = 2;      //已领取
            }
            else
            {
                if (activeSchedule >= myData.condition)
                {
                    myData.awardState = 0;  //可领取
                }
                else
                {
                    myData.awardState = 1;  //未达成
                }
            }
            infoList.Add(myData);
        }
        // Uses the default comparer, so ActivityAwardDataEx's own comparison decides row order.
        infoList.Sort();
    }

    //根据类型初始化活动名字
    private string GetActiveNameByType()
    {
        // These strings are the keys used both for award-table lookups and for the player's claim
        // records; the boss type and unknown types map to the same key as the active type.
        string type;
        if (panelType == ENUM_ACTIVEAWARD_TYPE.active)
            type = "transportationfood";
        else if (panelType == ENUM_ACTIVEAWARD_TYPE.bountyAward)
            type = "bountyStarAward";
        else if (panelType == ENUM_ACTIVEAWARD_TYPE.crossPKAward)
            type = "multiserverKofGetAward";
        else
            type = "transportationfood";
        return type;
    }
    //根据类型初始化活动进度
    private int GetActiveSchelduleByType()
    {
        // Returns 0 when the relevant player data is missing. For the active type the two food
        // counts are summed (foodnum 30 plus constfoodnum 20 gives 50); the fallback branch counts
        // foodnum alone.
        int num = 0;
        if (panelType == ENUM_ACTIVEAWARD_TYPE.active)
        {
            if (Player.Instance.PPTL.myGrainInfo != null)
            {
                num = Player.Instance.PPTL.myGrainInfo.foodnum + Player.Instance.PPTL.myGrainInfo.constfoodnum;
            }
        }
        else if (panelType == ENUM_ACTIVEAWARD_TYPE.bountyAward)
        {
            if (Player.Instance != null && Player.Instance.PLAYERSAVEINFO != null)
                num = Player.Instance.PLAYERSAVEINFO.daytotalfinishbountystarnum;
        }
        else if (panelType == ENUM_ACTIVEAWARD_TYPE.crossPKAward)
        {
            if (Player.Instance != null)
            {
                num = Player.Instance.TeamKillNum;
            }
        }
        else
        {
            if (Player.Instance.PPTL.myGrainInfo != null)
                num = Player.Instance.PPTL.myGrainInfo.foodnum;
        }
        return num;
    }

    //根据类型取的活动描述文字           
    private string GetAwardDescribeByType()
    {
        // Picks the text-table entry for row descriptions; the fallback matches the active type.
        string describe;
        if (panelType == ENUM_ACTIVEAWARD_TYPE.active)
        {
            describe = DataTableManager.Instance.GetTxtDataByID(80860);
        }
        else if (panelType == ENUM_ACTIVEAWARD_TYPE.bountyAward)
        {
            describe = DataTableManager.Instance.GetTxtDataByID(80861);
        }
        else if (panelType == ENUM_ACTIVEAWARD_TYPE.crossPKAward)
        {
            describe = DataTableManager.Instance.GetTxtDataByID(80862);
        }
        else
        {
            describe = DataTableManager.Instance.GetTxtDataByID(80860);
        }
        return describe;        
    }

    //发送领取物资物品信息
    public void SendGetAwardMessage(string activeName, int schedule)
    {
        // Sends a claim for one activity row; the row is identified by activity name plus its
        // condition value.
        Messages.GetActivityAwardMsg tempMsg = new Messages.GetActivityAwardMsg();
        tempMsg.activityname = activeName;
        tempMsg.condition = schedule;
        willGetAwardschedule = schedule;
        NetworkManager.Instance.getActAwardMsg.SendMessage(tempMsg);
    }

    //服务器回复处理
    public void OnGetAwardMessageReply(Messages.GetActivityAwardMsgReply reply)
    {
        // Results other than "ok" are ignored here, with no notice shown.
        if (reply.result == "ok")
        {
            // Recorded locally so the rebuilt list shows the row as claimed.
            Player.Instance.AddOneActivityAward(GetActiveNameByType(), willGetAwardschedule);
            TempOpenEmailGetItem tItem = new TempOpenEmailGetItem();
            // getitems is JSON holding typed entries; each entry's value is a new total or, for
            // "item", nested item JSON.
            tItem = JsonFx.Json.JsonReader.Deserialize<TempOpenEmailGetItem>(reply.getitems);

            for (int index = 0; index < tItem.getitems.Length; ++index)
            {
                if (tItem.getitems[index] != null)
                {
                    if (tItem.getitems[index].type == "money")
                    {
                        // The value is the new absolute total, so the gain shown is its difference
                        // from the old one: old money 300 and value 500 shows 200.
                        int money = int.Parse(tItem.getitems[index].value);
                        int oldMoney = Player.Instance.MONEY;
                        Player.Instance.SetMoney(money);
                        GetAwardPanel.Instance.SetItemToPanel(-1, money - oldMoney, false, false, false, false, false);
                   
                    }
                    else if (tItem.getitems[index].type == "jjcpoint")
                    {
                        int point = int.Parse(tItem.getitems[index].value);
                        int temppoint = Player.Instance.JjcPoint;
                        Player.Instance.JjcPoint = point;
                        GetAwardPanel.Instance.SetItemToPanel(-3, point - temppoint, false, false, false, false, false);
                    }
                    else if (tItem.getitems[index].type == "item")
                    {
                        // Item gains are measured by counting the player's stock before and after
                        // AddItem, so the panel gets the actual added amount.
                        Messages.TempItemInfos info = new Messages.TempItemInfos();
                        info = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(tItem.getitems[index].value);
                        foreach (ItemSaveInfo item in info.items)
                        {
                            int tempNum = Player.Instance.GetItemNumByExcelID(item.id);
                            Player.Instance.AddItem(item);
                            int allNum = Player.Instance.GetItemNumByExcelID(item.id);

                            GetAwardPanel.Instance.SetItemToPanel(item.id, allNum - tempNum, false, false, false, false, false);
                        }
                    }
                    else if (tItem.getitems[index].type == "citysiegepoint")
                    {
                        // Same total-then-difference pattern as money, with its own negative
                        // display id.
                        int point = int.Parse(tItem.getitems[index].value);
                        int temppoint = Player.Instance.CITYSIEGGEMONEY;
                        Player.Instance.CITYSIEGGEMONEY = point;
                        GetAwardPanel.Instance.SetItemToPanel(-4, point - temppoint, false, false, false, false, false);
                    }
                    else if (tItem.getitems[index].type == "gold")
                    {
                        int gold = int.Parse(tItem.getitems[index].value);
                        int tempGold = Player.Instance.GOLD;

                        Player.Instance.SetGold(gold);
                        GetAwardPanel.Instance.SetItemToPanel(-2, gold - tempGold, false, false, false, false, false);
                       
                    }
                    else if (tItem.getitems[index].type == "silvernote")
                    {
                        int gold = int.Parse(tItem.getitems[index].value);
                        int tempSilver = Player.Instance.SILVER;

                        Player.Instance.SetSilver(gold);
                        GetAwardPanel.Instance.SetItemToPanel(-5, gold - tempSilver, false, false, false, false, false);

                    }                    
                }                
            }
			//显示所获得得物资
			GetAwardPanel.Instance.ShowAwardPanel();
			// Rebuilds the activity-award list so the claimed row moves to state 2.
			UpdatePanelInfo();

        }
    }
    

    /// <summary>
    /// Same layout as UpdatePanelInfo, filled from the bounty list; each cell is filled before it
    /// is activated.
    /// </summary>
    public void UpdateBountyAwardInfo()
    {
        activeInfoPanel.SetActive(true);
        lkkInfoPanel.SetActive(false);
        title1.SetActive(true);
        title2.SetActive(false);

        infoPanelBk.height = 526;
        infoPanelBk.transform.localPosition = new Vector3(0, 4, 0);
        curScheduleGo.SetActive(true);
        lkkAwardTitle.gameObject.SetActive(false);
       
        
        UpdateBountyAwardList();
               

        for (int i = 0; i < bAInfoList.Count; i++)
        {            
            if (prefabList.Count <= i)
                AddOnePrefabToList();

            string describeStr = GetAwardDescribeByType();            

            prefabList[i].transform.FindChild("ActiveGetAwardCell").GetComponent<ActiveGetAwardCellPrefab>()
                .UpdateBountyAwardInfo(describeStr, bAInfoList[i]);
            prefabList[i].gameObject.SetActive(true);
        }
        //隐藏多余得道具
        for (int i = bAInfoList.Count; i < prefabList.Count; i++)
        {
            prefabList[i].SetActive(false);
        }

        UpdateCurScheduleGo();
    }

    /// <summary>
    /// Unlike UpdateInfoList, progress is checked first: a row whose starAward exceeds the current
    /// progress is state 1 even if a claim is recorded. With progress 5, a row at 3 stars is 0 or 2
    /// and a row at 6 stars is 1.
    /// </summary>
    public void UpdateBountyAwardList()
    {
        bAInfoList.Clear();

        List<BountyTaskData> bountyAwardList = new List<BountyTaskData>();
        bountyAwardList = DataTableManager.Instance.bountyAwardList;
        int awardState = -1;
        
        for (int i = 0; i < bountyAwardList.Count; i++)
        {            
            // Progress is re-read each iteration; it does not change within the loop.
            if (GetActiveSchelduleByType() < bountyAwardList[i].starAward)
            {
                awardState = 1;  //未达成
            }
            else
            {
                // The claim record is keyed by activity name and starAward, matching what
                // OnGetBountyAwardReply stores.
                if (Player.Instance.FindDailyLimitContent(GetActiveNameByType(), bountyAwardList[i].starAward))
                {
                    awardState = 2;  //已领取
                }
                else
                {
                    awardState = 0;  //可领取
                }

            }
            BountyAwardDataEx tData = new BountyAwardDataEx(bountyAwardList[i], awardState);
            bAInfoList.Add(tData);
        }
        bAInfoList.Sort();
    }

    /// <summary>
    /// The star threshold doubles as the award index the server replies with.
    /// </summary>
    public void SendGetBountyAwardMsg(int star)
    {
        Messages.GetBountyStarAward msg = new Messages.GetBountyStarAward();
        msg.awardIndex = star;
        NetworkManager.Instance.getBountyAward.SendMessage(msg);
    }

    /// <summary>
    /// Applies a bounty claim, then refreshes this panel and the bounty task panel.
    /// </summary>
    public void OnGetBountyAwardReply(Messages.GetBountyStarAwardReply reply)
    {
        if (reply.result == "ok")
        {
            // Stored under the reply's index so UpdateBountyAwardList finds it by starAward.
            Player.Instance.AddDailyLimitContent(GetActiveNameByType(), reply.awardIndex);

            // Reply fields are new totals; only increases are applied and shown. Money 1000
            // against a local 800 applies and shows 200; a lower total leaves local money
            // unchanged.
            int diffMoney = reply.money - Player.Instance.MONEY;
            if (diffMoney > 0)
            {
                Player.Instance.SetMoney(reply.money);
                GetAwardPanel.Instance.SetItemToPanel(-1, diffMoney, false, false, false, false, false);
            }
            int diffRMB = reply.gold - Player.Instance.GOLD;
            if (diffRMB > 0)
            {
                Player.Instance.SetGold(reply.gold);
                GetAwardPanel.Instance.SetItemToPanel(-2, diffRMB, false, false, false, false, false);
            }
            int diffJiFen = reply.bounty - Player.Instance.BountyMoney;

            if (diffJiFen > 0)
            {
                Player.Instance.SetBountyMoney(reply.bounty);
                GetAwardPanel.Instance.SetItemToPanel(-10, diffJiFen, false, false, false, false, false);
                if (null != BountyTaskPanel.Instance)
                {
                    BountyTaskPanel.Instance.UpdateCurPoint();
                }
            }
            // Items here are added without display; what GetAwardPanel shows for items comes from
            // showItems.
            Messages.TempItemInfos itemInfo = new Messages.TempItemInfos();
            itemInfo = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(reply.awards);
            if (itemInfo != null)
            {
                foreach (ItemSaveInfo tItem in itemInfo.items)
                {
                    Player.Instance.AddItem(tItem);
                }
            }

            Awards showItemInfo = new Awards();
            showItemInfo = JsonFx.Json.JsonReader.Deserialize<Awards>(reply.showItems);

            if (showItemInfo != null && showItemInfo.awards.Length > 0)
            {
                for(int i=0; i<showItemInfo.awards.Length; i++)
                {
                    GetAwardPanel.Instance.SetItemToPanel(showItemInfo.awards[i].id, showItemInfo.awards[i].num, false, false, false, false, false);
                }
            }
            GetAwardPanel.Instance.ShowAwardPanel();
            UpdateBountyAwardInfo();
            // Unity's object check also treats a destroyed panel as absent.
            if (BountyTaskPanel.Instance)
            {
                BountyTaskPanel.Instance.UpdateCurPoint();
                BountyTaskPanel.Instance.UpdateNewAwardFlag();
            }
        }
        else if (reply.result == "nostar")
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80863), 0);
        }
        else if (reply.result == "haveget")
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80864), 0);
        }
        else if (reply.result == "noawardinfo")
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80868), 0);
        }
    }

    /// <summary>
    /// Builds the boss layout: three cells, one per boss, for the player's current stage.
    /// </summary>
    private void UpdateLkkAwardInfo()
    {
        activeInfoPanel.SetActive(false);
        lkkInfoPanel.SetActive(true);
        title1.SetActive(false);
        title2.SetActive(true);

        infoPanelBk.height = 472;
        infoPanelBk.transform.localPosition = new Vector3(0, -6, 0);
        curScheduleGo.SetActive(false);
        lkkAwardTitle.gameObject.SetActive(true);

        // Stage id from progress: 7 gives 7 % 100 + 1 = 8; at 100 or more the +1 is dropped, so
        // 105 gives 5.
        int curActId = Player.Instance.PLAYERSAVEINFO.lkkitousenProcess % 100 + 1;
        if (Player.Instance.PLAYERSAVEINFO.lkkitousenProcess >= 100)
        {
            curActId = Player.Instance.PLAYERSAVEINFO.lkkitousenProcess % 100;
        }
        // Stage ids above 20 are clamped to 20.
        if (curActId > 20)
            curActId = 20;
        List<LKKGetAwardItem> curGetItemList = new List<LKKGetAwardItem>();            
        // If the stage has no data, a notice is shown and the boss cells keep their previous
        // content.
        LkkitousenData lkkData = DataTableManager.Instance.GetLkkitousenDataByID(curActId);
        if (lkkData != null)
        {
            // Boss names and drop-bag ids are parallel arrays indexed by boss slot 0 to 2.
            string[] bossNameList = new string[3];
            bossNameList[0] = DataTableManager.Instance.GetTxtDataByID(lkkData.bossName0);
            bossNameList[1] = DataTableManager.Instance.GetTxtDataByID(lkkData.bossName1);
            bossNameList[2] = DataTableManager.Instance.GetTxtDataByID(lkkData.bossName2);
            int[] dropIDList = new int[3];
            dropIDList[0] = lkkData.dropbag0;
            dropIDList[1] = lkkData.dropbag1;
            dropIDList[2] = lkkData.dropbag2;

            StringBuilder tempSb = new StringBuilder();
            // The text-table entry is used as a format string with the scene's display name as its
            // argument.
            tempSb.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80865), DataTableManager.Instance.GetTxtDataByID(lkkData.sceneshowname));
            lkkAwardTitle.text = tempSb.ToString();

            for (int i = 0; i < 3; i++)
            {
                if (i >= lkkPrefabList.Count)
                    AddOneLkkPrefabToList();

                // Each drop record has ten id/count slots; slots with a count of 0 or less are
                // skipped.
                DropAllItemData dropData = DataTableManager.Instance.GetDropAllItemDataByID(dropIDList[i]);
                int[] itemIDList = new int[10] { dropData.itemid0, dropData.itemid1, dropData.itemid2, dropData.itemid3,
        dropData.itemid4, dropData.itemid5, dropData.itemid6, dropData.itemid7, dropData.itemid8, dropData.itemid9 };
                int[] itemNumList = new int[10] { dropData.num0, dropData.num1, dropData.num2, dropData.num3,
        dropData.num4, dropData.num5, dropData.num6, dropData.num7, dropData.num8, dropData.num9 };
                for (int j = 0; j < itemIDList.Length; j++)
                {
                    if (itemNumList[j] > 0)
                    {
                        LKKGetAwardItem tempItem = new LKKGetAwardItem();
                        tempItem.itemID = itemIDList[j];
                        tempItem.itemNum = itemNumList[j];


                        // Matching ids are merged into one entry. The list is not cleared between
                        // bosses, so when boss i is handled it holds the merged drops of bags 0
                        // through i.
                        bool isHave = false;
                        for (int k = 0; k < curGetItemList.Count; k++)
                        {
                            if (curGetItemList[k].itemID == tempItem.itemID)
                            {
                                curGetItemList[k].itemNum += tempItem.itemNum;
                                isHave = true;
                                break;
                            }
                        }

                        if (!isHave)
                        {
                            curGetItemList.Add(tempItem);
                        }
                    }
                }
                // Sum over k = 1 to 3(i+1) of point × (k + 4) / 90, each term truncated. With
                // point 100 and i = 0: 500/90 = 5, 600/90 = 6, 700/90 = 7, total 18.
                int killNum = 0;
                for (int k = 1; k <= (i + 1) * 3; k++)
                {
                    killNum += lkkData.lkkitousenpoint * ((k - 1) + 5) / 90;
                }
                lkkPrefabList[i].transform.FindChild("ActiveGetAwardCell").GetComponent<ActiveLkkGetAwardCellPrefab>().UpdateInfo(
                    bossNameList[i], killNum, curGetItemList, i);
                lkkPrefabList[i].SetActive(true);
            }
        }
        else
        {
            if(NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80866), 0);
        }
    }

    /// <summary>
    /// Same as AddOnePrefabToList but for the boss pool and grid.
    /// </summary>
    private void AddOneLkkPrefabToList()
    {
        GameObject tempCell = Instantiate(lkkAwardCell) as GameObject;
        if (tempCell != null)
        {
            lkkPrefabList.Add(tempCell);
            lkkInfoGrid.AddChild(tempCell.transform);
            tempCell.transform.localScale = Vector3.one;
            tempCell.SetActive(false);
        }
        else
            Debug.LogError("ActiveGetAwardCellPrefab初始化失败！");
    }

    #region 跨服PK领取奖励
    /// <summary>
    /// Requests a cross-server reward by its table id.
    /// </summary>
    public void SendGetMultiserverKofDataMsg(int id)
    {
        Messages.GetMultiserverKofAwardMsg msg = new Messages.GetMultiserverKofAwardMsg();
        msg.dataId = id;
        NetworkManager.Instance.getMultiserverKofAwardMsg.SendMessage(msg);
    }
    public void OnGetMultiserverKofAwardMsgReply(Messages.GetMultiserverKofAwardMsgReply reply)  
    {
        if (reply.result == "ok")  
        {
            // Stored under dataId, which UpdateCrossPKAwardList checks against each row's id.
            Player.Instance.AddDailyLimitContent(GetActiveNameByType(), reply.dataId);
            if (reply.items!=string.Empty)  
            {
                Messages.TempItemInfos itemInfo = new Messages.TempItemInfos();
                itemInfo = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(reply.items);
                if (itemInfo!= null&& itemInfo.items.Length>0)  
                {
                    for (int i = 0; i < itemInfo.items.Length; i++)  
                    {
                        // curNum is taken as the new total, so the shown gain is measured before
                        // AddItem: curNum 12 with 10 held shows 2.
                        int tempNum = Player.Instance.GetItemNumByExcelID(itemInfo.items[i].id);
                        GetAwardPanel.Instance.SetItemToPanel(itemInfo.items[i].id, itemInfo.items[i].curNum - tempNum, false, false, false, false, false);
                        Player.Instance.AddItem(itemInfo.items[i]);                      
                       
                    }
                }
            }
            // KofPoint is always set to the reply's value, but the gain is shown only when it
            // rose.
            int tempKofPoint = Player.Instance.KofPoint;
            Player.Instance.KofPoint = reply.kofPoint;
            if (reply.kofPoint > tempKofPoint)  
            {
                GetAwardPanel.Instance.SetItemToPanel(CommonItemID.kofPoint, reply.kofPoint - tempKofPoint, false, false, false, false, false);
            }           
            // Opened after all gains are queued so they appear together.
            GetAwardPanel.Instance.ShowAwardPanel();
            UpdateCrossPKAwardInfo();
            if (CrossPkPanel.instance)  
            {
                CrossPkPanel.instance.UpdateCurPoint();
                CrossPkPanel.instance.UpdateNewAwardFlag();
            }  
        }
        else if (reply.result == "numerror")
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80867), 0);
        }
        else if(reply.result== "haveget")
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80864), 0);
        }
        else if(reply.result== "noinfo")
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80868), 0);
        }              
    }

    /// <summary>
    /// Same layout as the other list types, filled from the cross-server table.
    /// </summary>
    private void UpdateCrossPKAwardInfo()
    {
        activeInfoPanel.SetActive(true);
        lkkInfoPanel.SetActive(false);
        title1.SetActive(true);
        title2.SetActive(false);

        infoPanelBk.height = 526;
        infoPanelBk.transform.localPosition = new Vector3(0, 4, 0);
        curScheduleGo.SetActive(true);
        lkkAwardTitle.gameObject.SetActive(false);


        UpdateCrossPKAwardList();


        for (int i = 0; i < crossPKInfoList.Count; i++)
        {
            if (prefabList.Count <= i)
                AddOnePrefabToList();

            string describeStr = GetAwardDescribeByType();

            prefabList[i].transform.FindChild("ActiveGetAwardCell").GetComponent<ActiveGetAwardCellPrefab>()
                .UpdateMultiServerKofDataInfo(describeStr, crossPKInfoList[i]);

            // Rows with a negative kill threshold keep their pool slot but are hidden.
            if (crossPKInfoList[i].killNum < 0)
            {
                prefabList[i].gameObject.SetActive(false);
            }
            else
            {
                prefabList[i].gameObject.SetActive(true);
            }
            
        }
        //隐藏多余得道具
        for (int i = crossPKInfoList.Count; i < prefabList.Count; i++)
        {
            prefabList[i].SetActive(false);
        }

        UpdateCurScheduleGo();
    }

    /// <summary>
    /// Same state rules as UpdateBountyAwardList, with killNum as the threshold and the row id as
    /// the claim key.
    /// </summary>
    void UpdateCrossPKAwardList()
    {
        crossPKInfoList.Clear();

        List<MultiServerKofData> kofAwardList = new List<MultiServerKofData>();
        kofAwardList = DataTableManager.Instance.multiServerKofData;
        int awardState = -1;

        for (int i = 0; i < kofAwardList.Count; i++)
        {
            if (GetActiveSchelduleByType() < kofAwardList[i].killNum)
            {
                awardState = 1;  //未达成
            }
            else
            {
                if (Player.Instance.FindDailyLimitContent(GetActiveNameByType(), kofAwardList[i].id))
                {
                    awardState = 2;  //已领取
                }
                else
                {
                    awardState = 0;  //可领取
                }

            }
            MultiServerKofDataEx tData = new MultiServerKofDataEx(kofAwardList[i], awardState);
            crossPKInfoList.Add(tData);
        }
        crossPKInfoList.Sort();
    }
    #endregion
}
