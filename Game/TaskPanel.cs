/*
 * Runs a two-tab task panel: daily tasks (type 0) and achievements (type 1). Each list is built
 * from DataTableManager rows, filtered by player level and merged with per-behavior progress held
 * on Player. Awake registers four network reply handlers. Show and the tab handlers draw the list
 * at once from cached Player data and then ask the server for fresh progress; each refresh reply
 * writes that data into Player, redraws if the panel is shown, and recomputes the new-reward
 * badges in HaveFinishTaskReturn. Cells are pooled per tab and reused by index, and reward-claim
 * replies update Player totals and queue the differences on GetAwardPanel before showing it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Messages;

/// <summary>
/// 任务面板
/// </summary>
public class TaskPanel : PanelCommon
{
    /// <summary>
    /// 0日常任务 1成就任务
    /// </summary>
    public int type;

    /// <summary>
    /// 相应列出的prefab
    /// </summary>
    public GameObject taskCellPrefab;

    /// <summary>
    /// 日常任务按钮
    /// </summary>
	public UIButton dailyTaskBN;

    /// <summary>
    /// 成就任务
    /// </summary>
	public UIButton achieveTaskBN;

    /// <summary>
    /// 日常任务自己
    /// </summary>
    public GameObject dailyInfo;

    /// <summary>
    /// 日常任务
    /// </summary>
    public UIScrollView dailyInfoView;

    /// <summary>
    /// 成就任务
    /// </summary>
    public UIScrollView achieveInfoView;

    /// <summary>
    /// Background whose height UpdatePrefabList sets to 439 on the daily tab and 572 on the
    /// achievement tab.
    /// </summary>
    public UISprite infoBK;

    /// <summary>
    /// Parent grid for the pooled daily cells; it is re-laid after every daily rebuild.
    /// </summary>
    public UIGrid dailyGrid;

    public UIGrid achieveGrid;

    /// <summary>
    /// Four milestone icons, where index i stands for the (i+1)*30 daily score threshold; award,
    /// awardBK and empty each need at least four entries because UpdateDailyInfo indexes 0 to 3.
    /// </summary>
    public UISprite[] award;

    public GameObject[] awardBK; //可领奖的光环组件

    /// <summary>
    /// Marker shown in place of a milestone icon once that milestone's reward is recorded as
    /// claimed.
    /// </summary>
    public GameObject[] empty;

    /// <summary>
    /// Daily score bar, filled as score divided by 150.
    /// </summary>
    public UISlider centSlider;

    public UILabel nowCent;

    /// <summary>
    /// Assigned in Awake and returned by Instance; it stays null until some TaskPanel has awakened.
    /// </summary>
    private static TaskPanel instance;

    /// <summary>
    /// Per-milestone state written by UpdateDailyInfo: 0 not reached, 1 reached and unclaimed, 2
    /// claimed. GetScoreAward0 to 3 pass it to DailyTaskScoreAwardPanel.
    /// </summary>
    public int[] scoreGet = new int[] { 0, 0, 0, 0 };

    /// <summary>
    /// Cleared and rebuilt on each daily redraw, then sorted by its element type's own ordering
    /// before cells are filled.
    /// </summary>
    private List<DailyTaskDataEx> tasklist = new List<DailyTaskDataEx>();

    /// <summary>
    /// Holds, per redraw, only the achievement rows that are the next unclaimed step for their
    /// behavior.
    /// </summary>
    private List<AchievementDataEx> achieveList = new List<AchievementDataEx>();

    /// <summary>
    /// Pool of instantiated daily cells; it only grows, and the cell at index i shows tasklist[i]
    /// after a redraw.
    /// </summary>
    private List<GameObject> dailyPrefabList = new List<GameObject>();

    private List<GameObject> achievePrefabList = new List<GameObject>();

    /// <summary>
    /// Daily tab badge, set by HaveFinishTaskReturn when some daily task is complete and unclaimed.
    /// </summary>
    public GameObject taskFlag;

    /// <summary>
    /// Achievement tab badge, set by HaveFinishTaskReturn when some listed achievement meets its
    /// goal.
    /// </summary>
    public GameObject achieveFlag;

    /// <summary>
    /// The seven txtLabel fields are static captions filled once in Start from text table IDs.
    /// </summary>
    public UILabel txtLabel1;

    public UILabel txtLabel2;

    public UILabel txtLabel3;

    public UILabel txtLabel4;

    public UILabel txtLabel5;

    public UILabel txtLabel6;

	public UILabel txtLabel7;
	
	public static TaskPanel Instance
	{
		get
		{
			return instance;
		}
	}
	
	/// <summary>
	/// Handlers are registered before Hide, so replies that arrive while the panel is hidden still
	/// update Player and the badges.
	/// </summary>
	void Awake()
	{
		instance = this;
        NetworkManager.Instance.refreshDailyInfo.OnTRCallBack = OnrefreshDailyInfoMsgReply;
        NetworkManager.Instance.dailyAward.OnTRCallBack = OnDailyAwardMsgReply;
        NetworkManager.Instance.refreshAchieveInfo.OnTRCallBack = RefreshAchievementMessageReply;
        NetworkManager.Instance.achievementAward.OnTRCallBack = OnGetAchievementAwardMsgReply;
        Hide();
	}

    /// <summary>
    /// Captions are read once here; later text table changes do not reach these labels.
    /// </summary>
    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(70360);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(70361);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(70362);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(70363);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(70539);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(70540);
		txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(81552);
    }

	/// <summary>
	/// Opens on the daily tab: it draws from cached Player data first, then requests fresh data,
	/// whose reply draws the list again.
	/// </summary>
	public override void Show()
	{
        // The main menu is told which panel is open only if it exists.
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.TaskPanel;
        }
        base.Show();
		type = 0;
		UpdatePrefabList();
        SendRefreshMessage();
	}

    /// <summary>
    /// 发送日常任务刷新协议
    /// </summary>
    public void SendRefreshMessage()
    {
        // A stored version of 0 is sent as -1 and any other value is sent unchanged;
        // OnrefreshDailyInfoMsgReply handles the reply, including a 'nochange' result that keeps
        // the cached data.
        RefreshDailyLimitListMsg msg = new RefreshDailyLimitListMsg();
        if (Player.Instance.DailyLimitVersion != 0)
        {
            msg.version = Player.Instance.DailyLimitVersion;
        }
        else
        {
            msg.version = -1;
        }
        NetworkManager.Instance.refreshDailyInfo.SendMessage(msg);
    }

    /// <summary>
    /// 更新prefab列表
    /// </summary>
    private void UpdatePrefabList()
    {
        // Returns before touching any widget if the data tables are not available, leaving the
        // view as it was.
        if (DataTableManager.Instance == null)
        {
            return;
        }
		if (type == 0)
		{
			dailyTaskBN.SetState(UIButtonColor.State.Pressed, true);
			achieveTaskBN.SetState(UIButtonColor.State.Normal, true);
            // The taller achievement background is replaced by the shorter daily one, leaving room
            // for the score header drawn by UpdateDailyInfo.
            infoBK.height = 439;
			UpdateDailyInfo();
            dailyInfo.SetActive(true);
            dailyInfoView.gameObject.SetActive(true);
            achieveInfoView.gameObject.SetActive(false);
            tasklist.Clear();
            // IDs are probed from 0 upward until rows listed plus rows skipped reach the table
            // count. A missing ID is passed over without counting, so gaps in IDs are tolerated;
            // for example, with sum 5 and rows at IDs 0, 1, 2, 4 and 5, ID 3 is skipped and the
            // loop ends after ID 5.
            int i = 0; //找到的index
            int n = 0; //不显示的task数
            int level = Player.Instance.LEVEL;
            DailyTaskData data = null;
            int sum = DataTableManager.Instance.GetDailTaskNum();
            while(tasklist.Count + n < sum)
            {
                data = DataTableManager.Instance.GetDailyTaskDataByID(i);
                if (null != data)
                {
                    if (data.level <= level)
                    {
                        // Rows 12 to 15 are the ones GetScoreAward0 to 3 read for the score
                        // milestone rewards. They are left out of the task list here but still
                        // counted in n, so the loop can end.
                        if (12 > data.id || 15 < data.id)
                        {
                            DailyTaskDataEx dataEx = new DailyTaskDataEx(data);
                            // schedule is the player's progress count for this behavior; reaching
                            // times makes the task claimable.
                            dataEx.schedule = Player.Instance.GetdailyLimitTimes(dataEx.behaviorName);
                            if (dataEx.schedule >= dataEx.times)
                            {
                                dataEx.couldGet = 1;
                            }
                            else
                            {
                                dataEx.couldGet = 0;
                            }
                            dataEx.awardTimes = Player.Instance.GetdailyLimitAward(dataEx.behaviorName);
                            // Any recorded award for the behavior counts as claimed and clears
                            // couldGet even when the goal is met. For example, schedule 5, times 3
                            // and awardTimes 1 give couldGet 0.
                            if (0 != dataEx.awardTimes)
                            {
                                dataEx.couldGet = 0;
                            }
                            tasklist.Add(dataEx);
                        }
                        else
                        {
                            n ++;
                        }
                    }
                    else
                    {
                        n ++;
                    }
                }
                i ++;
            }
            tasklist.Sort();
            // Cells are filled in sorted order, so the pool index matches the list position.
            for (i = 0; i < tasklist.Count; i ++)
            {
                AddPrefabToGrid(tasklist[i], i);
            }
            // The scroll view is reset and the grid re-laid after the cells change.
            dailyInfoView.ResetPosition();
            dailyGrid.Reposition();
        }
        else if (type == 1)
		{
			dailyTaskBN.SetState(UIButtonColor.State.Normal, true);
			achieveTaskBN.SetState(UIButtonColor.State.Pressed, true);
            // The daily score header is hidden on this tab and the background grows to 572.
            infoBK.height = 572;
			dailyInfo.SetActive(false);
            dailyInfoView.gameObject.SetActive(false);
            achieveInfoView.gameObject.SetActive(true);
            achieveList.Clear();
            // Achievement rows are read from ID 0, and the loop stops at the first missing ID, so
            // only a contiguous run of IDs is listed.
            int i = 0; //找到的index
            int level = Player.Instance.LEVEL;
            AchievementData data = null;
            data = DataTableManager.Instance.GetAchieveDataByID(i);
            while(data != null)
            {
                if (data.level <= level)
                {
                    AchievementDataEx dataEx = new AchievementDataEx(data);
                    dataEx.awardTimes = Player.Instance.GetAchieveAward(dataEx.behaviorName);
                    // Only a row whose taskIndex equals the number of awards already claimed for
                    // its behavior is kept, so each behavior shows its next unclaimed step. For
                    // example, awardTimes 2 keeps the row with taskIndex 2 and drops 0, 1 and 3.
                    if (dataEx.taskIndex == dataEx.awardTimes)
                    {
                        achieveList.Add(dataEx);
                        dataEx.schedule = Player.Instance.GetAchieveTimes(dataEx.behaviorName);
                        // For this behavior the goal is met when the recorded value is at or below
                        // times, and 0 never qualifies. For example, times 100 with schedule 37
                        // gives couldGet 1, while schedule 0 or 120 gives 0.
                        if (dataEx.behaviorName == "jjcPositon")
                        {
                            if (dataEx.schedule <= dataEx.times && dataEx.schedule > 0)
                            {
                                dataEx.couldGet = 1;
                            }
                            else
                            {
                                dataEx.couldGet = 0;
                            }
                        }
                        else
                        {
                            // Every other behavior meets its goal when progress is at or above
                            // times.
                            if (dataEx.schedule >= dataEx.times)
                            {
                                dataEx.couldGet = 1;
                            }
                            else
                            {
                                dataEx.couldGet = 0;
                            }
                        }
                        
                    }          
                }
                i ++;
                data = DataTableManager.Instance.GetAchieveDataByID(i);
            }
            achieveList.Sort();
            for (i = 0; i < achieveList.Count; i ++)
            {
                AddPrefabToGrid(achieveList[i], i);
            }
            // Because the pool never shrinks, cells beyond achieveList.Count are hidden and the
            // earlier ones are enabled again.
            for (i = 0; i < achievePrefabList.Count; i ++)
            {
                achievePrefabList[i].SetActive(i < achieveList.Count);
            }
            achieveInfoView.ResetPosition();
            achieveGrid.Reposition();
        }
	}

    /// <summary>
    /// 更新prefab上的数据
    /// </summary>
    /// <param name="taskData">Task data.</param>
    private void AddPrefabToGrid(DailyTaskDataEx taskData, int index)
    {
        if (null == taskData)
        {
            return;
        }
        // Callers pass indices in order from 0, so the pool grows one cell at a time exactly when
        // index equals its size. Smaller indices reuse the existing cell.
        if (index >= dailyPrefabList.Count)
        {
            GameObject newTaskCell = Instantiate(taskCellPrefab) as GameObject;
            if (null != newTaskCell)
            {
                // The TaskCellPrefab component sits on a child named TaskCell, not on the
                // instantiated root.
                TaskCellPrefab newTaskCellTC = newTaskCell.transform.FindChild("TaskCell").GetComponent<TaskCellPrefab>();
                newTaskCellTC.UpdateInfo(taskData);
                dailyPrefabList.Add(newTaskCell);
                dailyGrid.AddChild(newTaskCell.transform);
                // Scale is set to one after the cell is parented to the grid.
                newTaskCell.transform.localScale = Vector3.one;
            }
        }
        else
        {
            TaskCellPrefab taskCell = dailyPrefabList[index].transform.FindChild("TaskCell").GetComponent<TaskCellPrefab>();
            taskCell.UpdateInfo(taskData);
        }
    }

    /// <summary>
    /// 更新prefab上的数据
    /// </summary>
    /// <param name="achieveData">Achievement data.</param>
    private void AddPrefabToGrid(AchievementDataEx achieveData, int index)
    {
        if (null == achieveData)
        {
            return;
        }
        // Same pooling rule as the daily overload, but it uses achievePrefabList, achieveGrid and
        // UpdateAchInfo.
        if (index >= achievePrefabList.Count)
        {
            GameObject newTaskCell = Instantiate(taskCellPrefab) as GameObject;
            if (null != newTaskCell)
            {
                TaskCellPrefab newTaskCellTC = newTaskCell.transform.FindChild("TaskCell").GetComponent<TaskCellPrefab>();
                newTaskCellTC.UpdateAchInfo(achieveData);
                achievePrefabList.Add(newTaskCell);
                achieveGrid.AddChild(newTaskCell.transform);
                newTaskCell.transform.localScale = Vector3.one;
            }
        }
        else
        {
            TaskCellPrefab taskCell = achievePrefabList[index].transform.FindChild("TaskCell").GetComponent<TaskCellPrefab>();
            taskCell.UpdateAchInfo(achieveData);
        }
    }

    /// <summary>
    /// 更新顶部日常任务信息
    /// </summary>
    private void UpdateDailyInfo()
    {
        // Milestones fall every 30 points, and integer division gives how many are reached. For
        // example, cent 75 gives 75 / 30 = 2, so milestones 0 and 1 (30 and 60) are reached and 2
        // and 3 are not.
        int cent = Player.Instance.DailyLimitScore;
        for (int i = 0; i < 4; i ++)
        {
            scoreGet[i] = 0;
            if (i < cent / 30)
            {
                int lvl = (i + 1) * 30;
                // Each milestone's claim record is read under the behavior name dailyScore30,
                // dailyScore60, dailyScore90 or dailyScore120.
                string actionName = "dailyScore" + lvl.ToString();
                // If the milestone was claimed, the icon is swapped for the empty marker and its
                // state is 2.
                if (0 != Player.Instance.GetdailyLimitAward(actionName))
                {
                    award[i].gameObject.SetActive(false);
                    empty[i].SetActive(true);
                    scoreGet[i] = 2;
                }
                else
                {
                    // If it was reached but not claimed, the icon and its glow are shown and its
                    // state is 1.
                    award[i].gameObject.SetActive(true);
                    awardBK[i].SetActive(true);
                    empty[i].SetActive(false);
                    scoreGet[i] = 1;
                }
            }
            else
            {
                // If it was not reached, the icon shows without glow and its state is 0.
                award[i].gameObject.SetActive(true);
                awardBK[i].SetActive(false);
                empty[i].SetActive(false);
                scoreGet[i] = 0;
            }
        }
        // The bar's full length is 150 points, and float division keeps fractions; for example, 75
        // gives 0.5.
        centSlider.value = cent / 150.0f;
        nowCent.text = cent.ToString();
    }

    /// <summary>
    /// 接收日常任务信息
    /// </summary>
    /// <param name="reply"></param>
    public void OnrefreshDailyInfoMsgReply(RefreshDailyLimitListMsgReply reply)
    {
        // 'ok' carries new data. Each entry's progress and award count are written into Player,
        // then the version is stored for the next request.
        if (reply.result == "ok")
        {
            TempDailyLimitAtom data = new TempDailyLimitAtom();
            // The deserialized object replaces the empty one created on the line above.
            data = JsonFx.Json.JsonReader.Deserialize<TempDailyLimitAtom>(reply.list);
            if (data.lists != null)
            {
                for (int i = 0; i < data.lists.Length; i ++)
                {
                    if (data.lists[i] != null)
                    {
                        DailyLimitAtom dailyLimitInfo = data.lists[i];
                        Player.Instance.UpdateLimitInfo(dailyLimitInfo.behaviorName, dailyLimitInfo.time, dailyLimitInfo.award);
                    }
                }
            }
            Player.Instance.SetDailyLimitVersion(reply.version);
            // The list is redrawn only while the panel is shown, but the badges are recomputed in
            // either case.
            if (IsShow())
            {
                UpdatePrefabList();
            }
            HaveFinishTaskReturn();
        }
        else if (reply.result == "nochange")
        {
            // 'nochange' leaves Player data as cached and only refreshes the list and badges.
            if (IsShow())
            {
                UpdatePrefabList();
            }
            HaveFinishTaskReturn();
        }
        else
        {
            // Any other result redraws from cached data whether or not the panel is shown and
            // leaves the badges as they were.
            UpdatePrefabList();
        }
    }

    /// <summary>
    /// 领取日常任务奖励返回
    /// </summary>
    /// <param name="reply"></param>
    public void OnDailyAwardMsgReply(DailyLimitAwardMsgReply reply)
    {
        // 'ok' means score and rewards. The score gain is queued as entry -6, then each reward
        // entry is applied. The server sends new totals, so each shown amount is the new total
        // minus the old one; for example, MONEY 500 and value '800' set 800 and show 300.
        if (reply.result == "ok")
        {
            int oldCent = Player.Instance.DailyLimitScore;
            Player.Instance.SetDailyLimitScore(reply.score);
            if (0 < (reply.score - oldCent))
            {
                GetAwardPanel.Instance.SetItemToPanel(-6, reply.score - oldCent);
            }
            TempOpenEmailGetItem getItems = new TempOpenEmailGetItem();
            // The getitems JSON becomes typed entries with a type and a string value; null entries
            // are skipped.
            getItems = JsonFx.Json.JsonReader.Deserialize<TempOpenEmailGetItem>(reply.getitems);
            for (int i = 0; i < getItems.getitems.Length; i ++)
			{
				if (getItems.getitems[i] != null)
                {
                    // Each type queues a different negative ID on GetAwardPanel: money -1,
                    // jjcpoint -3, citysiegepoint -4, gold -2, silvernote -5, bountymoney -10 and
                    // luckydrawpoint -9.
                    if (getItems.getitems[i].type == "money")
					{
						// Int32.Parse throws a FormatException if value is not an integer string.
						int money = System.Int32.Parse(getItems.getitems[i].value);
                        int oldMoney = Player.Instance.MONEY;
						Player.Instance.SetMoney(money);
                        GetAwardPanel.Instance.SetItemToPanel(-1, money - oldMoney);
					}
                    if (getItems.getitems[i].type == "jjcpoint")
                    {
                        int point = System.Int32.Parse(getItems.getitems[i].value);                        
                        int oldPoint = Player.Instance.JjcPoint;
                        Player.Instance.JjcPoint = point;
                        GetAwardPanel.Instance.SetItemToPanel(-3, point - oldPoint);
                    }
                    if (getItems.getitems[i].type == "item")
                    {
                        // Item entries hold a nested JSON list. The count shown is measured before
                        // and after AddItem, so Player's own adding rules decide the number.
                        TempItemInfos temp = new TempItemInfos();
                        temp = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(getItems.getitems[i].value);
                        foreach (ItemSaveInfo info in temp.items)
                        {
                            int oldNum = Player.Instance.GetItemNumByExcelID(info.id);
                            Player.Instance.AddItem(info);
                            int curNum = Player.Instance.GetItemNumByExcelID(info.id);
                            GetAwardPanel.Instance.SetItemToPanel(info.id, curNum - oldNum);
                        }
                    }
					if (getItems.getitems[i].type == "citysiegepoint")
					{
						int cityMoney = System.Int32.Parse(getItems.getitems[i].value);	
						int oldMoney = Player.Instance.CITYSIEGGEMONEY;
					    Player.Instance.CITYSIEGGEMONEY = cityMoney;
						GetAwardPanel.Instance.SetItemToPanel(-4, cityMoney - oldMoney);
					}
					if (getItems.getitems[i].type == "gold")
				    {
						int money = System.Int32.Parse(getItems.getitems[i].value);
						int oldMoney = Player.Instance.GOLD;
						Player.Instance.SetGold(money);
						GetAwardPanel.Instance.SetItemToPanel(-2, money - oldMoney);
				    }
					if (getItems.getitems[i].type == "silvernote")
					{
						int silver = System.Int32.Parse(getItems.getitems[i].value);
						int oldSilver = Player.Instance.SILVER;
						Player.Instance.SetSilver(silver);
						GetAwardPanel.Instance.SetItemToPanel(-5, silver - oldSilver);
					}
					if (getItems.getitems[i].type == "bountymoney")
					{
						int BountyMoney = System.Int32.Parse(getItems.getitems[i].value);
						int oldBountyMoney = Player.Instance.BountyMoney;
						Player.Instance.SetBountyMoney(BountyMoney);
						GetAwardPanel.Instance.SetItemToPanel(-10, BountyMoney - oldBountyMoney);
					}
					if (getItems.getitems[i].type == "luckydrawpoint")
					{
						int LuckyDrawPoint = System.Int32.Parse(getItems.getitems[i].value);
						int oldLuckyDrawPoint = Player.Instance.LuckyDrawPoint;
						Player.Instance.LuckyDrawPoint = LuckyDrawPoint;
						GetAwardPanel.Instance.SetItemToPanel(-9, LuckyDrawPoint - oldLuckyDrawPoint);
					}
				}
            }
            // The award panel opens once, after every entry has been queued.
            GetAwardPanel.Instance.ShowAwardPanel();
        }
        else if (reply.result == "oknotitem")
        {
            // 'oknotitem' changes only the score, and the award panel opens only if the score went
            // up.
            int oldCent = Player.Instance.DailyLimitScore;
            Player.Instance.SetDailyLimitScore(reply.score);
            if (0 < (reply.score - oldCent))
            {
                GetAwardPanel.Instance.SetItemToPanel(-6, reply.score - oldCent);
                GetAwardPanel.Instance.ShowAwardPanel();
            }
        }
        else if (reply.result == "haveAward")
        {
            // The error results each show a notice from the text table and change no Player data.
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80864));
        }
        else if (reply.result == "okdata")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81483));
        }
        else if (reply.result == "notlevel")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129));
        }
        else if (reply.result == "notenough")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81484));
        }
        // Every result, including ones not matched above, ends with a daily refresh so the list
        // and badges follow the server.
        SendRefreshMessage();
    }

    /// <summary>
    /// 日常任务
    /// </summary>
    public void GoDailyTask()
    {
        // Same path as Show without base.Show; the second draw comes from the refresh reply.
        type = 0;
        UpdatePrefabList();
        SendRefreshMessage();
    }

    /// <summary>
    /// 成就任务
    /// </summary>
    public void GoAchieveTask()
    {
        // Draws achievements from cached Player data, then requests fresh data, whose reply draws
        // them again.
        type = 1;
        UpdatePrefabList();
        RefreshAchievementMessage();
    }

    /// <summary>
    /// 从taskdata中获取积分奖励展示所需数据
    /// </summary>
    public void SetTaskInfoToAwardPanel(int taskID)
    {
        // Turns a daily task row's three reward slots into display IDs: types 1 to 4 become -1 to
        // -4, type 0 uses the item ID from the row, and any other type becomes 0. For example,
        // awardType0 2 gives -2, and awardType1 0 with item1 301 gives 301.
        DailyTaskData dataEx = DataTableManager.Instance.GetDailyTaskDataByID(taskID);
        // These locals named type and award hide the fields of the same names inside this method.
        int[] type = new int[3] { dataEx.awardType0, dataEx.awardType1, dataEx.awardType2 };
        int[] award = new int[3] { dataEx.item0, dataEx.item1, dataEx.item2 };
        int[] num = new int[3] { dataEx.num0, dataEx.num1, dataEx.num2 };
        int[] awardInfo = new int[3];
        int[] awardNum = new int[3];
        for (int i = 0; i < 3; i ++)
        {
            if (type[i] == 1)
            {
                awardInfo[i] = -1;
            }
            else if (type[i] == 2)
            {
                awardInfo[i] = -2;
            }
            else if (type[i] == 3)
            {
                awardInfo[i] = -3;
            }
			else if (type[i] == 4)
			{
				awardInfo[i] = -4;
			}
            else if (type[i] == 0)
            {
                awardInfo[i] = award[i];
            }
            else
            {
                awardInfo[i] = 0;
            }
            awardNum[i] = num[i];
        }
        DailyTaskScoreAwardPanel.Instance.SetInfoToPanel(taskID, awardInfo, awardNum);
    }

    /// <summary>
    /// 领取积分点奖励1
    /// </summary>
    public void GetScoreAward0()
    {
        // Milestone 0 reads task row 12, and milestones 1 to 3 read rows 13 to 15. The milestone's
        // current scoreGet state decides how the award panel opens.
        SetTaskInfoToAwardPanel(12);
        DailyTaskScoreAwardPanel.Instance.ShowTaskAwardPanel(scoreGet[0]);
    }

    /// <summary>
    /// 领取积分点奖励2
    /// </summary>
    public void GetScoreAward1()
    {
        SetTaskInfoToAwardPanel(13);
        DailyTaskScoreAwardPanel.Instance.ShowTaskAwardPanel(scoreGet[1]);
    }

    /// <summary>
    /// 领取积分点奖励3
    /// </summary>
    public void GetScoreAward2()
    {
        SetTaskInfoToAwardPanel(14);
        DailyTaskScoreAwardPanel.Instance.ShowTaskAwardPanel(scoreGet[2]);
    }

    /// <summary>
    /// 领取积分点奖励4
    /// </summary>
    public void GetScoreAward3()
    {
        SetTaskInfoToAwardPanel(15);
        DailyTaskScoreAwardPanel.Instance.ShowTaskAwardPanel(scoreGet[3]);
    }

    /// <summary>
    /// 显示积分点奖励1内容
    /// </summary>
    public void ShowScoreAward0()
    {
        SetTaskInfoToAwardPanel(12);
        // Passes 2, the value scoreGet holds for a claimed milestone, whatever the real state is.
        DailyTaskScoreAwardPanel.Instance.ShowTaskAwardPanel(2);
    }

    /// <summary>
    /// 显示积分点奖励2内容
    /// </summary>
    public void ShowScoreAward1()
    {
        SetTaskInfoToAwardPanel(13);
        DailyTaskScoreAwardPanel.Instance.ShowTaskAwardPanel(2);
    }

    /// <summary>
    /// 显示积分点奖励3内容
    /// </summary>
    public void ShowScoreAward2()
    {
        SetTaskInfoToAwardPanel(14);
        DailyTaskScoreAwardPanel.Instance.ShowTaskAwardPanel(2);
    }

    /// <summary>
    /// 显示积分点奖励4内容
    /// </summary>
    public void ShowScoreAward3()
    {
        SetTaskInfoToAwardPanel(15);
        DailyTaskScoreAwardPanel.Instance.ShowTaskAwardPanel(2);
    }

    /// <summary>
    /// 收到更新成就任务情况协议返回
    /// </summary>
    public void HaveFinishTask()
    {
        // Sends both refresh requests; each reply updates Player, redraws if shown and recomputes
        // the badges.
        SendRefreshMessage();   
        RefreshAchievementMessage();
    }

    /// <summary>
    /// 是否有可领奖的任务
    /// </summary>
    public void HaveFinishTaskReturn()
    {
        // Both badges and the main menu flag are cleared first, then set again if a daily task or
        // achievement qualifies; each scan stops at its first hit.
        taskFlag.SetActive(false);
        achieveFlag.SetActive(false);
        MainMenuPanel.Instance.SetNewFinishTaskFlagHide();
        int i = 0;
        int n = 0;
        int level = Player.Instance.LEVEL;
        DailyTaskData dailyData = null;
        int sum = DataTableManager.Instance.GetDailTaskNum();
        // Unlike UpdatePrefabList, n counts every existing row, including IDs 12 to 15 and rows
        // above the player's level, and the loop ends once n reaches the table count.
        while(n < sum)
        {
            dailyData = DataTableManager.Instance.GetDailyTaskDataByID(i);
            if (null != dailyData)
            {
                if (dailyData.level <= level)
                {
                    DailyTaskDataEx dataEx = new DailyTaskDataEx(dailyData);
                    dataEx.schedule = Player.Instance.GetdailyLimitTimes(dataEx.behaviorName);
                    // A daily task qualifies when its goal is met and no award is recorded for its
                    // behavior.
                    if (dataEx.schedule >= dataEx.times)
                    {
                        dataEx.awardTimes = Player.Instance.GetdailyLimitAward(dataEx.behaviorName);
                        if (0 == dataEx.awardTimes)
                        {
                            // The badge is set and the scan ends only when the main menu exists;
                            // otherwise the scan goes on.
                            if (null != MainMenuPanel.Instance)
                            {
                                MainMenuPanel.Instance.SetNewFinishTaskFlagShow();
                                taskFlag.SetActive(true);
                                break;
                            }
                        }
                    }
                }
                n ++;
            }
            i ++;
            dailyData = DataTableManager.Instance.GetDailyTaskDataByID(i);
        }
        i = 0;
        AchievementData data = null;
        data = DataTableManager.Instance.GetAchieveDataByID(i);
        // Achievements use the same selection and goal tests as the achievement tab in
        // UpdatePrefabList.
        while(data != null)
        {
            if (data.level <= level)
            {
                AchievementDataEx dataEx = new AchievementDataEx(data);
                dataEx.awardTimes = Player.Instance.GetAchieveAward(data.behaviorName);
                if (dataEx.taskIndex == dataEx.awardTimes)
                {
                    dataEx.schedule = Player.Instance.GetAchieveTimes(dataEx.behaviorName);
                    if (dataEx.behaviorName == "jjcPositon")
                    {                      
                       if (dataEx.schedule <= dataEx.times && dataEx.schedule != 0)
                       {
                            MainMenuPanel.Instance.SetNewFinishTaskFlagShow();
                            achieveFlag.SetActive(true);
                            break;
                        }
                    }
                    else
                    {
                        if (dataEx.schedule >= dataEx.times)
                        {
                            MainMenuPanel.Instance.SetNewFinishTaskFlagShow();
                            achieveFlag.SetActive(true);
                            break;
                        }
                    }
                }
            }
            i ++;
            data = DataTableManager.Instance.GetAchieveDataByID(i);
        }
    }

    /// <summary>
    /// 发送刷新成就任务情况协议
    /// </summary>
    public void RefreshAchievementMessage()
    {
        // The request carries no fields; the reply goes to RefreshAchievementMessageReply.
        RefreshAchievementListMsg msg = new RefreshAchievementListMsg();
		NetworkManager.Instance.refreshAchieveInfo.SendMessage(msg);
    }

    /// <summary>
    /// 接收更新成就任务情况协议返回
    /// </summary>
    public void RefreshAchievementMessageReply(RefreshAchievementListMsgReply reply)
    {
        // Only 'ok' is handled; any other result leaves Player data, the list and the badges
        // unchanged.
        if (reply.result == "ok")
        {
            TempAchievementAtom data = new TempAchievementAtom();
            data = JsonFx.Json.JsonReader.Deserialize<TempAchievementAtom>(reply.list);
            if (data.lists != null)
            {
                for (int i = 0; i < data.lists.Length; i ++)
                {
                    if (data.lists[i] != null)
                    {
                        AchievementAtom achieveInfo = data.lists[i];
                        // Progress and award counts are stored per behavior, and the next redraw
                        // reads them to pick each behavior's current step.
                        Player.Instance.UpdateAchieveInfo(achieveInfo.behaviorName, achieveInfo.time, achieveInfo.award);
                    }
                }
            }
            if (IsShow())
            {
                UpdatePrefabList();
            }
            HaveFinishTaskReturn();
        }
    }

    /// <summary>
    /// 领取成就任务奖励信息
    /// </summary>
    public void GetAchievementAwardMsg(int id)
    {
        // Sends the achievement ID to claim; OnGetAchievementAwardMsgReply handles the result.
        GetAchievementMsg msg = new GetAchievementMsg();
        msg.id = id;
		NetworkManager.Instance.achievementAward.SendMessage(msg);
    }

    /// <summary>
    /// 领取成就任务奖励返回
    /// </summary>
    /// <param name="reply"></param>
    public void OnGetAchievementAwardMsgReply(GetAchievementMsgReply reply)
    {
        if (reply.result == "ok")
        {
            // Player.GetAward applies the reward string, and the achievement list is requested
            // again so the claimed step gives way to the next one.
            Player.Instance.GetAward(reply.getitems, true, false);
            RefreshAchievementMessage();
            GetAwardPanel.Instance.ShowAwardPanel();
        }
        else if (reply.result == "nodata")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81483));
        }
        else if (reply.result == "noplayerdata")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81485));
        }
        else if (reply.result == "notlevel")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129));
        }
        else if (reply.result == "notenough")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81486));
        }
        else if (reply.result == "indexerror")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80532));
        }
        else if (reply.result == "updateerror")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81487));
        }
        else if (reply.result == "oknotitem")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81488));
        }
    }

    //评星系统
    private IEnumerator CheckStarRating(int id)
    {
        // Waits one second, then opens the star rating panel only for id 12 and only when no
        // StarRatingState string is stored, since PlayerPrefs.GetString returns an empty string
        // for a missing key.
        yield return new WaitForSeconds(1.0f);
        bool state = PlayerPrefs.GetString("StarRatingState") == string.Empty ? true : false;
        if (id == 12 && state)
        {
            ShowPanel.Inst.OpenPanel<StarRatingPanel>(() =>
            {
                return StarRatingPanel.instance;
            });
        }
    }
}
