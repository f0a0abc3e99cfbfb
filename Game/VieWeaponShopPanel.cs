/*
 * A shop of six goods that are paid for with war contribution, gold or money. Awake builds the six
 * cells and publishes the static instance. Start hooks three network replies to this panel. Show
 * asks the server for the current goods. Each goods reply fills goodsInfoList, sorts it and
 * redraws through UpdatePanelInfo. Manual refresh is limited by the VIP daily allowance and costs
 * item 30004 or 20 gold. A purchase stores curBuyID so that its reply can mark that good as
 * bought.
 */
using UnityEngine;
using System;

public class VieWeaponShopPanel : PanelCommon
{
	/// <summary>
	/// Assigned at the end of Awake; shop cells call SendBugMsg through it.
	/// </summary>
	private static VieWeaponShopPanel instance;
	public UILabel refreshTime;
	public UILabel leftRefreshTimes;
	public UISprite costIcon;
	public UILabel refreshCost;
	public UILabel coinNum;
	public UILabel itemNum;

	public UILabel txtLabel1;
	public UILabel txtLabel2;
	public UILabel txtLabel3;
	public UILabel txtLabel4;

	//wanderShopCells
	public GameObject wanderShopCell;
	/// <summary>
	/// Fixed at 6 in Awake; it sizes goodsInfoList and wanderShopCellList, which match by index.
	/// </summary>
	private int goodsNum;
	private Messages.WarcontributionShopData[] goodsInfoList;
	public UIScrollView infoView;
	public UIGrid infoGrid;

	private VieWeaponShopPrefab[] wanderShopCellList;

	//当前购买的商品ID，防重复购买
	private int curBuyID;
	//是否使用商品刷新
	private bool isRefreshByItem;

	public static VieWeaponShopPanel Instance {
		get {
			return instance;
		}
	}
	
	void Awake ()
	{
		goodsNum = 6;
		goodsInfoList = new Messages.WarcontributionShopData[goodsNum];
		wanderShopCellList = new VieWeaponShopPrefab [goodsNum];
		for (int i = 0; i<goodsNum; ++i) {
			GameObject cell = Instantiate (wanderShopCell) as GameObject;
			if (cell != null) {
				// Each cell's data component sits on a child named VieWeaponShopCell. Cells stay
				// hidden until UpdatePanelInfo has goods data for their index.
				VieWeaponShopPrefab cellData = cell.transform.FindChild ("VieWeaponShopCell").GetComponent<VieWeaponShopPrefab> ();
				infoGrid.AddChild (cell.transform);
				wanderShopCellList [i] = cellData;
				cell.transform.localScale = Vector3.one;
				cell.SetActive (false);
			} else {
				Debug.LogError ("VieWeaponShopPrefab初始化失败！");
			}
		}

		instance = this;
	}

	void Start()
	{
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80482)+":";
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80483)+":";
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80484)+":";
		txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80485);

		// These assignments route the three shop replies to this panel's handlers.
		NetworkManager.Instance.requestRefreshWarcontributionShop.OnTRCallBack = OnGetCurGoodsMsgReply;
		NetworkManager.Instance.requestManualRefreshWarcontributionShop.OnTRCallBack = OnRefreshMsgReply;
		NetworkManager.Instance.requestBuyItemInWarcontributionShop.OnTRCallBack = OnBuyMsgReply;
	}

	//显示
	public override void Show ()
	{
		base.Show ();
		// Only the current hour, 0 to 23, is stored.
		Player.Instance.PLAYERLOCALINFO.lastGoVieWeaponShopTime = DateTime.Now.Hour;
		UpdatePanelInfo ();
		SendGetCurGoodsMsg ();
		
		BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.ShopBegin, BOONACTIVETYPE.ShopEnd);
		BoonActivePanel.Instance.SetSelectPanelState();
	}

	//更新显示信息
	public void UpdatePanelInfo ()
	{
		// Refreshes happen on even hours. At 13:00, 13/2 = 6, plus 1 is 7, times 2 gives 14. At
		// 22:00 or 23:00 the result is 24, which wraps to 0.
		int nextRefreshTime = (DateTime.Now.Hour / 2 + 1) * 2; 
		if (nextRefreshTime == 24) {
			nextRefreshTime = 0;
		}
		refreshTime.text = nextRefreshTime + DataTableManager.Instance.GetTxtDataByID (80479);

		long usedRefreshTimes = Player.Instance.GetdailyLimitTimes ("refreshWarContributionShop");
		VIPAward vipItem = DataTableManager.Instance.GetVipDataByLevel (Player.Instance.VipLevel);
		// Remaining refreshes are the VIP level's allowance minus the refreshes used today, so an
		// allowance of 5 with 2 used shows 3.
		long leftTimes = vipItem.warcontributionshop - usedRefreshTimes;
		leftRefreshTimes.text = leftTimes + DataTableManager.Instance.GetTxtDataByID (80202);

		itemNum.text = Player.Instance.GetItemNumByExcelID (30004).ToString();
		// The cost preview matches SendRefreshMsg. One item 30004 is used if any is held;
		// otherwise the cost is 20 gold.
		if (0 >= Player.Instance.GetItemNumByExcelID (30004)) {
			costIcon.spriteName = "Main_Icon_Yuanbao_xiao";
			refreshCost.text ="20";
		} else {
			costIcon.spriteName = "Main_Icon_Shuaxinling";
			refreshCost.text ="1";
		}
		coinNum.text = Player.Instance.PLAYERSAVEINFO.warcontribution.ToString();

		// Only indexes with data are redrawn and made visible; indexes without data keep their
		// earlier state.
		for (int i = 0; i<goodsNum; ++i) {
			if (goodsInfoList [i] == null) {
				continue;
			}
			wanderShopCellList [i].UpdateInfo (goodsInfoList [i]);
			wanderShopCellList [i].transform.parent.gameObject.SetActive (true);
		}
		// The grid is laid out again after cells are activated, and the scroll view returns to its
		// start.
		infoGrid.Reposition ();
		infoView.ResetPosition ();
	}

	//服务器读取当前商品 /////////////////////////////////////////////////////////////////////////////
	public void SendGetCurGoodsMsg ()
	{
		Messages.RequestRefreshWarcontributionShop pak = new Messages.RequestRefreshWarcontributionShop ();
		NetworkManager.Instance.requestRefreshWarcontributionShop.SendMessage (pak);
	}

	public void OnGetCurGoodsMsgReply (Messages.RequestRefreshWarcontributionShopReply reply)
	{
		// Up to goodsNum entries are copied in order and extra entries are ignored. If fewer
		// arrive, later slots keep their old data. A result other than ok changes nothing, but the
		// list is still sorted and redrawn.
		if ("ok" == reply.result) {
			int count = 0;
			foreach (Messages.WarcontributionShopData goodsData in reply.shopdatas) {
				if (count < goodsNum) {
					goodsInfoList [count] = goodsData;
					count++;
				}
			}
		}
		// The sort uses WarcontributionShopData's own comparison.
		Array.Sort (goodsInfoList);
		UpdatePanelInfo ();
	}
	/////////////////////////////////////////////////////////////////////////////

	//服务器刷新商品 /////////////////////////////////////////////////////////////////////////////
	public void SendRefreshMsg ()
	{
		long usedRefreshTimes = Player.Instance.GetdailyLimitTimes ("refreshWarContributionShop");
		VIPAward vipItem = DataTableManager.Instance.GetVipDataByLevel (Player.Instance.VipLevel);
		// When the allowance is used up, VIP levels from the next one up to 15 are searched for
		// the first with a larger allowance. For example, at level 3 with allowance 2, if level 5
		// is the first with 4, the go-pay text gets level 5, needExp minus VipExp, and 4. If no
		// level qualifies, notice 81520 is shown.
		if (usedRefreshTimes >= vipItem.warcontributionshop) {
			//需要充值
			int needVipLevel = -1;
			int leftTimes = 0;
			int leftExp = 0;
			for (int i = (Player.Instance.VipLevel + 1); i <= 15; ++i) {
				VIPAward vipData = DataTableManager.Instance.GetVipDataByLevel (i);
				if (vipData.warcontributionshop > vipItem.warcontributionshop) {
					needVipLevel = i;
					leftTimes = vipData.warcontributionshop;
					leftExp = vipData.needExp - Player.Instance.VipExp;
					break;
				}
			}
			if (needVipLevel != -1) {
				if (ShowPanel.Inst) {
					ShowPanel.Inst.ShowGoPayPanel (string.Format (DataTableManager.Instance.GetTxtDataByID (81519), needVipLevel, leftExp, leftTimes));
				}
			}else {
				NoticePanel.Instance.ShowNotice (DataTableManager.Instance.GetTxtDataByID (81520));
			}
			return;
		}

		//消耗道具
		if (0 >= Player.Instance.GetItemNumByExcelID (30004)) {
			//元宝刷新
			if (20 > Player.Instance.GOLD) {
				//引导充值
				if (ShowPanel.Inst) {
					ShowPanel.Inst.ShowGoToPayPanel ();
				}
				return;
			}
			// Records which currency this refresh request used.
			isRefreshByItem = false;
		} else {
			isRefreshByItem = true;
		}

		//服务器刷新
		Messages.RequestManualRefreshWarcontributionShop pak = new Messages.RequestManualRefreshWarcontributionShop ();
		NetworkManager.Instance.requestManualRefreshWarcontributionShop.SendMessage (pak);
	}

	public void OnRefreshMsgReply (Messages.RequestManualRefreshWarcontributionShopReply reply)
	{
		if ("ok" == reply.result) {
			// The server's count replaces the local daily refresh count.
			Player.Instance.SetdailyLimitTimes ("refreshWarContributionShop", reply.count);

			System.Collections.Generic.List<CastInfo> tArray = new System.Collections.Generic.List<CastInfo>();
			tArray = reply.updateInfo;
			if (tArray.Count > 0)
			{
				for (int i = 0; i < tArray.Count; ++i)
				{
					// castNum is the new total. Gold is set directly. Items are reduced by the
					// held count minus the new count, so holding 3 with a new total of 2 removes
					// 1.
					if (tArray[i].castID == ItemCostType.Gold)
					{
						Player.Instance.SetGold(tArray[i].castNum);
					}
					else
					{
						int iNum = Player.Instance.GetItemNumByExcelID(tArray[i].castID);
						int temp = tArray[i].castNum;
						Player.Instance.MinusItemNum(tArray[i].castID, iNum-temp);
					}
				}
			}

			// The goods are refilled and sorted the same way as in OnGetCurGoodsMsgReply.
			int count = 0;
			foreach (Messages.WarcontributionShopData goodsData in reply.shopdatas) {
				if (count < goodsNum) {
					goodsInfoList [count] = goodsData;
					count++;
				}
			}
			Array.Sort (goodsInfoList);
			UpdatePanelInfo ();
		} else if (reply.result == "errorMaxCount ") {
			if (NoticePanel.Instance) {
				NoticePanel.Instance.ShowNotice (DataTableManager.Instance.GetTxtDataByID (81521));
			}
		} else if (reply.result == "errorGold  ") {
			if (NoticePanel.Instance) {
				NoticePanel.Instance.ShowNotice (DataTableManager.Instance.GetTxtDataByID (940));
			}
		} else {
			if (NoticePanel.Instance) {
				NoticePanel.Instance.ShowNotice (reply.result);
			}
		}
	}
	/////////////////////////////////////////////////////////////////////////////

	//购买商品 /////////////////////////////////////////////////////////////////////////////
	public void SendBugMsg (int id)
	{
		Messages.RequestBuyItemInWarcontributionShop pak = new Messages.RequestBuyItemInWarcontributionShop ();
		pak.id = id;
		// Remembered so that OnBuyMsgReply can mark the matching good as bought.
		curBuyID = id;
		NetworkManager.Instance.requestBuyItemInWarcontributionShop.SendMessage (pak);
	}
	
	public void OnBuyMsgReply (Messages.RequestBuyItemInWarcontributionShopReply reply)
	{
		if ("ok" == reply.result) {
			System.Collections.Generic.List<CastInfo> tArray = new System.Collections.Generic.List<CastInfo>();
			tArray = reply.updateInfo;
			if (tArray.Count > 0)
			{
				for (int i = 0; i < tArray.Count; ++i)
				{
                    // Values are new totals. The money gain is shown before it is set: 500 to 800
                    // shows 300 on the award panel.
                    if (tArray[i].castID == ItemCostType.Money)
                    {
                        GetAwardPanel.Instance.SetItemToPanel(CommonItemID.money, (tArray[i].castNum - Player.Instance.MONEY));
                        Player.Instance.SetMoney(tArray[i].castNum);
                    }
                    else if (tArray[i].castID == ItemCostType.Gold)
                    {
						Player.Instance.SetGold(tArray[i].castNum);
					}
                    else if (tArray[i].castID == ItemCostType.WarContribution)
                    {
                        // War contribution is overwritten with the new total, with no award entry.
                        Player.Instance.PLAYERSAVEINFO.warcontribution = tArray[i].castNum;
                      
                    }
                    else
                    {
                        // Other ids add the difference and list it as an award: holding 1 with a
                        // new total of 4 creates and shows 3.
                        int iNum = Player.Instance.GetItemNumByExcelID(tArray[i].castID);
                        Player.Instance.CreateAddItem(tArray[i].castID, (tArray[i].castNum - iNum));
                        GetAwardPanel.Instance.SetItemToPanel(tArray[i].castID, (tArray[i].castNum - iNum));

                    }
				}
			}

			// The first good whose id matches curBuyID gets buyflag 1, and curBuyID is reset to
			// -1. The redraw then shows that cell's bought button.
			for (int i = 0; i < goodsNum; ++i) {
				if (goodsInfoList [i] != null && curBuyID == goodsInfoList [i].id) {
					goodsInfoList [i].buyflag = 1;
					curBuyID = -1;
					break;
				}
			}

			UpdatePanelInfo ();
            // The award panel opens after the redraw, showing the entries set above.
            GetAwardPanel.Instance.ShowAwardPanel();
		} else if ("errorbagisfull" == reply.result) {
			// Each known error result maps to its own table text, and unknown results are shown as
			// they are.
			NoticePanel.Instance.ShowNotice (DataTableManager.Instance.GetTxtDataByID (905));
		} else if ("errorNoBuyItem" == reply.result) {
			NoticePanel.Instance.ShowNotice (DataTableManager.Instance.GetTxtDataByID (81522));
		} else if ("errorNoBuyItemData" == reply.result) {
			NoticePanel.Instance.ShowNotice (DataTableManager.Instance.GetTxtDataByID (81523));
		} else if ("errorNostuff" == reply.result) {
			NoticePanel.Instance.ShowNotice (DataTableManager.Instance.GetTxtDataByID (81524));
		} else if ("errorIsBuy" == reply.result) {
			NoticePanel.Instance.ShowNotice (DataTableManager.Instance.GetTxtDataByID (81525));
		} else {
			if (NoticePanel.Instance) {
				NoticePanel.Instance.ShowNotice (reply.result);
			}
		}
	}
	/////////////////////////////////////////////////////////////////////////////

	//踏破铁鞋 去打图
	public void GetCoin ()
	{
		if (ShowPanel.Inst) {
			// Opens the ways-to-get panel with id 100002.
			ShowPanel.Inst.ShowGetCardWayPanel (100002);
		}
	}
}
