/*
 * Drives the auction window through three views chosen by currentPanel: 0 browses server listings
 * by page, 1 shows the player's listings and sellable bag items, and 2 sets price and quantity for
 * one bag item. Start binds five network replies. View switches, type filters and scrolling send
 * requests. Each reply rebuilds its list but redraws through UpdateInfo only if its view is still
 * current. Rows come from three prefab pools that grow on demand and hide unused entries. Holding
 * a quantity button drives an Invoke chain that speeds up over time.
 */
using UnityEngine;
using System.Collections.Generic;

public class AuctionPanel : PanelCommon
{
	public UILabel silverNum; // 当前银币数量

	public GameObject auctionItems;           // 拍卖品列表根节点
	public UILabel showType;                  // 显示所查看的物品类型
    public TweenScale typeList;               // 物品类型选择按钮列表
	public UIScrollView auctionItemsView;
	public UIGrid auctionGrid;
	public GameObject auctionPrefab;          // 拍卖品预制物体
	public UIScrollBar auctionItemsBar;       // 拍卖品纵向滑动条
	public GameObject lastPageTip;            // 向上翻页提示
	public GameObject nextPageTip;            // 向下翻页提示
	public UILabel auctionPage;               // 拍卖品当前页数/总页数
	
	public GameObject myItems;                // 我的物品列表根节点
	public UILabel timesLabel;                // 物品拍卖次数
	public GameObject myAuctionItems;         // 待拍卖列表根节点
	public UIScrollView myAuctionItemsView;
	public UIGrid myAuctionGrid;
	public GameObject myAuctionPrefab;
	public GameObject noSellItem;
	public UIScrollView myBagItemView;
	public UIGrid myBagItemGrid;
	public GameObject myAuctionBagPrefab;     // 我要拍卖的物品预制物体
	public GameObject noItem;
	
	public GameObject auctionInfo;            // 拍卖信息列表根节点
	public UISprite itemIcon;                 // 物品图标
	public UISprite itemIconBK;				  // 物品作战背景
	public UISprite itemIconBg;				  // 物品品质背景
	public UISprite salebg;					  // 转盘售价背影
	public UISprite scrapFlag;
	public UILabel itemnum;                   // 物品拥有数量
	public UILabel itemName;                  // 物品名称
	public UILabel describe;                  // 物品效果说明
	public UILabel title;                     // 物品详细信息标题
	public UILabel infoName;                  // 物品详细信息名称
	public UILabel infoQualityText;			  // 物品详细信息品质文字
	public UILabel infoQuality;               // 物品详细信息品质
	public UIInput itemPrice;                 // 物品价格
	public UILabel sellNumLb;                 // 物品出售数量
	public UILabel uPrice;                    // 平均价格

    /// <summary>
    /// The forty caption labels are filled once in Start from the text table, and several of them
    /// share the same text id.
    /// </summary>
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
    public UILabel txtLabel15;
    public UILabel txtLabel16;
    public UILabel txtLabel17;
    public UILabel txtLabel18;
    public UILabel txtLabel19;
    public UILabel txtLabel20;
    public UILabel txtLabel21;
    public UILabel txtLabel22;
    public UILabel txtLabel23;
    public UILabel txtLabel24;
    public UILabel txtLabel25;
    public UILabel txtLabel26;
    public UILabel txtLabel27;
    public UILabel txtLabel28;
    public UILabel txtLabel29;
    public UILabel txtLabel30;
    public UILabel txtLabel31;
    public UILabel txtLabel32;
    public UILabel txtLabel33;
    public UILabel txtLabel34;
    public UILabel txtLabel35;
    public UILabel txtLabel36;
    public UILabel txtLabel37;
    public UILabel txtLabel38;
    public UILabel txtLabel39;
    public UILabel txtLabel40;

	// 出售的物品数量
	private int sellNum = 0;
	
	// 是否开启增加减少物品数量按钮的连按功能
	private bool isPressState = false;
	// 长按时增加或减少的间隔时间
	private float pressSpeed = 0.5f;
	// 长按时，1次增加或减少的数量
	private int timesUseNum = 1;
	
	/// <summary>
	/// auctionprefabList and auctionList are filled together by AddNewAuctionPrefab, so index i in
	/// one matches index i in the other. The same holds for the two my-auction lists and the two
	/// bag lists below.
	/// </summary>
	private List<GameObject> auctionprefabList = new List<GameObject>(); // 存放拍卖品场景预制物体列表
	private List<AuctionPrefab> auctionList = new List<AuctionPrefab>(); // 存放拍卖品预制物体的脚本列表
	private List<ShealveItemInfo> auctionItemList = new List<ShealveItemInfo>(); // 查询到的拍卖品列表
	private List<GameObject> myAuctionprefabList = new List<GameObject>(); // 存放正在拍卖物品预制物体列表
	private List<MyAuctionPrefab> myAuctionList = new List<MyAuctionPrefab>(); // 存放正在拍卖物品预制物体脚本列表
	private List<ShealveItemInfo> myAuctionItemList = new List<ShealveItemInfo>(); // 正在拍卖的物品列表
	private List<GameObject> myAuctionBagprefabList = new List<GameObject>(); // 存放物品预制物体列表
	private List<MyAuctionBagPrefab> myAuctionBagList = new List<MyAuctionBagPrefab>(); // 存放物品预制物体脚本列表
	private List<Item> myBagItemList = new List<Item>(); // 玩家物品列表
	
	// 每种个数的拍卖品列表，允许最小的滑动尺寸
	// 1~10，if (value == 0 && uiScrollView.barSize < showLastSize[X]) 可以向上翻页
	private float[] showLastSize = new float[]{ 0f, 0.75f, 0.75f, 0.75f, 0.75f, 0.6f, 0.5f, 0.42f, 0.37f, 0.37f, 0.37f };
	/// <summary>
	/// Both tables are indexed by the number of rows on the current page, from 0 to 10. A page tip
	/// appears only when the scroll bar is smaller than the entry for that count, so a short page
	/// that barely scrolls never shows it.
	/// </summary>
	private float[] showNextSize = new float[]{ 0f, 0.85f, 0.75f, 0.75f, 0.7f, 0.6f, 0.5f, 0.42f, 0.37f, 0.37f, 0.37f };
	
	/// <summary>
	/// 0 is the browse view, 1 is my listings plus bag, and 2 is the sell detail. Reply handlers
	/// check this value before redrawing.
	/// </summary>
	private byte currentPanel; // 当前的列表
	private ITEMTYPE currentType; // 当前查看的拍卖品类型
	private int currentPage; // 当前查看的拍卖品页数
	
	private Item currentItem; // 当前查看的物品
	
	public static AuctionPanel instance;

	/// <summary>
	/// Ten hidden rows are made up front, matching the page size implied by the total / 10 page
	/// count in OnRequestShelveitemMsgReply. More rows are added only if a reply holds more.
	/// </summary>
	void Awake ()
	{
		// 创建10个拍卖品预制物体
		for (int i = 0; i < 10; i++)
			AddNewAuctionPrefab();
		
		instance = this;
		Hide();
	}

	void Start ()
	{
		// Each of the five requests this panel sends has its reply bound here to the matching
		// handler below.
		NetworkManager.Instance.requestShelveItem.OnTRCallBack = OnRequestShelveitemMsgReply;
		NetworkManager.Instance.requsetMeItem.OnTRCallBack = OnRequsetMeItemMsgReply;
		NetworkManager.Instance.shelveitem.OnTRCallBack = OnShelveitemMsgReply;
		NetworkManager.Instance.buyShelveItem.OnTRCallBack = OnBuyItemMsgReply;
		NetworkManager.Instance.offShelveItem.OnTRCallBack = OnOffShelveItemMsgReply;

        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80650) + ":";
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80014);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80651);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80673);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80658);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80659);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80660);
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80661);
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(80662);
        txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80493);
        txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80587);
        txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(80014);
        txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(80548);
        txtLabel14.text = DataTableManager.Instance.GetTxtDataByID(80652);
        txtLabel15.text = DataTableManager.Instance.GetTxtDataByID(80653);
        txtLabel16.text = DataTableManager.Instance.GetTxtDataByID(80654);
        txtLabel17.text = DataTableManager.Instance.GetTxtDataByID(80655);
        txtLabel18.text = DataTableManager.Instance.GetTxtDataByID(80656);
        txtLabel19.text = DataTableManager.Instance.GetTxtDataByID(80657);
        txtLabel20.text = DataTableManager.Instance.GetTxtDataByID(80590);
        txtLabel21.text = DataTableManager.Instance.GetTxtDataByID(80647);
        txtLabel22.text = DataTableManager.Instance.GetTxtDataByID(80646);
        txtLabel23.text = DataTableManager.Instance.GetTxtDataByID(80663);
        txtLabel24.text = DataTableManager.Instance.GetTxtDataByID(80658);
        txtLabel25.text = DataTableManager.Instance.GetTxtDataByID(80659);
        txtLabel26.text = DataTableManager.Instance.GetTxtDataByID(81579);
        txtLabel27.text = DataTableManager.Instance.GetTxtDataByID(80662);
        txtLabel28.text = DataTableManager.Instance.GetTxtDataByID(80671);
        txtLabel29.text = DataTableManager.Instance.GetTxtDataByID(80664);
        txtLabel30.text = DataTableManager.Instance.GetTxtDataByID(80591);
        txtLabel31.text = DataTableManager.Instance.GetTxtDataByID(80910);
        txtLabel32.text = DataTableManager.Instance.GetTxtDataByID(80829);
        txtLabel33.text = DataTableManager.Instance.GetTxtDataByID(80667);
        txtLabel34.text = DataTableManager.Instance.GetTxtDataByID(80666);
        txtLabel35.text = DataTableManager.Instance.GetTxtDataByID(80610);
        txtLabel36.text = DataTableManager.Instance.GetTxtDataByID(80668);
        txtLabel37.text = DataTableManager.Instance.GetTxtDataByID(80669);
        txtLabel38.text = DataTableManager.Instance.GetTxtDataByID(80670);
        txtLabel39.text = DataTableManager.Instance.GetTxtDataByID(80672);
        txtLabel40.text = DataTableManager.Instance.GetTxtDataByID(80665);
	}
	
	/// <summary>
	/// Opening the panel always returns to the unfiltered first page of the browse view, whatever
	/// type or page was viewed last.
	/// </summary>
	public override void Show()
	{
		// 重置列表为所有种类的拍卖品
		showType.text = DataTableManager.Instance.GetTxtDataByID(80587);
		currentType = ITEMTYPE.NONE;
		currentPage = 1;
		auctionPage.text = "1/1";

        if (MainMenuPanel.Instance != null)
            MainMenuPanel.Instance.panelType = PANELTYPE.AuctionPanel;

		base.Show();
		ShowAuction();
	}
	
	/// <summary>
	/// Only the browse view has paging tips. The activeSelf checks avoid calling SetActive every
	/// frame when nothing has changed.
	/// </summary>
	void Update()
	{
		if (currentPanel == 0)
		{
			// The previous-page tip needs a page above 1, the bar scrolled fully to the top (value
			// 0), and a bar size below the table entry for the row count, e.g. below 0.37 with 8
			// rows.
			if (currentPage != 1 && auctionItemsBar.value == 0f && auctionItemsBar.barSize < showLastSize[auctionItemList.Count])
			{
				if(!lastPageTip.activeSelf)
					lastPageTip.SetActive(true);
			}
			else
			{
				if(lastPageTip.activeSelf)
					lastPageTip.SetActive(false);
			}
			
			// The next-page tip needs the bar scrolled fully to the bottom (value 1) and a bar
			// size below the showNextSize entry. The total page count is not checked here.
			if (auctionItemsBar.value == 1f && auctionItemsBar.barSize < showNextSize[auctionItemList.Count])
			{
				if(!nextPageTip.activeSelf)
						nextPageTip.SetActive(true);
			}
			else
			{
				if(nextPageTip.activeSelf)
					nextPageTip.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Uses the same tests as Update to request the neighbouring page, but leaves currentPage
	/// alone, because the page shown is taken from reply.page. If both tests pass, both requests
	/// are sent.
	/// </summary>
	public void TestChangePage() // 检测是否需要获取上翻或下翻页的数据
	{
		if (currentPanel != 0) return;
		
		if (currentPage != 1 && auctionItemsBar.value == 0f && auctionItemsBar.barSize < showLastSize[auctionItemList.Count])
		{
			Messages.RequestShelveitemMsg requestShelveitemMsg = new Messages.RequestShelveitemMsg();
			requestShelveitemMsg.type = (int)currentType;
			requestShelveitemMsg.pageindex = currentPage - 1;
			NetworkManager.Instance.requestShelveItem.SendMessage(requestShelveitemMsg);
		}
		
		if (auctionItemsBar.value == 1f && auctionItemsBar.barSize < showNextSize[auctionItemList.Count])
		{
			Messages.RequestShelveitemMsg requestShelveitemMsg = new Messages.RequestShelveitemMsg();
			requestShelveitemMsg.type = (int)currentType;
			requestShelveitemMsg.pageindex = currentPage + 1;
			NetworkManager.Instance.requestShelveItem.SendMessage(requestShelveitemMsg);
		}
	}

	/// <summary>
	/// The cached list is drawn at once. Then a fresh request for the current type and page goes
	/// out, and its reply redraws the view.
	/// </summary>
	public void ShowAuction() // 切换到浏览列表，并刷新物品列表数据
	{
		currentPanel = 0;
		auctionItems.SetActive(true);

        if (MainMenuPanel.Instance != null)
            MainMenuPanel.Instance.panelType = PANELTYPE.AuctionPanel;

		myItems.SetActive(false);
		UpdateInfo();

		Messages.RequestShelveitemMsg requestShelveitemMsg = new Messages.RequestShelveitemMsg();
		requestShelveitemMsg.type = (int)currentType;
		requestShelveitemMsg.pageindex = currentPage;
		NetworkManager.Instance.requestShelveItem.SendMessage(requestShelveitemMsg);
	}
	
	/// <summary>
	/// Clearing currentItem means the next SelectItem always opens the sell view, even for the item
	/// that was chosen before.
	/// </summary>
	public void ShowMyAuction() // 切换到我的拍卖界面，并请求物品数据刷新显示
	{
        if (MainMenuPanel.Instance != null)
            MainMenuPanel.Instance.panelType = PANELTYPE.MyAuctionPanel;

		currentPanel = 1;
		currentItem = null;
		auctionItems.SetActive(false);
		myItems.SetActive(true);
		myAuctionItems.SetActive(true);
		auctionInfo.SetActive(false);
		
		UpdateInfo();
		Messages.RequsetMeItemMsg requsetMeItemMsg = new Messages.RequsetMeItemMsg();
		NetworkManager.Instance.requsetMeItem.SendMessage(requsetMeItemMsg);
	}
	
	public void ShowAuctionInfo() // 切换到我的个人拍卖界面
	{
		// Without a selected item nothing changes, and the panel stays on its current view.
		if (currentItem != null)
		{
			currentPanel = 2;
			// Every entry to the sell view restarts at the minimum price of 10 for one item, so
			// the first average shown is 10.
			itemPrice.value = "10";
			sellNum = 1;
			auctionItems.SetActive(false);
			myItems.SetActive(true);
			myAuctionItems.SetActive(false);
			auctionInfo.SetActive(true);

			if (itemPrice.value != string.Empty)
			{
				// The average keeps one decimal only when its first decimal digit is not zero. 25
				// / 2 shows 12.5 and 10 / 3 shows 3.3, but 201 / 20 = 10.05 gives (int)100.5 % 10
				// = 0 and shows 10. The same formatting is repeated wherever the price or quantity
				// changes.
				float avgPrice = float.Parse(itemPrice.value) / sellNum;
				int avgPriceInt = (int)(avgPrice * 10) % 10;
				if (avgPriceInt == 0)
					uPrice.text = ((int)avgPrice).ToString();
				else
					uPrice.text = avgPrice.ToString("f1");
			}

			UpdateInfo();
		}
	}
	
	/// <summary>
	/// Redraws only the view named by currentPanel, using data already held; it sends no requests
	/// itself.
	/// </summary>
	private void UpdateInfo() // 刷新各个页面中的所有数据显示
	{
		// Rows past the list length are hidden, then the grid is re-laid out and the scroll view
		// is reset to its start.
		if (currentPanel == 0)
		{
			// 显示已查询到的拍卖品物品列表·
			for (int i = 0; i < auctionItemList.Count; i++)
				UpdateAuctionItemInfo(i, auctionItemList[i]);
			
			// 显示剩余预制物体不使用
			for (int i = auctionItemList.Count; i < auctionList.Count; i++)
				auctionList[i].gameObject.SetActive(false);
			
			RepositionAuctionGrid(); // 物品列表表格自动重排
			auctionItemsView.ResetPosition(); // 物品列表滑动列表复位
		}
		else if (currentPanel == 1)
		{
			// Remaining sells today are the VIP level's sellItem minus the daily count stored
			// under "pawnshopsellitem". For example, 5 allowed and 3 used shows 2.
			VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
			long times = Player.Instance.GetdailyLimitTimes("pawnshopsellitem");
			timesLabel.text = (vipAward.sellItem - times).ToString();

			// 显示正在拍卖的物品列表
			for (int i = 0; i < myAuctionItemList.Count; i++)
				UpdateMyAuctionItemInfo(i, myAuctionItemList[i]);
			if (myAuctionItemList.Count <= 0)
				noSellItem.SetActive(true);
			else
				noSellItem.SetActive(false);
			
			// 显示剩余预制物体不使用
			for (int i = myAuctionItemList.Count; i < myAuctionList.Count; i++)
				myAuctionList[i].gameObject.SetActive(false);
			
			RepositionMyAuctionGrid(); // 拍卖品表格自动重排
			myAuctionItemsView.ResetPosition();
			
			// The bag list is rebuilt from Player.Instance.Items on every redraw, keeping only
			// items whose IsDealItem returns true.
			myBagItemList.Clear();
			foreach (BaseItem bitem in Player.Instance.Items)
			{
				if (bitem.IsDealItem())
					myBagItemList.Add(bitem as Item);
			}
			if (myBagItemList.Count <= 0)
				noItem.SetActive(true);
			else
				noItem.SetActive(false);
			
			// 显示玩家背包中可以拍卖的物品
			for (int i = 0; i < myBagItemList.Count; i++)
				UpdateMyAuctionBagInfo(i, myBagItemList[i]);
			
			// 显示剩余预制物体不使用
			for (int i = myBagItemList.Count; i < myAuctionBagList.Count; i++)
				myAuctionBagList[i].gameObject.SetActive(false);
			
			RepositionMyBagItemGrid(); // 物品列表表格自动重排
			myBagItemView.ResetPosition();
		}
		else if (currentPanel == 2)
		{
			// The detail view draws nothing without a selected item, or before DataTableManager
			// and FontColorManager exist.
			if (currentItem != null)
			{
				if(DataTableManager.Instance != null)
				{
					if(FontColorManager.instance != null)
					{
						// 显示拍卖信息列表
						staticFun.UpdateItemIconInfo(itemName, itemIconBK, itemIcon, itemIconBg, currentItem); // 显示物品图标、前景边框图标、背景图标、名称
						// The owned count is shown only for stacks larger than one, in the same
						// colour as the item name.
						if (currentItem.CURNUM > 1) // 如果物品拥有数量大于1
						{
							itemnum.gameObject.SetActive(true);
							itemnum.text = DataTableManager.Instance.GetTxtDataByID(80909) + "：" + currentItem.CURNUM.ToString(); // 如果物品有多个，显示物品数量；如果物品只有1个，则不显示
							itemnum.color = itemName.color;
						}
						else
							itemnum.gameObject.SetActive(false);
						
						if (salebg != null)
						{
							// The spin-sale background is shown only for types from
							// STUTS_CONCUBINE through SALE_AVATAR, styled by STAR.
							if (currentItem != null && currentItem.TYPE >= ITEMTYPE.STUTS_CONCUBINE && currentItem.TYPE <= ITEMTYPE.SALE_AVATAR)
							{
								salebg.enabled = true;
								staticFun.UpdateItemSaleBg(salebg, currentItem.STAR); // 物品转盘背景
							}
							else
								salebg.enabled = false;
						}
						
						// Fragment items get a badge chosen by their STAR value; every other type
						// hides the badge.
						if (currentItem != null && currentItem.TYPE == ITEMTYPE.DEAL_CARDSCRAP)
						{
							scrapFlag.enabled = true;
							staticFun.UpdateItemScrapIcon(scrapFlag, currentItem.STAR); // 物品碎片标记图标
						}
						else
							scrapFlag.enabled = false;
						
						describe.text = DataTableManager.Instance.GetTxtDataByID(currentItem.DES); // 物品效果说明
						sellNumLb.text = sellNum.ToString(); // 物品出售数量
						if (itemPrice.value != string.Empty)
						{
							float avgPrice = float.Parse(itemPrice.value) / sellNum;
							int avgPriceInt = (int)(avgPrice * 10) % 10;
							if (avgPriceInt == 0)
								uPrice.text = ((int)avgPrice).ToString();
							else
								uPrice.text = avgPrice.ToString("f1"); // 平均价格
						}
						
						// Both tables are searched with SUITID. An item record wins, and the card
						// record is used only when no item record exists. If neither exists, the
						// title, name and quality keep whatever the previous item set.
						ItemData itemData = DataTableManager.Instance.GetItemDataByID(currentItem.SUITID);
						CardData cardData = DataTableManager.Instance.GetCardDataByID(currentItem.SUITID);
						if (itemData != null)
						{
							// Types from DEAL_BEGIN through DEAL_BOOK get the equipment heading;
							// all other item types get the general item heading.
							if (itemData.itemType >= ITEMTYPE.DEAL_BEGIN && itemData.itemType <= ITEMTYPE.DEAL_BOOK)
								title.text = DataTableManager.Instance.GetTxtDataByID(80910); // 详细信息为装备
							else 
								title.text = DataTableManager.Instance.GetTxtDataByID(80911); // 详细信息为物品
							
							infoName.color = FontColorManager.instance.GetItemNameColorByStar(itemData.star); // 转盘名称颜色
							infoName.text = DataTableManager.Instance.GetTxtDataByID(itemData.name); // 转盘名称
							// A negative quality hides the quality row. Otherwise the value and
							// its caption take the name's star colour.
							if (itemData.quality < 0)
							{
								infoQualityText.gameObject.SetActive(false);
							}
							else
							{
								infoQualityText.gameObject.SetActive(true);
								infoQuality.text = itemData.quality.ToString(); // 品质
								infoQuality.color = infoName.color; // 品质颜色
								infoQualityText.color = infoName.color; // 品质文字颜色
							}
						}
						else if (cardData != null)
						{
							title.text = DataTableManager.Instance.GetTxtDataByID(80912); // 详细信息为将领
							infoName.color = FontColorManager.instance.GetItemNameColorByStar(cardData.star); // 转盘名称颜色
							infoName.text = DataTableManager.Instance.GetTxtDataByID(cardData.name); // 转盘名称
							if (cardData.quality < 0)
							{
								infoQualityText.gameObject.SetActive(false);
							}
							else
							{
								infoQualityText.gameObject.SetActive(true);
								infoQuality.text = cardData.quality.ToString(); // 品质
								infoQuality.color = infoName.color; // 品质颜色
								infoQualityText.color = infoName.color; // 品质文字颜色
							}
						}
					}
				}
			}
		}
	}
	
	// 长按增加或减少物品出售数量的按钮函数，用于初始化长按状态
	// 执行OnPress后，键不按下也会调用OnHover(true,false)，因此函数名称修改为 按下时函数
	// 执行OnPress后，键抬起也会调用OnHover(false)，因此函数名称修改为 抬起时函数
	
	// 初始化长按按钮的状态和相关参数
	public void StartAddSellNum()
	{
		// Each press restarts at a 0.5 s interval and a step of 1. The first step runs at once,
		// and ChangePressSpeed starts after 0.2 s and repeats every 0.2 s until the press ends.
		pressSpeed = 0.5f;
		timesUseNum = 1;
		isPressState = true;
		Invoke("AddOneTimesSellNum", 0f); // 执行一次单击的函数
		InvokeRepeating("ChangePressSpeed", 0.2f, 0.2f); // 0.2秒之后开始，每隔0.2秒执行长按的函数
	}
	
	// 执行长按功能的函数，按一定速度递归调用
	private void AddOneTimesSellNum()
	{
		// The strict < stops one step early and then snaps to the full stack. With CURNUM 5,
		// sellNum 4 and step 1, 4 + 1 < 5 fails, so sellNum becomes 5 and the press ends. A stack
		// of one stays at one.
		if (sellNum + timesUseNum < currentItem.CURNUM)
		{
			sellNum += timesUseNum;
			sellNumLb.text = sellNum.ToString(); // 刷新选择的数量
			if (itemPrice.value != string.Empty)
			{
				float avgPrice = float.Parse(itemPrice.value) / sellNum;
				int avgPriceInt = (int)(avgPrice * 10) % 10;
				if (avgPriceInt == 0)
					uPrice.text = ((int)avgPrice).ToString();
				else
					uPrice.text = avgPrice.ToString("f1"); // 平均价格
			}
			// Each step schedules the next one with the current pressSpeed, so the interval
			// shrinks as ChangePressSpeed runs.
			if (isPressState) // 此次执行完成后，继续调用下一个执行函数
				Invoke("AddOneTimesSellNum", pressSpeed);
		}
		else // 如果已经增加到最大值了，则停止长按状态
		{
			sellNum = currentItem.CURNUM;
			sellNumLb.text = sellNum.ToString();
			if (itemPrice.value != string.Empty)
			{
				float avgPrice = float.Parse(itemPrice.value) / sellNum;
				int avgPriceInt = (int)(avgPrice * 10) % 10;
				if (avgPriceInt == 0)
					uPrice.text = ((int)avgPrice).ToString();
				else
					uPrice.text = avgPrice.ToString("f1"); // 平均价格
			}
			EndAddSellNum();
		}
	}
	
	// 结束长按操作
	public void EndAddSellNum()
	{
		// Runs on release. Clearing isPressState stops a step already running from scheduling
		// another, and the two CancelInvoke calls drop any pending ones.
		isPressState = false;
		CancelInvoke("AddOneTimesSellNum"); // 取消调用增加负责要执行的函数
		CancelInvoke("ChangePressSpeed"); // 取消调用执行速度递增的函数
	}

	// 系统周期调用的函数，每次调用将长按按钮执行的速度加快
	// 当执行间隔过小时，将一次增加或减少的数量+1
	private void ChangePressSpeed()
	{
		// Each 0.2 s tick shortens the interval by 0.02 s. Starting from 0.5 s, it reaches about
		// 0.02 s after 24 ticks, roughly 4.8 s. After that, each tick adds 1 to the step instead.
		if (pressSpeed > 0.03f)
			pressSpeed -= 0.02f;
		else
			timesUseNum++;
	}
	
	// 以下为长按状态的减函数
	
	// 初始化长按按钮的状态和相关参数
	public void StartMinusSellNum()
	{
		// Mirrors StartAddSellNum for the decrease button, sharing pressSpeed, timesUseNum and
		// isPressState with it.
		pressSpeed = 0.5f;
		timesUseNum = 1;
		isPressState = true;
		Invoke("MinusOneTimesSellNum", 0f); // 执行一次单击的函数
		InvokeRepeating("ChangePressSpeed", 0.2f, 0.2f); // 0.2秒之后开始，每隔0.2秒执行长按的函数
	}
	
	// 执行长按功能的函数，按一定速度递归调用
	private void MinusOneTimesSellNum()
	{
		// The quantity never drops below 1, because a step is taken only if at least 2 would
		// remain. From 3 with step 1 it goes to 2; then 2 - 1 > 1 fails, so it snaps to 1 and the
		// press ends.
		if (sellNum - 1 > timesUseNum)
		{
			sellNum -= timesUseNum;
			sellNumLb.text = sellNum.ToString(); // 刷新选择的数量
			if (itemPrice.value != string.Empty)
			{
				float avgPrice = float.Parse(itemPrice.value) / sellNum;
				int avgPriceInt = (int)(avgPrice * 10) % 10;
				if (avgPriceInt == 0)
					uPrice.text = ((int)avgPrice).ToString();
				else
					uPrice.text = avgPrice.ToString("f1"); // 平均价格
			}
			if (isPressState) // 此次执行完成后，继续调用下一个执行函数
				Invoke("MinusOneTimesSellNum", pressSpeed);
		}
		else
		{
			sellNum = 1;
			sellNumLb.text = sellNum.ToString();
			if (itemPrice.value != string.Empty)
			{
				float avgPrice = float.Parse(itemPrice.value) / sellNum;
				int avgPriceInt = (int)(avgPrice * 10) % 10;
				if (avgPriceInt == 0)
					uPrice.text = ((int)avgPrice).ToString();
				else
					uPrice.text = avgPrice.ToString("f1"); // 平均价格
			}
			// Ends the press through EndAddSellNum, which clears isPressState and the
			// ChangePressSpeed timer.
			EndAddSellNum();
		}
	}
	
	// 结束长按操作
	public void EndMinusSellNum()
	{
		isPressState = false;
		CancelInvoke("MinusOneTimesSellNum"); // 取消调用增加负责要执行的函数
		CancelInvoke("ChangePressSpeed"); // 取消调用执行速度递增的函数
	}
	
	// 以上为长按状态的减函数
	
	// 以下为类型查看的功能函数
	// 显示物品类型选择列表
	public void ShowTypeList() { typeList.PlayForward(); }
	// 隐藏物品类型选择列表
	public void HideTypeList() { typeList.PlayReverse(); }
	// 以下为物品类型选择函数
	public void ShowTypeAll()
	{
		HideTypeList();
		// Picking the type already shown only closes the list. A new type resets the page to 1 and
		// requests its first page. The ShowType methods below repeat this with their own ITEMTYPE
		// and caption.
		if (currentType != ITEMTYPE.NONE)
		{
			showType.text = DataTableManager.Instance.GetTxtDataByID(80587); // 物品类型
			currentType = ITEMTYPE.NONE;
			currentPage = 1;
			auctionPage.text = "1/1";
		
			Messages.RequestShelveitemMsg requestShelveitemMsg = new Messages.RequestShelveitemMsg();
			requestShelveitemMsg.type = (int)currentType;
			requestShelveitemMsg.pageindex = currentPage;
			NetworkManager.Instance.requestShelveItem.SendMessage(requestShelveitemMsg);
		}
	}
	public void ShowTypeCard()
	{
		HideTypeList();
		if (currentType != ITEMTYPE.DEAL_CARD)
		{
			showType.text = DataTableManager.Instance.GetTxtDataByID(80014); // 将领
			currentType = ITEMTYPE.DEAL_CARD;
			currentPage = 1;
			auctionPage.text = "1/1";
		
			Messages.RequestShelveitemMsg requestShelveitemMsg = new Messages.RequestShelveitemMsg();
			requestShelveitemMsg.type = (int)currentType;
			requestShelveitemMsg.pageindex = currentPage;
			NetworkManager.Instance.requestShelveItem.SendMessage(requestShelveitemMsg);
		}
	}
	public void ShowTypeCardStone()
	{
		HideTypeList();
		if (currentType != ITEMTYPE.DEAL_CARDSCRAP)
		{
			showType.text = DataTableManager.Instance.GetTxtDataByID(80548); // 碎片
			currentType = ITEMTYPE.DEAL_CARDSCRAP;
			currentPage = 1;
			auctionPage.text = "1/1";
			
			Messages.RequestShelveitemMsg requestShelveitemMsg = new Messages.RequestShelveitemMsg();
			requestShelveitemMsg.type = (int)currentType;
			requestShelveitemMsg.pageindex = currentPage;
			NetworkManager.Instance.requestShelveItem.SendMessage(requestShelveitemMsg);
		}
	}
	public void ShowTypeWeapon()
	{
		HideTypeList();
		if (currentType != ITEMTYPE.DEAL_BEGIN)
		{
			showType.text = DataTableManager.Instance.GetTxtDataByID(80652); // 武器
			currentType = ITEMTYPE.DEAL_BEGIN;
			currentPage = 1;
			auctionPage.text = "1/1";
			
			Messages.RequestShelveitemMsg requestShelveitemMsg = new Messages.RequestShelveitemMsg();
			requestShelveitemMsg.type = (int)currentType;
			requestShelveitemMsg.pageindex = currentPage;
			NetworkManager.Instance.requestShelveItem.SendMessage(requestShelveitemMsg);
		}
	}
	public void ShowTypeHelmet()
	{
		HideTypeList();
		if (currentType != ITEMTYPE.DEAL_HELMET)
		{
			showType.text = DataTableManager.Instance.GetTxtDataByID(80653); // 头盔
			currentType = ITEMTYPE.DEAL_HELMET;
			currentPage = 1;
			auctionPage.text = "1/1";
			
			Messages.RequestShelveitemMsg requestShelveitemMsg = new Messages.RequestShelveitemMsg();
			requestShelveitemMsg.type = (int)currentType;
			requestShelveitemMsg.pageindex = currentPage;
			NetworkManager.Instance.requestShelveItem.SendMessage(requestShelveitemMsg);
		}
	}
	public void ShowTypeArmour()
	{
		HideTypeList();
		if (currentType != ITEMTYPE.DEAL_ARMOR)
		{
			showType.text = DataTableManager.Instance.GetTxtDataByID(80654); // 铠甲
			currentType = ITEMTYPE.DEAL_ARMOR;
			currentPage = 1;
			auctionPage.text = "1/1";
			
			Messages.RequestShelveitemMsg requestShelveitemMsg = new Messages.RequestShelveitemMsg();
			requestShelveitemMsg.type = (int)currentType;
			requestShelveitemMsg.pageindex = currentPage;
			NetworkManager.Instance.requestShelveItem.SendMessage(requestShelveitemMsg);
		}
	}
	public void ShowTypeBoot()
	{
		HideTypeList();
		if (currentType != ITEMTYPE.DEAL_SHOSE)
		{
			showType.text = DataTableManager.Instance.GetTxtDataByID(80655); // 战靴
			currentType = ITEMTYPE.DEAL_SHOSE;
			currentPage = 1;
			auctionPage.text = "1/1";
			
			Messages.RequestShelveitemMsg requestShelveitemMsg = new Messages.RequestShelveitemMsg();
			requestShelveitemMsg.type = (int)currentType;
			requestShelveitemMsg.pageindex = currentPage;
			NetworkManager.Instance.requestShelveItem.SendMessage(requestShelveitemMsg);
		}
	}
	public void ShowTypeNecklace()
	{
		HideTypeList();
		if (currentType != ITEMTYPE.DEAL_JEWELRY)
		{
			showType.text = DataTableManager.Instance.GetTxtDataByID(80656); // 项链
			currentType = ITEMTYPE.DEAL_JEWELRY;
			currentPage = 1;
			auctionPage.text = "1/1";
			
			Messages.RequestShelveitemMsg requestShelveitemMsg = new Messages.RequestShelveitemMsg();
			requestShelveitemMsg.type = (int)currentType;
			requestShelveitemMsg.pageindex = currentPage;
			NetworkManager.Instance.requestShelveItem.SendMessage(requestShelveitemMsg);
		}
	}
	public void ShowTypeRing()
	{
		HideTypeList();
		if (currentType != ITEMTYPE.DEAL_TALISMAN)
		{
			showType.text = DataTableManager.Instance.GetTxtDataByID(80657); // 戒指
			currentType = ITEMTYPE.DEAL_TALISMAN;
			currentPage = 1;
			auctionPage.text = "1/1";
			
			Messages.RequestShelveitemMsg requestShelveitemMsg = new Messages.RequestShelveitemMsg();
			requestShelveitemMsg.type = (int)currentType;
			requestShelveitemMsg.pageindex = currentPage;
			NetworkManager.Instance.requestShelveItem.SendMessage(requestShelveitemMsg);
		}
	}
	public void ShowTypeStuff()
	{
		HideTypeList();
		if (currentType != ITEMTYPE.DEAL_STUFF)
		{
			showType.text = DataTableManager.Instance.GetTxtDataByID(80590); // 杂项
			currentType = ITEMTYPE.DEAL_STUFF;
			currentPage = 1;
			auctionPage.text = "1/1";
			
			Messages.RequestShelveitemMsg requestShelveitemMsg = new Messages.RequestShelveitemMsg();
			requestShelveitemMsg.type = (int)currentType;
			requestShelveitemMsg.pageindex = currentPage;
			NetworkManager.Instance.requestShelveItem.SendMessage(requestShelveitemMsg);
		}
	}
	
	// 以下为点击按钮后的函数，由主动发送的消息触发
	private void OnBuyItemMsgReply(Messages.BuyItemMsgReply reply)
	{
		// On success, the new silver total is applied and the browse view is redrawn and
		// re-requested through ShowAuction. Any result other than the three handled here is
		// ignored.
		if (reply.result.Equals("ok"))
		{
			Player.Instance.SetSilver(reply.silvernote); // 刷新玩家金钱
			silverNum.text = Player.Instance.SILVER.ToString(); // 当前银币数量
			ShowAuction();

            if (NoticePanel.Instance != null)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80327), 0); // 拍卖成功
		}
		else if (reply.result.Equals("surpassBagHaveItem"))
		{
			if (NoticePanel.Instance != null)
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(905), 0); // 背包已满，请清理背包后再试
		}
		else if (reply.result.Equals("noinfo"))
		{
			if (NoticePanel.Instance != null)
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80913), 0); // 数据出错，请刷新拍卖列表
		}
	}
	
	private void OnOffShelveItemMsgReply(Messages.OffShelveItemMsgReply reply)
	{
		// Only a full bag keeps the current list. Any other result clears it first, and only "ok"
		// refills it from reply.infos, so "nosellitem" leaves it empty.
		if (!reply.result.Equals("surpassBagHaveItem"))
			myAuctionItemList.Clear();
		if (reply.result.Equals("ok") || reply.result.Equals("nosellitem"))
		{
			Messages.TempItemInfos tempItemInfos = new Messages.TempItemInfos();
			// Items handed back in reply.items are added to the bag on both "ok" and "nosellitem".
			tempItemInfos = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(reply.items);
			// 解析服务器发过来的新增物品数据
			foreach (ItemSaveInfo itemInfo in tempItemInfos.items)
				Player.Instance.AddItem(itemInfo);
			
			if (reply.result.Equals("ok"))
			{
				ShealveItemInfoArray shealArray = new ShealveItemInfoArray();
				shealArray = JsonFx.Json.JsonReader.Deserialize<ShealveItemInfoArray>(reply.infos);
				foreach (ShealveItemInfo shealveInfo in shealArray.infos)
					myAuctionItemList.Add(shealveInfo);
			}
		}
		else if (reply.result.Equals("surpassBagHaveItem"))
		{
			if (NoticePanel.Instance != null)
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(905), 0); // 背包已满，清理背包后再试
		}
		// The list is updated whatever view is showing, but it is redrawn only when view 1 is
		// current.
		if (currentPanel == 1)
			UpdateInfo();
	}
	
	public void SelectItem(Item item)
	{
		// Selecting the item already shown is ignored, so a second click does not reset the price
		// and quantity being edited.
		if (item != null && item != currentItem)
		{
			currentItem = item;
			ShowAuctionInfo();
		}
	}
	
	/// <summary>
	/// Returns to view 1 without redrawing or sending a request, so the lists show what was last
	/// drawn there.
	/// </summary>
	public void BackMyAuctionItem()
	{
		currentPanel = 1;
		currentItem = null;
		auctionItems.SetActive(false);
		myItems.SetActive(true);
		myAuctionItems.SetActive(true);
		auctionInfo.SetActive(false);
	}
	
	public void AuctionItem()
	{
		// An empty price field makes the whole method do nothing.
		if (itemPrice.value != string.Empty)
		{
			// 判断VIP等级是否还可以继续增加
			VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
			long times = Player.Instance.GetdailyLimitTimes("pawnshopsellitem");
			// The daily limit is checked before the selection and the price. When vipAward is
			// null, this check is skipped.
			if (vipAward != null && times >= vipAward.sellItem)
			{
				if (NoticePanel.Instance != null)
				{
					// 找到下一个可以提升vip等级的VIP项
					int nextVipLevel = -1;
					int nextVipNum = 0;
					int needExp = 0;
					// Finds the first higher VIP level, up to 15, whose sellItem beats the current
					// one. At VIP 3 with 5 sells, if VIP 4 allows 5 and VIP 5 allows 8, it offers
					// VIP 5, 8 sells, and the exp gap to VIP 5's needExp.
					for (int i = Player.Instance.VipLevel + 1; i <= 15; i++)
					{
						VIPAward vipAward1 = DataTableManager.Instance.GetVipDataByLevel(i);
						if (vipAward1.sellItem > vipAward.sellItem)
						{
							nextVipLevel = i;
							nextVipNum = vipAward1.sellItem;
							needExp = vipAward1.needExp - Player.Instance.VipExp;
							break;
						}
					}
					// If no higher level up to 15 raises the limit, a plain notice is shown
					// instead of the pay prompt.
					if (nextVipLevel != -1)
					{
						if (ShowPanel.Inst)
						{
							ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(80914), nextVipLevel, needExp, nextVipNum));
						} // 您已经达到当前最大拍卖次数，可以点击前往充值界面单笔充值XXXXRMB，就可以升级成VIPXX，还可以增加XX次拍卖次数
					}
					else
						NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80915), 0); // 您已经达到当前最大拍卖次数，您可以通过提升VIP等级增加拍卖次数！
				}
				return;
			}
			
			// 校对拍卖是否合理
			if (currentItem == null) return;
			// The bounds 10 and 999999 are the same ones SetPrice clamps the input to.
			if (int.Parse(itemPrice.value) < 10)
			{
				if (NoticePanel.Instance != null)
				{
					NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80916), 10), 0); // 物品价格必须大于" + 10 + "银币
					return;
				}
			}
			else if (int.Parse(itemPrice.value) > 999999)
			{
				if (NoticePanel.Instance != null)
				{
					NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80917), 999999), 0); // 物品价格必须小于" + 999999 + "银币
					return;
				}
			}
			
			// The quantity must lie between 1 and CURNUM. The request carries the item's
			// MongodbID, the quantity and the total price, not the per-unit average.
			if (sellNum < 1 || sellNum > currentItem.CURNUM) return;
			Messages.ShelveitemMsg shelveitemMsg = new Messages.ShelveitemMsg();
			shelveitemMsg.itemmongoid = currentItem.MongodbID;
			shelveitemMsg.sellnum = sellNum;
			shelveitemMsg.sellmoney = int.Parse(itemPrice.value);
			NetworkManager.Instance.shelveitem.SendMessage(shelveitemMsg);
		}
	}
	
	private void OnShelveitemMsgReply(Messages.ShelveitemMsgReply reply)
	{
		if (reply.result.Equals("ok"))
		{
			// On success, the sold quantity leaves the bag and the listing is appended locally.
			// The daily sell count then goes up by one before the remaining count is redrawn.
			Player.Instance.DeleteItem(reply.deleteitemid, reply.num); // 移除背包中的物品
			myAuctionItemList.Add(reply.info); // 增加正在出售的物品
			
			Player.Instance.SetdailyLimitTimes("pawnshopsellitem", Player.Instance.GetdailyLimitTimes("pawnshopsellitem") + 1, -1);
			VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
			long times = Player.Instance.GetdailyLimitTimes("pawnshopsellitem");
			timesLabel.text = (vipAward.sellItem - times).ToString();
			
			// 转回当前正在拍卖的物品界面
			currentPanel = 1;
			auctionItems.SetActive(false);
			myItems.SetActive(true);
			myAuctionItems.SetActive(true);
			auctionInfo.SetActive(false);
			currentItem = null;
			// The redraw uses local data only and no request is sent, so the new listing stays
			// last until the next fetch re-sorts the list by selltime.
			UpdateInfo();
		}
		else if (reply.result.Equals("surpassBagHaveItem"))
		{
			if (NoticePanel.Instance != null)
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(905), 0); // 背包已满，清理背包后再试
		}
	}
	
	/// <summary>
	/// Clamps the typed price into 10 to 999999 and rewrites the input before recomputing the
	/// average, so an entry of 5 becomes 10.
	/// </summary>
	public void SetPrice()
	{
		if (itemPrice.value != string.Empty)
		{
			if (int.Parse(itemPrice.value) < 10)
				itemPrice.value = "10";
			else if (int.Parse(itemPrice.value) > 999999)
				itemPrice.value = "999999";
			
			float avgPrice = float.Parse(itemPrice.value) / sellNum;
			int avgPriceInt = (int)(avgPrice * 10) % 10;
			if (avgPriceInt == 0)
				uPrice.text = ((int)avgPrice).ToString();
			else
				uPrice.text = avgPrice.ToString("f1"); // 平均价格
		}
	}
	
	public void ChangePrice()
	{
		if (itemPrice.value != string.Empty)
		{
			// Recomputes the average from the raw input without clamping, so an entry of 5 shows 5
			// / sellNum until SetPrice runs.
			float avgPrice = float.Parse(itemPrice.value) / sellNum;
			int avgPriceInt = (int)(avgPrice * 10) % 10;
			if (avgPriceInt == 0)
				uPrice.text = ((int)avgPrice).ToString();
			else
				uPrice.text = avgPrice.ToString("f1"); // 平均价格
		}
	}
	
	public void ShowSilverPayPanel()
	{
        if (MainMenuPanel.Instance != null)
            MainMenuPanel.Instance.ShowPayPanel(2);
	}
	
	public void ShowYuanBaoPayPanel()
	{
		if(MainMenuPanel.Instance)
		{
			// AuctionPanel is stored as oldPanel on BoonActivePanel before the silver-to-gold view
			// opens.
			BoonActivePanel.Instance.oldPanel = PANELTYPE.AuctionPanel;
			MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.SilverBuyGoldPanel);
		}
	}
	
	public void ShowRule()
	{
		if (RuleTextPanel.Instance != null)
			RuleTextPanel.Instance.Show(112);
	}

	// 以下为请求搜索拍卖品返回所有数据
	private void OnRequestShelveitemMsgReply(Messages.RequestShelveitemMsgReply reply)
	{
		// The list is cleared first, so any result other than "ok" leaves the browse view empty.
		auctionItemList.Clear();
		if (reply.result.Equals("ok"))
		{
			ShealveItemInfoArray shealArray = new ShealveItemInfoArray();
			shealArray = JsonFx.Json.JsonReader.Deserialize<ShealveItemInfoArray>(reply.infos); // 解析jsonarray
			foreach (ShealveItemInfo shealveInfo in shealArray.infos)
				auctionItemList.Add(shealveInfo);
			// A bubble sort puts larger selltime values first, making Count full passes of
			// adjacent swaps.
			for (int i = 0; i < auctionItemList.Count; i++)
			{
				for (int j = 0; j < auctionItemList.Count - 1; j++)
				{
					if (auctionItemList[j].selltime < auctionItemList[j+1].selltime)
					{
						ShealveItemInfo temp;
						temp = auctionItemList[j];
						auctionItemList[j] = auctionItemList[j+1];
						auctionItemList[j+1] = temp;
					}
				}
			}
			
			// currentPage follows the page the server returned, and the page count rounds up. A
			// total of 23 gives 23 / 10 = 2 with remainder 3, so 3 pages and a label such as 2/3.
			currentPage = reply.page;

			int countPage = reply.total / 10;
			if (reply.total % 10 != 0)
				countPage++;
			auctionPage.text = currentPage + "/" + countPage;
		}
		else if (reply.result.Equals("noinfo"))
			auctionPage.text = "1/1";
		// The list and page label update in any view, but the rows are redrawn only in view 0.
		if (currentPanel == 0)
			UpdateInfo();
	}

	// 修改列表中的某个拍卖品预制物体
	private void UpdateAuctionItemInfo(int index, ShealveItemInfo info)
	{
		// Rows are filled by index. When an index has no row yet, one pooled row is added and the
		// call retries.
		if (index < auctionList.Count)
		{
			auctionList[index].UpdateInfo(info, auctionItemsView);
			auctionprefabList[index].SetActive(true); // 预制物体显示
		}
		else // 向列表中添加新的预制物体
		{
			AddNewAuctionPrefab();
			UpdateAuctionItemInfo(index, info);
		}
	}
	
	private void AddNewAuctionPrefab()
	{
		// A new row joins the grid hidden and at unit scale. It is kept only if it carries the row
		// script, so the two pool lists stay index-aligned.
		GameObject auction = Instantiate(auctionPrefab) as GameObject;
		if (auction != null)
		{
			AuctionPrefab script = auction.GetComponent<AuctionPrefab>();
			if (script != null)
			{
				auctionGrid.AddChild(auction.transform);
				auction.transform.localScale = Vector3.one;
				auction.SetActive(false);
				auctionprefabList.Add(auction);
				auctionList.Add(script);
			}
		}
	}
	
	public void RepositionAuctionGrid() { auctionGrid.Reposition(); } // 重排拍卖品列表
	
	private void OnRequsetMeItemMsgReply(Messages.RequsetMeItemMsgReply reply)
	{
		// My listings are cleared and then sorted the same way as the browse list, largest
		// selltime first. They are drawn only if view 1 is still showing.
		myAuctionItemList.Clear();
		if (reply.result.Equals("ok"))
		{
			ShealveItemInfoArray shealArray = new ShealveItemInfoArray();
			shealArray = JsonFx.Json.JsonReader.Deserialize<ShealveItemInfoArray>(reply.infos); // 解析jsonarray
			foreach (ShealveItemInfo shealveInfo in shealArray.infos)
				myAuctionItemList.Add(shealveInfo);
		}
		for (int i = 0; i < myAuctionItemList.Count; i++)
		{
			for (int j = 0; j < myAuctionItemList.Count - 1; j++)
			{
				if (myAuctionItemList[j].selltime < myAuctionItemList[j+1].selltime)
				{
					ShealveItemInfo temp;
					temp = myAuctionItemList[j];
					myAuctionItemList[j] = myAuctionItemList[j+1];
					myAuctionItemList[j+1] = temp;
				}
			}
		}
		if (currentPanel == 1)
			UpdateInfo();
	}

	/// <summary>
	/// Uses the same grow-and-retry filling as UpdateAuctionItemInfo, for the player's own
	/// listings.
	/// </summary>
	private void UpdateMyAuctionItemInfo(int index, ShealveItemInfo info)
	{
		if (index < myAuctionList.Count)
		{
			myAuctionList[index].UpdateInfo(info, myAuctionItemsView);
			myAuctionprefabList[index].SetActive(true); // 预制物体显示
		}
		else // 向列表中添加新的预制物体
		{
			AddNewMyAuctionPrefab();
			UpdateMyAuctionItemInfo(index, info);
		}
	}
	
	private void AddNewMyAuctionPrefab()
	{
		GameObject myauction = Instantiate(myAuctionPrefab) as GameObject;
		if (myauction != null)
		{
			MyAuctionPrefab script = myauction.GetComponent<MyAuctionPrefab>();
			if (script != null)
			{
				myAuctionGrid.AddChild(myauction.transform);
				myauction.transform.localScale = Vector3.one;
				myauction.SetActive(false);
				myAuctionprefabList.Add(myauction);
				myAuctionList.Add(script);
			}
		}
	}
		
	public void RepositionMyAuctionGrid() { myAuctionGrid.Reposition(); }
	
	/// <summary>
	/// Uses the same grow-and-retry filling as UpdateAuctionItemInfo, for the sellable bag items.
	/// </summary>
	private void UpdateMyAuctionBagInfo(int index, Item item)
	{
		if (index < myAuctionBagList.Count)
		{
			myAuctionBagList[index].UpdateInfo(item, myBagItemView);
			myAuctionBagprefabList[index].SetActive(true); // 预制物体显示
		}
		else // 向列表中添加新的预制物体
		{
			AddNewMyAuctionBagPrefab();
			UpdateMyAuctionBagInfo(index, item);
		}
	}
	
	/// <summary>
	/// As in AddNewAuctionPrefab, a row is kept only when it has its script, keeping the object and
	/// script lists index-aligned.
	/// </summary>
	private void AddNewMyAuctionBagPrefab()
	{
		GameObject item = Instantiate(myAuctionBagPrefab) as GameObject;
		if (item != null)
		{
			MyAuctionBagPrefab script = item.GetComponent<MyAuctionBagPrefab>();
			if (script != null)
			{
				myBagItemGrid.AddChild(item.transform);
				item.transform.localScale = Vector3.one;
				item.SetActive(false);
				myAuctionBagprefabList.Add(item);
				myAuctionBagList.Add(script);
			}
		}
	}
	
	public void RepositionMyBagItemGrid() { myBagItemGrid.Reposition(); }

	/// <summary>
	/// Opens the get-way panel with a fixed id; nothing from this panel's state is passed along.
	/// </summary>
	public void GetGoods()
	{
		if (ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowGetCardWayPanel(100001);
		}
	}
}
