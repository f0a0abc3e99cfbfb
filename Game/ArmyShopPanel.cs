/*
 * Runs the army shop panel, which has four tabs: a point exchange, a timed discount shop and two
 * permanent shops. Show fills the point shop list. After that, ChangePanelType switches tabs: it
 * refills the item list through UpdateShopInfoListCell and redraws the tab buttons through
 * UpdateBnListCell. Item cells and tab buttons are pooled by index, created on first need, reused
 * afterwards, and any surplus item cells are deactivated. Discount goods come from the server: the
 * reply to SendGetArmyDiscountItemMsg stores discountList and myBuyList before opening that tab,
 * and a per-second countdown runs while it is open. The purchase-reply handlers registered in
 * Start update the player's currencies and items and the affected cells.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Messages;
using System.Text;

public class ArmyShopPanel : PanelCommon
{
    /// <summary>
    /// Display data for one tab button. state is 0 when the matching Player availability check
    /// returns true and 1 otherwise; PointShop and unknown types always get 1.
    /// </summary>
    public class BnInfo
    {
       public ARMYSHOPTYPE BnType;
       public string BnName;
       public int atlasType;
       public string BnIcon;
       public int state;
    }
	
	/// <summary>
	/// Cell pool for the item list. It only grows, and it is hidden rather than destroyed when a
	/// tab has fewer entries.
	/// </summary>
	private List<GameObject> infoCellList = new List<GameObject>();
	/// <summary>
	/// Parallel to infoCellList: index i in both lists refers to the same cell, so both are always
	/// appended together.
	/// </summary>
	private List<ArmyExchangePrefab> infoPrefabList = new List<ArmyExchangePrefab>();
	/// <summary>
	/// One pooled button per shop type index, from 0 to panelNum - 1.
	/// </summary>
	private List<GameObject> shopBnList = new List<GameObject>();
	/// <summary>
	/// Number of tab buttons. UpdateBnListCell casts 0..panelNum-1 directly to ARMYSHOPTYPE, so
	/// this has to agree with the enum's order.
	/// </summary>
	private int panelNum;
	
    public UILabel honorNum;
    public UISprite honorIcon;
    
	public GameObject refresh;
	public UILabel timeText;
	
	public GameObject armyShopBNPrefab;
	public UIScrollView bnInfoView;
	public UIGrid bnGrid;
	public GameObject armyExchangePrefab;
	public UIScrollView infoView;
	public UIGrid infoGrid;
	
	public UILabel txtLabel;

	/// <summary>
	/// PanelNum here means no tab is selected, so the next ChangePanelType call always rebuilds.
	/// Show does not set this field.
	/// </summary>
	private ARMYSHOPTYPE curType;
	private DateTime timeNow;
	//声望折扣商店
	private List<ArmyShopInfo> discountList = new List<ArmyShopInfo>();
	//我已购买情况
	private List<ArmyShopInfo> myBuyList = new List<ArmyShopInfo>();
	
	/// <summary>
	/// Scratch values that every UpdateTime tick overwrites.
	/// </summary>
	private DateTime refreshTime = new DateTime();
	private TimeSpan freeTime = new TimeSpan(0, 0, 0);
	private StringBuilder sbTime = new StringBuilder();
	
	/// <summary>
	/// Set in Awake, so it points to the most recently awakened panel.
	/// </summary>
	private static ArmyShopPanel instance;
	public static ArmyShopPanel Instance
	{
		get 
		{ 
			return instance;
		}
	}
    
    private void Awake()
	{
		instance = this;
		// Four tabs, matching the four shop cases handled in GetBnTypeInfo.
		panelNum = 4;
		curType = ARMYSHOPTYPE.PanelNum;
	}

	private void Start()
	{
		txtLabel.text = DataTableManager.Instance.GetTxtDataByID(80482);
		// Routes the network replies to this panel. Replies that arrive before Start runs are not
		// handled here.
		NetworkManager.Instance.getArmyDiscountItemMsg.OnTRCallBack = OnGetArmyDiscountItemMsgReply;
		NetworkManager.Instance.buyArmyDiscountItemMsg.OnTRCallBack = OnBuyArmyDiscountItemMsgReply;
		NetworkManager.Instance.buyArmyForeverItemMsg.OnTRCallBack = OnBuyArmyForeverItemMsgReply;
		NetworkManager.Instance.buyArmyPointItemMsg.OnTRCallBack = OnBuyArmyPointItemMsgReply;
	}
	
	//更新时间
	private void UpdateTime()
	{
        // Counts down to the next refresh point of the server day: 9:00, then 12:00, then 18:00,
        // then 23:59:59. For example, at 10:15:30 the target is 12:00:00, freeTime is 1:44:30, and
        // the label reads "01:44:30".
        sbTime.Length = 0;
        timeNow = ServersTimeManage.Instance.GetCurServersTime();
        if(timeNow.Hour < 9)
        {
            refreshTime = new DateTime(timeNow.Year, timeNow.Month, timeNow.Day, 9, 0, 0);
        }else if(timeNow.Hour < 12)
        {
            refreshTime = new DateTime(timeNow.Year, timeNow.Month, timeNow.Day, 12, 0, 0);
        }else if(timeNow.Hour < 18)
        {
            refreshTime = new DateTime(timeNow.Year, timeNow.Month, timeNow.Day, 18, 0, 0);
        }else
        {
            // After 18:00 the target is the end of the same day, so 20:00:00 shows "03:59:59".
            refreshTime = new DateTime(timeNow.Year, timeNow.Month, timeNow.Day, 23, 59, 59);
        }
        
        freeTime = refreshTime - timeNow;
        // Each component is zero-padded by hand to two digits; only the Hours component is used,
        // not total hours.
        if(freeTime.Hours < 10)
        {
            sbTime.AppendFormat("0{0}:", freeTime.Hours);
        }else
        {
            sbTime.AppendFormat("{0}:", freeTime.Hours);
        }
        if(freeTime.Minutes < 10)
        {
            sbTime.AppendFormat("0{0}:", freeTime.Minutes);
        }else
        {
            sbTime.AppendFormat("{0}:", freeTime.Minutes);
        }
        if(freeTime.Seconds < 10)
        {
            sbTime.AppendFormat("0{0}", freeTime.Seconds);
        }else
        {
            sbTime.Append(freeTime.Seconds);
        }
        
        timeText.text = sbTime.ToString();
	}
	
	//获取按钮类型内容
	public BnInfo GetBnTypeInfo(ARMYSHOPTYPE bnType)
	{
		// Builds the button data for one shop type by choosing a text id, an atlas index and a
		// sprite name per case. The default case copies PointShop, so any other enum value is
		// drawn as the point tab.
		BnInfo info = new BnInfo();
		bool flag = false;
		
		switch(bnType)
		{
			case ARMYSHOPTYPE.PointShop:
				info.BnType = bnType;
				info.BnName = DataTableManager.Instance.GetTxtDataByID(80309);
				info.atlasType = 0;
				info.BnIcon = "Main_JunTuan_GongXianDuiHuan";
				info.state = 1;
				break;
                
			case ARMYSHOPTYPE.DiscountShop:
				info.BnType = bnType;
				info.BnName = DataTableManager.Instance.GetTxtDataByID(80310);
				info.atlasType = 0;
				info.BnIcon = "Main_JunTuan_XianShiHuoShang";
				// Discount tab availability comes from Player; true maps to state 0.
				flag = Player.Instance.IsCanArmyDiscountShop();
				if(flag)
					info.state = 0;
				else
					info.state = 1;
				break;
                
			case ARMYSHOPTYPE.ForeverShop:
				info.BnType = bnType;
				info.BnName = DataTableManager.Instance.GetTxtDataByID(80311);
				info.atlasType = 0;
				info.BnIcon = "Main_JunTuan_RongYuJiangLi";
				flag = Player.Instance.IsCanArmyForeverShop();
				if(flag)
					info.state = 0;
				else
					info.state = 1;
				break;
                
			case ARMYSHOPTYPE.ForeverFashionShop:
				info.BnType = bnType;
				info.BnName = DataTableManager.Instance.GetTxtDataByID(80312);
				// This tab is the only one that uses atlas 1.
				info.atlasType = 1;
				info.BnIcon = "Main_KaiFuJiJin_HuoDong";
				flag = Player.Instance.IsCanArmyForeverFashionShop();
				if(flag)
					info.state = 0;
				else
					info.state = 1;
				break;
				
			default:
				info.BnType = bnType;
				info.BnName = DataTableManager.Instance.GetTxtDataByID(80309);
				info.atlasType = 0;
				info.BnIcon = "Main_JunTuan_GongXianDuiHuan";
				info.state = 1;
				break;
				
		}
		
		return info;
	}

	public override void Show()
	{
        // Records this panel as the active one on the main menu, when that menu exists.
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.ArmyShopPanel;
        }
		// Fills the point shop before base.Show, so the panel first appears with content. The
		// grids are repositioned afterwards and both scroll views are reset to the start.
		UpdateShopInfoListCell(ARMYSHOPTYPE.PointShop);
		UpdateBnListCell(ARMYSHOPTYPE.PointShop);
        base.Show();
		
		bnGrid.Reposition();
        infoGrid.Reposition();
        bnInfoView.SetDragAmount(0f, 0f, false);
		infoView.SetDragAmount(0f, 0f, false);
	}
    
    public override void Hide()
    {
		// Stops the discount countdown and clears curType, so the first tab chosen after reopening
		// is rebuilt.
		CancelInvoke("UpdateTime");
		curType = ARMYSHOPTYPE.PanelNum;
        base.Hide();
    	
    }
	
	//修改信息面板内容
	public void UpdateShopInfoListCell(ARMYSHOPTYPE type)
	{
		// infoNum counts the cells filled by this call; every pooled cell from infoNum onward is
		// hidden at the end. For example, with 7 pooled cells and a 5-entry list, cells 5 and 6
		// are hidden.
		int infoNum = 0;
		if(type == ARMYSHOPTYPE.PointShop)
		{
			// Tabs other than the discount tab stop the countdown and hide the refresh timer.
			CancelInvoke("UpdateTime");
			List<ArmyPointShopData> shopList = DataTableManager.Instance.armyPointDataList;
			for(int i = 0; i < shopList.Count; ++i)
			{
				// Grows the pool only when the index goes past the existing cells, so each cell is
				// reused across tabs and calls.
				if(i >= infoCellList.Count)
				{
					GameObject cell = Instantiate(armyExchangePrefab) as GameObject;
					// The cell script sits on the child named "ArmyExchange" and is stored at the
					// same index as its GameObject.
					ArmyExchangePrefab cellPrefab = cell.transform.FindChild("ArmyExchange").GetComponent<ArmyExchangePrefab>();
					infoGrid.AddChild(cell.transform);
					// Resets the scale after parenting under the grid.
					cell.transform.localScale = Vector3.one;
					infoCellList.Add(cell);
					infoPrefabList.Add(cellPrefab);
				}
				infoPrefabList[i].UpdateInfo(shopList[i]);
				infoCellList[i].SetActive(true);
				infoNum++;
			}
			refresh.SetActive(false);
		}else if(type == ARMYSHOPTYPE.ForeverShop)
		{
			CancelInvoke("UpdateTime");
			List<ArmyForeverShopData> shopList = DataTableManager.Instance.GetAllArmyForeverShopData();
			// A null table shows no cells; the hide loop below then clears the whole pool.
			if(shopList != null)
			{
				for(int i = 0; i < shopList.Count; ++i)
				{
					if(i >= infoCellList.Count)
					{
						GameObject cell = Instantiate(armyExchangePrefab) as GameObject;
						ArmyExchangePrefab cellPrefab = cell.transform.FindChild("ArmyExchange").GetComponent<ArmyExchangePrefab>();
						infoGrid.AddChild(cell.transform);
						cell.transform.localScale = Vector3.one;
						infoCellList.Add(cell);
						infoPrefabList.Add(cellPrefab);
					}
					infoPrefabList[i].UpdateInfo(shopList[i]);
					infoCellList[i].SetActive(true);
					infoNum++;
				}
			}
			refresh.SetActive(false);
		}else if(type == ARMYSHOPTYPE.ForeverFashionShop)
		{
			CancelInvoke("UpdateTime");
			List<ArmyForeverShopData> shopList = DataTableManager.Instance.GetAllArmyForeverFashionShopData();
			
			if(shopList != null)
			{
				for(int i = 0; i < shopList.Count; ++i)
				{
					if(i >= infoCellList.Count)
					{
						GameObject cell = Instantiate(armyExchangePrefab) as GameObject;
						ArmyExchangePrefab cellPrefab = cell.transform.FindChild("ArmyExchange").GetComponent<ArmyExchangePrefab>();
						infoGrid.AddChild(cell.transform);
						cell.transform.localScale = Vector3.one;
						infoCellList.Add(cell);
						infoPrefabList.Add(cellPrefab);
					}
					infoPrefabList[i].UpdateInfo(shopList[i]);
					infoCellList[i].SetActive(true);
					infoNum++;
				}
			}
			refresh.SetActive(false);
		}else if(type == ARMYSHOPTYPE.DiscountShop)
		{
            // Stores the current server hour as the player's last discount shop visit.
            Player.Instance.PLAYERLOCALINFO.lastGoArmyDShopTime = ServersTimeManage.Instance.GetCurServersTime().Hour;
			// Called once right away so the label is correct before the first repeat one second
			// later.
			UpdateTime();
			InvokeRepeating("UpdateTime", 1f, 1f);
			// Uses the lists received from the server; if no reply has arrived yet they are empty
			// and nothing is shown.
			for(int i = 0; i < discountList.Count; ++i)
			{
				if(i >= infoCellList.Count)
				{
					GameObject cell = Instantiate(armyExchangePrefab) as GameObject;
					ArmyExchangePrefab cellPrefab = cell.transform.FindChild("ArmyExchange").GetComponent<ArmyExchangePrefab>();
					infoGrid.AddChild(cell.transform);
					cell.transform.localScale = Vector3.one;
					infoCellList.Add(cell);
					infoPrefabList.Add(cellPrefab);
				}
				// num is how many of this item the player has already bought, found by dataid in
				// myBuyList. It is 0 when there is no entry, and the first match wins.
				int num = 0;
				for(int j = 0; j < myBuyList.Count; ++j)
				{
					if(discountList[i].dataid == myBuyList[j].dataid)
					{
						num = myBuyList[j].buynum;
						break;
					}
				}
				infoPrefabList[i].UpdateInfo(discountList[i], num);
				infoCellList[i].SetActive(true);
				infoNum++;
			}
			refresh.SetActive(true);
		}
		
		for(int i = infoNum; i < infoCellList.Count; ++i)
		{
			infoCellList[i].SetActive(false);
		}
		
		infoGrid.Reposition();
		infoView.ResetPosition();
		// Every tab refreshes the honor total from the player's armyPoint.
		honorNum.text = Player.Instance.PLAYERSAVEINFO.armyPoint.ToString();
	}
	
	//切换商店面板
	public void ChangePanelType(ARMYSHOPTYPE bnType)
	{
		// Choosing the tab that is already open does nothing.
		if(curType != bnType)
		{
			curType = bnType;
			UpdateShopInfoListCell(bnType);
			UpdateBnListCell(bnType);
			infoGrid.Reposition();
            infoView.gameObject.SetActive(true);
		}
	}
	
	//修改按钮状态
	public void UpdateBnListCell(ARMYSHOPTYPE type)
	{
		// Redraws every tab button. A button is highlighted when its BnType equals type, and the
		// availability states are read again on each call.
		for(int i = 0; i < panelNum; ++i)
		{
			BnInfo info = GetBnTypeInfo((ARMYSHOPTYPE)i);
			if(i >= shopBnList.Count)
			{
				GameObject cell = Instantiate(armyShopBNPrefab) as GameObject;
				shopBnList.Add(cell);
				bnGrid.AddChild(cell.transform);
				cell.transform.localScale = Vector3.one;
			}
			// The button script is on the child named "ArmyShopBnCell".
			shopBnList[i].transform.FindChild("ArmyShopBnCell").GetComponent<ArmyShopBNPrefab>().UpdateInfo(info.BnType == type, info.BnType, 
				info.BnName, info.atlasType, info.BnIcon, info.state);
			shopBnList[i].SetActive(true);
		}
	}
	
	//发送消息
	public void SendGetArmyDiscountItemMsg()
	{
		// The discount tab is not opened locally; it opens when the reply to this request
		// succeeds.
		GetArmyDiscountItemMsg msg = new GetArmyDiscountItemMsg();
		NetworkManager.Instance.getArmyDiscountItemMsg.SendMessage(msg);
	}
	
	public void OnGetArmyDiscountItemMsgReply(GetArmyDiscountItemMsgReply reply)
	{
		// On success, stores the goods and the player's purchases and then switches tabs. If the
		// discount tab is already current, ChangePanelType does nothing, so the list is not
		// redrawn here.
		if(reply.result == "ok")
		{
			discountList = reply.shopItem;
			myBuyList = reply.myInfo;
			ChangePanelType(ARMYSHOPTYPE.DiscountShop);
		}else if(reply.result == "errorarmylevel")
		{
			// Any result other than "ok" or "errorarmylevel" is ignored without a notice.
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80313), 0);
		}
	}
	
	public void OnBuyArmyPointItemMsgReply(BuyArmyPointItemMsgReply reply)
	{
		if(reply.result == "ok")
		{
			// A newMoney of 0 is treated as "no change". The gain shown is the new total minus the
			// current total, so it has to be computed before SetMoney overwrites that total.
			if(reply.newMoney != 0)
			{
				GetAwardPanel.Instance.SetItemToPanel(CommonItemID.money, reply.newMoney - Player.Instance.MONEY, false, false, false, false, false);
				GetAwardPanel.Instance.ShowAwardPanel();
				Player.Instance.SetMoney(reply.newMoney);
			}
			
			// Same pattern as money: the gain is computed before the total is replaced.
			if(reply.newLuckydrawPoint != 0)
			{
				GetAwardPanel.Instance.SetItemToPanel(CommonItemID.luckydrawPoint, reply.newLuckydrawPoint - Player.Instance.LuckyDrawPoint, 
					false, false, false, false, false);
				GetAwardPanel.Instance.ShowAwardPanel();
				Player.Instance.LuckyDrawPoint = reply.newLuckydrawPoint;
			}
			Player.Instance.SetGold(reply.newGold);
			Player.Instance.PLAYERSAVEINFO.armyPoint = reply.newPoint;
			honorNum.text = Player.Instance.PLAYERSAVEINFO.armyPoint.ToString();
			TempItemInfos info = new TempItemInfos();
			// The items field is JSON; only its first entry is used.
			info = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.items);
			if(info != null)
			{
				// The amount shown is curNum minus the count owned before AddItem. For example,
				// owning 3 with a curNum of 5 shows +2.
				int num = Player.Instance.GetItemNumByExcelID(info.items[0].id);
				GetAwardPanel.Instance.SetItemToPanel(info.items[0].id, info.items[0].curNum - num, false, false, false, false, false);
				GetAwardPanel.Instance.ShowAwardPanel();
				Player.Instance.AddItem(info.items[0]);
			}
			
			// Adds buyNum to the daily purchase counter for this dataId, and that same total is
			// passed to the first cell whose myId matches.
			int boughtNum = Player.Instance.GetDailyLimitContent2("buyArmyPointItem", reply.dataId);
			Player.Instance.UpdateDailyLimitContent2("buyArmyPointItem", reply.dataId, boughtNum +reply.buyNum);
			ArmyPointShopData shopData = DataTableManager.Instance.GetArmyPointShopDataTableByID(reply.dataId);
			for(int i = 0; i < infoPrefabList.Count; ++i)
			{
				if(infoPrefabList[i].myId == reply.dataId)
				{
					infoPrefabList[i].UpdatePointShop(shopData, boughtNum + reply.buyNum);
					break;
				}
			}
			
		}else if(reply.result == "errorarmylevel")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80313), 0);
		}else if(reply.result == "maxnum")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80314), 0);
		}else if(reply.result == "nomoney")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80315), 0);
		}else if(reply.result == "noiteminfo")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80316), 0);
		}
	}
	
	public void OnBuyArmyDiscountItemMsgReply(BuyArmyDiscountItemMsgReply reply)
	{
		if(reply.result == "ok")
		{
			Player.Instance.SetGold(reply.newGold);
			TempItemInfos info = new TempItemInfos();
			info = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.items);
			if(info != null)
			{
				int itemId = info.items[0].id;
				int num = Player.Instance.GetItemNumByExcelID(info.items[0].id);
				// Item ids whose ten-thousands part is 2 are handled as cards; for example, 20015
				// / 10000 is 2. For cards the full curNum is shown rather than a difference.
				if(itemId/10000 == 2)
				{
					bool haveCard = false;
					Card card = Player.Instance.FindCardFromBagByID(itemId) as Card;
					// haveCard is false only when the card is found in the bag and its haveCard is
					// false; a missing card counts as owned.
					if(card != null && !card.haveCard)
						haveCard = false;
					else
						haveCard = true;
					GetAwardPanel.Instance.SetItemToPanel(itemId, info.items[0].curNum, true, haveCard, false, false, false);
				}else
				{
					GetAwardPanel.Instance.SetItemToPanel(info.items[0].id, info.items[0].curNum - num, false, false, false, false, false);
				}
				
				GetAwardPanel.Instance.ShowAwardPanel();
				Player.Instance.AddItem(info.items[0]);
			}
			
			// The server's lists replace the local copies, and the discount tab and its buttons
			// are redrawn from them.
			myBuyList = reply.myInfo;
			discountList = reply.shopItem;
			UpdateShopInfoListCell(ARMYSHOPTYPE.DiscountShop);
			UpdateBnListCell(ARMYSHOPTYPE.DiscountShop);
		}else if(reply.result == "errorarmylevel")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80313), 0);
		}else if(reply.result == "nomoney")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80315), 0);
		}else if(reply.result == "noiteminfo")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80316), 0);
		}
	}

	public void OnBuyArmyForeverItemMsgReply(BuyArmyForeverItemMsgReply reply)
	{
		if(reply.result == "ok")
		{
			// Records this permanent item as bought in the player's saved info.
			Player.Instance.PLAYERSAVEINFO.armyForeverItem.Add(reply.dataId);
			// Gold is shown as a reward only when it increased; a purchase that spends gold
			// updates the total silently.
			if(reply.newGold > Player.Instance.GOLD)
			{
				GetAwardPanel.Instance.SetItemToPanel(CommonItemID.gold, reply.newGold - Player.Instance.GOLD, false, false, false, false, false);
				GetAwardPanel.Instance.ShowAwardPanel();
			}
			Player.Instance.SetGold(reply.newGold);
			
			if(reply.newMoney != 0)
			{
				GetAwardPanel.Instance.SetItemToPanel(CommonItemID.money, reply.newMoney - Player.Instance.MONEY, false, false, false, false, false);
				GetAwardPanel.Instance.ShowAwardPanel();
				Player.Instance.SetMoney(reply.newMoney);
			}
			
			Player.Instance.PLAYERSAVEINFO.armyPoint = reply.newPoint;
			honorNum.text = Player.Instance.PLAYERSAVEINFO.armyPoint.ToString();
			TempItemInfos info = new TempItemInfos();
			info = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.items);
			if(info != null)
			{
				int itemId = info.items[0].id;
				int num = Player.Instance.GetItemNumByExcelID(info.items[0].id);
				// Item ids whose ten-thousands part is 4 are handled as fashion items; haveFashion
				// reflects whether the item is already in the bag before AddItem.
				if(itemId/10000 == 2)
				{
					bool haveCard = false;
					Card card = Player.Instance.FindCardFromBagByID(itemId) as Card;
					if(card != null && !card.haveCard)
						haveCard = false;
					else
						haveCard = true;
					GetAwardPanel.Instance.SetItemToPanel(itemId, info.items[0].curNum, true, haveCard, false, false, false);
				}else if(itemId/10000 == 4)
				{
					bool haveFashion = false;
					Item item = Player.Instance.FindFashionEquipFromBagByID(itemId) as Item;
					if(item != null)
						haveFashion = true;
					else
						haveFashion = false;
					GetAwardPanel.Instance.SetItemToPanel(itemId, info.items[0].curNum, false, false, true, haveFashion, false);
				}else
				{
					GetAwardPanel.Instance.SetItemToPanel(info.items[0].id, info.items[0].curNum - num, false, false, false, false, false);
				}
				GetAwardPanel.Instance.ShowAwardPanel();
				Player.Instance.AddItem(info.items[0]);
			}
			ArmyForeverShopData shopData = DataTableManager.Instance.GetArmyForeverShopDataTableByID(reply.dataId);
			for(int i = 0; i < infoPrefabList.Count; ++i)
			{
				if(infoPrefabList[i].myId == reply.dataId)
				{
					// Only the first cell with a matching myId is updated.
					infoPrefabList[i].UpdataForeverShop(shopData);
					break;
				}
			}
			// Buttons are redrawn because the Player availability checks behind their state may
			// have changed after the purchase.
			UpdateBnListCell(curType);
		}else if(reply.result == "errorarmylevel")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80313), 0);
		}else if(reply.result == "haveget")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80317), 0);
		}else if(reply.result == "nomoney")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80318), 0);
		}else if(reply.result == "noiteminfo")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80316), 0);
		}
	}
}
