/*
 * Shows the daily reward panel. Each time it opens, it picks its content by the server's day of
 * the week, builds one reward row per configured behaviour, and records today's date on the local
 * player. Sunday and Monday show a single message page instead of rows, and Goto sends those days
 * on to other panels. Claims go out through GetDailyAward, which keeps the id in tempId. The reply
 * arrives in GetDailyAwardReply, registered in Start, which shows the gains, stores the new totals
 * and claimed list, and rebuilds the rows. Row objects are pooled in prefabList and reused across
 * refreshes.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages;

public class DailyBehaviorPanel : PanelCommon{

	public GameObject gridPanel;
	public GameObject emptyPanel;
	public UILabel wordLabel1;
	public UILabel wordLabel2;
	public UILabel timeLabel1;
	public UILabel timeLabel2;
	public UILabel title;
	public UILabel txtLabel1;
	public UILabel txtLabel2;
	public UILabel txtLabel3;
	public UIScrollView svPanel;
	public UIGrid prefabGrid;
	
	public GameObject dailyPrefab;	

	private int tempId;

	private GameObject fontObj;

	private List<GameObject> prefabList = new List<GameObject>();

	
	/// <summary>
	/// Indexed by (int)DayOfWeek, where Sunday is 0 and Saturday is 6, so it needs seven entries in
	/// that order.
	/// </summary>
	private string[] titleName = new string[] {"双倍神铁", "双倍将魂", "悬赏送礼", "摇钱送礼", "云游送礼", "竞技有礼", "副本送礼"};
	
	private static DailyBehaviorPanel instance;
	
	public static DailyBehaviorPanel Instance
	{
		get { return instance; }
	}
	
	
	/// <summary>
	/// Only one instance is kept: a panel created later destroys the earlier panel's GameObject and
	/// takes its place.
	/// </summary>
	private void Awake()
	{
		if (instance != null)
		{
			GameObject.DestroyObject(instance.gameObject);
		}
		instance = this;
	}
	
	private void Start()
	{
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80465) + ":";
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80469) + ":";
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80469);
		// From here on, replies to claim requests are routed to GetDailyAwardReply.
		NetworkManager.Instance.getDailyAward.OnTRCallBack = GetDailyAwardReply;
		// The title label gets its bitmap font from a prefab loaded through Resources.
		fontObj = Resources.Load("Prefabs/Font/UI_TitleFont") as GameObject;
		title.bitmapFont = fontObj.GetComponent<UIFont>();		
	}

	public override void Show()
	{
		UpdatePanelInfo();
		base.Show();

		System.DateTime curSerTime = ServersTimeManage.Instance.GetCurServersTime();
		// Packs the server date into a yyyymmdd integer, year times 10000 plus month times 100
		// plus day; for example, month 3 and day 7 add 307.
		int curDay = curSerTime.Year * 10000 + curSerTime.Month * 100 + curSerTime.Day;
		Player.Instance.PLAYERLOCALINFO.lastDailyActiveTime = curDay;

		// Returns the list to its starting scroll position after the refresh.
		svPanel.ResetPosition();
		BoonActivePanel.Instance.SetSelectPanelState();
	}



	/// <summary>
	/// Rebuilds everything from the current server time, so it runs both in Show and after a
	/// successful claim.
	/// </summary>
	private void UpdatePanelInfo()
	{
		System.DateTime curSerTime = ServersTimeManage.Instance.GetCurServersTime();
		title.text = titleName[(int)curSerTime.DayOfWeek];
		// Sunday and Monday have no reward rows. The empty page shows the whole-day time range and
		// the message word of award entry 7 on Sunday or entry 1 on Monday.
		if (curSerTime.DayOfWeek == System.DayOfWeek.Sunday || curSerTime.DayOfWeek == System.DayOfWeek.Monday)
		{
			gridPanel.SetActive(false);
			emptyPanel.SetActive(true);
			// The range reads month, day, hour 0 through month, day, hour 24 of the same day, with
			// the unit texts taken from the data table.
			timeLabel2.text = curSerTime.Month + DataTableManager.Instance.GetTxtDataByID(80467) + curSerTime.Day + DataTableManager.Instance.GetTxtDataByID(80468) + "0" + DataTableManager.Instance.GetTxtDataByID(80491) + "-" + curSerTime.Month + DataTableManager.Instance.GetTxtDataByID(80467) + curSerTime.Day + DataTableManager.Instance.GetTxtDataByID(80468) + "24" + DataTableManager.Instance.GetTxtDataByID(80491);

			int dailyId = 1;
			if (curSerTime.DayOfWeek ==System.DayOfWeek.Sunday)
			{
				dailyId = 7;

			}
			DailyBehaviourAwardData dbData = DataTableManager.Instance.GetDailyBehaviorAwardDatabyId(dailyId);
			if (dbData != null)
			{
				wordLabel2.text = DataTableManager.Instance.GetTxtDataByID(dbData.word);
            }
		}
		else
		{
			gridPanel.SetActive(true);
			emptyPanel.SetActive(false);
			timeLabel1.text =  curSerTime.Month + DataTableManager.Instance.GetTxtDataByID(80467) + curSerTime.Day + DataTableManager.Instance.GetTxtDataByID(80468) + "0" + DataTableManager.Instance.GetTxtDataByID(80491) + "-" + curSerTime.Month + DataTableManager.Instance.GetTxtDataByID(80467) + curSerTime.Day + DataTableManager.Instance.GetTxtDataByID(80468) + "24" + DataTableManager.Instance.GetTxtDataByID(80491);

            // Rows come from the entries for this day of the week. The message word comes from the
            // entry whose id equals the day number; for example, Tuesday uses id 2.
            List<DailyBehaviourAwardData> dataList = DataTableManager.Instance.GetDailyBehaviorAwardDatabyWeek((int)curSerTime.DayOfWeek);

            List<DailyBehaviourAwardDataEx> sortList = new List<DailyBehaviourAwardDataEx>();

            List<DailyAwardInfo> getAwardList = Player.Instance.DailyAwardList;


            DailyBehaviourAwardData awardDB = DataTableManager.Instance.GetDailyBehaviorAwardDatabyId((int)curSerTime.DayOfWeek);
            if (awardDB != null)
            {
                wordLabel1.text = DataTableManager.Instance.GetTxtDataByID(awardDB.word);
            }
            // Each entry gets a state: 2 when its id is in the player's claimed list, 0 when the
            // finished count has reached finishnum, and 1 otherwise. The row uses this state to
            // pick its claimed, claim or not-ready button.
            for (int i = 0; i < dataList.Count; i++)
			{
				bool got = false;//默认为未领取
				for (int j = 0; j < getAwardList.Count; j++)
				{
					if (getAwardList[j].id == dataList[i].id)
					{
						got = true;//领取过
						break;
					}
				}

                if (got)
                {
                    sortList.Add(new DailyBehaviourAwardDataEx(dataList[i], 2));
                }
                else
                {
                    long finishtimes = Player.Instance.GetdailyLimitTimes(dataList[i].behaviourName);
                    if (finishtimes >= dataList[i].finishnum)
                        sortList.Add(new DailyBehaviourAwardDataEx(dataList[i], 0));
                    else
                        sortList.Add(new DailyBehaviourAwardDataEx(dataList[i], 1));
                }
			}

            // The order comes from DailyBehaviourAwardDataEx's own comparison.
            sortList.Sort();

			//重新排列
			for (int j = 0; j < prefabList.Count; j++)
			{
				prefabList[j].SetActive(false);
			}
            for (int i = 0; i < sortList.Count; i++)
			{
                if (i < prefabList.Count)
				{
                    prefabList[i].GetComponent<DailyBehaviorPrefab>().UpdateInfo(sortList[i]);
					prefabList[i].SetActive(true);
				}
				else
				{
					GameObject prefab = Instantiate(dailyPrefab) as GameObject;
					prefabList.Add(prefab);
					prefabGrid.AddChild(prefab.transform);
					prefab.transform.localScale = Vector3.one;
                    prefab.GetComponent<DailyBehaviorPrefab>().UpdateInfo(sortList[i]);
				}
			}
		}
	}

	//点击领取
	public void GetDailyAward(int id)
	{
		// A full bag stops the claim before any request is sent.
		if (Player.Instance.BagFull())
		{
			ShowPanel.Inst.ShowBagFullPanel();
			return;
		}
		DailyAwardDataMsg send = new DailyAwardDataMsg();
		// tempId holds the claimed id while the request is out; only the latest claim is kept.
		tempId = id;
		send.id = tempId;
		NetworkManager.Instance.getDailyAward.SendMessage(send);
	}

	/// <summary>
	/// On "ok", each currency field holds the new total, not the gain. A positive difference from
	/// the current value is shown on the award panel, and then the total is stored. For example,
	/// holding 500 with reply.money 650 shows 150. A field of zero or less leaves that currency
	/// untouched.
	/// </summary>
	public void GetDailyAwardReply(DailyAwardDataMsgReply reply)
	{
		if (reply.result == "ok")
		{
            if (reply.money > 0)
            {
                int oldMoney = Player.Instance.MONEY;
                int awardMoney = reply.money;
                if (awardMoney - oldMoney > 0)
                {
                    GetAwardPanel.Instance.SetItemToPanel(-1, awardMoney - oldMoney);
                }
                Player.Instance.SetMoney(reply.money);
			
            }
			if (reply.bountyMoney > 0)
            {
                int oldBountyMoney = Player.Instance.BountyMoney;
                int awardBountyMoney = reply.bountyMoney;
                if (awardBountyMoney - oldBountyMoney > 0)
                {
                    GetAwardPanel.Instance.SetItemToPanel(-4, awardBountyMoney - oldBountyMoney);
                }
                Player.Instance.SetBountyMoney(reply.bountyMoney);
			}
			if (reply.luckydrawPoint > 0)
            {
                int oldLuckyDrawMoney = Player.Instance.LuckyDrawPoint;
                int awardLuckyDrawMoney = reply.luckydrawPoint;
                if (awardLuckyDrawMoney - oldLuckyDrawMoney > 0)
                {
                    GetAwardPanel.Instance.SetItemToPanel(-9, awardLuckyDrawMoney - oldLuckyDrawMoney);
                }
				Player.Instance.LuckyDrawPoint = reply.luckydrawPoint;
			}
			if (reply.jjcMoney > 0)
            {
                int oldJJCMoney = Player.Instance.JjcPoint;
                int awardJJCMoney = reply.jjcMoney;
                if (awardJJCMoney - oldJJCMoney > 0)
                {
                    GetAwardPanel.Instance.SetItemToPanel(-3, awardJJCMoney - oldJJCMoney);
                }
				Player.Instance.JjcPoint = reply.jjcMoney;
			}
			TempItemInfos tempItem = new TempItemInfos();
			// Items arrive as a JSON string. Each item's shown gain is its count after AddItem
			// minus its count before, so the displayed number matches what the bag actually
			// received.
			tempItem = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.item);
			foreach (var item in tempItem.items)
            {                
                int curNum = Player.Instance.GetItemNumByExcelID(item.id);
                Player.Instance.AddItem(item);
                int deltaNum = Player.Instance.GetItemNumByExcelID(item.id) - curNum;
                int itemID = item.id;
                GetAwardPanel.Instance.SetItemToPanel(itemID, deltaNum);
			}
            GetAwardPanel.Instance.ShowAwardPanel();
			DailyAwardInfo tempInfo = new DailyAwardInfo();
			tempInfo.id = tempId;
			tempInfo.getcount = 1;
            
			// The claimed list is replaced with the server's list, which the rebuild below uses to
			// mark rows as claimed.
			Player.Instance.DailyAwardList = reply.getAward;

			// Child panel states from MoneyBegin to MoneyEnd are refreshed before the rows are
			// rebuilt.
			BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.MoneyBegin, BOONACTIVETYPE.MoneyEnd);
			UpdatePanelInfo();
		}
		else if (reply.result == "errorWeek")
		{
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81114), 0);
			}
			
		}
		else if (reply.result == "errorAward")
		{
			//已经完成一次领取了领取上限为1
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81115), 0);
			}
		}
		else if (reply.result == "errorGet")
		{
			//已达到上限 暂不能领取
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80532), 0);
			}
		}
		
		else if (NoticePanel.Instance)
        {
            NoticePanel.Instance.ShowNotice(reply.result.ToString(), 0);
        }
	}

	/// <summary>
	/// Opens the scene panel unless its system switch is off, in which case PanelManage receives
	/// the off state instead. Players at one of the listed guide steps also get the guide
	/// refreshed.
	/// </summary>
	public void ShowScenePanel()
    {
        bool switchState = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.SCENEPANEL);
        if(!switchState)
        {
            PanelManage.Instance.panelState(switchState);
            return;
        }
        MainMenuPanel.Instance.HideAllWindow();
        if (ScenePanel.Instance)
		{
			ScenePanel.Instance.Show();
        }
        if ((Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle1 || Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle2 || Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle3 || Player.Instance.NewPlayerGuide == GuideStep.Step_TreasureBox) && GuidePanel.Instance != null)
        {
			GuidePanel.Instance.UpdateInfo();
        }        
    }

    public void ShowActivity()
    {
        bool switchState = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.ACTIVITYPANEL);
        if (!switchState)
        {
            PanelManage.Instance.panelState(switchState);
            return;
        }
        // Below the configured arena join level, a notice gives the required level and the panel
        // does not open.
        if (Player.Instance == null || Player.Instance.LEVEL < GameConfigManager.gameConfig.jjcjoinlevel)
        {
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice("等级达到" + GameConfigManager.gameConfig.jjcjoinlevel + "级时开放", 0);
                return;
            }
        }       	
        ShowPanel.Inst.SetHideFunc(MainMenuPanel.Instance.HideAllWindow,true);
        if (ShowPanel.Inst)
        {
            ShowPanel.Inst.ShowActivityPanel();
        }
    }


    /// <summary>
    /// Serves the Sunday and Monday page: Monday leads to the scene panel and Sunday to the
    /// activity panel. On other days it only resets the title.
    /// </summary>
    public void Goto()
    {
        System.DateTime curSerTime = ServersTimeManage.Instance.GetCurServersTime();
        title.text = titleName[(int)curSerTime.DayOfWeek];
        if (curSerTime.DayOfWeek == System.DayOfWeek.Monday)
        {
            ShowScenePanel();
        }
        else if(curSerTime.DayOfWeek == System.DayOfWeek.Sunday)
        {
            ShowActivity();
        }
    }


}
