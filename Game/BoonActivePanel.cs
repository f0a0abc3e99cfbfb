/*
 * Drives a scrolling list of activity buttons whose entries depend on the player's progress, and
 * opens the sub-panel for whichever entry is selected. A show call first rebuilds bnCellList for
 * one range of BOONACTIVETYPE values by asking GetBnStateInfoByType about each type, then sorts it
 * and pushes it into a pool of cell prefabs (cellGo and activeList) in UpdateBNPanelInfo.
 * SetPanelShowType then maps the chosen type to a ShowPanel call. curType holds the sub-panel now
 * shown; Hide and Awake reset it to the PanelNum marker so that the next selection is never
 * skipped as a repeat.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BoonActivePanel : PanelCommon {
	/// <summary>
	/// Prefab cloned by AddOneBNPrefab; it must hold a child named "BoonActiveCell" that carries a
	/// BoonActiveCellPrefab script.
	/// </summary>
	public GameObject 			boonActiveCellPrefab;
	public UIScrollView 		infoView;														// 滑动窗口;
	public UIGrid 				infoGrid;														// 信息窗口内含UIGrid的Game Object物体;
	/// <summary>
	/// Pooled cell roots. Entry i always belongs to the same clone as activeList[i], because
	/// AddOneBNPrefab adds to both lists together. Cells are hidden when not needed and are never
	/// destroyed.
	/// </summary>
	List<GameObject> 			cellGo = new List<GameObject>();

	private int 				panelNum;														// 面板动态分配id;
	/// <summary>
	/// Type of the sub-panel now open. The PanelNum value acts as a "nothing open" marker, so that
	/// SetPanelShowType's equality check lets the next real type through.
	/// </summary>
	private BOONACTIVETYPE 		curType;
	/// <summary>
	/// Type of the first entry after sorting. It is set in UpdateBNPanelInfo and used by the
	/// parameterless ShowPanelByType as the default selection.
	/// </summary>
	private BOONACTIVETYPE		panelType;
	/// <summary>
	/// Script on each pooled cell, in the same order as cellGo. It is filled by position from
	/// bnCellList, so activeList[i] shows bnCellList[i] for every i below bnCellList.Count.
	/// </summary>
	List<BoonActiveCellPrefab> activeList 	= new List<BoonActiveCellPrefab>();
	/// <summary>
	/// Entries for the current range, kept in sorted order after UpdateBNPanelInfo. Only types for
	/// which GetBnStateInfoByType returned an object appear here.
	/// </summary>
	public List<BoonActiveCellInfo> bnCellList = new List<BoonActiveCellInfo>();
	[HideInInspector]
	public PANELTYPE 			oldPanel;
	/// <summary>
	/// Group of the shown range: 0 for the Boon range, 1 for Shop and 2 for Money, as set in
	/// ShowPanelByType.
	/// </summary>
	[HideInInspector]
	public int					myPanelType;
	private static BoonActivePanel instance;
	public static BoonActivePanel Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// Keeps the first instance as the singleton. It asks Player to request the loop-sign, flash,
	/// discount and buy-gold award data, then starts hidden with no sub-panel selected.
	/// </summary>
	void Awake() 
	{
		if(instance == null) {
			instance = this;
		}else{
			// Only this component is destroyed, and the rest of Awake still runs for the
			// duplicate.
			Destroy(this);
		}
		Player.Instance.RequestLoopSignAwardMsg();
		Player.Instance.RequesetFlashSaltInfo();
		Player.Instance.RequestDiscountSaltInfo();
		Player.Instance.RequestBuyGoldSingleAwardMsg();
		Player.Instance.RequestBuyGoldAccumulateAwardMsg();
		panelNum = 32;
		curType = BOONACTIVETYPE.PanelNum;
		HideAllActivePanel();
		Hide();
	}
	/// <summary>
	/// Opens the Boon range and selects its first sorted entry. UpdateBNPanelInfo has to run before
	/// SetPanelShowType, because that is where panelType is set.
	/// </summary>
	public void ShowPanelByType()
	{
		if(MainMenuPanel.Instance != null) {
			MainMenuPanel.Instance.panelType = PANELTYPE.BoonActivePanel;
		}
		myPanelType = 0;
		Show ();
		InitPanelBnListInfo(BOONACTIVETYPE.BoonBegin,BOONACTIVETYPE.BoonEnd);
		UpdateBNPanelInfo ();
		infoView.ResetPosition();
		SetPanelShowType(panelType);
	}

	/// <summary>
	/// Chooses the range whose Begin..End bounds contain type, with both bounds inclusive, and
	/// rebuilds the list for that range. A type outside all three ranges falls back to the Boon
	/// range and leaves myPanelType as it was. For example, a type between ShopBegin and ShopEnd
	/// sets myPanelType to 1 and lists only the shop entries.
	/// </summary>
	public void ShowPanelByType(BOONACTIVETYPE type,bool isHide = false)
	{
		if(MainMenuPanel.Instance != null) {
			MainMenuPanel.Instance.panelType = PANELTYPE.BoonActivePanel;
		}
		BOONACTIVETYPE typeStart = BOONACTIVETYPE.BoonBegin;
		BOONACTIVETYPE typeEnd = BOONACTIVETYPE.BoonEnd;
		if(type >= BOONACTIVETYPE.BoonBegin && type <= BOONACTIVETYPE.BoonEnd) {
			myPanelType = 0;
			typeStart = BOONACTIVETYPE.BoonBegin;
			typeEnd = BOONACTIVETYPE.BoonEnd;
		}else if(type >= BOONACTIVETYPE.ShopBegin && type <= BOONACTIVETYPE.ShopEnd) {
			myPanelType = 1;
			typeStart = BOONACTIVETYPE.ShopBegin;
			typeEnd = BOONACTIVETYPE.ShopEnd;
		}else if(type >= BOONACTIVETYPE.MoneyBegin && type <= BOONACTIVETYPE.MoneyEnd) {
			myPanelType = 2;
            typeStart = BOONACTIVETYPE.MoneyBegin;
            typeEnd = BOONACTIVETYPE.MoneyEnd;
		}
		Show ();
		InitPanelBnListInfo(typeStart,typeEnd);
		UpdateBNPanelInfo ();
		infoView.ResetPosition();
		// When isHide is set and the requested sub-panel is already open, the request is not
		// turned into a repeat selection. Instead the first pooled cell opens its own panel, or,
		// when no cell has ever been created, TopPanel goes back.
		if(isHide && curType == type)
		{
			if (activeList.Count > 0)
				activeList[0].GoMyPanel();
			else
				TopPanel.Instance.Return();
			return;
		}
		SetPanelShowType (type);
	}
	/// <summary>
	/// Precondition: bnCellList must hold at least one entry, because index 0 is read after
	/// sorting. Cells are reused by position and created only when the list is longer than the
	/// pool. For example, a pool of 5 and a list of 3 fills cells 0 to 2 and hides cells 3 and 4.
	/// </summary>
	private void UpdateBNPanelInfo()
	{
		bnCellList.Sort ();
		// The first entry after sorting becomes the default selection.
		panelType = bnCellList [0].type;
		PanelInfo info = new PanelInfo ();
		for (int i = 0; i < bnCellList.Count; i++) {
			info = GetPanelInfo(bnCellList[i].type);						// 根据活过类型获取图片等信息
			if(i >= activeList.Count) {
				AddOneBNPrefab();
			}
			activeList[i].UpdateInfo(bnCellList[i].type,info.activeName
			                         ,info.activeIcon,info.picCon,bnCellList[i].state);
			cellGo[i].SetActive(true);
		}
		// Hides pooled cells left over from a longer earlier list, so they are not shown as stale
		// entries.
		for (int i = bnCellList.Count; i < cellGo.Count; i++) {
			cellGo[i].SetActive(false);
		}

		// The red dot and the "new activity" marker are set in a second pass, after every cell has
		// its type and state.
		for (int i = 0; i < bnCellList.Count; i++) {
			if(i < activeList.Count) {
				activeList[i].SetRedDotState(bnCellList[i].newFlag);
				activeList[i].SetNewActiveState(bnCellList[i].newActiveFlag);
			}
		}
	}
	/// <summary>
	/// Creates one cell and puts it under the grid. The GameObject and its script are appended to
	/// cellGo and activeList together, which keeps the two lists index-aligned.
	/// </summary>
	void AddOneBNPrefab()
	{
		GameObject go = Instantiate (boonActiveCellPrefab) as GameObject;
		if (go) {
			cellGo.Add(go);
			infoGrid.AddChild (go.transform);
			// Resets the scale after the clone is reparented under the grid, so every cell is
			// drawn at its prefab size.
			go.transform.localScale = Vector3.one;
			BoonActiveCellPrefab script = go.transform.FindChild ("BoonActiveCell").GetComponent<BoonActiveCellPrefab> ();
			activeList.Add (script);
		}
	}

	/// <summary>
	/// Clears the current selection before hiding, so reopening the panel always passes
	/// SetPanelShowType's repeat check.
	/// </summary>
	public override void Hide()
	{
		curType = BOONACTIVETYPE.PanelNum;
		HideAllActivePanel ();
		base.Hide ();
	}

	// 设置当前活动面板;
	public void SetPanelShowType(BOONACTIVETYPE type)
	{
		// 如果相同，直接返回
		if (type == curType) return;

		// Registers HideAllActivePanel with ShowPanel, so that whatever closes there also closes
		// this panel's sub-panels.
		ShowPanel.Inst.SetHideFunc(HideAllActivePanel, true);

		// curType is updated even when no cell matches type. In that case no sub-panel opens, and
		// a later request for the same type returns early.
		curType = type;
		// A sub-panel opens only if a listed cell has this type, so types filtered out by
		// GetBnStateInfoByType cannot be opened from here.
		BoonActiveCellPrefab item = activeList.Find((info)=>{
			return info.BnType == type;
		});
		if (item != null) {
            switch (type)
            {
			case BOONACTIVETYPE.StarRateAwardPanel:
				if(ShowPanel.Inst) ShowPanel.Inst.ShowStarRateAwardPanel();
				break;
			case BOONACTIVETYPE.DownloadGuidePanel:
				if(ShowPanel.Inst) ShowPanel.Inst.ShowDownloadGuideAwardPanel();
				break;
			case BOONACTIVETYPE.EatFoodPanel:
				if(ShowPanel.Inst) ShowPanel.Inst.ShowEatToAddEnergyPanel();
				break;
			case BOONACTIVETYPE.CostGoldDailyAwardPanel:
				if(ShowPanel.Inst) ShowPanel.Inst.ShowCostGoldDailyAwardPanel();
				break;
			case BOONACTIVETYPE.CostGoldAccumulateAwardPanel:
				if(ShowPanel.Inst) ShowPanel.Inst.ShowCostGoldAccumulateAwardPanel();
				break;
			case BOONACTIVETYPE.SakeMoneyTreePanel:
				ShowPanel.Inst.ShowShakeMoneyPanel();
					break;
			case BOONACTIVETYPE.VipWelfarePanel:
				ShowPanel.Inst.ShowVipWelfarePanel();
				break;
			case BOONACTIVETYPE.ExchangeAwardPanel:
				ShowPanel.Inst.ShowExchangeAwardPanel();
				break;
			case BOONACTIVETYPE.MonthcardWelfarePanel:
				ShowPanel.Inst.ShowMonthcardWelfarePanel();
				break;
			case BOONACTIVETYPE.SignInPanel:
				ShowPanel.Inst.ShowSignInPanel();
				break;
			case BOONACTIVETYPE.LoopSignPanel:
				ShowPanel.Inst.ShowLoopSignPanel();
				break;
			case BOONACTIVETYPE.DailyBehaviorPanel:
				ShowPanel.Inst.ShowDailyBehaviorPanel();
				break;
			case BOONACTIVETYPE.FirstRechargePanel:
				ShowPanel.Inst.ShowFirstRechargePanel();
				break;
			case BOONACTIVETYPE.UnparalleledLvbuPanel:
				ShowPanel.Inst.ShowUnparalleledLvbuPanel();
				break;
			case BOONACTIVETYPE.BeginningFundPanel:
				ShowPanel.Inst.ShowBeginningFoudPanel();
				break;
			case BOONACTIVETYPE.WanderShopPanel:
				ShowPanel.Inst.ShowWanderShopPanel();
				break;
			case BOONACTIVETYPE.TreasureShopPanel:
				if(ShowPanel.Inst) ShowPanel.Inst.ShowTreasureShopPanel();
				break;
			case BOONACTIVETYPE.DiscountShopPanel:
				ShowPanel.Inst.ShowDiscountShopPanel();
				break;
			case BOONACTIVETYPE.VieWeaponShopPanel:
				ShowPanel.Inst.ShowVieWeaponShopPanel();
				break;
			// The three purchase types share one panel and are told apart by the argument: 1, 2 or
			// 3.
			case BOONACTIVETYPE.MoneyBuyGoldPanel:
				ShowPanel.Inst.ShowMoneyBuyGoldPanel(1);
				break;
			case BOONACTIVETYPE.MoneyBuyMCardPanel:
				ShowPanel.Inst.ShowMoneyBuyGoldPanel(2);
				break;
			case BOONACTIVETYPE.SilverBuyGoldPanel:
				ShowPanel.Inst.ShowMoneyBuyGoldPanel(3);
				break;
			case BOONACTIVETYPE.BuyGoldSingleAwardPanel:
				ShowPanel.Inst.ShowBuyGoldSingleAwardPanel();
				break;
			case BOONACTIVETYPE.BuyGoldAccumulateAwardPanel:
				ShowPanel.Inst.ShowBuyGoldAccumulateAwardPanel();
				break;
			// The variants ending in 1 open the same panels as FirstRechargePanel and
			// UnparalleledLvbuPanel.
			case BOONACTIVETYPE.FirstRechargePanel1:
				ShowPanel.Inst.ShowFirstRechargePanel();
				break;
			case BOONACTIVETYPE.UnparalleledLvbuPanel1:
				ShowPanel.Inst.ShowUnparalleledLvbuPanel();
				break;
			}
		}
	}

	// 设置活动面板按钮状态，可能从其他面板返回
	public void SetSelectPanelState()
	{
		// Highlights the cell of the sub-panel still recorded in curType, for example when the
		// player comes back from another panel. If that type has no cell, nothing changes.
		BoonActiveCellPrefab item = activeList.Find((info)=>{
			return info.BnType == curType;
		});
		if (item != null) {
			item.Setstate (true);
		}
	}

	// 隐藏所有活动界面的子界面
	public void HideAllActivePanel()
	{
		// Deselects every pooled cell and then hides each sub-panel singleton that currently
		// exists. Singletons that are missing are skipped.
		for (int i = 0; i < activeList.Count; i++) {
			activeList[i].Setstate(false);
		}
		if(EatToAddEnergyPanel.Instance) {
			EatToAddEnergyPanel.Instance.Hide();
		}
		if(ShakeMoneyPanel.Instance) {
			ShakeMoneyPanel.Instance.Hide();
		}
		if(VipWelfarePanel.Instance) {
			VipWelfarePanel.Instance.Hide();
		}
		if(FirstRechargePanel.Instance) {
			FirstRechargePanel.Instance.Hide();
		}
		if(UnparalleledLvbuPanel.Instance) {
			UnparalleledLvbuPanel.Instance.Hide();
		}
		if(ExchangeAwardPanel.Instance) {
			ExchangeAwardPanel.Instance.Hide();
		}
		if(MonthcardWelfarePanel.Instance) {
			MonthcardWelfarePanel.Instance.Hide();
		}
		if(SignInPanel.Instance) {
			SignInPanel.Instance.Hide();
		}
		if(LoopSignPanel.Instance) {
			LoopSignPanel.Instance.Hide();
		}
		if(BuyGoldSingleAwardPanel.instance) {
			BuyGoldSingleAwardPanel.instance.Hide();
		}
		if(BuyGoldAccumulateAwardPanel.instance) {
			BuyGoldAccumulateAwardPanel.instance.Hide();
		}
		if(DailyBehaviorPanel.Instance) {
			DailyBehaviorPanel.Instance.Hide();
		}
		if(MoneyBuyGoldPanel.Instance) {
			MoneyBuyGoldPanel.Instance.Hide();
		}
		if(BeginningFoudPanel.Instance) {
			BeginningFoudPanel.Instance.Hide();
		}
		if(StarRateAwardPanel.Instance) {
			StarRateAwardPanel.Instance.Hide();
		}
		if(DownloadGuideAwardPanel.Instance) {
			DownloadGuideAwardPanel.Instance.Hide();
		}
		if(CostGoldDailyAwardPanel.instance) {
			CostGoldDailyAwardPanel.instance.Hide();
		}
		if(CostGoldAccumulateAwardPanel.instance) {
			CostGoldAccumulateAwardPanel.instance.Hide();
		}
		if(WanderShopPanel.Instance) { 
			WanderShopPanel.Instance.Hide();
		}
		if(TreasureShopPanel.Instance) { 
			TreasureShopPanel.Instance.Hide();
		}
		if(DiscountShopPanel.instance) {
			DiscountShopPanel.instance.Hide();
		}
		if(VieWeaponShopPanel.Instance) {
			VieWeaponShopPanel.Instance.Hide();
		}
		// Also closes the money tree's level-up confirm object, if it exists, and turns its star
		// effect back on.
		if(ShakeMoneyPanel.Instance && ShakeMoneyPanel.Instance.shakeLvUpMakeSurePanel) {
			ShakeMoneyPanel.Instance.shakeLvUpMakeSurePanel.SetActive(false);
			ShakeMoneyPanel.Instance.SetStarEffectState(true);
		}

	}

	// 根据类型获取活动图片名字等信息
	public PanelInfo GetPanelInfo(BOONACTIVETYPE type )
	{
		// Returns the display name (looked up in the text table by id), the icon sprite name and
		// the atlas name (picCon) for a type. A type with no case returns a PanelInfo left at its
		// default field values.
		PanelInfo info = new PanelInfo();
		switch (type)
		{
		case BOONACTIVETYPE.StarRateAwardPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80962);
			info.activeIcon = "Main_PingLunYouLi";
			info.picCon = "UI_Main6";
			break;
		case BOONACTIVETYPE.DownloadGuidePanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80963);
			info.activeIcon = "Main_XiaZaiSongLi";
			info.picCon = "UI_Main6";
			break;
		case BOONACTIVETYPE.EatFoodPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80964);
			info.activeIcon = "Main_EatIcon";
			info.picCon = "UI_Main4";
			break;
		case BOONACTIVETYPE.CostGoldDailyAwardPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(81748);
			info.activeIcon = "Main_EatIcon";
			info.picCon = "UI_Main4";
			break;
		case BOONACTIVETYPE.CostGoldAccumulateAwardPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(81749);
			info.activeIcon = "Main_EatIcon";
			info.picCon = "UI_Main4";
			break;
		case BOONACTIVETYPE.SakeMoneyTreePanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80965);
			info.activeIcon = "Mani_TreeIcon";
			info.picCon = "UI_Main4";
			break;
		case BOONACTIVETYPE.VipWelfarePanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80966);
			info.activeIcon = "Main_VIP_FuLi";
			info.picCon = "UI_Main4";
			break;
		case BOONACTIVETYPE.ExchangeAwardPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80967);
			info.activeIcon = "Main_ExchangeAwardIcon";
			info.picCon = "UI_Main4";
			break;
		case BOONACTIVETYPE.MonthcardWelfarePanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80968);
			info.activeIcon = "Main_YuekaFuliIcon";
			info.picCon = "UI_Main4";
			break;
		case BOONACTIVETYPE.SignInPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80969);
			info.activeIcon = "Main_SignInIcon";
			info.picCon = "UI_Main4";
			break;
		case BOONACTIVETYPE.LoopSignPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80970);
			info.activeIcon = "Main_XunHuanQianDaoSongLi";
			info.picCon = "UI_Main5";
			break;
		case BOONACTIVETYPE.FirstRechargePanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80971);
			info.activeIcon = "Main_FirstRechargeIcon";
			info.picCon = "UI_Main6";
			break;
		case BOONACTIVETYPE.UnparalleledLvbuPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80972);
			info.activeIcon = "Main_WushuangLvbuIcon";
			info.picCon = "UI_Main4";
			break;
		case BOONACTIVETYPE.BeginningFundPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80973);
			info.activeIcon = "Main_KaiFuJiJin_HuoDong";
			info.picCon = "UI_Main6";
			break;
		case BOONACTIVETYPE.DailyBehaviorPanel:
			// The daily-behavior entry changes with the server's weekday. DayOfWeek counts Sunday
			// as 0 and Saturday as 6, so on a Wednesday (3) it uses text id 80976 and
			// "Mani_TreeIcon" from "UI_Main4".
			int week = (int)ServersTimeManage.Instance.GetCurServersTime().DayOfWeek;
			if(week == 1) {
				info.activeName = DataTableManager.Instance.GetTxtDataByID(80974);
				info.activeIcon = "UI_Main_ShuangBeiJiangHun";
				info.picCon = "UI_Main6";
			}else if(week == 2) {
				info.activeName = DataTableManager.Instance.GetTxtDataByID(80975);
				info.activeIcon = "UI_Main_XuanShangSongLi";
				info.picCon = "UI_Main6";
			}else if(week == 3) {
				info.activeName = DataTableManager.Instance.GetTxtDataByID(80976);
				info.activeIcon = "Mani_TreeIcon";
				info.picCon = "UI_Main4";
			}else if(week == 4) {
				info.activeName = DataTableManager.Instance.GetTxtDataByID(80977);
				info.activeIcon = "UI_Main_YunYouSongLi";
				info.picCon = "UI_Main6";
			}else if(week == 5) {
				info.activeName = DataTableManager.Instance.GetTxtDataByID(80978);
				info.activeIcon = "UI_Main_JingJiYouLi";
				info.picCon = "UI_Main6";
			}else if(week == 6) {
				info.activeName = DataTableManager.Instance.GetTxtDataByID(80979);
				info.activeIcon = "UI_Main_FuBenSongLi";
				info.picCon = "UI_Main6";
			}else if(week == 0) {
				info.activeName = DataTableManager.Instance.GetTxtDataByID(80980);
				info.activeIcon = "UI_Main_ShuangBeiShenTie";
				info.picCon = "UI_Main6";
			}else {
				info.activeName = string.Empty;
				info.activeIcon = string.Empty;
				info.picCon = string.Empty;
			}
			break;
		case BOONACTIVETYPE.WanderShopPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80682);
			info.activeIcon = "Main_WanderShopIcon";
			info.picCon = "UI_Main4";
			break;
		case BOONACTIVETYPE.TreasureShopPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80981);
			info.activeIcon = "Main_TreasureShopIcon";
			info.picCon = "UI_Main4";
			break;
		case BOONACTIVETYPE.DiscountShopPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80982);
			info.activeIcon = "UI_Main_BanJiaXianGou";
			info.picCon = "UI_Main4";
			break;
		case BOONACTIVETYPE.VieWeaponShopPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80983);
			info.activeIcon = "Main_ZhanGongIcon";
			info.picCon = "UI_Main4";
			break;
		case BOONACTIVETYPE.MoneyBuyGoldPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80984);
			info.activeIcon = "Main_YuanBaoTeQuan";
			info.picCon = "UI_Main6";
			break;
		case BOONACTIVETYPE.MoneyBuyMCardPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80985);
			info.activeIcon = "Main_ChaoZhiYueKa";
			info.picCon = "UI_Main6";
			break;
		case BOONACTIVETYPE.SilverBuyGoldPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80986);
			info.activeIcon = "Main_YinPiaoDuiHuan_TuBiao";
			info.picCon = "UI_Main6";
			break;
		case BOONACTIVETYPE.BuyGoldSingleAwardPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80511);
			info.activeIcon = "Main_DanChongFuLi";
			info.picCon = "UI_Main6";
			break;
		case BOONACTIVETYPE.BuyGoldAccumulateAwardPanel:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80987);
			info.activeIcon = "Main_LeiChongSongLi";
			info.picCon = "UI_Main6";
			break;
		case BOONACTIVETYPE.FirstRechargePanel1:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80971);
			info.activeIcon = "Main_FirstRechargeIcon";
			info.picCon = "UI_Main6";
			break;
		case BOONACTIVETYPE.UnparalleledLvbuPanel1:
			info.activeName = DataTableManager.Instance.GetTxtDataByID(80972);
			info.activeIcon = "Main_WushuangLvbuIcon";
			info.picCon = "UI_Main4";
			break;
		default:
			return info;
		} //case
		
		return info;
	}

	// 是否拥有首冲大礼
	public bool IsHaveFirstRecharge()
	{
		// Because && binds tighter than ?:, this returns false only when the total reaches
		// totalgivejssgmoney1 and vipgift is 1. For example, if the total were 150 against a
		// threshold of 100, vipgift 1 gives false and vipgift 0 gives true. A total below the
		// threshold always gives true.
		return Player.Instance.PLAYERSAVEINFO.giveJssgMoney >= GameConfigManager.gameConfig.totalgivejssgmoney1 && Player.Instance.PLAYERSAVEINFO.vipgift == 1 ? false : true;
	}

	// 是否拥有无双吕布
	public bool IsHaveUnparalleledLvBu()
	{
		// Same rule as IsHaveFirstRecharge, but using totalgivejssgmoney2 and vip3gift.
		return Player.Instance.PLAYERSAVEINFO.giveJssgMoney >= GameConfigManager.gameConfig.totalgivejssgmoney2 && Player.Instance.PLAYERSAVEINFO.vip3gift == 1 ? false : true;
	}

	// 是否有首冲大礼可领取
	public bool IsHaveFirstRechargeAward()
	{
		// True only when the threshold is reached and vipgift is still 0, which is the case
		// GetBnStateInfoByType marks with a red dot.
		return Player.Instance.PLAYERSAVEINFO.giveJssgMoney >= GameConfigManager.gameConfig.totalgivejssgmoney1 && Player.Instance.PLAYERSAVEINFO.vipgift == 0 ? true : false;
	}

	// 是否有无双吕布可领取
	public bool IsHaveUnparalleledLvBuAward()
	{
		// Same rule as IsHaveFirstRechargeAward, but using totalgivejssgmoney2 and vip3gift.
		return Player.Instance.PLAYERSAVEINFO.giveJssgMoney >= GameConfigManager.gameConfig.totalgivejssgmoney2 && Player.Instance.PLAYERSAVEINFO.vip3gift == 0 ? true : false;
	}

	// 子界面更新红点状态
	public void UpdateChildPanelState(BOONACTIVETYPE type1,BOONACTIVETYPE type2)
	{
		// Recomputes the flags for the entries already listed, without rebuilding or re-sorting
		// the list. Each entry is passed in, so the first-recharge and Lvbu cases update that same
		// object, while other cases build a fresh one whose flags are copied back. Only the red
		// dot is pushed to activeList[i]; this relies on the index alignment set up by
		// UpdateBNPanelInfo.
		for (int i = 0; i < bnCellList.Count; i++) {
			BoonActiveCellInfo info = GetBnStateInfoByType(bnCellList[i],bnCellList[i].type);
			if(info != null) {
				bnCellList[i].newFlag = info.newFlag;
				bnCellList[i].newActiveFlag  = info.newActiveFlag;
				activeList[i].SetRedDotState(info.newFlag);
			}
		}
	}
	
	// 获取活动类型对应的红点和红色状态
	public void InitPanelBnListInfo(BOONACTIVETYPE type1,BOONACTIVETYPE type2)
	{
		// Rebuilds the entry list from scratch for one range.
		bnCellList.Clear ();
		// Both bounds are exclusive, so the Begin and End markers themselves are never looked up.
		for (int i = (int)type1 + 1; i < (int)type2; i++) {
			// Passing null means a type is listed only if its case creates an object. Types whose
			// case is empty, or whose condition fails, are left out.
			BoonActiveCellInfo info = GetBnStateInfoByType(null,(BOONACTIVETYPE)i);
			if(info != null) {
				bnCellList.Add(info);
			}
		}
	}
	
	// 根据活动查找对应红点和状态
	private BoonActiveCellInfo GetBnStateInfoByType(BoonActiveCellInfo bnCellInfo , BOONACTIVETYPE type)
	{
		// Builds the entry for a type. state is 0 when something can be claimed, 1 otherwise, and
		// -1 for the buy-gold and "...1" cases when their award flag is set. newFlag drives the
		// red dot. Cases that are always rebuilt ignore the object passed in. The first-recharge
		// and Lvbu cases reuse it when it is not null, and then skip their visibility check.
		bool bnState = false;
		bool newActiveState = false;
		switch (type)
		{
		// StarRateAwardPanel, the two cost-gold panels and VieWeaponShopPanel return the input
		// unchanged, which is null when the list is being built.
		case BOONACTIVETYPE.StarRateAwardPanel:
			break;
		case BOONACTIVETYPE.SignInPanel:
			bnCellInfo = new BoonActiveCellInfo();
			bnCellInfo.type = type;
			bnState = Player.Instance.IsHaveNotGetVipAward();
			if(bnState) {
				bnCellInfo.state = 0;
			}else {
				bnCellInfo.state = 1;
			}
			bnCellInfo.newFlag = bnState;						// 红点状态
			bnCellInfo.newActiveFlag = newActiveState;
			break;
		case BOONACTIVETYPE.VipWelfarePanel:
			bnCellInfo = new BoonActiveCellInfo();
			bnCellInfo.type = type;
			int state = Player.Instance.GetWelfwardState(Player.Instance.VipLevel);
			if(state == 1) {
				bnState = true;
				bnCellInfo.state = 0;
			}else {
				bnState = false;
				bnCellInfo.state = 1;
			}
			bnCellInfo.newFlag = bnState;
			bnCellInfo.newActiveFlag = newActiveState;
			break;
		case BOONACTIVETYPE.MonthcardWelfarePanel:
			bnCellInfo = new BoonActiveCellInfo();
			bnCellInfo.type = type;
			// The red dot shows if either the type 4 or the type 5 month card is in the list, has
			// a non-zero durationofdate and has an awardFlag other than 1.
			MonthCardInfo item = Player.Instance.PLAYERSAVEINFO.monthcardlist.Find((x)=>{ return x.type == 4;});
			if(item != null && item.durationofdate != 0 && item.awardFlag != 1) {
				bnState = true;
			}
			item = Player.Instance.PLAYERSAVEINFO.monthcardlist.Find((x)=>{ return x.type == 5;});
			if(item != null && item.durationofdate != 0 && item.awardFlag != 1) {
				bnState = true;
			}
			if(bnState) {
				bnCellInfo.state = 0;
			}else {
				bnCellInfo.state = 1;
			}
			bnCellInfo.newFlag = bnState;
			bnCellInfo.newActiveFlag  = newActiveState;
			break;
		case BOONACTIVETYPE.EatFoodPanel:
			bnCellInfo = new BoonActiveCellInfo();
			bnCellInfo.type = type;
			// This needs MainMenuPanel.Instance to exist, because it is dereferenced without a
			// check.
			bnState = MainMenuPanel.Instance.IsCouldEat() == 1;
			bnCellInfo.type = BOONACTIVETYPE.EatFoodPanel;
			if(bnState) {
				bnCellInfo.state = 0;
			}else {
				bnCellInfo.state = 1;
			}
			bnCellInfo.newFlag = bnState;
			bnCellInfo.newActiveFlag = newActiveState;
			break;
		case BOONACTIVETYPE.CostGoldDailyAwardPanel:
			break;
		case BOONACTIVETYPE.CostGoldAccumulateAwardPanel:
			break;
		case BOONACTIVETYPE.SakeMoneyTreePanel:
			bnCellInfo = new BoonActiveCellInfo();
			bnCellInfo.type = type;
			bnState = Player.Instance.IsHaveFreeShake();
			bnCellInfo.type = BOONACTIVETYPE.SakeMoneyTreePanel;
			if(bnState) {
				bnCellInfo.state = 0;
			}else {
				bnCellInfo.state = 1;
			}
			bnCellInfo.newFlag = bnState;
			bnCellInfo.newActiveFlag = newActiveState;
			break;

		case BOONACTIVETYPE.ExchangeAwardPanel:
			// Listed only when the IOSBUILD switch is off or the connection is in test mode. It is
			// always state 1 with no red dot.
			bool OpenFlag = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.IOSBUILD);
			if(!OpenFlag || ConnectTool.Instance.IsTest){
				bnCellInfo = new BoonActiveCellInfo();
				bnCellInfo.type = type;
				bnCellInfo.type = BOONACTIVETYPE.ExchangeAwardPanel;
				bnCellInfo.state = 1;
				bnCellInfo.newFlag = bnState;
				bnCellInfo.newActiveFlag = newActiveState;
			}


			break;

		case BOONACTIVETYPE.LoopSignPanel:
			// Listed only while Player reports the loop-sign activity as present.
			if(Player.Instance.HaveLoopSignPanel)
			{
				bnCellInfo = new BoonActiveCellInfo();
				bnCellInfo.type = type;
				bnState = Player.Instance.IsHaveLoopSingAward();
				bnCellInfo.type = BOONACTIVETYPE.LoopSignPanel;
				if(bnState) {
					bnCellInfo.state = 0;
				}else {
					bnCellInfo.state = 1;
				}

				bnCellInfo.newFlag = bnState;
				bnCellInfo.newActiveFlag = newActiveState;
			}

			break;
		case BOONACTIVETYPE.DailyBehaviorPanel:
			// Listed only when the DAILYBEHAVIOR switch is on. This is one of the cases that also
			// sets the "new activity" marker.
			bool dailyBehaviorOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.DAILYBEHAVIOR);
			if(dailyBehaviorOpen)
			{
				bnCellInfo = new BoonActiveCellInfo();
				bnCellInfo.type = type;
				bnState = Player.Instance.IsHaveDailyAward();
				newActiveState  =  Player.Instance.IsNewDailyBehaviorActive();

				bnCellInfo.type = BOONACTIVETYPE.DailyBehaviorPanel;
				if(bnState) {
					bnCellInfo.state = 0;
				}else {
					bnCellInfo.state = 1;
				}
				bnCellInfo.newFlag = bnState;
				bnCellInfo.newActiveFlag = newActiveState;
			}
			break;
		case BOONACTIVETYPE.BeginningFundPanel:
			bnCellInfo = new BoonActiveCellInfo();
			bnCellInfo.type = type;
			bnState = Player.Instance.IsHaveNewFoud();
			bnCellInfo.type = BOONACTIVETYPE.BeginningFundPanel;
			if(bnState) {
				bnCellInfo.state = 0;
			}else {
				bnCellInfo.state = 1;
			}
			bnCellInfo.newFlag = bnState;
			bnCellInfo.newActiveFlag = newActiveState;
			break;
		case BOONACTIVETYPE.FirstRechargePanel:
			// On a fresh build the entry exists only while IsHaveFirstRecharge is true. On a
			// refresh the existing entry is updated even if that has since turned false.
			if(bnCellInfo == null) {
				if(IsHaveFirstRecharge()) {
					bnCellInfo = new BoonActiveCellInfo();
					bnCellInfo.type = type;
					bnState = IsHaveFirstRechargeAward();
					bnCellInfo.type = BOONACTIVETYPE.FirstRechargePanel;
					if(bnState) {
						bnCellInfo.state = 0;
					}else {
						bnCellInfo.state = 1;
					}
					bnCellInfo.newFlag = bnState;
					bnCellInfo.newActiveFlag = newActiveState;
				}
			}else {
				bnCellInfo.type = type;
				bnState = IsHaveFirstRechargeAward();
				bnCellInfo.type = BOONACTIVETYPE.FirstRechargePanel;
				if(bnState) {
					bnCellInfo.state = 0;
				}else {
					bnCellInfo.state = 1;
				}
				bnCellInfo.newFlag = bnState;
				bnCellInfo.newActiveFlag = newActiveState;
			}
			break;
		case BOONACTIVETYPE.UnparalleledLvbuPanel:
			if(bnCellInfo == null) {
				if(IsHaveUnparalleledLvBu()) {
					bnCellInfo = new BoonActiveCellInfo();
					bnCellInfo.type = type;
					bnState = IsHaveUnparalleledLvBuAward();
					bnCellInfo.type = BOONACTIVETYPE.UnparalleledLvbuPanel;
					if(bnState) {
						bnCellInfo.state = 0;
					}else {
						bnCellInfo.state = 1;
					}
					bnCellInfo.newFlag = bnState;
					bnCellInfo.newActiveFlag = newActiveState;
				}
			}else {
				bnCellInfo.type = type;
				bnState = IsHaveUnparalleledLvBuAward();
				bnCellInfo.type = BOONACTIVETYPE.UnparalleledLvbuPanel;
				if(bnState) {
					bnCellInfo.state = 0;
				}else {
					bnCellInfo.state = 1;
				}
				bnCellInfo.newFlag = bnState;
				bnCellInfo.newActiveFlag = newActiveState;
			}
			break;
		// Listed only while Player reports the shop as present. Both the red dot and the "new
		// activity" marker come from Player.
		case BOONACTIVETYPE.TreasureShopPanel:
			if(Player.Instance.HaveTreasureShopPanel)
			{
				bnCellInfo = new BoonActiveCellInfo();
				bnCellInfo.type = type;
				bnState = Player.Instance.IsCanBuyTreasureShop();
				newActiveState   = Player.Instance.IsNewTreasureShopActive ();
				bnCellInfo.type = BOONACTIVETYPE.TreasureShopPanel;
				if(bnState) {
					bnCellInfo.state = 0;
				}else {
					bnCellInfo.state = 1;
				}
				
				bnCellInfo.newFlag = bnState;
				bnCellInfo.newActiveFlag = newActiveState;
			}
			break;
		case BOONACTIVETYPE.DiscountShopPanel:
			if(Player.Instance.HaveDiscountShopPanel)
			{
				bnCellInfo = new BoonActiveCellInfo();
				bnCellInfo.type = type;
				bnState = Player.Instance.IsCanBuyDiscountShop();
				newActiveState   = Player.Instance.IsNewDiscountShopActive ();
				bnCellInfo.type = BOONACTIVETYPE.DiscountShopPanel;
				if(bnState) {
					bnCellInfo.state = 0;
				}else {
					bnCellInfo.state = 1;
				}
				
				bnCellInfo.newFlag = bnState;
				bnCellInfo.newActiveFlag = newActiveState;
			}
			break;
		case BOONACTIVETYPE.WanderShopPanel:
			bnCellInfo = new BoonActiveCellInfo();
			bnCellInfo.type = type;
			bnState = Player.Instance.IsHaveNewRefresh();
			bnCellInfo.type = BOONACTIVETYPE.WanderShopPanel;
			if(bnState) {
				bnCellInfo.state = 0;
			}else {
				bnCellInfo.state = 1;
			}
			
			bnCellInfo.newFlag = bnState;
			bnCellInfo.newActiveFlag = newActiveState;
			break;
		case BOONACTIVETYPE.VieWeaponShopPanel:
			break;
		// The three purchase entries are always listed, with state 1 and no red dot.
		case BOONACTIVETYPE.MoneyBuyGoldPanel:
			bnCellInfo = new BoonActiveCellInfo();
			bnCellInfo.type = type;
			bnState = false;
			bnCellInfo.type = BOONACTIVETYPE.MoneyBuyGoldPanel;
			bnCellInfo.state = 1;
			bnCellInfo.newFlag = bnState;
			bnCellInfo.newActiveFlag = newActiveState;
			break;
		case BOONACTIVETYPE.MoneyBuyMCardPanel:
			bnCellInfo = new BoonActiveCellInfo();
			bnCellInfo.type = type;
			bnState = false;
			bnCellInfo.type = BOONACTIVETYPE.MoneyBuyMCardPanel;
			bnCellInfo.state = 1;
			bnCellInfo.newFlag = bnState;
			bnCellInfo.newActiveFlag = newActiveState;
			break;
		case BOONACTIVETYPE.SilverBuyGoldPanel:
			bnCellInfo = new BoonActiveCellInfo();
			bnCellInfo.type = type;
			bnState = false;
			bnCellInfo.type = BOONACTIVETYPE.SilverBuyGoldPanel;
			bnCellInfo.state = 1;
			bnCellInfo.newFlag = bnState;
			bnCellInfo.newActiveFlag = newActiveState;
			break;
		case BOONACTIVETYPE.BuyGoldSingleAwardPanel:
			// Listed only after the activity has started. An available award sorts the entry to
			// the front with state -1.
			if(Player.Instance.IsBuyGoldSingleAwardStart()) {
				bnCellInfo = new BoonActiveCellInfo();
				bnCellInfo.type = type;
				bnState = Player.Instance.IsHaveBuyGoldSingleAward();
				newActiveState = Player.Instance.IsNewBuyGoldSingleActive();
				bnCellInfo.type = BOONACTIVETYPE.BuyGoldSingleAwardPanel;
				if(bnState) {
					bnCellInfo.state = -1;
				}else {
					bnCellInfo.state = 1;
				}
				
				bnCellInfo.newFlag = bnState;
				bnCellInfo.newActiveFlag = newActiveState;
			}
			break;
		case BOONACTIVETYPE.BuyGoldAccumulateAwardPanel:
			if(Player.Instance.IsBuyGoldAccumulateAwardStart()) {
				bnCellInfo = new BoonActiveCellInfo();
				bnCellInfo.type = type;
				bnState = Player.Instance.IsHaveBuyGoldAccumulateAward();
				newActiveState = Player.Instance.IsNewBuyGoldAccumulateActive();
				bnCellInfo.type = BOONACTIVETYPE.BuyGoldAccumulateAwardPanel;
				if(bnState) {
					bnCellInfo.state = -1;
				}else {
					bnCellInfo.state = 1;
				}
				
				bnCellInfo.newFlag = bnState;
				bnCellInfo.newActiveFlag = newActiveState;
			}	
			break;
		// Same visibility rule as FirstRechargePanel, but the available-award state is -1 instead
		// of 0.
		case BOONACTIVETYPE.FirstRechargePanel1:
			if(bnCellInfo == null) {
				if(IsHaveFirstRecharge()) {
					bnCellInfo = new BoonActiveCellInfo();
					bnCellInfo.type = type;
					bnState = IsHaveFirstRechargeAward();
					bnCellInfo.type = BOONACTIVETYPE.FirstRechargePanel1;
					if(bnState) {
						bnCellInfo.state = -1;
					}else {
						bnCellInfo.state = 1;
					}
					bnCellInfo.newFlag = bnState;
					bnCellInfo.newActiveFlag = newActiveState;
				}
			}else {
				bnCellInfo.type = type;
				bnState = IsHaveFirstRechargeAward();
				bnCellInfo.type = BOONACTIVETYPE.FirstRechargePanel1;
				if(bnState) {
					bnCellInfo.state = -1;
				}else {
					bnCellInfo.state = 1;
				}
				bnCellInfo.newFlag = bnState;
				bnCellInfo.newActiveFlag = newActiveState;
			}
			break;
		case BOONACTIVETYPE.UnparalleledLvbuPanel1:
			if(bnCellInfo == null) {
				if(IsHaveUnparalleledLvBu()) {
					bnCellInfo = new BoonActiveCellInfo();
					bnCellInfo.type = type;
					bnState = IsHaveUnparalleledLvBuAward();
					bnCellInfo.type = BOONACTIVETYPE.UnparalleledLvbuPanel1;
					if(bnState) {
						bnCellInfo.state = -1;
					}else {
						bnCellInfo.state = 1;
					}
					bnCellInfo.newFlag = bnState;
					bnCellInfo.newActiveFlag = newActiveState;
				}
			}else {
				bnCellInfo.type = type;
				bnState = IsHaveUnparalleledLvBuAward();
				bnCellInfo.type = BOONACTIVETYPE.UnparalleledLvbuPanel1;
				if(bnState) {
					bnCellInfo.state = -1;
				}else {
					bnCellInfo.state = 1;
				}
				bnCellInfo.newFlag = bnState;
				bnCellInfo.newActiveFlag = newActiveState;
			}
			break;
		default:
			break;
		}
		return bnCellInfo;
	}
	
	// 根据类型获取下标 
	private int GetActiveCellIndex(BOONACTIVETYPE type)
	{
		// Linear search by cell type, returning the pool index or -1 when no cell matches.
		for (int i = 0; i < activeList.Count; i++) {
			if(activeList[i].BnType == type) {
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// One list entry: its type, its red-dot flag, its "new activity" flag and its state. It is
	/// ordered for List.Sort.
	/// </summary>
	public class BoonActiveCellInfo : IComparable<BoonActiveCellInfo>
	{
		public BOONACTIVETYPE type;
		public bool newFlag;
		public bool newActiveFlag ;
		public int state;				// 0 可领取  -1 需购买  1 未开启
		
		/// <summary>
		/// Ordering: StarRateAwardPanel first, then DownloadGuidePanel, then state ascending (-1,
		/// then 0, then 1), then the enum order of the type. For example, a -1 buy-gold entry comes
		/// before a 0 sign-in entry, which comes before a 1 wander-shop entry. Two
		/// StarRateAwardPanel entries fall through to the state comparison.
		/// </summary>
		public int CompareTo(BoonActiveCellInfo info)
		{
			if(type == BOONACTIVETYPE.StarRateAwardPanel && info.type != BOONACTIVETYPE.StarRateAwardPanel) {
				return -1;
			}
			if(type != BOONACTIVETYPE.StarRateAwardPanel && info.type == BOONACTIVETYPE.StarRateAwardPanel) {
				return 1;
			}
			if(type == BOONACTIVETYPE.DownloadGuidePanel && info.type != BOONACTIVETYPE.DownloadGuidePanel) {
				return -1;
			}
			if(type != BOONACTIVETYPE.DownloadGuidePanel && info.type == BOONACTIVETYPE.DownloadGuidePanel) {
				return 1;
			}

			if(state > info.state) {
				return 1;
			}else if(state < info.state) {
				return -1;
			}
			return type.CompareTo(info.type);
			
		}
		
	}
}
