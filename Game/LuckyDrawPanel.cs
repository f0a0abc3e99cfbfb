/*
 * Runs the lucky draw screen with three modes: a single draw paid with a configured consumable
 * item or free after a cooldown with a capped count (type 1), a single draw paid with GOLD or free
 * after its own cooldown (type 2), and a ten draw paid with GOLD (type 3). Awake reads costs,
 * points and cooldowns from game config. Start binds the network reply handler and turns the
 * player's last free times, stored as seconds since 1970, into DateTimes. The draw handlers check
 * bag space, guide step, the in-flight flag and cost before sending a request. OnLuckyDrawReply
 * writes the server's values into Player, records which cards were new and opens the result panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Messages;
using JsonFx.Json;
public class LuckyDrawPanel : PanelCommon
{
	
	public UILabel goldCostLabel;
	public UILabel goldPointLabel;
	public UILabel goldFTLabel;
	public UILabel diamondCostLabel;
	public UILabel diamondPointLabel;
	public UILabel diamondFTLabel;
	public UILabel tenCostLabel;
	public UILabel tenPointLabel;
	public UILabel exchangeLabel;
	public UILabel itemNum;
	public GameObject goldButton;
	public GameObject diamondButton;
	public GameObject tenButton;
	public GameObject  newMoneySearchFlag;
	public GameObject  newGoldSearchFlag;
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
	

	/// <summary>
	/// Set in Awake; item slots read it through Instance to call IsNewCard.
	/// </summary>
	private static LuckyDrawPanel instance;
	[HideInInspector]
	public int goldCost;
	private int goldPoint;
	
	[HideInInspector]
	public int diamondCost;
	private int diamondPoint;
	
	[HideInInspector]
	public int tenCost;
	private int tenPoint;
	
	/// <summary>
	/// Points gained by the last successful draw, taken as the reply's total minus the player's
	/// previous total.
	/// </summary>
	[HideInInspector]
	public int GetLuckyDrawPoint;
	
	private int goldDrawItemID;
	
	/// <summary>
	/// Epoch base used to turn second counts from Player into DateTime ticks.
	/// </summary>
	private DateTime startDateTime = new DateTime(1970, 1, 1);
	private DateTime goldDrawTime;
	private TimeSpan goldDrawCDTime;
	private DateTime diamondDrawTime;
	private TimeSpan diamondDrawCDTime;
	
	private int goldFreeMaxTimes;
	
	/// <summary>
	/// Ids of cards the player did not own before the latest reply; cleared on Show and on each
	/// reply.
	/// </summary>
	private List<int> newCardList = new List<int>();
	
	/// <summary>
	/// True from sending a draw request until its reply arrives, which blocks a second request.
	/// </summary>
	private bool LuckyDarwIng{ get; set;}
	
	private bool isFreeTimes;
	public static LuckyDrawPanel Instance {
		get {
			return instance;
		}
	}
	private void Awake ()
	{
		instance = this;

		GetLuckyDrawPoint = 0;
		goldDrawItemID = GameConfigManager.gameConfig.goldluckydraw_consumeItem;
		goldCost = GameConfigManager.gameConfig.goldluckydraw.money;
		goldPoint = GameConfigManager.gameConfig.goldluckydraw.luckydrawpoint;
		
		// The item-draw cooldown is configured in minutes, and the diamond cooldown below is
		// configured in hours.
		goldDrawCDTime = new TimeSpan(0, GameConfigManager.gameConfig.goldluckydraw.goldluckyfreetime, 0);
		goldFreeMaxTimes = GameConfigManager.gameConfig.goldluckydraw.goldluckyfreecount;
		
		diamondCost = GameConfigManager.gameConfig.jewelluckydraw.money;
		diamondPoint = GameConfigManager.gameConfig.jewelluckydraw.jewelluckydrawpoint;
		diamondDrawCDTime = new TimeSpan(GameConfigManager.gameConfig.jewelluckydraw.jewelluckyfreetime, 0, 0);
		tenCost = GameConfigManager.gameConfig.jewelluckydraw.continuousmoney;
		tenPoint = GameConfigManager.gameConfig.jewelluckydraw.continueluckydrawpoint;
		
		// The panel is refreshed and then hidden, so it starts closed until Show is called.
		UpdateInfo ();
		Hide ();
	}

	void Start ()
	{
		txtLabel1.text =DataTableManager.Instance.GetTxtDataByID(80674);
		txtLabel2.text =DataTableManager.Instance.GetTxtDataByID(80675);
		txtLabel3.text =DataTableManager.Instance.GetTxtDataByID(80676);
		txtLabel4.text =DataTableManager.Instance.GetTxtDataByID(80676);
		txtLabel5.text =DataTableManager.Instance.GetTxtDataByID(80677);
		txtLabel6.text =DataTableManager.Instance.GetTxtDataByID(80678);
		txtLabel7.text =DataTableManager.Instance.GetTxtDataByID(80679);
		txtLabel8.text =DataTableManager.Instance.GetTxtDataByID(80680);
		txtLabel9.text =DataTableManager.Instance.GetTxtDataByID(80681);
		txtLabel10.text =DataTableManager.Instance.GetTxtDataByID(80484)+":";
		txtLabel11.text =DataTableManager.Instance.GetTxtDataByID(80682);
		txtLabel12.text =DataTableManager.Instance.GetTxtDataByID(80484)+":";
		txtLabel13.text =DataTableManager.Instance.GetTxtDataByID(80676);
		
		// Draw replies reach this panel only after Start has registered the callback.
		NetworkManager.Instance.luckyDraw.OnTRCallBack = OnLuckyDrawReply;
		goldCostLabel.text = goldCost.ToString ();
		goldPointLabel.text = goldPoint.ToString ();
		diamondCostLabel.text = diamondCost.ToString ();
		diamondPointLabel.text = diamondPoint.ToString ();
		tenCostLabel.text = tenCost.ToString ();
		tenPointLabel.text = tenPoint.ToString ();
		// For example a lastFreeTime of 86400 gives 2 January 1970, 00:00.
		goldDrawTime = new DateTime (Player.Instance.GoldLuckyDraw.lastFreeTime * TimeSpan.TicksPerSecond + startDateTime.Ticks);
		diamondDrawTime = new DateTime (Player.Instance.JewelLuckyDraw.lastFreeTime * TimeSpan.TicksPerSecond + startDateTime.Ticks);
		UpdateInfo ();
	}

	private void Update ()
	{
		if (IsGoldLuckyDrawFree ()) {
			goldFTLabel.text =DataTableManager.Instance.GetTxtDataByID(80425);
		} 
		else  {
			// Counts the free item draws still unused; at zero the countdown gives way to a fixed
			// text.
			int leftTimes = goldFreeMaxTimes - Player.Instance.GoldLuckyDraw.freeCount;
			if (leftTimes > 0)
			{
				// Remaining cooldown; hours come from TotalHours, so they can pass 24, and each
				// part is padded to two digits, e.g. 1h 5m 9s gives "01", "05", "09".
				TimeSpan ts = goldDrawTime + goldDrawCDTime - ServersTimeManage.Instance.GetCurServersTime();
				int hours = (int)ts.TotalHours;
				string hs;
				if (hours<10) { hs ="0"+ hours.ToString();} else{ hs = hours.ToString();}
				string ms;
				if (ts.Minutes<10) { ms ="0"+ ts.Minutes.ToString();} else{ ms = ts.Minutes.ToString();}
				string ss;
				if (ts.Seconds<10) { ss ="0"+ ts.Seconds.ToString();} else{ ss = ts.Seconds.ToString();}
				// Adds "(left/max)" after the countdown, e.g. "(2/5)".
				goldFTLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81357),hs,ms,ss)+"("+leftTimes.ToString()+"/"+goldFreeMaxTimes.ToString()+")" ; 
			}else
			{
				goldFTLabel.text = DataTableManager.Instance.GetTxtDataByID(81358);
				
			}
		}
		
		if (IsDiamondLuckyDrawFree ()) {
			diamondFTLabel.text = DataTableManager.Instance.GetTxtDataByID(80425);
		} else {
			// The diamond draw has no count limit, so only the countdown is shown.
			TimeSpan ts = diamondDrawTime + diamondDrawCDTime - ServersTimeManage.Instance.GetCurServersTime();
			int hours = (int)ts.TotalHours;
			string hs;
			if (hours<10) { hs ="0"+ hours.ToString();} else{ hs = hours.ToString();}
			string ms;
			if (ts.Minutes<10) { ms ="0"+ ts.Minutes.ToString();} else{ ms = ts.Minutes.ToString();}
			string ss;
			if (ts.Seconds<10) { ss ="0"+ ts.Seconds.ToString();} else{ ss = ts.Seconds.ToString();}
			diamondFTLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81357),hs,ms,ss);
		}
	}

	/// <summary>
	/// Re-reads free times, points and item count, and sets the red-dot flags; does nothing while
	/// Player.Instance is null.
	/// </summary>
	private void UpdateInfo ()
	{
		if (null != Player.Instance) {
			goldDrawTime = new DateTime (Player.Instance.GoldLuckyDraw.lastFreeTime * TimeSpan.TicksPerSecond + startDateTime.Ticks);
			diamondDrawTime = new DateTime (Player.Instance.JewelLuckyDraw.lastFreeTime * TimeSpan.TicksPerSecond + startDateTime.Ticks);
			exchangeLabel.text = Player.Instance.LuckyDrawPoint.ToString ();
			itemNum.text = Player.Instance.GetItemNumByExcelID(goldDrawItemID).ToString();
			
			
			// The item-draw flag shows when a free draw is ready or the player holds at least one
			// draw item.
			if (IsGoldLuckyDrawFree () ||IsHaveBrand()) {
				newMoneySearchFlag.SetActive (true);
			}
			else {
				newMoneySearchFlag.SetActive (false);
			}
			
			if (IsDiamondLuckyDrawFree ()) {
				newGoldSearchFlag.SetActive (true);
			} else {
				newGoldSearchFlag.SetActive (false);
			}
		}
	}
	/// <summary>
	/// Clears the in-flight flag and the new-card list on each open, then places the guide arrow on
	/// the gold or diamond button for the matching guide step.
	/// </summary>
	public override void Show ()
	{
		if (null != MainMenuPanel.Instance) {
			MainMenuPanel.Instance.panelType = PANELTYPE.LuckyDraw;
		}
		UpdateInfo ();
		LuckyDarwIng = false;
		base.Show ();
		newCardList.Clear ();
		if (Player.Instance.NewPlayerGuide == GuideStep.Step_LuckyDraw1 && null != GuidePanel.Instance ) {
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO (goldButton, new Vector3 (0, 35, 0), DataTableManager.Instance.GetTxtDataByID (1531), new Vector3 (-120, 100, 0), 135);
		} 
		else if(Player.Instance.NewPlayerGuide ==GuideStep.Step_LuckyDraw2&& null != GuidePanel.Instance){
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO (diamondButton, new Vector3(0,35,0),DataTableManager.Instance.GetTxtDataByID (1532), new Vector3 (-120, 100, 0), 120);
		}
		
	}
	
	/// <summary>
	/// Shows the guide again at the diamond button when the player is still on the second draw
	/// step.
	/// </summary>
	public void GuideLuckDraw2 ()
	{
		if(Player.Instance.NewPlayerGuide ==GuideStep.Step_LuckyDraw2&& null != GuidePanel.Instance ){
			GuidePanel.Instance.Show();
			GuidePanel.Instance.SetGuideGO (diamondButton, new Vector3(0,35,0),DataTableManager.Instance.GetTxtDataByID (1532), new Vector3 (-120, 100, 0), 120);
		}
	}
	
	/// <summary>
	/// True when the player holds at least one draw item and MainProgerss is at least 4.
	/// </summary>
	public bool IsHaveBrand()
	{
		//物品抽奖
		int itemNum = Player.Instance.GetItemNumByExcelID(goldDrawItemID);
		if(itemNum>0&&Player.Instance.MainProgerss>=4)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Free only when MainProgerss is at least 4, fewer than goldFreeMaxTimes free draws are used,
	/// and the cooldown since the last free draw has passed.
	/// </summary>
	public bool IsGoldLuckyDrawFree ()
	{
		if(Player.Instance.MainProgerss<4)
			return false;
		if (Player.Instance.GoldLuckyDraw.freeCount < goldFreeMaxTimes) {
			if (ServersTimeManage.Instance.GetCurServersTime () < goldDrawTime + goldDrawCDTime) {
				return false;
			}
			return true;
		}
		return false;
	}
	
	public bool IsDiamondLuckyDrawFree ()
	{
		if(Player.Instance.MainProgerss<4)
			return false;
		if (ServersTimeManage.Instance.GetCurServersTime () < diamondDrawTime + diamondDrawCDTime) {
			return false;
		}
		return true;
	}
	
	public void OnGoldLuckyDraw ()
	{
		if (Player.Instance.BagFull()) {
			ShowPanel.Inst.ShowBagFullPanel();
            return;
		}
		// The guide step moves forward and is sent to the server even if the draw is then blocked
		// by the in-flight flag or cost.
		if (Player.Instance.NewPlayerGuide == GuideStep.Step_LuckyDraw1 && null != GuidePanel.Instance ) {
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.Hide();
			Player.Instance.NewPlayerGuide = GuideStep.Step_LuckyDraw2;
			NewPlayerGuideMsg msg = new NewPlayerGuideMsg ();
			msg.guideID = (int)(Player.Instance.NewPlayerGuide);
			NetworkManager.Instance.newPlayerGuid.SendMessage(msg);
		}
		if (LuckyDarwIng) {
			return;
		}
		int itemNum = Player.Instance.GetItemNumByExcelID(goldDrawItemID);
		// When not free, the held item count must cover goldCost, otherwise a notice is shown and
		// nothing is sent.
		if(!IsGoldLuckyDrawFree())
		{
			if(itemNum < goldCost)
			{
				NoticePanel.Instance.ShowNotice (DataTableManager.Instance.GetTxtDataByID(81359));
				return ;
			}
		}
		
      	LuckyDrawMessage msg2 = new LuckyDrawMessage ();
        msg2.type = 1;
        NetworkManager.Instance.luckyDraw.SendMessage (msg2);
            
		// The flag is set only after a request is actually sent; failed checks above return
		// without setting it.
		LuckyDarwIng = true;
	}
	
	public void OnDiamondLuckyDraw ()
	{
		if (Player.Instance.BagFull()) {
			ShowPanel.Inst.ShowBagFullPanel();
            return;
		}
		
		if (Player.Instance.NewPlayerGuide == GuideStep.Step_LuckyDraw2 && null != GuidePanel.Instance) {
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.Hide();
			Player.Instance.NewPlayerGuide = GuideStep.Step_UseExpBook;
			NewPlayerGuideMsg msg = new NewPlayerGuideMsg ();
			msg.guideID = (int)(Player.Instance.NewPlayerGuide);
			NetworkManager.Instance.newPlayerGuid.SendMessage(msg);
		}
		
		if (LuckyDarwIng) {
			return;
		}
		if(!IsDiamondLuckyDrawFree())
		{
			// The diamond draw is charged against Player.GOLD, and when short the payment panel
			// opens.
			if(Player.Instance.GOLD < diamondCost)
			{
				if(ShowPanel.Inst)
				{
					ShowPanel.Inst.ShowGoToPayPanel();
				}
				return ;
			}
		}
		
		
		LuckyDrawMessage msg2 = new LuckyDrawMessage ();
		msg2.type = 2;
		NetworkManager.Instance.luckyDraw.SendMessage (msg2);
		
		LuckyDarwIng = true;
	}
	
	public void OnTenLuckyDraw ()
	{
		if (Player.Instance.BagFull()) {
			ShowPanel.Inst.ShowBagFullPanel();
            return;
		}
		if (LuckyDarwIng) {
			return;
		}
		// The ten draw has no free path, so cost is always checked.
		if(Player.Instance.GOLD < tenCost)
		{
			if(ShowPanel.Inst)
			{
				ShowPanel.Inst.ShowGoToPayPanel();
			}
			return ;
		}
		LuckyDrawMessage msg = new LuckyDrawMessage ();
        msg.type = 3;
        NetworkManager.Instance.luckyDraw.SendMessage (msg);
		
		LuckyDarwIng = true;
	}
	
	/// <summary>
	/// For example, with 120 points before and reply.luckyDrawPoint 150, GetLuckyDrawPoint becomes
	/// 30 and the player's total becomes 150.
	/// </summary>
	private void OnLuckyDrawReply (LuckyDrawMessageReply reply)
	{
		if (reply.result.Equals("ok")) {
			switch (reply.type) {
			case 1:
				GetLuckyDrawPoint = reply.luckyDrawPoint - Player.Instance.LuckyDrawPoint;
				Player.Instance.LuckyDrawPoint = reply.luckyDrawPoint;
				Player.Instance.GoldLuckyDraw.freeCount = reply.freeCount;
				Player.Instance.GoldLuckyDraw.lastFreeTime = reply.lastFreeTime;
				// Paid item draws remove goldCost draw items locally, and free ones change only
				// the free count and time.
				if (!reply.free)
				{
					Player.Instance.MinusItemNum(goldDrawItemID,goldCost);
				}
				break;
			case 2:
				GetLuckyDrawPoint = reply.luckyDrawPoint - Player.Instance.LuckyDrawPoint;
				Player.Instance.LuckyDrawPoint = reply.luckyDrawPoint;
				// GOLD draws take the player's new GOLD total straight from the reply rather than
				// subtracting a cost.
				Player.Instance.SetGold(reply.money);
				Player.Instance.JewelLuckyDraw.lastFreeTime = reply.lastFreeTime;
				break;
			case 3:
				GetLuckyDrawPoint = reply.luckyDrawPoint - Player.Instance.LuckyDrawPoint;
				Player.Instance.SetGold(reply.money);
				Player.Instance.LuckyDrawPoint = reply.luckyDrawPoint;
				break;
			default:
				GetLuckyDrawPoint = reply.luckyDrawPoint - Player.Instance.LuckyDrawPoint;
				break;
			}
			
			// Runs after the free times change so the countdowns and flags use the new values.
			UpdateInfo ();
			
			newCardList.Clear ();
			TempItemInfos itemInfos = new TempItemInfos ();
			itemInfos = JsonReader.Deserialize<TempItemInfos> (reply.items);
			
			// Each card's ownership is read before the item is added, so the test reflects the
			// state before this draw.
			foreach (ItemSaveInfo item in itemInfos.items) {
				Card card = Player.Instance.FindCardFromBagByID (item.id) as Card;
				if (null != card && ! card.haveCard) {
					newCardList.Add (item.id);
				}
				
				Player.Instance.AddItem (item);
			}
			
			// The result panel gets the draw type and the award list parsed from the reply's
			// awards JSON.
			Awards awards = new Awards ();
			awards = JsonReader.Deserialize<Awards> (reply.awards);
			ShowPanel.Inst.ShowLuckyDrawResultPanel (reply.type, awards.awards);
		}
		else if (reply.result.Equals("surpassBagHaveItem")) {
			NoticePanel.Instance.ShowNotice (DataTableManager.Instance.GetTxtDataByID (905));
		}
		else if (reply.result.Equals("nomoney")) {
			NoticePanel.Instance.ShowNotice (DataTableManager.Instance.GetTxtDataByID (81359));
		}
		else if (reply.result.Equals("noGold")) {
			NoticePanel.Instance.ShowNotice (DataTableManager.Instance.GetTxtDataByID (940));
		}
		// The in-flight flag is cleared on every reply, whatever the result string, so the next
		// draw can be sent.
		LuckyDarwIng = false;
	}
	
	/// <summary>
	/// Linear search over the cards marked new by the latest reply.
	/// </summary>
	public bool IsNewCard (int id)
	{
		foreach (int cardid in newCardList) {
			if (cardid == id) {
				return true;
			}
		}
		return false;
	}
	
	public void OpenLuckyDrawExchangePanel ()
	{
		// Hide is handed over as a callback before the exchange panel opens.
		ShowPanel.Inst.SetHideFunc (Hide);
		ShowPanel.Inst.ShowLuckyDrawExchangePanel ();
	}
	
	
	public void OpenWanderShop ()
	{
		// The panel hides only when the main menu exists to open the shop.
		if (null != MainMenuPanel.Instance) {
			MainMenuPanel.Instance.OpenPanel (PANELTYPE.WanderShopPanel);
			Hide ();
		}
	}
}
