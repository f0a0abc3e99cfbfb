/*
 * Drives a staged cross-server battle screen with three pages: a board of ten opponent cells, an
 * opponent detail page, and a round reward page. Show asks the server for the current state and
 * then polls WaitResult until a flag on Player.Instance.PPTL turns nonzero or five seconds pass.
 * UpdateVieWeaponInfoList takes the state, stores it in VieWeaponManage, and redraws the labels,
 * the cells, the win effects and the reward box, in that order. Each pos value packs round, tier
 * and slot as digits. Defeating a cell unlocks two neighbours in the next tier, and any defeat in
 * tier four wins the round. Button handlers send requests, and the matching reply callbacks update
 * Player data and call back into the redraw methods.
 */
using UnityEngine;
using Messages;
using System.Collections.Generic;
using JsonFx.Json;

public class VieWeaponPanel : PanelCommon
{
	/// <summary>
	/// Set in Awake, so Instance is null until this panel's object has woken.
	/// </summary>
	private static VieWeaponPanel instance;

	public static VieWeaponPanel Instance { get { return instance; }}

	public GameObject showItem;
	
	//第一个页面
	public GameObject infoPanel;
	public GameObject cellPrefab;

	public UILabel leftTimes;	//剩余次数
	public UILabel nowProgress;	//当前进度
	public UILabel refreshFree;	//刷新免费次数
	public GameObject refreshBN;	//刷新按钮

	public UISprite refreshFlag;	//刷新按钮的红点
	public UISprite awardFlag;	//领取按钮的红点
	public UISprite nextProFlag;	//大大超市的领取红点
	public UILabel viePoint;	//沙场积分
	/// <summary>
	/// Cell count; it must match the ten entries of position, and the hard-coded cellList indices
	/// go up to 9.
	/// </summary>
	private int allPlayerNum = 10;

	public UIScrollView infoView;			//滚动视图
	public UISprite[] lines;
	public GameObject award;
	public GameObject empty;
	public GameObject awardBK;

	/// <summary>
	/// Local position of each cell, by index: one cell at x -454 (tier 1), two at -273 (tier 2),
	/// three at -76 (tier 3) and four at 132 (tier 4), each column listed top to bottom.
	/// </summary>
	private Vector3[] position = new Vector3[]
	{
		new Vector3(-454, 20, 0),
		new Vector3(-273, 96, 0),
		new Vector3(-273, -48, 0),
		new Vector3(-76, 165, 0),
		new Vector3(-76, 36, 0),
		new Vector3(-76, -101, 0),
		new Vector3(132, 220, 0),
		new Vector3(132, 84, 0),
		new Vector3(132, -48, 0),
		new Vector3(132, -186, 0),
	};

	//第二个页面
	public GameObject playerInfoPanel;
	public UISlider hpSlider;
	public UILabel hpLabel;
	public UITexture enemyPic;
	public UILabel enemyName;
	public UILabel enemyLevel;
	public UILabel serverLabel;
	public UILabel battlePoint;
	public UILabel tipsLabel;
	public UIGrid enemyAwardGrid;
	private List<CastInfo> ememyAwardInfo;
	/// <summary>
	/// Set by ShowPlayerInfoPanel. GoOneChallenge reads mongoid and hpPrec from it, so a detail
	/// page must be opened before a challenge is sent.
	/// </summary>
	private MultiserverVieRewardEnemyInfo myEnrmyInfo;
	/// <summary>
	/// Pool of reward item objects for the opponent detail page. Entries are hidden and reused
	/// rather than destroyed, so the list only grows.
	/// </summary>
	private List<GameObject> enemyAwardList = new List<GameObject>();	//敌方奖励列表
	public GameObject nextProgress;

	//地三个页面
	public GameObject awardPanel;
	public UIGrid awardGrid;
	/// <summary>
	/// Pool of reward item objects for the round reward page, reused the same way as
	/// enemyAwardList.
	/// </summary>
	private List<GameObject> awardList = new List<GameObject>();
	public GameObject haveGot;
	public GameObject getAward;

	public UILabel txtLabel1;
	public UILabel txtLabel2;
	public UILabel txtLabel3;
	public UILabel txtLabel4;
	public UILabel txtLabel5;
	public UILabel txtLabel6;
	public UILabel txtLabel7;
	public UILabel txtLabel8;
	public UILabel txtLabel9;
	public UILabel txtLabel10;
	public UILabel txtLabel11;
	public UILabel txtLabel12;
	public UILabel txtLabel13;
	public UILabel txtLabel14;
	
	//倒计时
	private int countDownTime = 5;
	/// <summary>
	/// Time.time when the server acknowledged the state request; WaitResult measures both the reply
	/// and the timeout from this moment.
	/// </summary>
	private float sendMsgTime;

	/// <summary>
	/// Assigned only in UpdatePrefabInfo. The reward, next-round, buy and box methods all read
	/// curRound, enemyList and getawardList from it.
	/// </summary>
	private MultiserverVieRewardData myVieWeaponData;

	/// <summary>
	/// Starts on the board page. The cells are built once here, and Hide then cancels any polling
	/// and resets the receive flag before the base class hides the panel.
	/// </summary>
	public void Awake()
	{
		infoPanel.SetActive(true);
		awardPanel.SetActive(false);
		playerInfoPanel.SetActive(false);
		UpdatePanelInfo();
		instance = this;
		Hide();
	}

	/// <summary>
	/// Routes each network reply to its handler in this class, then fills the static labels with
	/// table text looked up by ID, some with a colon appended.
	/// </summary>
	public void Start(){
		NetworkManager.Instance.requestGetMultiserverVieReawardRoleData.OnTRCallBack = OnRequestGetMultiserverVieReawardRoleDataReply;	//请求对战信息返回
		NetworkManager.Instance.requestGetRoleShowInfo.OnTRCallBack = OnRequestGetRoleShowInfoVieReply;
		NetworkManager.Instance.requestBuyRefreshCount.OnTRCallBack = OnRefreshMsgReply;
		NetworkManager.Instance.requestGetStartViePVp.OnTRCallBack = OnRequestGetStartViePVp;
		NetworkManager.Instance.requestGetViePassReaward.OnTRCallBack = OnRequestGetViePassReawardReply;
		NetworkManager.Instance.requestGoNextPass.OnTRCallBack = OnRequestGoNextPassReply;
		NetworkManager.Instance.requestRefreshMVR.OnTRCallBack = OnRequestRefreshMVRReply;

		//初始化文本
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80493);
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80754);
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81585)+":1";
		txtLabel4.text =  DataTableManager.Instance.GetTxtDataByID(80811);
		txtLabel5.text =  DataTableManager.Instance.GetTxtDataByID(80812);
		txtLabel6.text =  DataTableManager.Instance.GetTxtDataByID(80813)+":";
		txtLabel7.text =  DataTableManager.Instance.GetTxtDataByID(80814);
		txtLabel8.text =  DataTableManager.Instance.GetTxtDataByID(80242)+":";
		txtLabel9.text =  DataTableManager.Instance.GetTxtDataByID(80815)+":";
		txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80697);
		txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80816);
		txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(80817);
		txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(80818)+":";
		txtLabel14.text = DataTableManager.Instance.GetTxtDataByID(81586);
	}

	/// <summary>
	/// Marks this panel as current in the main menu when one exists. The detail and reward pages
	/// are closed, and whatever board page state was left stays visible.
	/// </summary>
	public override void Show ()
	{
		if (MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.panelType = PANELTYPE.VieweaponPanel;
		}
		
		
	    awardPanel.SetActive(false);
        playerInfoPanel.SetActive(false);
		base.Show();
		// Each opening sends a new state request, so the board is redrawn from server data every
		// time instead of from cached data.
		RequestGetMultiserverVieReawardRoleData m = new RequestGetMultiserverVieReawardRoleData();	//请求对战玩家信息
		NetworkManager.Instance.requestGetMultiserverVieReawardRoleData.SendMessage(m);
	}

	//返回对战信息
	public void OnRequestGetMultiserverVieReawardRoleDataReply(RequestGetMultiserverVieReawardRoleDataReply reply)
	{
		// An "ok" result only confirms the request. WaitResult then polls every 0.1 s, starting at
		// once, for the flag that marks the data as received. "noOpen" shows a table message, and
		// any other result is shown as raw text.
		if(reply.result == "ok"){		//发送消息
			InvokeRepeating("WaitResult", 0, 0.1f);
			sendMsgTime = Time.time;
		}else if(reply.result == "noOpen"){		//么有开启
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80132), 0);
		}else{
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(reply.result, 0);
			}
		}
	}

	//判断是否返回数据
	private void WaitResult()
	{
		// Success needs the flag set and a receive time within countDownTime (5 s) of the
		// acknowledgement. For example, sent at 10.0 and received at 12.3 gives 2.3 <= 5, so
		// polling stops and the flag is cleared for the next request.
		if(Player.Instance.PPTL.vieWeaponflag != 0 && (Player.Instance.PPTL.receiveVieMsgTime - sendMsgTime) <= countDownTime)		//如果收到消息
		{
			CancelInvoke("WaitResult");
			Player.Instance.PPTL.vieWeaponflag = 0;
		}
		else if(Time.time - sendMsgTime >= countDownTime)		//如果超时
		{
			// At 5 s or more with no data, polling stops and the disconnect panel is shown. Hide
			// also cancels this poll.
			Debug.LogError("连接超时");
			if(ShowPanel.Inst)
			{
				ShowPanel.Inst.ShowBreakConnectPanel();
			}
			CancelInvoke("WaitResult");
		}
	}

	/// <summary>
	/// Runs its body only once, guarded by initPrefab. It creates the ten cells under the scroll
	/// view, puts cell i at position[i], and sets every cell to its empty look.
	/// </summary>
	public void UpdatePanelInfo()
	{
		if (!initPrefab)
		{
			for (int i = 0; i < allPlayerNum; ++i)//创建一类 预设
			{
				GameObject go = NGUITools.AddChild(infoView.gameObject,cellPrefab);
				if(go != null ){
					Transform trans = go.transform;
					// The position index is the cell index, so cell 0 is the single tier-1 slot
					// and cells 6 to 9 are the tier-4 column.
					trans.localPosition = position[i];
					VieWeaponPlayerInfo item = go.transform.FindChild("PlayerIcon").GetComponent<VieWeaponPlayerInfo>();
					if(item != null)
					{
						cellList.Add(item);
						// cellList[i] is expected to be the component just added, which holds
						// while each cell prefab has a PlayerIcon child carrying
						// VieWeaponPlayerInfo.
						cellList[i].gameObject.SetActive(true);
						cellList[i].UpdateNoPlayer();
					}
				}
			}
			// Every connector line starts with the Main_GuangTiao2 sprite; UpdatePrefabInfo
			// switches lines to Main_GuangTiao1 as cells are cleared.
			for(int i = 0; i < lines.Length; i++)
			{
				lines[i].spriteName = "Main_GuangTiao2";
			}
			initPrefab = true;
		}
    }

	/// <summary>
	/// Set once the cells exist, so later Awake-time or repeat calls of UpdatePanelInfo do nothing.
	/// </summary>
	private bool initPrefab = false;
	/// <summary>
	/// Board cells in layout order: index 0 is tier 1, 1–2 are tier 2, 3–5 are tier 3 and 6–9 are
	/// tier 4.
	/// </summary>
	private List<VieWeaponPlayerInfo> cellList = new List<VieWeaponPlayerInfo>();
	//获取服务器返回的沙场对战信息
	public void UpdateVieWeaponInfoList(MultiserverVieRewardData vieWeaponInfo)
	{
		// A null state is ignored. If VieWeaponManage is missing, an error is logged and nothing
		// is updated.
		if (vieWeaponInfo != null)
		{
			if (VieWeaponManage.instance == null)
			{
				Debug.LogError("VieWeaponManage Missing!");
				return;
			}

			VieWeaponManage.instance.vieWeaponInfo = vieWeaponInfo;//存储沙场信息
			VieWeaponManage.instance.initVieWeaponInfoList = true;		//可以初始化了
			// Remaining challenges = configured daily count − count used; for example 5 − 2 shows
			// "2".
			leftTimes.text = (GameConfigManager.gameConfig.multiServerVieForReward_PvP_Count - Player.Instance.PLAYERSAVEINFO.multiserver_vie_pk_count).ToString();//剩余次数
			nowProgress.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81506), vieWeaponInfo.curRound, 4);//当前进度
			viePoint.text = Player.Instance.PLAYERSAVEINFO.warcontribution.ToString();	//沙场积分
			
			//更新页面
			if(vieWeaponInfo.curRound == 4){
				nextProgress.SetActive(false);
			}else{
				nextProgress.SetActive(true);
			}
			// Order matters: UpdatePrefabInfo assigns myVieWeaponData, which updateAwardBox then
			// reads, and ShowWinEffect plays on cells that have already been redrawn.
			UpdateLeftTime();
			UpdatePrefabInfo();
			ShowWinEffect();
			updateAwardBox();
		}
	}
	
	//更新刷新按钮的状态
	public void UpdateLeftTime(){
		
		// Sets the free-refresh badge from today's refresh count: zero means the free refresh is
		// still unused, so the badge and the red-dot flag come on.
		VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
		int maxRefreshNum = vipAward.buyrefreshMultiserverVieCount;//最大重置次数
		long leftRefreshNum = maxRefreshNum - Player.Instance.GetdailyLimitTimes("refreshmultiserverviecount");//剩余重置次数
		if(Player.Instance.GetdailyLimitTimes("refreshmultiserverviecount") == 0){		//免费一次
			refreshFree.gameObject.SetActive(true);
			Player.Instance.PPTL.vieWeaponRed = 1;
		}else{
			// Once a refresh is used the red dot is cleared here, and updateAwardBox may turn it
			// back on when a round reward is waiting.
			Player.Instance.PPTL.vieWeaponRed = 0;
			updateAwardBox();
			refreshFree.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Redraws the board from VieWeaponManage's state and keeps a copy in myVieWeaponData for the
	/// other handlers.
	/// </summary>
	public void UpdatePrefabInfo(){//赋值
		MultiserverVieRewardData vieWeaponInfo = VieWeaponManage.instance.vieWeaponInfo;	//沙场详细信息
		myVieWeaponData = vieWeaponInfo;
		// Gathers the current-round enemies that matched a cell; the unlock pass below runs only
		// when all ten were found.
		List <MultiserverVieRewardEnemyInfo> testlist = new List <MultiserverVieRewardEnemyInfo> ();
		if(vieWeaponInfo != null){				//有相关信息
			// All lines are reset first, so a line set by the previous state does not stay lit
			// after a refresh.
			for(int i = 0; i < lines.Length; i++)
			{
				lines[i].spriteName = "Main_GuangTiao2";
			}
			
			// pos packs three digits: pos/100 is the round, pos/10%10 the tier (1–4) and pos%10
			// the slot in that tier. For example, 231 is round 2, tier 3, slot 1, which maps to
			// cellList[3]. Entries from other rounds are skipped.
			for(int j = 0; j < vieWeaponInfo.enemyList.Count; j++){//刷新对战信息
				if(vieWeaponInfo.enemyList[j].pos/100 != vieWeaponInfo.curRound){	//第几轮
					continue;
				}
				
				// Every matched cell is first drawn in its not-attackable state. A cleared enemy
				// (hpPrec 0) lights the lines leaving its cell, two per cell in tiers 1–3.
				if(vieWeaponInfo.enemyList[j].pos/10%10 == 1){	//第一层
					cellList[0].UpdateNoAttackInfo(vieWeaponInfo.enemyList[j]);
					testlist.Add(vieWeaponInfo.enemyList[j]);
					if(vieWeaponInfo.enemyList[j].hpPrec == 0){
						lines[0].spriteName = "Main_GuangTiao1";
						lines[1].spriteName = "Main_GuangTiao1";
					}
				}else if(vieWeaponInfo.enemyList[j].pos/10%10 == 2){//第二层
					if(vieWeaponInfo.enemyList[j].pos%10 == 1){
						cellList[1].UpdateNoAttackInfo(vieWeaponInfo.enemyList[j]);
						testlist.Add(vieWeaponInfo.enemyList[j]);
						if(vieWeaponInfo.enemyList[j].hpPrec == 0){
							lines[2].spriteName = "Main_GuangTiao1";
							lines[3].spriteName = "Main_GuangTiao1";
						}
					}else if(vieWeaponInfo.enemyList[j].pos%10 == 2){
						cellList[2].UpdateNoAttackInfo(vieWeaponInfo.enemyList[j]);
						testlist.Add(vieWeaponInfo.enemyList[j]);
						if(vieWeaponInfo.enemyList[j].hpPrec == 0){
							lines[4].spriteName = "Main_GuangTiao1";
							lines[5].spriteName = "Main_GuangTiao1";
						}
					}
				}else if(vieWeaponInfo.enemyList[j].pos/10%10 == 3){
					if(vieWeaponInfo.enemyList[j].pos%10 == 1){
						cellList[3].UpdateNoAttackInfo(vieWeaponInfo.enemyList[j]);
						testlist.Add(vieWeaponInfo.enemyList[j]);
						if(vieWeaponInfo.enemyList[j].hpPrec == 0){
							lines[6].spriteName = "Main_GuangTiao1";
							lines[7].spriteName = "Main_GuangTiao1";
						}
					}else if(vieWeaponInfo.enemyList[j].pos%10 == 2){
						cellList[4].UpdateNoAttackInfo(vieWeaponInfo.enemyList[j]);
						testlist.Add(vieWeaponInfo.enemyList[j]);
						if(vieWeaponInfo.enemyList[j].hpPrec == 0){
							lines[8].spriteName = "Main_GuangTiao1";
							lines[9].spriteName = "Main_GuangTiao1";
						}
					}else if(vieWeaponInfo.enemyList[j].pos%10 == 3){
						cellList[5].UpdateNoAttackInfo(vieWeaponInfo.enemyList[j]);
						testlist.Add(vieWeaponInfo.enemyList[j]);
						if(vieWeaponInfo.enemyList[j].hpPrec == 0){
							lines[10].spriteName = "Main_GuangTiao1";
							lines[11].spriteName = "Main_GuangTiao1";
						}
					}
				}else if(vieWeaponInfo.enemyList[j].pos/10%10 == 4){
					if(vieWeaponInfo.enemyList[j].pos%10 == 1){
						cellList[6].UpdateNoAttackInfo(vieWeaponInfo.enemyList[j]);
						testlist.Add(vieWeaponInfo.enemyList[j]);
						if(vieWeaponInfo.enemyList[j].hpPrec == 0){
							lines[12].spriteName = "Main_GuangTiao1";
							lines[14].spriteName = "Main_GuangTiao1";
						}
					}else if(vieWeaponInfo.enemyList[j].pos%10 == 2){
						cellList[7].UpdateNoAttackInfo(vieWeaponInfo.enemyList[j]);
						testlist.Add(vieWeaponInfo.enemyList[j]);
						if(vieWeaponInfo.enemyList[j].hpPrec == 0){
							lines[17].spriteName = "Main_GuangTiao1";
						}
					}else if(vieWeaponInfo.enemyList[j].pos%10 == 3){
						cellList[8].UpdateNoAttackInfo(vieWeaponInfo.enemyList[j]);
						testlist.Add(vieWeaponInfo.enemyList[j]);
						if(vieWeaponInfo.enemyList[j].hpPrec == 0){
							lines[16].spriteName = "Main_GuangTiao1";
						}
					}else if(vieWeaponInfo.enemyList[j].pos%10 == 4){
						cellList[9].UpdateNoAttackInfo(vieWeaponInfo.enemyList[j]);
						testlist.Add(vieWeaponInfo.enemyList[j]);
						if(vieWeaponInfo.enemyList[j].hpPrec == 0){
							lines[13].spriteName = "Main_GuangTiao1";
							lines[15].spriteName = "Main_GuangTiao1";
						}
					}
				}
			}
			// With fewer or more than ten matches, for example from incomplete data, cells stay
			// non-attackable and the unlock pass is skipped.
			if(testlist.Count != 10){
				return;
			}
			//排序

			testlist.Sort();
			// The tier-1 cell can always be attacked.
			cellList[0].UpdateAttackInfo(testlist[0]);
			// A cleared cell unlocks the two cells below it in the next tier. Tier 1 opens 1 and
			// 2. Tier 2 slot s opens cells 2+s and 3+s. Tier 3 slot s opens cells 5+s and 6+s.
			// Shared cells such as 4 and 7 can be opened by either parent, and a tier-4 clear
			// opens nothing.
			for(int i = 0; i < vieWeaponInfo.enemyList.Count; i++){
				if(vieWeaponInfo.enemyList[i].pos/100 != vieWeaponInfo.curRound){	//第几轮
					continue;
				}
				if(vieWeaponInfo.enemyList[i].pos/10%10 == 1){	//第一层
					if(vieWeaponInfo.enemyList[i].hpPrec == 0){
						cellList[1].UpdateAttackInfo(testlist[1]);
						cellList[2].UpdateAttackInfo(testlist[2]);
					}
				}else if(vieWeaponInfo.enemyList[i].pos/10%10 == 2){//第二层
					if(vieWeaponInfo.enemyList[i].pos%10 == 1){
						if(vieWeaponInfo.enemyList[i].hpPrec == 0){
							cellList[3].UpdateAttackInfo(testlist[3]);
							cellList[4].UpdateAttackInfo(testlist[4]);
						}
					}else if(vieWeaponInfo.enemyList[i].pos%10 == 2){
						if(vieWeaponInfo.enemyList[i].hpPrec == 0){
							cellList[4].UpdateAttackInfo(testlist[4]);
							cellList[5].UpdateAttackInfo(testlist[5]);
						}
					}
				}else if(vieWeaponInfo.enemyList[i].pos/10%10 == 3){
					if(vieWeaponInfo.enemyList[i].pos%10 == 1){
						if(vieWeaponInfo.enemyList[i].hpPrec == 0){
							cellList[6].UpdateAttackInfo(testlist[6]);
							cellList[7].UpdateAttackInfo(testlist[7]);
						}
					}else if(vieWeaponInfo.enemyList[i].pos%10 == 2){
						if(vieWeaponInfo.enemyList[i].hpPrec == 0){
							cellList[7].UpdateAttackInfo(testlist[7]);
							cellList[8].UpdateAttackInfo(testlist[8]);
						}
					}else if(vieWeaponInfo.enemyList[i].pos%10 == 3){
						if(vieWeaponInfo.enemyList[i].hpPrec == 0){
							cellList[8].UpdateAttackInfo(testlist[8]);
							cellList[9].UpdateAttackInfo(testlist[9]);
						}
					}
				}
			}
		}
	}
	
	//刷新奖励列表更新
	public void OnRequestGetRoleShowInfoVieReply(RequestGetRoleShowInfoReply reply)
	{
		// Only an "ok" reply updates the list; other results leave the previous items on screen.
		if (reply.result == "ok")
		{
			ememyAwardInfo = reply.showItemInfo;
			// All pooled items are hidden first, so entries from a previous opponent do not remain
			// when the new list is shorter.
			for (int k = 0; k < enemyAwardList.Count; k++)
			{
				enemyAwardList[k].SetActive(false);
			}
			int slot = 0;
			for (int i = 0; i < ememyAwardInfo.Count; i++)
			{
				int itemExcelID = 0;
				
				// The contribution currency has no item ID of its own, so it is shown with
				// CommonItemID.viePoint.
				if (ememyAwardInfo[i].castID == ItemCostType.WarContribution)
				{
					itemExcelID = CommonItemID.viePoint;
				}
				else
				{
					itemExcelID = ememyAwardInfo[i].castID;
				}
				
				int itemNum = ememyAwardInfo[i].castNum;
				// Entries with a nonpositive ID or count take no slot, so visible items stay
				// packed from slot 0.
				if (itemExcelID > 0 && itemNum > 0)
				{
					// A new item is created only when the pool is used up; for example, three
					// rewards with two pooled items create one.
					if (slot >= enemyAwardList.Count)	//列表初始化
					{
						GameObject go = Instantiate(showItem) as GameObject;
						enemyAwardGrid.AddChild(go.transform);
						go.transform.localScale = Vector3.one;
						enemyAwardList.Add(go);
					}
					
					ShowItemInfo info = enemyAwardList[slot].GetComponent<ShowItemInfo>();
					info.Init(itemExcelID, itemNum);
					enemyAwardList[slot].SetActive(true);
					slot++;
				}
			}
		}
	}
	//更新详细信息
	public void ShowPlayerInfoPanel(MultiserverVieRewardEnemyInfo enemyInfo)
	{
		// A null opponent shows a table notice and leaves the detail page closed.
		if(enemyInfo == null){
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81517), 0);
			}
            return;
		}
		myEnrmyInfo = enemyInfo;
		playerInfoPanel.SetActive(true);
		// hpPrec is a whole percentage: 45 gives a slider value of 0.45 and the label "45%".
		hpSlider.value = enemyInfo.hpPrec/100f;
		hpLabel.text = enemyInfo.hpPrec.ToString()+'%';
		enemyName.text = enemyInfo.name;
		enemyLevel.text = enemyInfo.level.ToString()+DataTableManager.Instance.GetTxtDataByID(80226);
		serverLabel.text = ServerID2Name(enemyInfo.serverid);
		//更新战力显示
		if(enemyInfo.battlePoint >= 1000000){
			long battlePointInTenThousands = enemyInfo.battlePoint/10000;
			battlePoint.text = battlePointInTenThousands.ToString()+DataTableManager.Instance.GetTxtDataByID(80224);
		}else{
			battlePoint.text = enemyInfo.battlePoint.ToString();
		}
		
		// The sex field is cast directly to ENUM_PROFESSION to choose the portrait with the
		// fashion ID.
		ENUM_PROFESSION pf = (ENUM_PROFESSION)enemyInfo.sex;
		enemyPic.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon (enemyInfo.fashionid, pf);	//设置头像
	}
	
	/// <summary>
	/// Looks up the server name in the login screen's server list. ID 0 gives a single space, and
	/// an ID not in the list logs an error and returns an empty string.
	/// </summary>
	private string ServerID2Name(int serverID)
	{
		ServerInfo myInfo = new ServerInfo();
		string serverName = string.Empty;
		List<Messages.ServerInfo> _serverInfos = Login_SelectServer.Instance.serverInfos;
		if(serverID != 0){
			myInfo = _serverInfos.Find((ServerInfo si)=>serverID == si.serverID);
			
			if (myInfo != null)
	        {
				serverName = myInfo.serverName;
	        }
	        else
	        {
	            Debug.LogError("找不到对应的服务器名称！");
	        }
		}else{
			serverName = " ";
		}
        return serverName;
	}

	public void HidePlayerInfoPanel()
	{
		playerInfoPanel.SetActive(false);
	}

	//显示奖励详细信息
	public void ShowAwardPanel()
	{
	    // Without stored battle state a notice is shown instead of the page.
	    if (myVieWeaponData == null && NoticePanel.Instance)
	    {
	        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81508),0);
            return;
	    }
		awardPanel.SetActive(true);
		// The reward ID shown is the current round number, so each round has one reward entry.
		UpdataAwardPanel(myVieWeaponData.curRound);
	}
	//更新奖励界面
	public void UpdataAwardPanel(int awardID)
	{
		// The claim button shows only after a win in the current round, and the already-claimed
		// mark replaces it when awardID appears in getawardList.
		haveGot.SetActive(false);
		
		bool isWin = false;
		// A round counts as won when any current-round tier-4 enemy has 0 hp; one of the four is
		// enough.
		for (int i = 0; i < myVieWeaponData.enemyList.Count; i++)
		{
			if (myVieWeaponData.enemyList[i].pos / 100 == myVieWeaponData.curRound && myVieWeaponData.enemyList[i].pos/10%10 == 4 && myVieWeaponData.enemyList[i].hpPrec == 0) {
				isWin = true;
			}
		}
		
		if(isWin){
			getAward.SetActive(true);
		}else{
			getAward.SetActive(false);
		}
		
		for(int i = 0; i < myVieWeaponData.getawardList.Count; i++){
			if(myVieWeaponData.getawardList[i] == awardID){
				haveGot.SetActive(true);
				getAward.SetActive(false);
				
			}
		}
		// Round reward, then drop bag, gives four item slots with min and max counts that are
		// shown side by side.
		WarVieReaward pvpReward = DataTableManager.Instance.GetWarVieReawardByID(awardID);
		DropBagData temp = DataTableManager.Instance.GetDropBagDataByID(pvpReward.passAwardDropID);
		int[] itemID = {temp.itemid0, temp.itemid1, temp.itemid2, temp.itemid3};
		int[] minNum = {temp.minnum0, temp.minnum1, temp.minnum2, temp.minnum3};
		int[] maxNum = {temp.maxnum0, temp.maxnum1, temp.maxnum2, temp.maxnum3};
		//奖励显示
		for (int k = 0; k < awardList.Count; k++)
		{
			awardList[k].SetActive(false);
		}
		int slot = 0;
		for (int i = 0; i < 4; i++)
		{
			int temID = itemID[i];
			int minCount = minNum[i];
			int maxCount = maxNum[i];
			// A slot is shown only with an ID above 0, a min of 0 or more and a max above 0. Shown
			// slots are packed into the pooled items in order.
			if(temID > 0 && minCount > -1 && maxCount > 0){
				if (slot >= awardList.Count)	//列表初始化
				{
					GameObject go = Instantiate(showItem) as GameObject;
					awardGrid.AddChild(go.transform);
					go.transform.localScale = Vector3.one;
					awardList.Add(go);
				}
				
				ShowItemInfo info = awardList[slot].GetComponent<ShowItemInfo>();
				// Item ID 11 is shown with the CommonItemID.viePoint icon. In both branches Init
				// is given −1 and the count text is then overwritten, as "min~max" (for example
				// "5~10") or a single number when min equals max.
				if(temID == 11){
					info.Init(CommonItemID.viePoint, -1);
					if(minCount != maxCount){
						info.num.text = minCount+"~"+maxCount;
					}else{
						info.num.text = minCount.ToString();
					}
				}else{
					info.Init(temID, -1);
					if(minCount != maxCount){
						info.num.text = minCount+"~"+maxCount;
					}else{
						info.num.text = minCount.ToString();
					}
				}
				awardList[slot].SetActive(true);
				slot++;
			}
		}
	}
	//请求领取通关奖励
	public void RequestGetViePassReaward(){//发送
		RequestGetViePassReaward msg = new RequestGetViePassReaward();
		// Claims the reward of the current round only.
		msg.passNum = myVieWeaponData.curRound;
		NetworkManager.Instance.requestGetViePassReaward.SendMessage(msg);
	}
	//通关奖励返回回调
	public void OnRequestGetViePassReawardReply(RequestGetViePassReawardReply reply){
		if(reply.result == "ok"){
			// The server's claimed list replaces the local one, so UpdataAwardPanel and
			// updateAwardBox below see the claim.
			myVieWeaponData.getawardList = reply.getRewardlist;		//刷新已领取奖励列表
			List<CastInfo> temp = new List<CastInfo>();
			temp = reply.updateItemInfo;
			// The reply carries new totals, not amounts gained. Each gain is the total minus the
			// current value, read before the value is overwritten. For example, money 1200 and a
			// reply of 1500 show +300 and then set money to 1500.
			for(int i = 0; i < temp.Count; i++){
				if(temp[i].castID == ItemCostType.Money){
					GetAwardPanel.Instance.SetItemToPanel(CommonItemID.money, temp[i].castNum - Player.Instance.MONEY);
					Player.Instance.SetMoney(temp[i].castNum);
				}else if(temp[i].castID == ItemCostType.WarContribution){
					int viePoint = Player.Instance.PLAYERSAVEINFO.warcontribution;
					GetAwardPanel.Instance.SetItemToPanel(CommonItemID.viePoint, temp[i].castNum - viePoint);
					Player.Instance.PLAYERSAVEINFO.warcontribution = temp[i].castNum;
				}else{
					// Ordinary items are added by the same difference between the new total and
					// the bag count.
					int itemNum = Player.Instance.GetItemNumByExcelID(temp[i].castID);
					Player.Instance.CreateAddItem(temp[i].castID, temp[i].castNum - itemNum);
					GetAwardPanel.Instance.SetItemToPanel(temp[i].castID, temp[i].castNum - itemNum);
				}
			}
			
			// The gain panel opens once after all entries are queued, then the reward page and box
			// are redrawn in their claimed state.
			GetAwardPanel.Instance.ShowAwardPanel();
			UpdataAwardPanel(myVieWeaponData.curRound);
			updateAwardBox();
		}else if(reply.result == "errorNoFinish"){	//未完成本轮挑战
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81510), 0);
		}else if(reply.result == "errorHaveGet"){	//已领取
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80248), 0);
		}else{
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(reply.result, 0);
			}
		}
		
	}
	//隐藏奖励详细信息
	public void HideAwardPanel()
	{
		awardPanel.SetActive(false);
	}
	//打开商店界面
	public void GoVieWeaponShop()
	{
		
		if (MainMenuPanel.Instance)
		{
			// The current panel type is saved before the shop opens, presumably so the screen can
			// be restored later.
			LogicManage.Instance.TempPanelType = MainMenuPanel.Instance.panelType;
			MainMenuPanel.Instance.ShowVieWeaponShopPanel();
		}
	}
	
	//请求挑战
	public void GoOneChallenge()//发送消息
	{
		// A full bag stops the challenge before any request is sent.
		if (Player.Instance.BagFull())
		{
			ShowPanel.Inst.ShowBagFullPanel();
			return;
		}
		
		// The opponent is the one last opened with ShowPlayerInfoPanel; its ID and current hp are
		// also stored in VieWeaponManage for the battle.
		RequestGetStartViePVp msg = new RequestGetStartViePVp();
		msg.roleid = myEnrmyInfo.mongoid;
		NetworkManager.Instance.requestGetStartViePVp.SendMessage(msg);
		
		if (VieWeaponManage.instance != null)
		{
			VieWeaponManage.instance.attackedPlayer = myEnrmyInfo;
			VieWeaponManage.instance.beAttackPlayerHP = myEnrmyInfo.hpPrec;
		}
	}
	//请求挑战返回
	public void OnRequestGetStartViePVp(RequestGetStartViePVpReply reply){
		if(reply.result == "ok"){
			
			// Both player records must already exist in VieWeaponManage; otherwise an error is
			// logged and the battle does not start.
			if (VieWeaponManage.instance == null || VieWeaponManage.instance.beattackPlayer == null || VieWeaponManage.instance.myPlayer == null)
			{
				Debug.LogError("沙场夺兵玩家信息丢失！");
				return;
			}
			PlayerSaveInfo mineInfo = Player.Instance.PLAYERSAVEINFO;
			VieWeaponManage.instance.myPlayer = mineInfo;
			
			PlayerSaveInfo beattackPlayerInfo = VieWeaponManage.instance.beattackPlayer;
			
			// The opponent's full save data comes as JSON and is read with JsonFx into a new
			// PlayerSaveInfo, replacing the stored one.
			beattackPlayerInfo = JsonReader.Deserialize<PlayerSaveInfo>(reply.beattackroleinfo);
			
			VieWeaponManage.instance.beattackPlayer = beattackPlayerInfo;
			
			// Sets the left speaker to this player and the right speaker to the opponent for the
			// battle scene.
			Player.Instance.TalkerNameL = Player.Instance.Name;
			Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
			Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();
				
			Player.Instance.TalkerNameR = beattackPlayerInfo.name;
			Player.Instance.TalkerProR = beattackPlayerInfo.sex;
			Player.Instance.TalkerFashionR = -1;
			
			// The first equipped item in the fashion slot gives the opponent's fashion; with none,
			// the value stays −1.
			for (int i = 0; i < beattackPlayerInfo.equipItems.Count; i++)
			{
				if (beattackPlayerInfo.equipItems[i].panelPos == (int)EQUIP_INDEX.Fashion)
				{
					Player.Instance.TalkerFashionR = beattackPlayerInfo.equipItems[i].id;
					break;
				}
			}
			
			// The scene type is set before the logic mode changes, so the new mode starts in the
			// VieWeapon scene setup.
			PKSceneManager.instance.SceneType = PKSceneType.VieWeapon;
			LogicManage.Instance.ChangeLogic(LOGICMODE.VieWeapon);
		}else if(reply.result == "errorPvPCount"){		//服务器对战次数已经使用完
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81511), 0);
			}
		}else if(reply.result == "errorEnemyInfo"){		//没有找到对应玩家
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80154), 0);
			}
		}else if(reply.result == "errorEnemyIsDead"){	//对方已经死亡
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80155), 0);
			}
		}else if(reply.result == "errorViePVPpos"){		//位置不合法
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80156), 0);
			}
		}else{
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(reply.result, 0);
			}
		}
	}
	
	//购买次数
	public void ShowBuyPanel(){
		
		// Without stored battle state a notice is shown and nothing is bought.
		if (myVieWeaponData == null && NoticePanel.Instance)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81508),0);
			return;
		}
		
		// Today's refresh count is compared with the VIP level's daily limit to decide between an
		// upgrade prompt and a purchase.
		long buyTimes = Player.Instance.GetdailyLimitTimes("refreshmultiserverviecount");//已购次数
			VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
			int maxRefreshNum = vipAward.buyrefreshMultiserverVieCount;//最大重置次数
			
			// At or over the limit, the player is pointed to a higher VIP level when one gives
			// more refreshes.
			if(buyTimes >= maxRefreshNum){		//次数不足提示充值
				//遍历vip字段提醒玩家充值
				int nextVipLevel = -1;
				int nextTimes = 0;
				int needMoreMoney = 0;
				// Scans VIP levels from the next one up to 15 and stops at the first with a higher
				// limit, reporting its level, the VIP exp still needed and its count. For example,
				// level 3 with limit 1 and level 5 with limit 2 gives level 5.
				for(int i = Player.Instance.VipLevel+1; i <= 15; i++){
					VIPAward newVipAward = DataTableManager.Instance.GetVipDataByLevel(i);
					if(newVipAward.buyrefreshMultiserverVieCount > vipAward.buyrefreshMultiserverVieCount){
						nextVipLevel = i;
						nextTimes = newVipAward.buyrefreshMultiserverVieCount;
						needMoreMoney = newVipAward.needExp - Player.Instance.VipExp;
						break;
					}
				}
				// With no higher level found, a table notice is shown instead of the pay prompt.
				if(nextVipLevel != -1)
				{
					if(ShowPanel.Inst)
					{
						//您的VIP等级不足！提升到VIP<color=#008000ff>{0}</color>（还差<color=#008000ff>{1}</color>）即可每日额外购买<color=#008000ff>{2}</color>次沙场夺兵次数！
						ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(81394), nextVipLevel, needMoreMoney, nextTimes));
					}
				}
				else
				{
					NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81395), 0);
				}
				
			}else{
				//计算购买价格
				int cost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.vieWeapon, buyTimes);		//需要花费
				// The price depends on how many refreshes were already bought today. Too little
				// gold opens the top-up panel; otherwise the confirm panel gets the price and the
				// count left (limit − bought).
				if(Player.Instance.GOLD < cost){
					if(ShowPanel.Inst)
					{
						ShowPanel.Inst.ShowGoToPayPanel();
					}
				}else{
					int tempCost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.vieWeapon, buyTimes);	//一次需要花费
					ShowPanel.Inst.ShowBuyVieWeaponMakeSurePanel(cost, maxRefreshNum-buyTimes);
				}
			}
	}
	
	//判定刷新按钮按下
	public void SendRefreshMsg()
	{
		// Starts the refresh chain: buy a refresh, then on success request the refresh itself,
		// then on success fetch the new state.
		RequestBuyRefreshCount RefreshMsg = new RequestBuyRefreshCount();
		NetworkManager.Instance.requestBuyRefreshCount.SendMessage(RefreshMsg);
	}
	//发送购买刷新
	public void OnRefreshMsgReply(RequestBuyRefreshCountReply reply)
	{
		if(reply.result == "ok"){												//刷新次数
			// On success the purchase count and gold come from the server, then the refresh itself
			// is requested.
			Player.Instance.SetdailyLimitTimes("buymultiserverviecount", reply.buycount);		//刷新购买次数
			Player.Instance.SetGold(reply.gold);					//获得金块
			
			RequestRefreshMVR();
		}else if(reply.result == "errorVipLevel"){						
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81513), 0);
			}
		}else if(reply.result == "errorBuyCount"){						//已经使用了刷新
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81514), 0);
			}
		}else if(reply.result == "errorNoGold"){						//刷新失败
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940), 0);
			
			}
		}else{
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(reply.result, 0);
			}
		}
	}
	
	/// <summary>
	/// Asks the server to refresh the board; OnRequestRefreshMVRReply handles the result.
	/// </summary>
	public void RequestRefreshMVR(){
		RequestRefreshMVR mvr = new RequestRefreshMVR();
		NetworkManager.Instance.requestRefreshMVR.SendMessage(mvr);
	}
	
	public void OnRequestRefreshMVRReply(RequestRefreshMVRReply reply){
		if(reply.result == "ok"){		//更新服务器夺兵对战信息
			// Today's refresh count and the challenge count come from the server before
			// UpdateLeftTime redraws the badge from them.
			Player.Instance.SetdailyLimitTimes("refreshmultiserverviecount", reply.refreshtime);
			Player.Instance.PLAYERSAVEINFO.multiserver_vie_pk_count = reply.viepktime;	//夺兵挑战次数
			UpdateLeftTime();
			//同步对方信息
			RequestGetMultiserverVieReawardRoleData m = new RequestGetMultiserverVieReawardRoleData();	//请求对战玩家信息
			// The board is fetched again through the same path Show uses, so the new opponents
			// appear after polling.
			NetworkManager.Instance.requestGetMultiserverVieReawardRoleData.SendMessage(m);
		}else if(reply.result == "errorVipLevel"){		//vip等级不达标
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81513), 0);
			}
		}else if(reply.result == "errorRefreshCount"){	//刷新次数不足
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81515), 0);
			}
		}else{
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(reply.result, 0);
			}
		}
	}
	//进入下一轮
	public void GoToNextProgress(){
		// Moving on needs stored state, a win in the current round and its reward claimed. Both
		// checks show the same table text.
		if (myVieWeaponData == null && NoticePanel.Instance)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81508), 0);
            return;
		}
		
		// Same win rule as UpdataAwardPanel: any current-round tier-4 enemy at 0 hp.
		bool isWin = false;
		for (int i = 0; i < myVieWeaponData.enemyList.Count; i++)
		{
			if (myVieWeaponData.enemyList[i].pos/100 == myVieWeaponData.curRound && myVieWeaponData.enemyList[i].pos/10%10 == 4 && myVieWeaponData.enemyList[i].hpPrec == 0) {
				isWin = true;
			}
		}
		if(!isWin && NoticePanel.Instance){	//胜利才能进入下一轮
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81516), 0);
			return;
		}
		
		bool isHaveGetAward = false;
		for(int i = 0; i < myVieWeaponData.getawardList.Count; i++){
			if(myVieWeaponData.getawardList[i] == myVieWeaponData.curRound){
				isHaveGetAward = true;
			}
		}
		if(!isHaveGetAward && NoticePanel.Instance){	//领取奖励后才能进入下一轮
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81516), 0);
			return;
		}
		// The server checks the same conditions again and answers through
		// OnRequestGoNextPassReply.
		RequestGoNextPass go = new RequestGoNextPass();
		NetworkManager.Instance.requestGoNextPass.SendMessage(go);
	}
	
	public void OnRequestGoNextPassReply(RequestGoNextPassReply reply){
		if(reply.result == "ok"){		//下一轮成功，更新信息
			RequestGetMultiserverVieReawardRoleData m = new RequestGetMultiserverVieReawardRoleData();	//请求对战玩家信息
			NetworkManager.Instance.requestGetMultiserverVieReawardRoleData.SendMessage(m);
			// The new round's state is requested while the effect plays on every cell.
			ShowNextEffect();
		}else if(reply.result == "errorNoFinish"){		//未挑战本轮
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81516), 0);
			}
		}else if(reply.result == "errorNoGetAward"){	//未领取相关奖励
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81516), 0);
			}
		}else{
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(reply.result, 0);
			}
		}
	}
	//打开规则界面
	public void ShowRule()
	{
		if (RuleTextPanel.Instance != null)
		{
			// Rule text 165 is the entry for this screen.
			RuleTextPanel.Instance.Show(165);
		}
	}
	
	//更新宝箱红点
	public void updateAwardBox()
	{
		if (myVieWeaponData == null && NoticePanel.Instance)
		{
            return;
		}
		
	    // The reward box has three states: round not won, won but not claimed (box lit with its
	    // red dot), and claimed (box empty with the next-round dot).
	    bool isWin = false;
		for (int i = 0; i < myVieWeaponData.enemyList.Count; i++)
		{
			if (myVieWeaponData.enemyList[i].pos / 100 == myVieWeaponData.curRound && myVieWeaponData.enemyList[i].pos/10%10 == 4 && myVieWeaponData.enemyList[i].hpPrec == 0) {
				isWin = true;
			}
		}
		
		// Before a win, the global red dot only follows whether the free refresh is still unused.
		if(!isWin){		//本轮未挑战完毕
			award.gameObject.SetActive(true);
			awardBK.SetActive(false);
			empty.SetActive(false);
			awardFlag.gameObject.SetActive(false);
			nextProFlag.gameObject.SetActive(false);
			
			if(Player.Instance.GetdailyLimitTimes("refreshmultiserverviecount") == 0){		//免费一次
				Player.Instance.PPTL.vieWeaponRed = 1;
			}else{
				Player.Instance.PPTL.vieWeaponRed = 0;
			}
		}else{
			// After a win the red dot stays on whether or not the reward is claimed.
			award.gameObject.SetActive(true);
			awardBK.SetActive(true);
			empty.SetActive(false);
			awardFlag.gameObject.SetActive(true);
			nextProFlag.gameObject.SetActive(false);
			Player.Instance.PPTL.vieWeaponRed = 1;
			// A claimed reward for the current round turns the box into the empty state and moves
			// the dot to the next-round button.
			for(int i = 0; i < myVieWeaponData.getawardList.Count; i++){
				if(myVieWeaponData.getawardList[i] == myVieWeaponData.curRound){
					award.gameObject.SetActive(false);
					empty.SetActive(true);
					awardFlag.gameObject.SetActive(false);
					nextProFlag.gameObject.SetActive(true);
				}
			}
		}
	}
	//玩家胜利，下一轮对战播放特效
	public void ShowNextEffect(){
		// Plays on all allPlayerNum cells, so cellList must hold ten entries.
		for(int i = 0; i < allPlayerNum; i++){
			cellList[i].ShowEffect();
		}
	}
	//玩家胜利，对应位置播放特效
	public void ShowWinEffect(){
		// Zero means no pending win. Any other value is a pos code of the cell just beaten.
		if(VieWeaponManage.instance.vieWeaponEnemyPos == 0){
			return;
		}
		// The cells lit are the same two that UpdatePrefabInfo unlocks for a cleared cell: pos 132
		// (tier 3, slot 2) lights cells 7 and 8. Tier-4 codes light nothing.
		int tempPos = VieWeaponManage.instance.vieWeaponEnemyPos;
		if(tempPos/10%10 == 1){
			cellList[1].ShowEffect();
			cellList[2].ShowEffect();
		}else if(tempPos/10%10 == 2){
			if(tempPos%10 == 1){
				cellList[3].ShowEffect();
				cellList[4].ShowEffect();
			}else if(tempPos%10 == 2){
				cellList[4].ShowEffect();
				cellList[5].ShowEffect();
			}
		}else if(tempPos/10%10 == 3){
			if(tempPos%10 == 1){
				cellList[6].ShowEffect();
				cellList[7].ShowEffect();
			}else if(tempPos%10 == 2){
				cellList[7].ShowEffect();
				cellList[8].ShowEffect();
			}else if(tempPos%10 == 3){
				cellList[8].ShowEffect();
				cellList[9].ShowEffect();
			}
		}
		
		// Cleared so the same win is not played again on the next redraw.
		VieWeaponManage.instance.vieWeaponEnemyPos = 0;
	}
	
	/// <summary>
	/// Hide this instance.
	/// </summary>
	public override void Hide()
	{
		// Stops any pending poll, so a timeout cannot show the disconnect panel after the panel
		// closes.
		CancelInvoke("WaitResult");
		// Clears the receive flag, so an old reply cannot end the next poll early.
		Player.Instance.PPTL.vieWeaponflag = 0;
		base.Hide();
	}
	
}
