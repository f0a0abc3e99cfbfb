/*
 * Drives a two-wheel prize turntable panel. It asks the server for the award layout, the player's
 * points and jackpots, and the draw log, then shows one of two wheels: the lucky wheel when
 * tableState is 0, the luxury wheel otherwise. It sends single-draw or ten-draw requests. A draw
 * reply updates the shared player data in Player.Instance.PPTL and the daily counters, finds the
 * wheel slot matching the prize through GetItemIndexInTable, and starts a spin with
 * StartTurnTable. Update advances the spin each frame through GetCurAngle until turnState becomes
 * 2; FinishTurn then shows the single award panel or chains the next of ten spins, and isPlaying
 * blocks new draws until the result has been shown.
 */
using UnityEngine;
using System.Collections;
using Messages;
using System;
using System.Collections.Generic;

public class LuckyturntablePanel : PanelCommon {
	
	/// <summary>
	/// Set in Awake; other code reaches the panel through Instance, which stays null until this
	/// component has woken.
	/// </summary>
	private static LuckyturntablePanel instance;
	
	public static LuckyturntablePanel Instance {
		get { return instance; }
	}
	
	public GameObject 		awardCell;
	public GameObject 		rankingCell;
	public GameObject 		tenItemCell;
	
	public UISprite 		infoBK;
	public UILabel 			myPointLB;
	public UILabel 			leftTimeLB;
	public GameObject 		endAwardTips;
	
	public GameObject 		startShow;
	public GameObject 		luckyTable;
	public GameObject 		luxuryTable;
	
	public TweenPosition 	luckyTweenP;
	public TweenPosition 	luxuryTweenP;
	
	public GameObject 		luckytableBK;
	public GameObject 		luxurytableBK;
	
	
	public GameObject[]		luckyAwardGO;
	public GameObject[]		luxuryAwardGO;
	
	public UISprite[]		luckyttAllGold;
	public UISprite[]		luxuryttAllGold;
	
	public GameObject 		freeLuckyFlag;
	public GameObject 		freeLuxuryFlag;
	
	public UILabel 			freeTimes;
	public UILabel 			oneCost;
	public GameObject 		oneGoldIcon;
	public UILabel 			tenCost;
	public GameObject 		tenGoldIcon;
	public GameObject 		tenResultShow;
	public UIGrid 			tenGrid;
	public GameObject 		goOnTips;
	
	public TweenPosition 	recordTP;
	public UILabel 			recordText;
	public GameObject 		recordBC;
	
	public GameObject 		endShow;
	public UIScrollView 	rankingView;
	public UITable 			rankingTable;
	public GameObject 		playerProtect;
	
	public GameObject		endShowRankPrefab;
	
	public UILabel 			txtLabel1;
	public UILabel 			txtLabel2;
	public UILabel 			txtLabel3;
	public UILabel 			txtLabel4;
	public UILabel 			txtLabel5;
	public UILabel			txtLabel6;
	public UILabel			txtLabel7;
	
	
	/// <summary>
	/// Rows of the end-of-event top-five list, created on demand in GetLuckyTurnEndMsgReply and
	/// reused by later replies.
	/// </summary>
	private List<GameObject> endShowRankPrefabList = new List<GameObject>();
	
	/// <summary>
	/// 0 selects the lucky wheel and any other value the luxury wheel; it is reset to 0 on every
	/// Show and changed by PlayChangeTable.
	/// </summary>
	private int tableState;
	
	private int lastRefreshPanelTime;
	
	private DateTime lastLuckyDrawTime;
	private TimeSpan luckydrawCDTime;
	
	private DateTime lastLuxuryDrawTime;
	private TimeSpan luxurydrawCDTime;
	
	/// <summary>
	/// Last phase value read from GetluckyttTimesState; Update calls UpdatePanelInfo whenever the
	/// live value differs, so the first frame refreshes unless the phase is 0.
	/// </summary>
	private int curPanelActiveState;
	
	/// <summary>
	/// Seconds used by the ten-result cells for their tween, and the wait in DelayDo before the
	/// continue tip appears.
	/// </summary>
	private float playTime = 0.2f;
	
	/// <summary>
	/// Award cells built lazily per wheel: cell i sits under luckyAwardGO[i] or luxuryAwardGO[i]
	/// and shows entry i of turnTableAwardInfoList.
	/// </summary>
	private List<GameObject> luckyttAwardCellList = new List<GameObject>();
	private List<GameObject> luxuryttAwardCellList = new List<GameObject>();
	
	
	
	private List<GameObject> rankingCellList = new List<GameObject>();
	/// <summary>
	/// The ten reusable cells of the ten-draw result grid, filled in order from a ten-draw reply.
	/// </summary>
	private List<LuckyDrawItemPrefab> itemPrefabs = new List<LuckyDrawItemPrefab>();
	
	/// <summary>
	/// The award cell holding the gold jackpot slot, kept so overlays can switch its effect off and
	/// back on.
	/// </summary>
	public ShowItemInfo effectinfo;
	/// <summary>
	/// Effect visibility passed to the gold cell on the next wheel refresh. ShowTenResult sets it
	/// to false, so the refresh at the end of a ten-draw reply hides the effect behind the result
	/// view; each refresh then puts it back to true.
	/// </summary>
	private bool effcetstate = true;
	
	private string logInfoText = string.Empty;
	
	/// <summary>
	/// Alias of the player's draw log, assigned when the record view opens.
	/// </summary>
	private List<TurnTableLog> logList = new List<TurnTableLog>();
	
	
	/// <summary>
	/// DateTime.Now ticks at spin start; GetCurAngle turns the difference into milliseconds.
	/// </summary>
	private long turnStartTime;
	//转动速度
	private float turnSpeed;
	//快速旋转时间
	private float quicktrunTime;
	//最后减速过程中的加速度
	private float endSpeed;
	//起始角度
	private float startAngle;
	//本次转动的总角度
	private float allAngle;
	
	/// <summary>
	/// 0 is idle; 1 is spinning, which Update animates; 2 means the spin reached its end angle, and
	/// Update calls FinishTurn on the next frame.
	/// </summary>
	private int turnState;
	/// <summary>
	/// True while the current spin is one step of a ten-draw chain.
	/// </summary>
	private bool turnTenState;
	
	/// <summary>
	/// Durations in milliseconds of the two braking phases; StartTurnTable recomputes both for
	/// every spin and sets them to 0 for a spin without braking.
	/// </summary>
	float slowdownTime = 400;
	float secondSlowDownTime = 500;
	
	/// <summary>
	/// Digit sprites indexed by digit value, used to draw the jackpot amounts.
	/// </summary>
	private string[] numberSprite = {"Main_ZhanLi_0", "Main_ZhanLi_1", "Main_ZhanLi_2", "Main_ZhanLi_3", "Main_ZhanLi_4", "Main_ZhanLi_5", "Main_ZhanLi_6", "Main_ZhanLi_7", "Main_ZhanLi_8", "Main_ZhanLi_9"};
	
	/// <summary>
	/// Spin parameters assigned in Start. Single draws use setturnspeed and setendspeed. Every
	/// ten-draw step uses setturnspeedten, and only the last of the ten also brakes, with
	/// setendspeedten.
	/// </summary>
	[HideInInspector]
	public float setturnspeed;
	[HideInInspector]
	public float setturnspeedten;
	[HideInInspector]
	public float setendspeed;
	[HideInInspector]
	public float setendspeedten;
	
	/// <summary>
	/// True from spin start until the result is shown; OnClickOneTurn, OnClickTenTurn and
	/// HideTenResultShow do nothing while it is set.
	/// </summary>
	private bool isPlaying;
	/// <summary>
	/// Wheel slot the current spin must stop on; slots are 45 degrees apart.
	/// </summary>
	private int curIndex;
	
	
	/// <summary>
	/// Which of the ten results the current spin belongs to, from 0 to 9.
	/// </summary>
	private int indexOfTen;
	
	/// <summary>
	/// Draw type of the last ten-draw reply; 3 makes later steps look up lucky slots, and any other
	/// value luxury slots.
	/// </summary>
	private int resultType;
	
	private float delayTime;
	
	private bool showRecord;
	
	void Awake() {
		instance = this;
		
		Hide();
		for (int i = 0; i < 10; i++) {
			GameObject gInst = NGUITools.AddChild(tenGrid.gameObject, tenItemCell);
			if (gInst != null) {
				itemPrefabs.Add(gInst.GetComponent<LuckyDrawItemPrefab>());
				itemPrefabs[i].SetTweenTime(playTime, 0, i, 1);
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		// Reply handlers are bound before the first request is sent, so the award-layout reply
		// already has a receiver.
		NetworkManager.Instance.getLuckyTurnDataMsg.OnTRCallBack = RequestAwardMsgReply;
		NetworkManager.Instance.getLuckyTurnSelfInfoMsg.OnTRCallBack = RequestSelfInfoMsgReply;
		NetworkManager.Instance.turnTableMsg.OnTRCallBack = TurnTableMsgReply;
		NetworkManager.Instance.LuckyTurnEndRankMsg.OnTRCallBack = GetLuckyTurnEndMsgReply;
		NetworkManager.Instance.luckyTurnNotic.OnTRCallBack = OnGetLuckyTurnNoticReply;
		
		// The reply stores the slot list and triggers the first UpdatePanelInfo.
		RequestAwardMsg();
		
		// With these values a single draw brakes over about 294 degrees. The last ten-draw step,
		// at triple speed and nine times the deceleration, brakes over the same angle, because the
		// braking angle scales with speed squared over deceleration.
		setturnspeed = 1.7f;
		setturnspeedten = 5.1f;
		setendspeed = 0.006f;
		setendspeedten = 0.054f;
		
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80487) + ":";
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80465) + ":";
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81626);
		txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(81556);
		txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(81557);
		txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80425);
		txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(81627);
	}
	
	public override void Show() {
		
		if (MainMenuPanel.Instance != null)
			MainMenuPanel.Instance.panelType = PANELTYPE.LuckyTurnTablePanel;
		base.Show();
		
		// The log is requested only until a successful notice reply sets requestTurnTableNotice.
		if (Player.Instance.PPTL.requestTurnTableNotice == false) {
			RequestTurnTableNotice();
		}
		//若上次未礼成时退出,再次登陆时显示的界面一定显示的是主界面
		if (tableState != 0) {
			luckyTable.SetActive(true);
			luxuryTable.SetActive(true);
			
			luckyTweenP.ResetToBeginning();
			luxuryTweenP.ResetToBeginning();
		}
		tableState = 0;
		
		tenResultShow.SetActive(false);
		
		// The reply to this request refreshes points, jackpots and the wheel through
		// UpdatePanelInfo.
		RequestSelfInfoMsg();
		
		playerProtect.SetActive(false);
		
		if (showRecord) {
			showRecord = false;
			recordBC.SetActive(false);
			// Places the record view straight at its hidden x = 1200 without animating, the same
			// end point HideRecord slides to.
			recordTP.transform.position = new Vector3(1200, -198, 0);
		}
		
		rankingTable.Reposition();
		rankingView.SetDragAmount(0, 0, false);
	}
	
	/// <summary>
	/// Writes the points label, showing the rank beside the points only for ranks 1 to 100. It then
	/// lays out the panel by event phase. Phase 2 shows the running wheel view and refreshes it
	/// through SetTableState. Phase 3 shows the ended view and requests the final top-five ranking.
	/// Any other phase leaves the layout as it was.
	/// </summary>
	private void UpdatePanelInfo() {
		if (Player.Instance.PPTL.myluckyRanking > 0 && Player.Instance.PPTL.myluckyRanking <= 100) {
			myPointLB.text = Player.Instance.PPTL.myLuckyturnPoint.ToString() + "(" + DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.PPTL.myluckyRanking.ToString() + DataTableManager.Instance.GetTxtDataByID(80089) + ")";
		} else {
			myPointLB.text = Player.Instance.PPTL.myLuckyturnPoint.ToString() + DataTableManager.Instance.GetTxtDataByID(80488);
		}
		
		
		if (Player.Instance.PPTL.GetluckyttTimesState() == 2) {
			startShow.SetActive(true);
			endShow.SetActive(false);
			endAwardTips.SetActive(false);
			infoBK.height = 78;
			if (tableState == 0) {
				//show the luckyTable
				SetTableState();
			} else {
				SetTableState();
			}
		} else if (Player.Instance.PPTL.GetluckyttTimesState() == 3) {
			startShow.SetActive(false);
			endShow.SetActive(true);
			endAwardTips.SetActive(true);
			leftTimeLB.text = DataTableManager.Instance.GetTxtDataByID(81105);
			
			infoBK.height = 111;
			GetLuckyTurnEndShowMsg();
		}
		
	}
	
	/// <summary>
	/// Sums the gold price of the next times draws. Each draw costs the base price plus one
	/// increment per ten draws already made today, counting earlier draws in the same batch, capped
	/// at the maximum. With base 20, increment 10, cap 50 and 8 draws used, a ten-draw charges 20
	/// for the first two draws and 30 for the other eight, 280 in all. A times of 0 or less returns
	/// 0.
	/// </summary>
	private long GetLuckyTurnCost(int times) {
		long result = 0;
		long dailyUsetimes = Player.Instance.GetdailyLimitTimes("dailyLuckyTurntable");
		for (int i = 0; i < times; i++) {
			long singleCost = GameConfigManager.gameConfig.lucky_turn_cost + ((dailyUsetimes + i) / 10) * GameConfigManager.gameConfig.lucky_turn_cost_add;
			
			if (singleCost > GameConfigManager.gameConfig.lucky_turn_cost_max) {
				singleCost = GameConfigManager.gameConfig.lucky_turn_cost_max;
			}
			
			result += singleCost;
		}
		return result;
	}
	
	/// <summary>
	/// Same pricing as GetLuckyTurnCost, using the luxury config values and the luxury daily
	/// counter.
	/// </summary>
	private long GetLuxuryTurnCost(int times) {
		long result = 0;
		long dailyUsetimes = Player.Instance.GetdailyLimitTimes("dailyLuxuryTurntable");
		for (int i = 0; i < times; i++) {
			long singleCost = GameConfigManager.gameConfig.luxury_turn_cost + ((dailyUsetimes + i) / 10) * GameConfigManager.gameConfig.luxury_turn_cost_add;
			
			if (singleCost > GameConfigManager.gameConfig.luxury_turn_cost_max) {
				singleCost = GameConfigManager.gameConfig.luxury_turn_cost_max;
			}
			
			result += singleCost;
		}
		return result;
	}
	
	/// <summary>
	/// Plays both wheel tweens forward for a non-zero state and backward for 0, and stores the
	/// state at once, before the tweens finish; both wheels stay active during the animation.
	/// </summary>
	private void PlayChangeTable(int state) {
		luckyTable.SetActive(true);
		luxuryTable.SetActive(true);
		if (state != 0) {
			luckyTweenP.PlayForward();
			luxuryTweenP.PlayForward();
			tableState = state;
		} else {
			luckyTweenP.PlayReverse();
			luxuryTweenP.PlayReverse();
			tableState = state;
		}
	}
	
	/// <summary>
	/// Activates only the selected wheel and rebuilds its cells. It sets the free-draw flag of the
	/// other wheel from that wheel's remaining free count, then updates the draw buttons. For a
	/// tableState other than 0 or 1, the lucky flag stays hidden because freeTimes keeps its 0.
	/// </summary>
	public void SetTableState() {
		if (tableState == 0) {
			luckyTable.SetActive(true);
			luxuryTable.SetActive(false);
			
			RefreshLuckyTable();
			long freeTimes = 0;
			int allTimes = 0;
			if (tableState == 0) {
				allTimes = GameConfigManager.gameConfig.luxury_turn_free_num;
				freeTimes = allTimes - Player.Instance.GetdailyLimitTimes("dailyLuxuryTurntableFree");
			}
			
			if (freeTimes > 0) {
				freeLuxuryFlag.SetActive(true);
			}
			else {
				freeLuxuryFlag.SetActive(false);
			}
		} else {
			luckyTable.SetActive(false);
			luxuryTable.SetActive(true);
			
			RefreshluxuryTable();
			long freeTimes = 0;
			int allTimes = 0;
			if (tableState == 1) {
				allTimes = GameConfigManager.gameConfig.lucky_turn_free_num;
				freeTimes = allTimes - Player.Instance.GetdailyLimitTimes("dailyLuckyTurntableFree");
			}
			
			if (freeTimes > 0) {
				freeLuckyFlag.SetActive(true);
			}
			else {
				freeLuckyFlag.SetActive(false);
			}
		}
		
		//刷新button
		UpdateBnInfo();
	}
	
	/// <summary>
	/// While free draws remain for the selected wheel, the single-draw button shows the free text
	/// without the gold icon; otherwise it shows the price of the next single draw. The ten-draw
	/// price never uses free draws.
	/// </summary>
	private void UpdateBnInfo() {
		//刷新button
		long freeTimes = 0;
		int allTimes = 0;
		//luckyDraw
			if (tableState == 0) {
				allTimes = GameConfigManager.gameConfig.lucky_turn_free_num;
				freeTimes = allTimes - Player.Instance.GetdailyLimitTimes("dailyLuckyTurntableFree");
			}
			else {
				allTimes = GameConfigManager.gameConfig.luxury_turn_free_num;
				freeTimes = allTimes - Player.Instance.GetdailyLimitTimes("dailyLuxuryTurntableFree");
			}
		if (freeTimes > 0) {
			oneGoldIcon.SetActive(false);
			this.freeTimes.gameObject.SetActive(true);
			oneCost.text = DataTableManager.Instance.GetTxtDataByID(80425);
		} else {
			
			oneGoldIcon.SetActive(true);
			this.freeTimes.gameObject.SetActive(false);
			if (tableState == 0) {
				oneCost.text = GetLuckyTurnCost(1).ToString();
			} else {
				oneCost.text = GetLuxuryTurnCost(1).ToString();
			}
			
		}
		
		
		
		
		if (tableState == 0) {
			tenCost.text = GetLuckyTurnCost(10).ToString();
		} else {
			tenCost.text = GetLuxuryTurnCost(10).ToString();
		}
	}
	
	
	/// <summary>
	/// Fills one award cell per entry of turnTableAwardInfoList, so that list must not be longer
	/// than luckyAwardGO. Raw id 1 becomes the money item and 2 the gold item. The gold count is
	/// the jackpot share jackpot * luckyItemNum / 10000, for example 3052 * 5000 / 10000 = 1526,
	/// and its label is then overwritten with a fixed 50%.
	/// </summary>
	private void RefreshLuckyTable() {
		for(int i = 0; i < Player.Instance.PPTL.turnTableAwardInfoList.Count; i++) {
			//如果还没有那么多个cell则加new
			if (luckyttAwardCellList.Count < (i + 1)) {
				AddOneCellToLuckyList(i);
			}
			
			luckyttAwardCellList[i].SetActive(true);
			// Resetting the local position keeps the cell at its slot holder's origin.
			luckyttAwardCellList[i].transform.localPosition = Vector3.zero;
			//按顺序格式化到cell里面
			ShowItemInfo info = luckyttAwardCellList[i].GetComponent<ShowItemInfo>();
			int itemid = Player.Instance.PPTL.turnTableAwardInfoList[i].luckyItemID;
			int itemnum = Player.Instance.PPTL.turnTableAwardInfoList[i].luckyItemNum;
			
			// Cleared on every refresh so a slot that held gold earlier does not keep the jackpot
			// flag.
			info.showTurnTableAward = false;
			
			if (itemid == 1) {
				itemid = CommonItemID.money;
			} else if (itemid == 2) {
				itemid = CommonItemID.gold;
				info.showEffect = true;
				itemnum = Player.Instance.PPTL.jackpot * Player.Instance.PPTL.turnTableAwardInfoList[i].luckyItemNum / 10000;
				info.showTurnTableAward = true;
			} else if (itemid == 30093 || itemid == 30092 || itemid == 30098 || itemid == 30106 || itemid == 30107) {
				info.showEffect = true;
			}
			
			info.Init(itemid, itemnum);
			
			// The gold cell's effect follows effcetstate once, then the flag goes back to true;
			// effectinfo keeps this cell for later toggling.
			if (itemid == CommonItemID.gold) {
				info.ChangeEffect(4, "EF_UI_JiangCi_YuanBao_01", effcetstate);
				effcetstate = true;
				effectinfo = info;
			}
			
			if ((itemid == 2) || (itemid == CommonItemID.gold)) {
				info.num.text = "50%";
			}
		}
			// Six digit sprites, lowest digit first. Digit 0 is always shown, so a jackpot of 0
			// reads 0, and higher sprites hide once the remaining value reaches 0. For 3052 the
			// sprites read 2, 5, 0, 3 and the last two are hidden. Only the lowest six digits of a
			// larger jackpot are drawn.
			int tempJackpot = Player.Instance.PPTL.jackpot;
			for (int i = 0; i < 6; i++) {
				if (tempJackpot <= 0 && i > 0) {
					luckyttAllGold[i].gameObject.SetActive(false);
				} else {
					luckyttAllGold[i].gameObject.SetActive(true);
					luckyttAllGold[i].spriteName = numberSprite[tempJackpot % 10];
					
					luckyttAllGold[i].MakePixelPerfect();
					
					tempJackpot = tempJackpot / 10;
				}
			}
		
	}
	
	/// <summary>
	/// Same steps as RefreshLuckyTable for the luxury wheel, using the luxury item fields,
	/// luxuryJackpot, luxuryAwardGO and luxuryttAllGold.
	/// </summary>
	private void RefreshluxuryTable() {
		for(int i = 0; i < Player.Instance.PPTL.turnTableAwardInfoList.Count; i++) {
			//如果还没有那么多个cell则加new
			if (luxuryttAwardCellList.Count < (i + 1)) {
				AddOneCellToLuxuryList(i);
			}
			
			luxuryttAwardCellList[i].SetActive(true);
			luxuryttAwardCellList[i].transform.localPosition = Vector3.zero;
			//按顺序格式化到cell里面
			ShowItemInfo info = luxuryttAwardCellList[i].GetComponent<ShowItemInfo>();
			int itemid = Player.Instance.PPTL.turnTableAwardInfoList[i].luxuryItemID;
			int itemnum = Player.Instance.PPTL.turnTableAwardInfoList[i].luxuryItemNum;
			
			info.showTurnTableAward = false;
			
			if (itemid == 1) {
				itemid = CommonItemID.money;
			} else if (itemid == 2) {
				itemid = CommonItemID.gold;
				info.showEffect = true;
				itemnum = Player.Instance.PPTL.luxuryJackpot * Player.Instance.PPTL.turnTableAwardInfoList[i].luxuryItemNum / 10000;
				
				info.showTurnTableAward = true;
			} else if (itemid == 30095 || itemid == 30096 || itemid == 31007 || itemid == 31008) {
				info.showEffect = true;
			}
			
			info.Init(itemid, itemnum);
			
			if (itemid == CommonItemID.gold) {
				info.ChangeEffect(4, "EF_UI_JiangCi_YuanBao_01", effcetstate);
				effcetstate = true;
				effectinfo = info;
			}
			
			if ((itemid == 2) || (itemid == CommonItemID.gold)) {
				info.num.text = "50%";
			}
		}
			int tempJackpot = Player.Instance.PPTL.luxuryJackpot;
			for (int i = 0; i < 6; i++) {
				if (tempJackpot <= 0 && i > 0) {
					luxuryttAllGold[i].gameObject.SetActive(false);
				} else {
					luxuryttAllGold[i].gameObject.SetActive(true);
					luxuryttAllGold[i].spriteName = numberSprite[tempJackpot % 10];
					
					luxuryttAllGold[i].MakePixelPerfect();
					
					tempJackpot = tempJackpot / 10;
				}
			}
		
	}
	
	
	/// <summary>
	/// Always fills three ranking rows: row 1 uses style 0, rows 2 and 3 style 1, and rows past the
	/// end of turnTableRankingInfoList show an empty entry.
	/// </summary>
	private void RefreshEndShow() {
		//进入结束状态后总是显示排名前3名,不足3名自动补充为空白
		for(int i = 0; i < 3; i++) {
			//如果还没有那么多个cell则加new
			if (rankingCellList.Count < (i + 1)) {
				AddOneCellToRankingList();
			}
			
			rankingCellList[i].SetActive(true);
			//按顺序格式化到cell里面
			NewRankingInfoPrefab info = rankingCellList[i].transform.FindChild("RankingListInfoCell").GetComponent<NewRankingInfoPrefab>();
			if (Player.Instance.PPTL.turnTableRankingInfoList.Count > i) {
				TurnRankingPlayer player = Player.Instance.PPTL.turnTableRankingInfoList[i];
				if (i == 0) {
					info.UpdateInfo(0, i + 1, player.rolemongoid, player.name, player.viplevel, player.point, player.pointtime, (ENUM_PROFESSION)player.pro, player.fashionID);
				}
				else {
					info.UpdateInfo(1, i + 1, player.rolemongoid, player.name, player.viplevel, player.point, player.pointtime, (ENUM_PROFESSION)player.pro, player.fashionID);
				}
			} else {
				if (i == 0) {
					info.SetNotInfo(i + 1, 0);
				} else {
					info.SetNotInfo(i + 1, 1);
				}
			}
			
		}
		
		rankingTable.Reposition();
		rankingView.SetDragAmount(0, 0, false);
	}
	
	/// <summary>
	/// Called with index equal to the current list count, so the appended cell lands at that index
	/// under luckyAwardGO[index].
	/// </summary>
	private void AddOneCellToLuckyList(int index) {
		GameObject gInst = NGUITools.AddChild(luckyAwardGO[index], awardCell);
		if (gInst != null) {
			luckyttAwardCellList.Add(gInst);
		}
	}
	
	private void AddOneCellToLuxuryList(int index) {
		GameObject gInst = NGUITools.AddChild(luxuryAwardGO[index], awardCell);
		if (gInst != null) {
			luxuryttAwardCellList.Add(gInst);
		}
	}
	
	/// <summary>
	/// New ranking cells start inactive at unit scale; RefreshEndShow activates them.
	/// </summary>
	private void AddOneCellToRankingList() {
		GameObject gInst = NGUITools.AddChild(rankingTable.gameObject, rankingCell);
		if (gInst != null) {
			rankingCellList.Add(gInst);
			gInst.transform.localScale = Vector3.one;
			gInst.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Runs the spin first, then the event-phase watch. The frame that reaches the end angle sets
	/// turnState to 2 inside GetCurAngle, so FinishTurn runs on the following frame.
	/// </summary>
	void Update () {
		if (turnState != 0) {
			
		
			if (turnState == 1) {
				float curAngle = GetCurAngle();
				
				if (tableState == 0) {
					luckytableBK.transform.localRotation = Quaternion.Euler(0f,0f,curAngle);
				} else {
					luxurytableBK.transform.localRotation = Quaternion.Euler(0f,0f,curAngle);
				}
				// Award holders get the opposite rotation of the wheel.
				ChangeItemAngle(curAngle);
			} else if (turnState == 2) {
				FinishTurn();
			}
		}
			
		// A phase change triggers a full relayout; otherwise, outside the ended phase, the
		// countdown and free-draw label are redrawn every frame.
		if (Player.Instance.PPTL.GetluckyttTimesState() != curPanelActiveState) {
			curPanelActiveState = Player.Instance.PPTL.GetluckyttTimesState();
			UpdatePanelInfo();
		} else {
			if (Player.Instance.PPTL.GetluckyttTimesState() == 3) return;
			
			DateTime curTime = ServersTimeManage.Instance.GetCurServersTime();
			// The countdown runs only while server time lies strictly between the event start and
			// end.
			if (curTime < Player.Instance.PPTL.luckyttEndTime && curTime > Player.Instance.PPTL.luckyttStartTime) {
				TimeSpan leftTime = Player.Instance.PPTL.luckyttEndTime - curTime;
				string HourStr, MinuteStr, SecondStr;
				// Hours come from TotalHours, so a countdown longer than a day reads like 27:05:09
				// instead of wrapping.
				if ((int)leftTime.TotalHours < 10) {
					HourStr = "0" + ((int)leftTime.TotalHours).ToString();
				} else {
					HourStr = ((int)leftTime.TotalHours).ToString();
				}
				if (leftTime.Minutes < 10) {
					MinuteStr = "0" + leftTime.Minutes.ToString();
				} else {
					MinuteStr = leftTime.Minutes.ToString();
				}
				if (leftTime.Seconds < 10) {
					SecondStr = "0" + leftTime.Seconds.ToString();
				} else {
					SecondStr = leftTime.Seconds.ToString();
				}
				
				leftTimeLB.text = HourStr + ":" + MinuteStr + ":" + SecondStr;
				
				if (lastRefreshPanelTime != leftTime.Minutes) {
					lastRefreshPanelTime = leftTime.Minutes;
				}
				//更新按钮的显示情况
					long freeTimes = 0;
					int allTimes = 0;
					//luckyDraw
					if (tableState == 0) {
						allTimes = GameConfigManager.gameConfig.lucky_turn_free_num;
						freeTimes = allTimes - Player.Instance.GetdailyLimitTimes("dailyLuckyTurntableFree");
					}
					else {
						allTimes = GameConfigManager.gameConfig.luxury_turn_free_num;
						freeTimes = allTimes - Player.Instance.GetdailyLimitTimes("dailyLuxuryTurntableFree");
					}
				// With free draws left, the label shows the remaining count over the daily
				// allowance, for example (2/3), or leftTime as hours, minutes and seconds when the
				// wheel's cooldown is positive. With none left, the label is hidden.
				if (freeTimes > 0) {
					TimeSpan luckyCD;
					//luckyDraw
					if (tableState == 0) {
						luckyCD = luckydrawCDTime;
					} else {
						luckyCD = luxurydrawCDTime;
					}
					if (luckyCD > TimeSpan.Zero) {
						string shoursStr;
						if (leftTime.Hours < 10) {
							shoursStr = "0" + leftTime.Hours.ToString();
						} else {
							shoursStr = leftTime.Hours.ToString();
						}
						string sminuteStr;
						if (leftTime.Minutes < 10) {
							sminuteStr = "0" + leftTime.Minutes.ToString();
						} else {
							sminuteStr = leftTime.Minutes.ToString();
						}
						string ssecondsStr;
						if (leftTime.Seconds < 10) {
							ssecondsStr = "0" + leftTime.Seconds.ToString();
						} else {
							ssecondsStr = leftTime.Seconds.ToString();
						}
						this.freeTimes.text = "(" + shoursStr + ":" + sminuteStr + ":" + ssecondsStr + ")";
					} else {
						this.freeTimes.text = "(" + freeTimes.ToString() + "/" + allTimes.ToString() + ")";
					}
				} else {
					this.freeTimes.gameObject.SetActive(false);
				}
			}
			
			
		}
	}
	
	private void ChangeItemAngle(float angle) {
		if (tableState == 0) {
			for (int i = 0; i < luckyAwardGO.Length; i++) {
				luckyAwardGO[i].transform.localRotation = Quaternion.Euler(0f,0f, angle * -1);
			}
		} else {
			for (int i = 0; i < luxuryAwardGO.Length; i++) {
			luxuryAwardGO[i].transform.localRotation = Quaternion.Euler(0f,0f, angle * -1);
		}
		}
	}
	
	/// <summary>
	/// speed : turnSpeed : 每秒转动的角度
	/// endspeed : 最后减速过程中的加速度
	/// </summary>
	public void StartTurnTable(float speed, float endspeed, bool isTenTrun = false) {
		turnSpeed = speed;
		endSpeed = endspeed;
		turnTenState = isTenTrun;
		
		// localEulerAngles.z is read back in the 0 to 360 range; the check below also lifts any
		// negative value into it.
		startAngle = (tableState == 0 ? luckytableBK : luxurytableBK).transform.localEulerAngles.z;
		if (startAngle < 0) {
			startAngle = startAngle + 360;
		}
		
		// The target is the slot's angle plus a random offset from -20 to 19, since Random.Range
		// with int bounds excludes the maximum. Slot 0 with an offset of -15 gives -15, which is
		// raised to 345.
		int angle = curIndex * 45 + UnityEngine.Random.Range(-20, 20);
		if (angle < 0) {
			angle += 360;
		}
		
		// The spin always covers more than one turn and at most two. From 100 to a target of 140
		// it gives 360 + 140 - 100 = 400 degrees, ending at 500, which is 140 on the wheel.
		if (startAngle >= angle) {
			allAngle = (360 * 2 + angle) - startAngle;
		} else {
			allAngle = (360 * 1 + angle) - startAngle;
		}
		
		if (endSpeed > 0) {
			//先加速后减速的曲线,slowdownTime将给出从加速到减速的时间,secondSlowDownTime是减速到匀速的一小段停顿的时间
			//减速阶段的最后减速度还是固定的:endSpeed
			slowdownTime = turnSpeed * 2 /(endspeed * 3);
			float secondSpeed = turnSpeed - (endspeed * slowdownTime);
			secondSlowDownTime = secondSpeed * 3 / endspeed;
			
			float angleModel = secondSpeed * secondSlowDownTime - (endSpeed / 3) * Mathf.Pow(secondSlowDownTime, 2) / 2;
			
			float slow2 = turnSpeed * slowdownTime - (endSpeed * Mathf.Pow(slowdownTime, 2) / 2);
			//第一阶段的角度+第二阶段的角度
			if ((slow2 + angleModel) > allAngle) {
				//error
				return;
			}
			
			// The remaining angle is covered at full speed first; with allAngle 400 that takes
			// (400 - 294.4) / 1.7, about 62 ms.
			quicktrunTime = (allAngle - slow2 - angleModel) / turnSpeed;
			//是从ticks开始的
			turnStartTime = DateTime.Now.Ticks;
			//state
			turnState = 1;
			
			isPlaying = true;
			// Shown only for braking spins; FinishTurn hides it.
			playerProtect.SetActive(true);
		} else {
			//只是单纯快速旋转的过程
			quicktrunTime = allAngle / turnSpeed;
			
			slowdownTime = 0;
			secondSlowDownTime = 0;
			turnStartTime = DateTime.Now.Ticks;
			turnState = 1;
			
			isPlaying = true;
		}
	}
	
	/// <summary>
	/// Returns the wheel angle for the elapsed milliseconds in three phases: constant speed,
	/// braking at endSpeed, then braking at endSpeed / 3, each phase adding the full angle of the
	/// ones before. Past the last phase it clamps to startAngle + allAngle and sets turnState to 2,
	/// the only place a spin ends. The result is not wrapped to 360 degrees; Quaternion.Euler takes
	/// it as is.
	/// </summary>
	public float GetCurAngle() {
		if (turnState == 0) {
			return startAngle;
		}
		
		// 10,000 ticks make one millisecond, so the speeds here are degrees per millisecond.
		float intervalTime = (DateTime.Now.Ticks - turnStartTime) / 10000f;
		//角度变换过程
		if (intervalTime < quicktrunTime) {
			return startAngle + (turnSpeed * intervalTime);
		} else if (intervalTime < (quicktrunTime + slowdownTime)) {
			float slowdown = intervalTime - quicktrunTime;
			float speed = turnSpeed * slowdown - endSpeed * Mathf.Pow(slowdown, 2) / 2;
			return startAngle + (turnSpeed * quicktrunTime) + speed;
		} else if (intervalTime < (quicktrunTime + slowdownTime + secondSlowDownTime)) {
			float allslowDown = intervalTime - quicktrunTime - slowdownTime;
			float secondspeed = turnSpeed - endSpeed * slowdownTime;
			float endSpeedRate = endSpeed / 3;
			float secondendSpeed = secondspeed * allslowDown - endSpeedRate * Mathf.Pow(allslowDown, 2) / 2;
			float slow = turnSpeed * slowdownTime - endSpeed * Mathf.Pow(slowdownTime, 2) / 2;
			return startAngle + (turnSpeed * quicktrunTime) + slow + secondendSpeed;
		}
		turnState = 2;
		return startAngle + allAngle;
	}
	
	/// <summary>
	/// A single draw shows the award panel 0.2 s later. In a ten-draw, the finished step's cell is
	/// revealed. Unless it was the tenth, the next slot is looked up and a new spin started,
	/// returning early so turnState stays 1; only the tenth spin brakes. After the tenth, DelayDo
	/// shows the continue tip and the spin state is cleared.
	/// </summary>
	private void FinishTurn() {
		playerProtect.SetActive(false);
		//检查item信息,得到的物品
		if (!turnTenState) {
			Invoke("ShowOneTurnResult", 0.2f);
		} else {
			//10连抽
			ShowNextItem();
			//如果还没有结束
			if (indexOfTen < (10 - 1)) {
				indexOfTen++;
				// resultType picks the wheel for the lookup: 3 searches the lucky slots.
				if (resultType == 3) {
					curIndex = GetItemIndexInTable(itemPrefabs[indexOfTen].myItem.id, itemPrefabs[indexOfTen].myNum, 0);
				} else {
					curIndex = GetItemIndexInTable(itemPrefabs[indexOfTen].myItem.id, itemPrefabs[indexOfTen].myNum, 1);
				}
				//是最后一个了
				if (indexOfTen == (10 - 1)) {
					StartTurnTable(setturnspeedten, setendspeedten, true);
				} else {
					StartTurnTable(setturnspeedten, 0, true);
				}
				return;
			} else {
				//结束了
				//显示完了现实panel
				StartCoroutine("DelayDo");
			}
		}
		
		turnSpeed = 0;
		endSpeed = 0;
		turnState = 0;
	}
	
	/// <summary>
	/// Clears isPlaying, so new draws are accepted once the award panel opens.
	/// </summary>
	public void ShowOneTurnResult() {
		CancelInvoke("ShowOneTurnResult");
		isPlaying = false;
		
		GetAwardPanel.Instance.ShowAwardPanel();
	}
	
	/// <summary>
	/// Opens the result grid with every cell hidden, so FinishTurn can reveal them one by one. It
	/// also turns the gold effect off for the next wheel refresh and hides the continue tip until
	/// all ten are shown.
	/// </summary>
	public void ShowTenResult() {
			tenResultShow.SetActive(true);
			for (int i = 0; i < itemPrefabs.Count; i++) {
				itemPrefabs[i].HideAll();
			}
			
			effcetstate = false;
			
			goOnTips.SetActive(false);
	}
	
	/// <summary>
	/// Reveals the cell at indexOfTen; a card is also queued on the award panel with its
	/// isNeedAnalyze flag.
	/// </summary>
	public void ShowNextItem() {
		if (itemPrefabs[indexOfTen].myItemType == ITEMTYPE.CARD) {
			GetAwardPanel.Instance.SetItemToPanel(itemPrefabs[indexOfTen].myItem.id, 1, true, itemPrefabs[indexOfTen].isNeedAnalyze, false, false, false);
		}
		
		itemPrefabs[indexOfTen].PlayAll();
		
		if (indexOfTen == itemPrefabs.Count) {
			StartCoroutine("DelayDo");
		}
		
	}
	
	/// <summary>
	/// Waits playTime seconds so the last cell's reveal can play before isPlaying is cleared.
	/// </summary>
	IEnumerator DelayDo(){
		yield return new WaitForSeconds(playTime);
		ShowPanelGO();
	}
	
	
	
	public void ShowGetCardPanel() {
		GetAwardPanel.Instance.ShowAwardPanel();
	}
	
	public void ShowPanelGO() {
		//卡牌都已经取完了
		isPlaying = false;
		
		goOnTips.SetActive(true);
	}
	
	/// <summary>
	/// Toggles the record view, sliding it between x = 1200 and x = 0 at y = -198 in 0.2 s. On
	/// opening, the log text is rebuilt from the last list entry back to the first and the gold
	/// effect is switched off; closing switches the effect back on.
	/// </summary>
	public void ShowRecord() {
		if (showRecord) {
			showRecord = false;
			recordBC.SetActive(false);
			
			recordTP.from = new Vector3(0, -198, 0);
			recordTP.to = new Vector3(1200, -198, 0);
			recordTP.duration = 0.2f;
			recordTP.ResetToBeginning();
			recordTP.PlayForward();
			if (effectinfo)
				effectinfo.ChangeEffect(4, "EF_UI_JiangCi_YuanBao_01", true);
		} else {
			showRecord = true;
			recordBC.SetActive(true);
			
			recordTP.from = new Vector3(1200, -198, 0);
			recordTP.to = new Vector3(0, -198, 0);
			recordTP.duration = 0.2f;
			recordTP.ResetToBeginning();
			recordTP.PlayForward();
			
			logInfoText = string.Empty;
			logList = Player.Instance.PPTL.turnTableLogList;
			for (int i = (logList.Count - 1); i >= 0; i-- ) {
				logInfoText += GetInfoString(logList[i]);
			}
			
			recordText.text = logInfoText;
			if (effectinfo)
				effectinfo.ChangeEffect(4, "EF_UI_JiangCi_YuanBao_01", false);
		}
		
	}
	
	/// <summary>
	/// Always closes, with the same slide as the closing branch of ShowRecord.
	/// </summary>
	public void HideRecord() {
		showRecord = false;
		recordBC.SetActive(false);
		
		recordTP.from = new Vector3(0, -198, 0);
			recordTP.to = new Vector3(1200, -198, 0);
		recordTP.duration = 0.2f;
		recordTP.ResetToBeginning();
		recordTP.PlayForward();
		
		if (effectinfo)
			effectinfo.ChangeEffect(4, "EF_UI_JiangCi_YuanBao_01", true);
	}
	
	/// <summary>
	/// Ignored while a ten-draw is still revealing; afterwards it hides the grid and restores the
	/// gold effect.
	/// </summary>
	public void HideTenResultShow() {
		if (isPlaying) {
			return;
		}
		
			//is visible
			effcetstate = true;
			if (effectinfo)
				effectinfo.ChangeEffect(4, "EF_UI_JiangCi_YuanBao_01", effcetstate);
			
			
			tenResultShow.SetActive(false);
	}
	
	//net
	private void RequestAwardMsg() {
		GetLuckyTurnDataMsg sendData = new GetLuckyTurnDataMsg();
		NetworkManager.Instance.getLuckyTurnDataMsg.SendMessage(sendData);
	}
	
	/// <summary>
	/// Only an ok reply is used: the slot list replaces the stored one and the panel is redrawn.
	/// Other results are dropped without notice.
	/// </summary>
	public void RequestAwardMsgReply(GetLuckyTurnDataMsgReply reply) {
		if (reply.result == "ok") {
			Player.Instance.PPTL.turnTableAwardInfoList = reply.dataInfo;
			
			UpdatePanelInfo();
		}
	}
	
	public void RequestSelfInfoMsg() {
		GetLuckyTurnInfoMsg sendData = new GetLuckyTurnInfoMsg();
		NetworkManager.Instance.getLuckyTurnSelfInfoMsg.SendMessage(sendData);
	}
	
	public void RequestSelfInfoMsgReply(GetLuckyTurnInfoMsgReply reply) {
		if (reply.result == "ok") {
			Player.Instance.PPTL.myLuckyturnPoint = reply.point;
			Player.Instance.PPTL.myluckyRanking = reply.pointRank;
			Player.Instance.PPTL.jackpot = reply.jackpot;
			Player.Instance.PPTL.luxuryJackpot = reply.luxuryJackpot;
			
			Player.Instance.PPTL.freeluckyTimes =  reply.luckyNumFree;
			Player.Instance.PPTL.luckyTiems = reply.luckyNum;
			Player.Instance.PPTL.freelucuryTimes = reply.luxuryNumFree;
			Player.Instance.PPTL.luxuryTiems = reply.luxuryNum;
			
			UpdatePanelInfo();
		}
	}
	
	/// <summary>
	/// Type codes as sent by the buttons: 1 lucky free, 2 lucky paid single, 3 lucky ten, 4 luxury
	/// free, 5 luxury paid single, 6 luxury ten.
	/// </summary>
	private void TurnTableMsg(int type) {
		LuckyTurntableMsg sendData = new LuckyTurntableMsg();
		sendData.type = type;
		NetworkManager.Instance.turnTableMsg.SendMessage(sendData);
	}
	
	/// <summary>
	/// Applies a draw result. It raises the matching daily counter locally, by 1 for single draws
	/// and 10 for ten-draws, so the price and free checks see the new totals before the next click;
	/// any type other than 1 to 5 counts as a luxury ten-draw. It copies points, rank, jackpots,
	/// money and gold, starts the animation, adds reply.items to the bag and redraws the panel
	/// while the spin already runs.
	/// </summary>
	public void TurnTableMsgReply(LuckyTurntableMsgReply reply) {
		if (reply.result == "ok") {
			//是否免费
			if (reply.type == 1) {
				//免费数目增加
				long freeTime = Player.Instance.GetdailyLimitTimes("dailyLuckyTurntableFree");
				Player.Instance.SetdailyLimitTimes("dailyLuckyTurntableFree", freeTime + 1);
			} else if (reply.type == 2) {
				long freeTime = Player.Instance.GetdailyLimitTimes("dailyLuckyTurntable");
				Player.Instance.SetdailyLimitTimes("dailyLuckyTurntable", freeTime + 1);
			} else if (reply.type == 3) {
				long freeTime = Player.Instance.GetdailyLimitTimes("dailyLuckyTurntable");
				Player.Instance.SetdailyLimitTimes("dailyLuckyTurntable", freeTime + 10);
				
				
			} else if (reply.type == 4) {
				long freeTime = Player.Instance.GetdailyLimitTimes("dailyLuxuryTurntableFree");
				Player.Instance.SetdailyLimitTimes("dailyLuxuryTurntableFree", freeTime + 1);
			} else if (reply.type == 5) {
				long freeTime = Player.Instance.GetdailyLimitTimes("dailyLuxuryTurntable");
				Player.Instance.SetdailyLimitTimes("dailyLuxuryTurntable", freeTime + 1);
			} else {
				long freeTime = Player.Instance.GetdailyLimitTimes("dailyLuxuryTurntable");
				Player.Instance.SetdailyLimitTimes("dailyLuxuryTurntable", freeTime + 10);
			}
			
			Player.Instance.PPTL.myLuckyturnPoint = reply.point;
			Player.Instance.PPTL.myluckyRanking = reply.pointRank;
			Player.Instance.PPTL.jackpot = reply.jackpot;
			Player.Instance.PPTL.luxuryJackpot = reply.luxuryJackpot;
			//money & gold
			Player.Instance.SetMoney(reply.money);
			Player.Instance.SetGold(reply.gold);
			
			// For a single draw, every shown item is queued on the award panel, and the first item
			// decides the stop slot for a spin at single-draw speeds.
			if (reply.type == 1 || reply.type == 2 || reply.type == 4 || reply.type == 5) {
				for(int i = 0; i < reply.showItem.Count; i++) {
					int itemid = reply.showItem[i].id;
					int itemnum = reply.showItem[i].num;
					
					if (itemid == 1) {
						itemid = CommonItemID.money;
					} else if (itemid == 2) {
						itemid = CommonItemID.gold;
					}
					
					GetAwardPanel.Instance.SetItemToPanel(itemid, itemnum);
				}
				//stop on  the right index BK
				if (reply.type == 1 || reply.type == 2) {
					int itemid = reply.showItem[0].id;
					if (itemid == 1) {
						itemid = CommonItemID.money;
					} else if (itemid == 2) {
						itemid = CommonItemID.gold;
					}
					curIndex = GetItemIndexInTable(itemid, reply.showItem[0].num, 0);
				} else {
					int itemid = reply.showItem[0].id;
					if (itemid == 1) {
						itemid = CommonItemID.money;
					} else if (itemid == 2) {
						itemid = CommonItemID.gold;
					}
					curIndex = GetItemIndexInTable(itemid, reply.showItem[0].num, 1);
				}
				
				
				StartTurnTable(setturnspeed, setendspeed);
			} else {
					// For a ten-draw, the first itemPrefabs.Count reply items fill the cells in
					// order, so the reply must carry at least that many.
					for (int i = 0; i < itemPrefabs.Count; i++) {
						if (reply.showItem[i].id == 1) {
							itemPrefabs[i].SetItem(CommonItemID.money, reply.showItem[i].num);
						} else if (reply.showItem[i].id == 2) {
							itemPrefabs[i].SetItem(CommonItemID.gold, reply.showItem[i].num);
						} else {
							itemPrefabs[i].SetItem(reply.showItem[i].id, reply.showItem[i].num);
						}
						// A card that is in the bag but not yet owned gets isNeedAnalyze false for
						// its first copy in the batch and true for later copies. Cards already
						// owned, or not found in the bag, always get true.
						if (itemPrefabs[i].myItemType == ITEMTYPE.CARD) {
							Card curHero = Player.Instance.FindCardFromBagByID(reply.showItem[i].id) as Card;
							if (curHero != null && !curHero.haveCard) {
								itemPrefabs[i].isNeedAnalyze = false;
								
								for(int n = 0; n < i; n++) {
									if (reply.showItem[n].id == reply.showItem[i].id) {
										itemPrefabs[i].isNeedAnalyze = true;
										break;
									}
								}
							} else {
								itemPrefabs[i].isNeedAnalyze = true;
							}
						}
					}
				
				
				
				if (reply.type == 3) {
					curIndex = GetItemIndexInTable(itemPrefabs[0].myItem.id, itemPrefabs[0].myNum, 0);
				} else {
					curIndex = GetItemIndexInTable(itemPrefabs[0].myItem.id, itemPrefabs[0].myNum, 1);
				}
				// The chain starts at cell 0 with a non-braking spin; FinishTurn advances it.
				indexOfTen = 0;
				resultType = reply.type;
				
				StartTurnTable(setturnspeedten, 0, true);
				// Called before the UpdatePanelInfo below, so that refresh already hides the gold
				// effect.
				ShowTenResult();
			}
			
			
			//arrange items
			TempItemInfos Backpack = new TempItemInfos();
            // reply.items is JSON deserialised into TempItemInfos, and each entry is added to the
            // bag.
            Backpack = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.items);
            foreach (ItemSaveInfo item in Backpack.items)
            {
                Player.Instance.AddItem(item);
            }
			
			UpdatePanelInfo();
		}
	}
	
	/// <summary>
	/// Rewrites only the gold slots of the current wheel from the latest jackpot, with the same
	/// share formula as the refresh. The cells must already exist, since the cell list is indexed
	/// directly. Checking CommonItemID.gold as well as 2 covers either id form in the list.
	/// </summary>
	public void PreserveAwardGoldNum() {
		if (tableState == 0) {
		for(int i = 0; i < Player.Instance.PPTL.turnTableAwardInfoList.Count; i++) {
			if (Player.Instance.PPTL.turnTableAwardInfoList[i].luckyItemID == 2 || Player.Instance.PPTL.turnTableAwardInfoList[i].luckyItemID == CommonItemID.gold) {
					int itemnum = Player.Instance.PPTL.jackpot * Player.Instance.PPTL.turnTableAwardInfoList[i].luckyItemNum / 10000;
					luckyttAwardCellList[i].GetComponent<ShowItemInfo>().Init(CommonItemID.gold, itemnum);
					luckyttAwardCellList[i].GetComponent<ShowItemInfo>().num.text = "50%";
				}
			}
		} else {
			for(int i = 0; i < Player.Instance.PPTL.turnTableAwardInfoList.Count; i++) {
				if (Player.Instance.PPTL.turnTableAwardInfoList[i].luxuryItemID == 2 || Player.Instance.PPTL.turnTableAwardInfoList[i].luxuryItemID == CommonItemID.gold) {
					int itemnum = Player.Instance.PPTL.luxuryJackpot * Player.Instance.PPTL.turnTableAwardInfoList[i].luxuryItemNum / 10000;
					luxuryttAwardCellList[i].GetComponent<ShowItemInfo>().Init(CommonItemID.gold, itemnum);
					luxuryttAwardCellList[i].GetComponent<ShowItemInfo>().num.text = "50%";
				}
			}
		}
	}
	
	#region 结算
	public void GetLuckyTurnEndShowMsg() {
		GetLuckyTurnEndShowMsg sendData = new GetLuckyTurnEndShowMsg();
		NetworkManager.Instance.LuckyTurnEndRankMsg.SendMessage(sendData);
	}
	
	/// <summary>
	/// Sorts the received list by its element type's default ordering, then fills five rows: one
	/// per entry, then blank rows once the list runs out. Each row is instantiated under
	/// rankingTable only the first time its index is needed.
	/// </summary>
	public void GetLuckyTurnEndMsgReply(GetLuckyTurnEndShowMsgReply reply) {
		if (reply.result == "ok") {
			if (reply.rankOneToFivelist != null) {
				reply.rankOneToFivelist.Sort();
			}
			
			
			for (int i = 0; i < 5; i++) {
				if (reply.rankOneToFivelist != null && reply.rankOneToFivelist.Count > i ) {
					if (i >= endShowRankPrefabList.Count) {
						GameObject gInst = Instantiate(endShowRankPrefab) as GameObject;
						gInst.transform.parent = rankingTable.transform;
						gInst.transform.localScale = Vector3.one;
			
						endShowRankPrefabList.Add(gInst);
					}
					endShowRankPrefabList[i].transform.FindChild("SurpriseOfMazeRankPrefab").GetComponent<SurpriseOfMazeRankPrefab>().UpdateLTInfo(i + 1, reply.rankOneToFivelist[i]);
				} else {
					if (i >= endShowRankPrefabList.Count) {
						GameObject gInst = Instantiate(endShowRankPrefab) as GameObject;
						gInst.transform.parent = rankingTable.transform;
						gInst.transform.localScale = Vector3.one;
			
						endShowRankPrefabList.Add(gInst);
					}
					endShowRankPrefabList[i].transform.FindChild("SurpriseOfMazeRankPrefab").GetComponent<SurpriseOfMazeRankPrefab>().UpdateInfo(i + 1);
				}
				
			}
			
			rankingTable.Reposition();
			rankingView.SetDragAmount(0, 0, false);
		}
	}
	#endregion
	//工具
	private int GetItemIndexInTable(int id, int num, int table) {
		int result = 0;
		for(int i = 0; i < Player.Instance.PPTL.turnTableAwardInfoList.Count; i++) {
			
			int itemid = Player.Instance.PPTL.turnTableAwardInfoList[i].luckyItemID;
			int itemnum = Player.Instance.PPTL.turnTableAwardInfoList[i].luckyItemNum;
			if (table == 1) {
				itemid = Player.Instance.PPTL.turnTableAwardInfoList[i].luxuryItemID;
				itemnum = Player.Instance.PPTL.turnTableAwardInfoList[i].luxuryItemNum;
			}
			
			if (itemid == 1) {
				itemid = CommonItemID.money;
			} else if (itemid == 2) {
				itemid = CommonItemID.gold;
				itemnum = num;
			}
			
			if (id == itemid && num == itemnum) {
				result = i;
				break;
			}
		}
		
		return result;
	}
	
	public void GoLuckyTurnTable() {
		PlayChangeTable(0);
	}
	
	public void GoLuxryTurnTable() {
		PlayChangeTable(1);
	}
	
	/// <summary>
	/// Opens the rule panel if one exists and turns the gold effect off.
	/// </summary>
	public void ShowRulePanel() {
		
		
		if (RuleTextPanel.Instance != null) {
			RuleTextPanel.Instance.Show(121);
		}
		
		if (effectinfo)
			effectinfo.ChangeEffect(4, "EF_UI_JiangCi_YuanBao_01", false);
	}
	
	public void ShwoRankingPanel() {
		if (BountyRankingPanel.Instance) {
			BountyRankingPanel.Instance.ShowByPanelType(RANKINGTYPE.TurnTableRanking);
		}
	}
	
	//button
	public void OnClickOneTurn() {
		if (isPlaying) {
			return;
		}
		
			if (Player.Instance.BagFull()) {
				ShowPanel.Inst.ShowBagFullPanel();
				return;
			}
			
			//lky
			if (tableState == 0) {
				//免费刷新
				int freeTimes = GameConfigManager.gameConfig.lucky_turn_free_num;
				long freetimes = freeTimes - Player.Instance.GetdailyLimitTimes("dailyLuckyTurntableFree");
				TimeSpan cd = TimeSpan.Zero;
				if (freetimes > 0 && cd <= TimeSpan.Zero) {
					TurnTableMsg(1);
				} else {
					
					long costData = GetLuckyTurnCost(1);
					costData = (long)Mathf.Min(GameConfigManager.gameConfig.lucky_turn_cost_max, costData);
					
					//gold max
					if (Player.Instance.GOLD < costData) {
						if (ShowPanel.Inst) {
							ShowPanel.Inst.ShowGoToPayPanel();
						}
						return;
					}
					
					TurnTableMsg(2);
				}
			} 
			//luxury
			else {
				//免费刷新
				int freeTimes = GameConfigManager.gameConfig.luxury_turn_free_num;
				long freetimes = freeTimes - Player.Instance.GetdailyLimitTimes("dailyLuxuryTurntableFree");
				TimeSpan cd = TimeSpan.Zero;
				if (freetimes > 0 && cd <= TimeSpan.Zero) {
					TurnTableMsg(4);
				} else {
					
					long costData = GetLuxuryTurnCost(1);
					costData = (long)Mathf.Min(GameConfigManager.gameConfig.luxury_turn_cost_max, costData);
					
					//gold max
					if (Player.Instance.GOLD < costData) {
						if (ShowPanel.Inst) {
							ShowPanel.Inst.ShowGoToPayPanel();
						}
						return;
					}
					
					TurnTableMsg(5);
				}
			}
		
		
	}
	
	/// <summary>
	/// Ten-draws are always paid: gold must cover the summed price of the next ten draws, or the
	/// pay panel opens instead.
	/// </summary>
	public void OnClickTenTurn() {
		if (isPlaying) {
			return;
		}
		
			if (Player.Instance.BagFull()) {
				ShowPanel.Inst.ShowBagFullPanel();
				return;
			}
			
			if (tableState == 0) {
				long costData = GetLuckyTurnCost(10);
				
				//gold
				if (Player.Instance.GOLD < costData) {
					if (ShowPanel.Inst) {
						ShowPanel.Inst.ShowGoToPayPanel();
					}
					return;
				}
				
				TurnTableMsg(3);
			} else {
				long costData = GetLuxuryTurnCost(10);
				
				//gold
				if (Player.Instance.GOLD < costData) {
					if (ShowPanel.Inst) {
						ShowPanel.Inst.ShowGoToPayPanel();
					}
					return;
				}
				
				TurnTableMsg(6);
			}
		
	}
	
	//info string generate
	public string GetInfoString(TurnTableLog logInfo) {
		if (logInfo.type == 1) {
			string result = string.Empty;
			for (int i = 0; i < logInfo.info1.Count; i++) {
				if (i > 0) {
					result = result + "、";
				}
				Color curCol;
				string curColStr = string.Empty;
				int curItemID = logInfo.info1[i].itemID;
				if (logInfo.info1[i].itemID == 2) {
					curItemID = CommonItemID.gold;
				}
				int star = DataTableManager.Instance.GetItemDataByID(curItemID).star;
				curCol = FontColorManager.instance.GetItemNameColorByStar(star);
				curColStr = GetColorString(curCol);
				result = result + GetItemString(curColStr, logInfo.info1[i].itemID, logInfo.info1[i].itemNum);
			}
			
			return string.Format(DataTableManager.Instance.GetTxtDataByID(81361), logInfo.info0, result) + "\n";
		} else if (logInfo.type == 2) {
			string result = string.Empty;
			for (int i = 0; i < logInfo.info1.Count; i++) {
				if (i > 0) {
					result = result + "、";
				}
				Color curCol;
				string curColStr = string.Empty;
				int curItemID = logInfo.info1[i].itemID;
				if (logInfo.info1[i].itemID == 2) {
					curItemID = CommonItemID.gold;
				}
				int star = DataTableManager.Instance.GetItemDataByID(curItemID).star;
				curCol = FontColorManager.instance.GetItemNameColorByStar(star);
				curColStr = GetColorString(curCol);
				result = result + GetItemString(curColStr, logInfo.info1[i].itemID, logInfo.info1[i].itemNum);
			}
			
			return string.Format(DataTableManager.Instance.GetTxtDataByID(81362), logInfo.info0, result) + "\n";
		} else if (logInfo.type == 3) {
			string result = string.Empty;
			for (int i = 0; i < logInfo.info1.Count; i++) {
				if (i > 0) {
					result = result + "、";
				}
				Color curCol;
				string curColStr = string.Empty;
				int curItemID = logInfo.info1[i].itemID;
				if (logInfo.info1[i].itemID == 2) {
					curItemID = CommonItemID.gold;
				}
				int star = DataTableManager.Instance.GetItemDataByID(curItemID).star;
				curCol = FontColorManager.instance.GetItemNameColorByStar(star);
				curColStr = GetColorString(curCol);
				result = result + GetItemString(curColStr, logInfo.info1[i].itemID, logInfo.info1[i].itemNum);
			}
			
			return string.Format(DataTableManager.Instance.GetTxtDataByID(81363), result) + "\n";
		} else if (logInfo.type == 4) {
			string result = string.Empty;
			for (int i = 0; i < logInfo.info1.Count; i++) {
				if (i > 0) {
					result = result + "、";
				}
				Color curCol;
				string curColStr = string.Empty;
				int curItemID = logInfo.info1[i].itemID;
				if (logInfo.info1[i].itemID == 2) {
					curItemID = CommonItemID.gold;
				}
				int star = DataTableManager.Instance.GetItemDataByID(curItemID).star;
				curCol = FontColorManager.instance.GetItemNameColorByStar(star);
				curColStr = GetColorString(curCol);
				result = result + GetItemString(curColStr, logInfo.info1[i].itemID, logInfo.info1[i].itemNum);
			}
			
			return string.Format(DataTableManager.Instance.GetTxtDataByID(81364), result) + "\n";
		}
		
		return string.Empty;
	}
	
	//group Item
	public string GetItemString(string colorS, int itemID, int itemNum) {
		if (itemID == 2) {
			return colorS + itemNum.ToString() + DataTableManager.Instance.GetTxtDataByID(81365) + "[-]";
		} else {
			ItemData curItem = DataTableManager.Instance.GetItemDataByID(itemID);
			if (curItem != null) {
				string content = string.Empty;
				
				if (itemNum > 1) {
					content = colorS + DataTableManager.Instance.GetTxtDataByID(curItem.name) + "[-]x" + itemNum.ToString();
				} else {
					content = colorS + DataTableManager.Instance.GetTxtDataByID(curItem.name) + "[-]";
				}
				
				return content;
			}
			
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Converts to NGUI's [RRGGBB] tag, truncating each channel and dropping alpha: (1, 0.5, 0)
	/// gives 255, 127, 0 and [FF7F00].
	/// </summary>
	private string GetColorString(Color color) {
		int r = (int)(color.r * 255f);
		int g = (int)(color.g * 255f);
		int b = (int)(color.b * 255f);
		return string.Format("[{0:X2}{1:X2}{2:X2}]", r, g, b);
	}
	
	public void ShowRank() {
		if (ShowPanel.Inst) {
			ShowPanel.Inst.ShowRankAndAwardPanel(RANKANDAWARDTYPE.LuckTurnRank);
		}
		if (effectinfo)
			effectinfo.ChangeEffect(4, "EF_UI_JiangCi_YuanBao_01", false);
	}
	
	/// <summary>
	/// Maps reward type codes 1 to 8 to the common item ids; any other value is returned unchanged
	/// as an item id.
	/// </summary>
	public int GetItemID(int id) {
		if (id == 1) {
			return CommonItemID.money;
		} else if (id == 2) {
			return CommonItemID.gold;
		} else if (id == 3) {
			return CommonItemID.jjcMoney;
		} else if (id == 4) {
			return CommonItemID.bountyMoney;
		} else if (id == 5) {
			return CommonItemID.lkkitousenPoint;
		} else if (id == 6) {
			return CommonItemID.luckydrawPoint;
		} else if (id == 7) {
			return CommonItemID.armyPoint;
		} else if (id == 8) {
			return CommonItemID.silvernote;
		}
		return id;
	}
	
	/// <summary>
	/// Ranks 1 to 5 map to star colours 8 down to 4; any other index gets the star 2 colour.
	/// </summary>
	public Color GetColorByIndex(int index) {
		Color result;
		switch (index) {
		case 1:
			result = FontColorManager.instance.GetItemNameColorByStar(8);
			break;
		case 2:
			result = FontColorManager.instance.GetItemNameColorByStar(7);
			break;
		case 3:
			result = FontColorManager.instance.GetItemNameColorByStar(6);
			break;
		case 4:
			result = FontColorManager.instance.GetItemNameColorByStar(5);
			break;
		case 5:
			result = FontColorManager.instance.GetItemNameColorByStar(4);
			break;
		default:
			result = FontColorManager.instance.GetItemNameColorByStar(2);
			break;
		}
		return result;
	}
	
	private void RequestTurnTableNotice() {
		GetLuckyTurnNotic sendData = new GetLuckyTurnNotic();
		NetworkManager.Instance.luckyTurnNotic.SendMessage(sendData);
	}
	
	/// <summary>
	/// A successful reply stores the log list and sets the flag that stops Show from requesting it
	/// again.
	/// </summary>
	public void OnGetLuckyTurnNoticReply(GetLuckyTurnNoticReply reply) {
		if (reply.result == "ok") {
			Player.Instance.PPTL.requestTurnTableNotice = true;
			Player.Instance.PPTL.turnTableLogList = reply.noticlist;
		}
	}
}
