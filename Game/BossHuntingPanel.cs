/*
 * Drives the daily boss-hunting activity screen from server time and the player's hunting reply.
 * Each frame, Update puts the clock into the hunting window or the settlement window, asks for
 * fresh hunting info when that phase changes, and refreshes the hunting-times flag.
 * UpdatePanelInfo fills either the boss panel or the result panel from
 * Player.Instance.PPTL.BHPReply. HuntingTimesRecover runs once a second and adds hunting times on
 * a fixed interval. StartBossHunting and BuyHuntingTimes check remaining and bought counts before
 * they send requests. Their network replies come back to RequestBossBuntingReply and
 * BuyHuntingTimesReply.
 */
using UnityEngine;
using Messages;

public class BossHuntingPanel : PanelCommon {

	private static BossHuntingPanel instance;

	//声望Panel
	public GameObject bossPanel;
	//已获得声望
	public UILabel bMyRenown;
	//最高击杀记录
	public UILabel bHighestKill;
	//声望汇总
	public UILabel bMyRenownSum;
	//军团排名
	public UILabel bTeamRanking;
	//剩余狩猎次数
	public UILabel huntingTimes;
	//狩猎次数恢复
	public UILabel timesRecover;
	//boss头像
	public UITexture bossIcon;
	//boss名称
	public UILabel bossName;
	//boss血量
	public UILabel bossHpNum;
	//boss血条进度
	public UISlider bossHp;

	//声望最终结算Panel
	public GameObject resultPanel;
	//我的声望
	public UILabel rMyRenown;
	//最高击杀记录
	public UILabel rHighestKill;
	//声望排名
	public UILabel rTeamRanking;
	//狩猎介绍，声望汇总，当前狩猎次数，恢复，军团排名，历史纪录，军团
	public UILabel txtLabel1, txtLabel2, txtLabel3, txtLabel4, txtLabel5, txtLabel6, txtLabel7, txtLabel8, txtLabel9, txtLabel10, txtLabel11;

	//奖励按钮的小红点
	public GameObject awardButtonFlag;
	//狩猎次数小红点
	public GameObject huntingTimesFlag;


	//计时器显示
	System.Text.StringBuilder sbHours = new System.Text.StringBuilder();
	/// <summary>
	/// These builders, with sbHours above, are emptied by setting Length to 0 and refilled every
	/// second by HuntingTimesRecover to build the countdown text.
	/// </summary>
	System.Text.StringBuilder sbMin = new System.Text.StringBuilder();
	System.Text.StringBuilder sbSec = new System.Text.StringBuilder();
	System.Text.StringBuilder sbTime = new System.Text.StringBuilder();

	//击杀boss获得声望和最高记录，等下要显示的
	string resultName;//击杀boss记录文本
	int resultRanking;//声望排名

	/// <summary>
	/// Start of the current recovery interval. Awake sets it to today at the configured begin hour,
	/// and HuntingTimesRecover moves it forward one interval per recovered time.
	/// </summary>
	System.DateTime useTime;
	/// <summary>
	/// Length of one recovery interval in minutes, read from config.
	/// </summary>
	int timesadd;
	long bossHpCostSum;//已经狩猎的BOSS霸总血量
	/// <summary>
	/// Number of times bought today, as last read. BuyHuntingTimesReply writes timesbuy + 1 back,
	/// so it must be read before a purchase is sent.
	/// </summary>
	long timesbuy;
	long canHuntingNum;//可狩猎数量，狩猎次数可能会变（vip等级提升，或者恢復剩余次数），
	//0处于未开启状态，1处于可以狩猎状态，2处于结算状态
	int activityState;
	int oldState;

	public static BossHuntingPanel Instance{
		get{
			return instance;
		}
	}

	/// <summary>
	/// Only the first instance becomes the singleton; any later copy destroys its own GameObject.
	/// The recovery clock starts from today's begin hour on the server clock, and the panel starts
	/// hidden.
	/// </summary>
	void Awake(){
		if(instance == null){
			instance = this;
			
			resultName = DataTableManager.Instance.GetTxtDataByID (80990);
			System.DateTime serverNow = ServersTimeManage.Instance.GetCurServersTime();
			useTime = new System.DateTime(serverNow.Year,serverNow.Month, serverNow.Day,GameConfigManager.gameConfig.bosshunting_begintime,0,0);
			
			timesadd = GameConfigManager.gameConfig.bosshunting_addtime;

			Hide ();
		}else{
			Destroy(this.gameObject);
		}
	}

	void Start(){
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80813) + ":";
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80785) + ":";
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80786) + ":";
		txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80787) + ":";
		txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80788) + ":";
		txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80789);
		txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80790)+":";
		txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80786) + ":";
		txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(80787) + ":";
		txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80791);
		txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80493);

		// Resets the player's base hunting count to the configured number, starts the one-second
		// recovery tick, and hooks both network replies to this panel.
		Player.Instance.PPTL.BHPHutingNum = GameConfigManager.gameConfig.bosshunting_huntnum;
		InvokeRepeating ("HuntingTimesRecover", 0, 1);

		NetworkManager.Instance.requestBossHunting.OnTRCallBack = RequestBossBuntingReply;
		NetworkManager.Instance.BuyHuntingTimes.OnTRCallBack = BuyHuntingTimesReply;
	}

	/// <summary>
	/// HuntingTimesRecover cancels itself outside hunting hours, so the tick is restarted here
	/// whenever hunting hours return.
	/// </summary>
	void Update(){
		if(isBossHunting()){
			activityState = 0;
			if(!IsInvoking("HuntingTimesRecover")){
				InvokeRepeating ("HuntingTimesRecover", 0, 1);
			}
		}else if(isHuntingResult()){
			activityState = 1;
		}
		if(oldState != activityState){
			Player.Instance.GetHuntingInfo();
			oldState = activityState;
		}

		if(HuntingTimes() > 0){
			huntingTimesFlag.SetActive(true);
		}else{
			huntingTimesFlag.SetActive(false);
		}
	}

	/// <summary>
	/// Hunting Times 剩余可狩猎的数量
	/// </summary>
	public long HuntingTimes(){
		if(Player.Instance != null){
			// Remaining = base count + bought today - used today. For example, 10 + 2 - 5 gives 7.
			canHuntingNum =  Player.Instance.PPTL.BHPHutingNum + Player.Instance.GetdailyLimitTimes("dailyBuyBossHunting") - Player.Instance.GetdailyLimitTimes("dailyBossHunting");
			return canHuntingNum;
		}
		return 0;
	}

	//重写show实现
	public override void Show ()
	{
		if(MainMenuPanel.Instance != null){
			MainMenuPanel.Instance.panelType = PANELTYPE.BossHuntingPanel;
		}

		// Fetches fresh hunting info each time the panel opens. Lucky items kept from the last
		// fight are shown once and then cleared.
		Player.Instance.GetHuntingInfo ();

		//没战斗回来的时候，面板显示一次获得的物品
		if(BossHuntingManage.instance.luckyItems != null){
			GetAwardPanel.Instance.SetItemToPanel(BossHuntingManage.instance.luckyItems.id,BossHuntingManage.instance.luckyItems.num);
			GetAwardPanel.Instance.ShowAwardPanel();
			//战斗回来调用一次即可
			BossHuntingManage.instance.luckyItems = null;
		}
		base.Show ();
	}

	/// <summary>
	/// Updates the boss hunting panel. 当活动开启时显示
	/// </summary>
	public void UpdateBossHuntingPanel(){
		// With no hunting reply, a notice is shown and the player is sent back to the activity
		// panel. Otherwise both state fields are set to the same value, so Update does not fetch
		// the info again right away.
		if(Player.Instance.PPTL.BHPReply != null){
			if(isBossHunting()){
				activityState = 0;
				oldState = 0;
			}else{
				activityState = 1;
				oldState = 1;
			}
			UpdatePanelInfo();
		}else{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80991),0);
			Hide();
			if(ShowPanel.Inst)
				ShowPanel.Inst.ShowActivityPanel();
		}
	}

	public void UpdatePanelInfo (){
		if(isBossHunting()){
			bossPanel.SetActive(true);
			resultPanel.SetActive(false);
			string ranking = string.Empty;
			// A rank appears only when it is between 1 and the number of ranks that earn an award.
			// A rank of 0, or one past that limit, shows the fallback text instead.
			if(Player.Instance.PPTL.BHPReply.pointrank > 0 && Player.Instance.PPTL.BHPReply.pointrank <= GameConfigManager.gameConfig.bosshunting_pointaward_num){
				ranking = "（" + DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.PPTL.BHPReply.pointrank + DataTableManager.Instance.GetTxtDataByID(80089) + "）";
			}else{
				ranking = "（" + DataTableManager.Instance.GetTxtDataByID(80769) + "）";
			}
			bMyRenown.text = Player.Instance.PPTL.BHPReply.pointmax + ranking;

			//最高记录排名
			string rankingb = string.Empty;
			if(Player.Instance.PPTL.BHPReply.levelrank > 0 && Player.Instance.PPTL.BHPReply.levelrank <= GameConfigManager.gameConfig.bosshunting_levelaward_num){
				rankingb = "（" + DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.PPTL.BHPReply.levelrank + DataTableManager.Instance.GetTxtDataByID(80089) + "）";
			}else{
				rankingb = "（" + DataTableManager.Instance.GetTxtDataByID(80769) + "）";
			}
			bHighestKill.text = resultName + Player.Instance.PPTL.BHPReply.levelmax + DataTableManager.Instance.GetTxtDataByID(80226) + rankingb;

			//军团排名
			string tRanking = DataTableManager.Instance.GetTxtDataByID(80993);
			// An army rank of 0 and a positive rank each get their own text. A negative rank keeps
			// the default text 80993.
			if(Player.Instance.PPTL.BHPReply.armyBossRank == 0){
				tRanking = DataTableManager.Instance.GetTxtDataByID(80769);
			}else if(Player.Instance.PPTL.BHPReply.armyBossRank > 0){
				tRanking = DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.PPTL.BHPReply.armyBossRank + DataTableManager.Instance.GetTxtDataByID(80089);
			}
			bTeamRanking.text = tRanking;

			//boss信息设置
			int maxLevel = GameConfigManager.gameConfig.bosshunting_bosslevel_max;
			// The boss shown is the next level, levelmax + 1, with its remaining HP. For example,
			// bossHP 1000 and costhp 250 give a bar value of 0.75 and the label "750/1000". At or
			// past the maximum level, the top boss is shown with an empty bar.
			if(Player.Instance.PPTL.BHPReply.levelmax < maxLevel){
				BossHuntingData bossData = DataTableManager.Instance.GetBossHuntedDataByID(Player.Instance.PPTL.BHPReply.levelmax + 1);
				bossName.text = resultName + (Player.Instance.PPTL.BHPReply.levelmax + 1) + DataTableManager.Instance.GetTxtDataByID(80226);
				bossHp.value = (float)(bossData.bossHP - Player.Instance.PPTL.BHPReply.costhp) / (float)bossData.bossHP;
				bossHpNum.text = (bossData.bossHP - Player.Instance.PPTL.BHPReply.costhp)+ "/" + bossData.bossHP;
			}else{
				BossHuntingData bossData = DataTableManager.Instance.GetBossHuntedDataByID(maxLevel);
				bossName.text = resultName + maxLevel + DataTableManager.Instance.GetTxtDataByID(80226);
				bossHp.value = 0;
				bossHpNum.text =  "0" + "/" + bossData.bossHP;
			}

			canHuntingNum =  Player.Instance.PPTL.BHPHutingNum + Player.Instance.GetdailyLimitTimes("dailyBuyBossHunting") - Player.Instance.GetdailyLimitTimes("dailyBossHunting");
			huntingTimes.text = canHuntingNum.ToString();

		}else if(isHuntingResult()){
			bossPanel.SetActive(false);
			resultPanel.SetActive(true);
			string ranking = string.Empty;
			if(Player.Instance.PPTL.BHPReply.pointrank > 0 && Player.Instance.PPTL.BHPReply.pointrank <= GameConfigManager.gameConfig.bosshunting_pointaward_num){
				ranking = "（" + DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.PPTL.BHPReply.pointrank + DataTableManager.Instance.GetTxtDataByID(80089) + "）";
			}else{
				ranking = "（" + DataTableManager.Instance.GetTxtDataByID(80769) + "）";
			}
			rMyRenown.text = Player.Instance.PPTL.BHPReply.pointmax + ranking;

			//最高记录排名
			string rankingb = string.Empty;
			if(Player.Instance.PPTL.BHPReply.levelrank > 0 && Player.Instance.PPTL.BHPReply.levelrank <= GameConfigManager.gameConfig.bosshunting_levelaward_num){
				rankingb = "（" + DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.PPTL.BHPReply.levelrank + DataTableManager.Instance.GetTxtDataByID(80089) + "）";
			}else{
				rankingb = "（" + DataTableManager.Instance.GetTxtDataByID(80769) + "）";
			}
			rHighestKill.text = resultName + Player.Instance.PPTL.BHPReply.levelmax + rankingb;
			
			//军团排名
			string tRanking = DataTableManager.Instance.GetTxtDataByID(80993);
			if(Player.Instance.PPTL.BHPReply.armyBossRank == 0){
				tRanking = DataTableManager.Instance.GetTxtDataByID(80769);
			}else if(Player.Instance.PPTL.BHPReply.armyBossRank > 0){
				tRanking = DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.PPTL.BHPReply.armyBossRank + DataTableManager.Instance.GetTxtDataByID(80089);
			}
			rTeamRanking.text = tRanking;
		}else//当超出结算时间
		{
			bossPanel.SetActive(false);
			resultPanel.SetActive(false);
			if(NoticePanel.Instance)
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80130), 0);
			if(ShowPanel.Inst)
				ShowPanel.Inst.ShowActivityPanel();
		}
		// This runs in every phase. Total damage = costhp on the current boss + full HP of each
		// cleared level from 1 to levelmax. For example, levelmax 2 with HP 1000 and 2000, plus
		// costhp 250, gives 3250.
		bossHpCostSum = Player.Instance.PPTL.BHPReply.costhp;
		for(int i = Player.Instance.PPTL.BHPReply.levelmax; i > 0; i--){
			BossHuntingData bossData = DataTableManager.Instance.GetBossHuntedDataByID(i);
			bossHpCostSum += bossData.bossHP;
		}
		Player.Instance.PPTL.BHPBossCostSum = bossHpCostSum;

		// Integer division by the configured point factor. For example, 3250 / 100 gives 32
		// renown, and the remainder is dropped.
		int bossAwardRen = (int)(bossHpCostSum / GameConfigManager.gameConfig.bosshunting_pointfix);
		bMyRenownSum.text = bossAwardRen.ToString();

		UpdateButtonFlag();
	}

	/// <summary>
	/// The red dot is shown when either type of boss award can be claimed, and hidden when there is
	/// no player.
	/// </summary>
	public void UpdateButtonFlag(){
		if(Player.Instance != null){
			if(Player.Instance.CanGetBossRAward() || Player.Instance.CanGetBossKAward()){
				awardButtonFlag.SetActive(true);
			}else{
				awardButtonFlag.SetActive(false);
			}
		}else{
			awardButtonFlag.SetActive(false);
		}
	}

	#region 显示Panel

	private void HuntingTimesRecover(){
		if(isBossHunting()){
			//当出来计时器之前计数大于补充的次数时不回复
			canHuntingNum =  Player.Instance.PPTL.BHPHutingNum + Player.Instance.GetdailyLimitTimes("dailyBuyBossHunting") - Player.Instance.GetdailyLimitTimes("dailyBossHunting");
			// Times are recovered only while the remaining count is below 15. At 15 or more, the
			// countdown shows zeros.
			if(canHuntingNum < 15){
				System.DateTime curTime = ServersTimeManage.Instance.GetCurServersTime();
				System.TimeSpan ts = (curTime - useTime);
				// Seconds left in the current interval. For example, with a 30-minute interval, a
				// begin time of 20:00 and the time now 20:45, the result is 1800 - 2700 = -900.
				// The loop then adds one time, brings this to 900, and moves useTime to 20:30, so
				// the display reads 00:15:00.
				int leftSeconds = timesadd*60 - (int)ts.TotalSeconds;
				while(leftSeconds <= 0){
					if(canHuntingNum < 15){
						Player.Instance.PPTL.BHPHutingNum ++;
						canHuntingNum ++;
					}
					leftSeconds += timesadd*60;
					// When adding the interval would reach minute 60 or more, useTime snaps to the
					// start of the next hour instead of keeping the extra minutes. The date is
					// taken from the current server day.
					if(useTime.Minute + timesadd >= 60){
						useTime = new System.DateTime(curTime.Year,curTime.Month, curTime.Day, useTime.Hour, 0, 0) + new System.TimeSpan(1,0,0);
					}else{
						useTime = new System.DateTime(curTime.Year,curTime.Month, curTime.Day, useTime.Hour, useTime.Minute, 0) + new System.TimeSpan(0,timesadd,0);
					}
				}
				ts = System.TimeSpan.FromSeconds(leftSeconds);
				// Each part is padded to two digits before it is put into the countdown format
				// text 80324.
				if(ts.Hours < 10){
					sbHours.Length = 0;
					sbHours.AppendFormat("0{0}",ts.Hours);
				}else{
					sbHours.Length = 0;
					sbHours.Append(ts.Hours);
				}
				if(ts.Minutes < 10){
					sbMin.Length = 0;
					sbMin.AppendFormat("0{0}",ts.Minutes);
				}else{
					sbMin.Length = 0;
					sbMin.Append(ts.Minutes);
				}
				if(ts.Seconds < 10){
					sbSec.Length = 0;
					sbSec.AppendFormat("0{0}",ts.Seconds);
				}else{
					sbSec.Length = 0;
					sbSec.Append(ts.Seconds);
				}
				sbTime.Length = 0;
				sbTime.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80324),sbHours,sbMin,sbSec);
				timesRecover.text = sbTime.ToString();

				// Recomputed after the loop, because the loop may have raised the base count.
				canHuntingNum =  Player.Instance.PPTL.BHPHutingNum + Player.Instance.GetdailyLimitTimes("dailyBuyBossHunting") - Player.Instance.GetdailyLimitTimes("dailyBossHunting");
				huntingTimes.text = canHuntingNum.ToString();
			}else{
				timesRecover.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80324),"00","00","00");
			}
		}else{
			// Outside hunting hours the tick stops. Update starts it again when hunting hours
			// return.
			CancelInvoke("HuntingTimesRecover");
		}
	}
	#endregion


	#region 参与活动相关操作
	/// <summary>
	/// Requests the boss hunting.
	/// </summary>
	public void RequestBossHunting(){
		Messages.RequestBossHuntingMsg msg = new Messages.RequestBossHuntingMsg ();
		NetworkManager.Instance.requestBossHunting.SendMessage (msg);
	}

	/// <summary>
	/// On "ok", the token, the award items and the boss level (the next level, capped at the
	/// maximum) are handed to BossHuntingManage before the game switches into the boss-hunting
	/// logic. Results that are not listed here are ignored.
	/// </summary>
	public void RequestBossBuntingReply(Messages.RequestBossHuntingMsgReply reply){
		if(reply.result == "ok"){
			int maxLevel = GameConfigManager.gameConfig.bosshunting_bosslevel_max;
		BossHuntingManage.instance.token = reply.token;
			BossHuntingManage.instance.bosslevel = Player.Instance.PPTL.BHPReply.levelmax >= maxLevel ? maxLevel : Player.Instance.PPTL.BHPReply.levelmax + 1;
		BossHuntingManage.instance.iteminfo = reply.award;
		PKSceneManager.instance.SceneType = PKSceneType.BossHunting;
		LogicManage.Instance.ChangeLogic(LOGICMODE.BossHunting);
		}else if(reply.result == "errorlevel"){
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129),0);
			}
		}else if(reply.result == "errortime"){
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80130),0);
			}
		}else if(reply.result == "errornum"){
			// When the server reports no times left, and no purchases remain at this VIP level,
			// BuyHuntingTimes shows the VIP upgrade prompt. Otherwise a confirm dialog offers the
			// remaining purchases at the current cost.
			if(NoticePanel.Instance){
				VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
				timesbuy = Player.Instance.GetdailyLimitTimes("dailyBuyBossHunting");
				long buyNum = vipAward.buybosshunting - timesbuy;
				int tCost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.boss,timesbuy);
				if(buyNum <= 0){
					BuyHuntingTimes();
				}else{
					ShowPanel.Inst.ShowExchangeMakeSurePanel(13,0,tCost,1,buyNum,string.Empty,-1,-1,1);
				}
			}
		}else if(reply.result == "maxlevel"){
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80994),0);
			}
		}
	}

	#region show
	public void StartBossHunting(){
		//没有狩猎的次数时
		if(canHuntingNum <= 0){
			VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
			timesbuy = Player.Instance.GetdailyLimitTimes("dailyBuyBossHunting");
			if(timesbuy >= vipAward.buybosshunting){//当前VIP次数已满
				int nextLevel = -1;
				int times = 0;
				int needPay = 0;
				// Looks for the first higher VIP level, up to 15, that allows more purchases, and
				// works out how much VIP exp is still needed to reach it.
				for(int i = Player.Instance.VipLevel + 1; i <= 15; i++){
					VIPAward curVipAward = DataTableManager.Instance.GetVipDataByLevel(i);
					if(curVipAward.buybosshunting > vipAward.buybosshunting){
						nextLevel = i;
						times = curVipAward.buybosshunting;
						needPay = curVipAward.needExp - Player.Instance.VipExp;
						break;
					}
				}
				if(nextLevel != -1){
					//升级VIP参与狩猎...点击OK跳转到充值界面
					if(ShowPanel.Inst)
						ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(80885),nextLevel,needPay,times));
				}
				// If no higher VIP level allows more purchases, this returns without showing
				// anything.
				return;
			}
			
			//不满的话购买狩猎次数
			VIPAward vAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
			long buyNums = vAward.buybosshunting - timesbuy;
			int payNum = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.boss, timesbuy);
			
			ShowPanel.Inst.ShowExchangeMakeSurePanel(13,0,payNum,1,buyNums,string.Empty,-1,-1,1);
			return;
		}
		
		// The max-level check is skipped when NoticePanel is missing, so the request then goes
		// ahead.
		if(Player.Instance.PPTL.BHPReply.levelmax >= GameConfigManager.gameConfig.bosshunting_bosslevel_max && NoticePanel.Instance != null){
			//此BOSS已是最高等级
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80994),0);
			return;
		}
		if(Player.Instance.BagFull()){
			ShowPanel.Inst.ShowBagFullPanel();
			return;
		}
		RequestBossHunting();
	}
	public void BuyHuntingTimes(){
		//当vip次数满足的情况下购买次数直接提示
		VIPAward VIPaward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
		timesbuy = Player.Instance.GetdailyLimitTimes("dailyBuyBossHunting");
		// When today's purchases are used up, the VIP upgrade prompt is shown. If there is no
		// higher level that allows more, a notice is shown instead.
		if(timesbuy >= VIPaward.buybosshunting){//当前VIP次数已满
			if(NoticePanel.Instance){
				int nextLevel = -1;
				int times = 0;
				int needPay = 0;
				for(int i = Player.Instance.VipLevel + 1; i <= 15; i++){
					VIPAward curVipAward = DataTableManager.Instance.GetVipDataByLevel(i);
					if(curVipAward.buybosshunting > VIPaward.buybosshunting){
						nextLevel = i;
						times = curVipAward.buybosshunting;
						needPay = curVipAward.needExp - Player.Instance.VipExp;
						break;
					}
				}
				if(nextLevel != -1){
					//升级VIP参与狩猎...点击OK跳转到充值界面
					if(ShowPanel.Inst)
						ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(80885),nextLevel,needPay,times));
				}else{
					NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80886),0);
				}
			}
			return;
		}
		// Purchases are offered only during hunting hours.
		if(!isBossHunting()){//时间结束
			if(NoticePanel.Instance != null){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80130),0);
			}
			return;

		}
		
		//不满的话购买狩猎次数
		VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
		long buyNum = vipAward.buybosshunting - timesbuy;
		int payNum = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.boss, timesbuy);
		
		ShowPanel.Inst.ShowExchangeMakeSurePanel(13,0,payNum,1,buyNum,string.Empty,-1,-1,1);
	}

	/// <summary>
	/// On "ok", the new gold is stored and today's bought count is set to timesbuy + 1. This
	/// depends on timesbuy having been read just before the purchase was confirmed.
	/// </summary>
	public void BuyHuntingTimesReply(BuyHuntingNumReply reply){
		if(reply.result == "ok"){
			Player.Instance.SetGold(reply.gold);
			Player.Instance.UpdateLimitInfo("dailyBuyBossHunting",timesbuy + 1,0);
			canHuntingNum =  Player.Instance.PPTL.BHPHutingNum + Player.Instance.GetdailyLimitTimes("dailyBuyBossHunting") - Player.Instance.GetdailyLimitTimes("dailyBossHunting");
			huntingTimes.text = canHuntingNum.ToString();
		}else if(reply.result == "errorlevel"){
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129),0);
			}
		}else if(reply.result == "errortime"){
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80130),0);
			}
		}else if(reply.result == "buymax"){
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80995),0);
			}
		}else if(reply.result == "nogold"){
			if(NoticePanel.Instance){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80715),0);
			}
		}else{
			// Any result code that is not listed is shown to the player as raw text.
			if(NoticePanel.Instance != null){
				NoticePanel.Instance.ShowNotice(reply.result, 0);
			}
		}
	}
	#endregion

	public void RankingButton(){
		if(BountyRankingPanel.Instance != null){
			BountyRankingPanel.Instance.ShowByPanelType(RANKINGTYPE.BossHuntRenownRanking);
		}
	}
	
	public void ShowAward(){
		if(BountyRankingPanel.Instance != null){
			BountyRankingPanel.Instance.ShowByPanelType(RANKINGTYPE.BossHuntedRenown);
		}
	}
	
	public void ShowRule(){
		if(RuleTextPanel.Instance != null){
			RuleTextPanel.Instance.Show(120);
		}
	}
	#endregion


	public bool isBossHunting(){
		// True while the server hour is in the range [begin, begin + duration). For example, begin
		// 20 and duration 2 cover 20:00 to 21:59.
		if(ServersTimeManage.Instance.GetCurServersTime().Hour >= GameConfigManager.gameConfig.bosshunting_begintime){
			if(ServersTimeManage.Instance.GetCurServersTime().Hour < GameConfigManager.gameConfig.bosshunting_begintime + GameConfigManager.gameConfig.bosshunting_time){
				return true;
			}
		}
		return false;
	}

	public bool isHuntingResult(){
		// True from the end hour to midnight. Before the begin hour, both this and isBossHunting
		// return false.
		if(ServersTimeManage.Instance.GetCurServersTime().Hour >= GameConfigManager.gameConfig.bosshunting_begintime + GameConfigManager.gameConfig.bosshunting_time){
			return true;
		}
		return false;
	}
}
