/*
 * Every Show method comes down to Open. Open reads the getter lambda, and if it gives no window, a
 * coroutine asks the first panel manager present in the scene to build the prefab named after the
 * window class, then reads the getter again. ShowLoaded runs and clears the pending hide function
 * before it calls the show action. Arguments stored in PlayerPanelTempInfo beforehand are
 * therefore in place whichever path is taken. The class lives on a persistent object created on
 * first access.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Messages;

/// <summary>
/// Opens windows for everyone: a window not yet in the scene is loaded by its prefab name (the class
/// name) through the scene's panel manager first. The Show methods hand their arguments to
/// PlayerPanelTempInfo (ShowInitXxx) or to the window itself and show it. SetHideFunc gives the
/// windows to hide, run once when the next window comes up.
/// </summary>
public class ShowPanel : MonoBehaviour
{
	/// <summary>
	/// Inst creates this lazily. AddComponent runs Awake at once, and Awake stores the same
	/// component here.
	/// </summary>
	static ShowPanel inst;
	public static ShowPanel Inst
	{
		get
		{
			if (inst == null)
			{
				GameObject go = new GameObject("ShowPanel");
				DontDestroyOnLoad(go);
				inst = go.AddComponent<ShowPanel>();
			}
			return inst;
		}
	}

	/// <summary>
	/// Only one hide action can be pending. A second SetHideFunc before any window opens replaces
	/// the first.
	/// </summary>
	Action hideFunc;

	void Awake()
	{
		// A ShowPanel placed in a scene also takes over the static reference when it wakes.
		inst = this;
	}

	/// <summary>
	/// The Show methods use this shorthand to store window arguments before opening.
	/// </summary>
	PlayerPanelTempInfo PPTL
	{
		get { return Player.Instance.PPTL; }
	}

	#region 打开界面
	// hideAll: 调用方传入(关闭主界面全部窗口时为true)，隐藏函数都只在下一个界面打开时执行一次
	public void SetHideFunc(Action func, bool hideAll = false)
	{
		hideFunc = func;
	}

	/// <summary>
	/// The init action runs on the loaded window, after the pending hide function and just before
	/// panel.Show().
	/// </summary>
	public void OpenPanel<T>(Func<T> getter, Action init = null) where T : PanelCommon
	{
		Open(getter, panel =>
		{
			if (init != null)
			{
				init();
			}
			panel.Show();
		});
	}

	/// <summary>
	/// A getter is passed rather than the panel because the window's instance may not exist until
	/// CreateWindow has built it, so it must be read again afterwards.
	/// </summary>
	void Open<T>(Func<T> getter, Action<T> show) where T : PanelCommon
	{
		if (getter() != null)
		{
			ShowLoaded(getter(), show);
		}
		else
		{
			StartCoroutine(LoadAndShow(getter, show));
		}
	}

	IEnumerator LoadAndShow<T>(Func<T> getter, Action<T> show) where T : PanelCommon
	{
		// The prefab is named after the generic type, not the Show method. For example,
		// ShowSelectDailyTaskPanel loads "SelectDailyHardPanel" and ShowTurnTablePanel loads
		// "LuckyturntablePanel".
		yield return StartCoroutine(CreateWindow(typeof(T).Name));
		if (getter() != null)
		{
			ShowLoaded(getter(), show);
		}
		else
		{
			// On failure the show action never runs, and hideFunc stays pending for the next
			// window that does open.
			Debug.LogError("加载界面出错:" + typeof(T).Name);
		}
	}

	void ShowLoaded<T>(T panel, Action<T> show) where T : PanelCommon
	{
		if (hideFunc != null)
		{
			// hideFunc is cleared before it runs. A hide function that itself opens a window
			// therefore does not trigger itself again, and one that sets a new hide function keeps
			// that replacement.
			Action func = hideFunc;
			hideFunc = null;
			func();
		}
		show(panel);
	}

	// 由当前场景的界面管理器异步创建界面
	IEnumerator CreateWindow(string winName)
	{
		// This method contains no yield, so the chosen manager's method is called as soon as
		// CreateWindow is invoked. The checks run in this order, and if several managers exist the
		// first one wins.
		if (PanelManage.Instance)
			return PanelManage.Instance.AysnShowMyCreateWindow(winName);
		if (BattlePanelManage.Instance)
			return BattlePanelManage.Instance.AysnShowMyCreateWindow(winName);
		if (PKPanelManage.Instance)
			return PKPanelManage.Instance.AysnShowMyCreateWindow(winName);
		if (SiegePanelManage.Instance)
			return SiegePanelManage.Instance.AysnShowMyCreateWindow(winName);
		if (GrabGrainPanelManage.Instance)
			return GrabGrainPanelManage.Instance.AysnShowMyCreateWindow(winName);
		if (BossHuntingPanelManage.Instance)
			return BossHuntingPanelManage.Instance.AysnShowMyCreateWindow(winName);
		if (CrossPKPanelManage.Instance)
			return CrossPKPanelManage.Instance.AysnShowMyCreateWindow(winName);
		if (GuidPanelmanage.Instance)
			return GuidPanelmanage.Instance.AysnShowMyCreateWindow(winName);
		// With no manager present, the empty enumerator ends the wait at once, and LoadAndShow
		// then logs the error if the window is still absent.
		return new ArrayList().GetEnumerator();
	}
	#endregion

	#region 通用
	public void ShowBagFullPanel() { OpenPanel(() => BagFullPanel.Instance); }
	/// <summary>
	/// ShowGoToPayPanel and ShowGoPayPanel open the same window after different PPTL calls, one
	/// with a caller-supplied text.
	/// </summary>
	public void ShowGoToPayPanel() { PPTL.ShowReleasePayText(); OpenPanel(() => GoToPayPanel.Instance); }
	public void ShowGoPayPanel(string text) { PPTL.ShowPayText(text); OpenPanel(() => GoToPayPanel.Instance); }
	public void ShowBreakConnectPanel() { OpenPanel(() => BreakConnectPanel.Instance); }
	/// <summary>
	/// Windows opened through Open with a custom action receive their arguments in their own Show
	/// overload instead of through PPTL.
	/// </summary>
	public void ShowGetCardWayPanel(int id) { Open(() => GetCardWayPanel.Instance, panel => panel.Show(id)); }
	public void ShowExchangeMakeSurePanel(int style, int id, float cost, int get, long lTimes, string name = "", int index = -1, int itemID = -1, int maxNum = 1)
	{
		// All nine values, including the defaulted name, index, itemID and maxNum, go to PPTL
		// before the window is looked up.
		PPTL.ShowInitEMSP(style, id, cost, get, lTimes, name, index, itemID, maxNum);
		OpenPanel(() => ExchangeMakeSurePanel.Instance);
	}
	public void ShowExchangeMakeSurePanel(Enum style, int id, float cost, int get, long lTimes, string name = "", int index = -1, int itemID = -1, int maxNum = 1)
	{
		// Convert.ToInt32 turns the enum into its numeric value, so a member valued 3 behaves
		// exactly like passing 3. An underlying value outside the int range throws
		// OverflowException.
		ShowExchangeMakeSurePanel(Convert.ToInt32(style), id, cost, get, lTimes, name, index, itemID, maxNum);
	}
	public void ShowExchangeItemEffectPanel(Action init) { OpenPanel(() => ExchangeItemEffectPanel.Instance, init); }
	public void ShowAttrPanel(int type, BaseItem item) { PPTL.ShowInitAP(type, item); OpenPanel(() => AttrPanel.Instance); }
	/// <summary>
	/// Same enum-to-int conversion as the ShowExchangeMakeSurePanel overload above.
	/// </summary>
	public void ShowAttrPanel(Enum type, BaseItem item) { ShowAttrPanel(Convert.ToInt32(type), item); }
	public void ShowPlayerBuffPanel(int type) { PPTL.ShowInitPBP(type); OpenPanel(() => PlayerBuffPanel.Instance); }
	public void ShowResultPreviewPanel(BaseItem item, int type) { PPTL.ShowInitRPP(item, type); OpenPanel(() => ResultPreviewPanel.Instance); }
	public void ShowResultPreviewPanelT(List<BaseItem> items, int type) { PPTL.ShowInitRPPT(items, type); OpenPanel(() => ResultPreviewPanel.Instance); }
	/// <summary>
	/// The two overloads fill PPTL either from a FlashSaleGroup with its type or from a
	/// DiscountSaleGroup, then open the same TreasureShopBuyPanel.
	/// </summary>
	public void ShowTreasureShopBuyPanel(FlashSaleGroup group, int type) { PPTL.ShowInitTSBP(group, type); OpenPanel(() => TreasureShopBuyPanel.instance); }
	public void ShowTreasureShopBuyPanel(DiscountSaleGroup group) { PPTL.ShowInitTSBP(group); OpenPanel(() => TreasureShopBuyPanel.instance); }
	public void ShowChatBnListPanel(string mongoID) { PPTL.ShowInitCBLP(mongoID); OpenPanel(() => ChatBnListPanel.Instance); }
	/// <summary>
	/// AddFriendPanel is shown only through ShowBnList with the ID; no Show() is called here.
	/// </summary>
	public void ShowAddFriendPanel(string mongoID) { Open(() => AddFriendPanel.instance, panel => panel.ShowBnList(mongoID)); }
	public void ShowNewPlayerGuidePanel() { OpenPanel(() => NewPlayerGuidePanel.Instance); }
	/// <summary>
	/// nowType is set through the static instance inside init. The instance is non-null by then,
	/// because init runs only on a loaded window.
	/// </summary>
	public void ShowHelpGuuidePanel(int type) { OpenPanel(() => HelpGuidePanel.Instance, () => HelpGuidePanel.Instance.nowType = type); }
	public void ShowSettingPanel() { OpenPanel(() => SettingPanel.Instance); }
	public void ShowChangeNamePanel() { OpenPanel(() => ChangeNamePanel.Instance); }
	public void ShowInfoPanel(Action init) { OpenPanel(() => InfoPanel.Instance, init); }
	public void ShowItemPanel() { OpenPanel(() => ItemPanel.Instance); }
	public void ShowEmailPanel() { OpenPanel(() => EmailPanel.Instance); }
	/// <summary>
	/// TitlePanel goes through Open with a plain Show call, which matches what OpenPanel does
	/// without an init.
	/// </summary>
	public void ShowTitlePanel() { Open(() => TitlePanel.Instance, panel => panel.Show()); }
	public void ShowOthersEquipPanel(Player other) { PPTL.ShowInitOEP(other); OpenPanel(() => OthersEquipPanel.instance); }
	public void ShowFashionEquipPanel() { OpenPanel(() => FashionEquipPanel.Instance); }
	public void ShowDestinyPanel(int type) { PPTL.ShowIDP(type); OpenPanel(() => DestinyPanel.Instance); }
	public void ShowDestinyLvUpPanel(int skillId, int skillLv) { PPTL.ShowInitDLUP(skillId, skillLv); OpenPanel(() => DestinyLvUpPanel.Instance); }
	public void ShowDestinyResetPanel() { OpenPanel(() => DestinyResetTipsPanel.Instance); }
	#endregion

	#region 卡牌
	/// <summary>
	/// InitPanelInfo runs before Show(true) on every opening, including when the window already
	/// exists.
	/// </summary>
	public void ShowCardPanel() { Open(() => CardPanel.Instance, panel => { panel.InitPanelInfo(); panel.Show(true); }); }
	public void ShowCardAdvLevelUpPanel(Card card) { PPTL.ShowInitCALUP(card); OpenPanel(() => CardAdvLevelUpPanel.Instance); }
	public void ShowCardAdvResultPanel(Card card) { PPTL.ShowInitCARP(card); OpenPanel(() => CardAdvResultPanel.Instance); }
	public void ShowCardAwakePanel(Card card) { PPTL.ShowInitCAP(card); OpenPanel(() => CardAwakePanel.instance); }
	public void ShowCardAwakeAttrPanel(Card card) { PPTL.ShowInitCAAP(card); OpenPanel(() => CardAwakeAttrPanel.instance); }
	public void ShowCardTrainPanel(Card card) { PPTL.ShowInitCTP(card); OpenPanel(() => CardTrainPanel.instance); }
	public void ShowCardPatrnerPanel(SuitData data, int level) { PPTL.ShowInitCPP(data, level); OpenPanel(() => CardPatrnerPanel.Instance); }
	public void ShowCardSynopsisPanel(string synopsis) { PPTL.ShowInitCSP(synopsis); OpenPanel(() => CardSynopsisPanel.instance); }
	public void ShowCardSkillHeadPanel(ItemSaveInfo cardInfo) { PPTL.ShowInitCSHP(cardInfo); OpenPanel(() => CardSkillHeadPanel.instance); }
	public void ShowSuperCardSkillHeadPanel(ItemSaveInfo cardInfo) { PPTL.ShowInitSSHP(cardInfo); OpenPanel(() => SuperCardSkillHeadPanel.instance); }
	public void ShowCardAppreciatePanel() { OpenPanel(() => CardAppreciatePanel.Instance); }
	/// <summary>
	/// Both god-weapon windows receive the card and weapon ID in their own Show overload.
	/// </summary>
	public void ShowGodWeaponPanel(Card card, int weaponID) { Open(() => GodWeaponPanel.Instance, panel => panel.Show(card, weaponID)); }
	public void ShowActiveGodWeaponPanel(Card card, int weaponID) { Open(() => ActiveGodWeaponPanel.Instance, panel => panel.Show(card, weaponID)); }
	#endregion

	#region 装备
	public void ShowChangeEquipPanel() { OpenPanel(() => ChangeEquipPanel.Instance); }
	public void ShowEquipAppendPanel() { OpenPanel(() => EquipAppendPanel.instance); }
	public void ShowEquipComposePanel() { OpenPanel(() => EquipComposePanel.Instance); }
	public void ShowEquipIntensifyPanel(Item item) { PPTL.ShowInitEIP(item); OpenPanel(() => EquipIntensifyPanel.Instance); }
	public void ShowEquipRefineInfoPanel(Item item) { PPTL.ShowInitERIP(item); OpenPanel(() => EquipRefineInfoPanel.Instance); }
	public void ShowEquipAddStarPanel(Item item) { PPTL.ShowInitEASP(item); OpenPanel(() => EquipAddStarPanel.Instance); }
	public void ShowGodAttrPanel(Item item) { PPTL.ShowInitGP(item); OpenPanel(() => GodAttrPanel.Instance); }
	/// <summary>
	/// Hides only an existing window. It never loads one and does not touch hideFunc.
	/// </summary>
	public void HideGodAttrPanel()
	{
		if (GodAttrPanel.Instance)
		{
			GodAttrPanel.Instance.Hide();
		}
	}
	public void ShowEquipComposeResultPanel(TempItemInfos items, int getMoney, int addNum) { PPTL.ShowInitECRP(items, getMoney, addNum); OpenPanel(() => EquipComposeResultPanel.Instance); }
	/// <summary>
	/// Both messages go straight to the window's ShowMakeSurePanel; no Show() is called here.
	/// </summary>
	public void ShowComposeMakeSurePanel(ComposeItemMessage itemMsg, ComposeStoneMsg stoneMsg) { Open(() => ComposeMakeSurePanel.instance, panel => panel.ShowMakeSurePanel(itemMsg, stoneMsg)); }
	#endregion

	#region 战斗
	public void ShowJoinBattlePanel(SceneData data, SceneAwardData awardData, bool isCampaign = false) { PPTL.ShowInitJBP(data, awardData, isCampaign); OpenPanel(() => JoinBattlePanel.Instance); }
	public void ShowCampaignTipsPanel(CampaignSceneData data) { PPTL.ShowInitCTIPP(data); OpenPanel(() => CampaignTipsPanel.instance); }
	public void ShowAwardResultPanel(ChapterAwardData data) { PPTL.ShowInitARP(data); OpenPanel(() => AwardResultPanel.instance); }
	public void ShowVictoryPanel(int exp, int money) { PPTL.ShowInitVP(exp, money); OpenPanel(() => VictoryPanel.Instance); }
	public void ShowFailPanel() { OpenPanel(() => FailPanel.Instance); }
	/// <summary>
	/// The optional arguments are passed to PPTL unchanged, including their zero and null defaults.
	/// </summary>
	public void ShowJjcResultPanel(List<BaseItem> items, int i1 = 0, int i2 = 0, OpenEmailGetItem huntItem = null, Award dailyItem = null)
	{
		PPTL.ShowInitJRP(items, i1, i2, huntItem, dailyItem);
		OpenPanel(() => JjcResultPanel.instance);
	}
	public void ShowArenaPanel() { OpenPanel(() => ArenaPanel.Instance); }
	public void ShowQuickArenaPanel(List<QuickJJcResult> list) { PPTL.ShowInitQuickAP(list); OpenPanel(() => QuickArenaPanel.Instance); }
	public void ShowCrossRankPanel() { OpenPanel(() => CrossRankPanel.Instance); }
	public void ShowCrossPkPanel() { OpenPanel(() => CrossPkPanel.instance); }
	public void ShowCrossPKExchangePanel() { OpenPanel(() => CrossPKExchangePanel.instance); }
	public void ShowVieWeaponPanel() { OpenPanel(() => VieWeaponPanel.Instance); }
	public void ShowVieWeaponShopPanel() { OpenPanel(() => VieWeaponShopPanel.Instance); }
	public void ShowBuyVieWeaponMakeSurePanel(int cost, long lTimes) { PPTL.ShowInitBVWMSP(cost, lTimes); OpenPanel(() => BuyVieWeaponMakeSurePanel.Instance); }
	public void ShowOneChallengePanel() { OpenPanel(() => OneChallengePanel.Instance); }
	public void ShowJoinOneVSThousandPanel(int sceneID, LkkitousenData data) { PPTL.ShowInitJOVSTP(sceneID, data); OpenPanel(() => JoinOneVSThousandPanel.Instance); }
	public void ShowBuyOneVSThousandMakeSurePanel(int cost, int lTimes) { PPTL.ShowInitB0VSTMSP(cost, lTimes); OpenPanel(() => BuyOneVSThousandMakeSurePanel.Instance); }
	public void ShowOneVSThousandResultPanel(int money, int point, List<BaseItem> items, bool state) { PPTL.ShowOVRPInit(money, point, items, state); OpenPanel(() => OneVSThousandResultPanel.Instance); }
	public void ShowQuickPassOneVSThousandResultPanel(int money, int point, TempItemInfos allItemInfo) { PPTL.ShowInitQPOVSTRP(money, point, allItemInfo); OpenPanel(() => QuickPassOneVSThousandResultPanel.Instance); }
	/// <summary>
	/// The robbery flag goes to PPTL before the window opens. SiegePanel.Show picks its siege or
	/// robbery view from PPTL.spRobberyShow.
	/// </summary>
	public void ShowSiegePanel(bool robbery) { PPTL.ShowInitSP(robbery); OpenPanel(() => SiegePanel.Instance); }
	public void ShowOtherSiegePanel(string id, int level, int progress, long battleScore) { PPTL.ShowInitOSP(id, level, progress, battleScore); OpenPanel(() => OtherSiegePanel.Instance); }
	public void ShowGrabGrainPanel() { OpenPanel(() => GrabGrainPanel.Instance); }
	public void ShowGrabGrainRevengePanel() { OpenPanel(() => GrabGrainRevengePanel.Instance); }
	public void ShowBossHuntingPanel() { OpenPanel(() => BossHuntingPanel.Instance); }
	/// <summary>
	/// The prefab loaded here is SelectDailyHardPanel, not one named after this method.
	/// </summary>
	public void ShowSelectDailyTaskPanel() { OpenPanel(() => SelectDailyHardPanel.Instance); }
	public void ShowDailyTaskPanel() { OpenPanel(() => DailyTaskPanel.Instance); }
	public void ShowDailyBehaviorPanel() { PPTL.ShowInitDBP(); OpenPanel(() => DailyBehaviorPanel.Instance); }
	public void ShowActivityPanel() { OpenPanel(() => ActivityPanel.Instance); }
	public void ShowSurpriseOfMazePanel(int type, int point, int round, int position, List<SurpriseMazeOneToFiveRoleInfo> endShowRank)
	{
		PPTL.ShowInitSOMP(type, point, round, position, endShowRank);
		OpenPanel(() => SurpriseOfMazePanel.Instance);
	}
	public void ShowRankAndAwardPanel(RANKANDAWARDTYPE type)
	{
		Open(() => RankAndAwardPanel.Instance, panel =>
		{
			// ShowByPanelType runs first, and Show follows only if the window is not visible yet.
			// Calling this again with another type while the window is open switches content
			// without showing it again.
			panel.ShowByPanelType(type);
			if (!panel.IsShow())
			{
				panel.Show();
			}
		});
	}
	/// <summary>
	/// ActiveGetAwardPanel is shown only through ShowPanelByType, with no separate Show call here.
	/// </summary>
	public void ShowActiveGetAwardPanel(ENUM_ACTIVEAWARD_TYPE type) { Open(() => ActiveGetAwardPanel.Instance, panel => panel.ShowPanelByType(type)); }
	public void ShowAnyExchangePanel(ExchangePanel type) { PPTL.ShowInitAEP(type); OpenPanel(() => AnyExchangePanel.Instance); }
	/// <summary>
	/// The window type, and so the prefab name, is BattlePointRacePanel.
	/// </summary>
	public void ShowPointRacePanel() { OpenPanel(() => BattlePointRacePanel.Instance); }
	#endregion

	#region 军团
	/// <summary>
	/// The team methods load army windows: CreateArmyPanel and JoinArmyPanel.
	/// </summary>
	public void ShowCreateTeamPanel() { OpenPanel(() => CreateArmyPanel.instance); }
	public void ShowJoinTeamPanel() { OpenPanel(() => JoinArmyPanel.instance); }
	public void ShowArmyMainPanel() { OpenPanel(() => ArmyMainPanel.Instance); }
	public void ShowArmyAwardPanel() { OpenPanel(() => ArmyAwardPanel.instance); }
	public void ShowArmyBattleMemberInfoPanel() { OpenPanel(() => ArmyBattleMemberInfoPanel.instance); }
	public void ShowArmyChargePanel() { OpenPanel(() => ArmyChargePanel.instance); }
	public void ShowArmyHeavenPanel() { OpenPanel(() => ArmyHeavenPanel.Instance); }
	/// <summary>
	/// couldGet and progress reach the window in init, after loading and just before Show.
	/// </summary>
	public void ShowArmyHeavenAwardPanel(int couldGet, int progress) { OpenPanel(() => ArmyHeavenAwardPanel.Instance, () => ArmyHeavenAwardPanel.Instance.ShowHeavenAwardPanel(couldGet, progress)); }
	public void ShowArmyMakeSurePanel() { OpenPanel(() => ArmyMakeSurePanel.instance); }
	public void ShowArmyMemberManagePanel() { OpenPanel(() => ArmyMemberManagePanel.instance); }
	public void ShowArmyNoticePanel() { OpenPanel(() => ArmyNoticePanel.instance); }
	public void ShowArmyRequestInfopanel() { OpenPanel(() => ArmyRequestInfopanel.instance); }
	public void ShowArmyShopPanel(ARMYSHOPTYPE type)
	{
		Open(() => ArmyShopPanel.Instance, panel =>
		{
			// Show comes before ChangePanelType here, the reverse order of ShowRankAndAwardPanel.
			panel.Show();
			panel.ChangePanelType(type);
		});
	}
	public void ShowArmyWarPanel() { OpenPanel(() => ArmyWarPanel.instance); }
	#endregion

	#region 商城 活动 福利
	/// <summary>
	/// Most entries in this region pass nothing to the window. ShowMoneyBuyGoldPanel and
	/// ShowLuckyDrawResultPanel store their arguments in PPTL first.
	/// </summary>
	public void ShowAuctionPanel() { OpenPanel(() => AuctionPanel.instance); }
	public void ShowWanderShopPanel() { OpenPanel(() => WanderShopPanel.Instance); }
	public void ShowTreasureShopPanel() { OpenPanel(() => TreasureShopPanel.Instance); }
	public void ShowDiscountShopPanel() { OpenPanel(() => DiscountShopPanel.instance); }
	public void ShowMoneyBuyGoldPanel(int type) { PPTL.ShowInitMBP(type); OpenPanel(() => MoneyBuyGoldPanel.Instance); }
	public void ShowLuckyDrawResultPanel(int type, Award[] items) { PPTL.ShowInitLDRP(type, items); OpenPanel(() => LuckyDrawResultPanel.Instance); }
	public void ShowLuckyDrawExchangePanel() { OpenPanel(() => LuckyDrawExchangePanel.Instance); }
	public void ShowExchangeAwardPanel() { OpenPanel(() => ExchangeAwardPanel.Instance); }
	public void ShowExchangeVoucherPanel() { OpenPanel(() => ExchangeVoucherPanel.Instance); }
	public void ShowShakeMoneyPanel() { OpenPanel(() => ShakeMoneyPanel.Instance); }
	public void ShowEatToAddEnergyPanel() { OpenPanel(() => EatToAddEnergyPanel.Instance); }
	public void ShowFirstRechargePanel() { OpenPanel(() => FirstRechargePanel.Instance); }
	public void ShowUnparalleledLvbuPanel() { OpenPanel(() => UnparalleledLvbuPanel.Instance); }
	public void ShowMonthcardWelfarePanel() { OpenPanel(() => MonthcardWelfarePanel.Instance); }
	public void ShowSignInPanel() { OpenPanel(() => SignInPanel.Instance); }
	public void ShowLoopSignPanel() { OpenPanel(() => LoopSignPanel.Instance); }
	/// <summary>
	/// The loaded prefab is LuckyturntablePanel.
	/// </summary>
	public void ShowTurnTablePanel() { OpenPanel(() => LuckyturntablePanel.Instance); }
	public void ShowVipWelfarePanel() { OpenPanel(() => VipWelfarePanel.Instance); }
	public void ShowMultiServerPurchasePanel() { OpenPanel(() => MultiServerPurchasePanel.Instance); }
	public void ShowBeginningAwardPanel() { OpenPanel(() => BeginningAwardPanel.instance); }
	public void ShowBeginningFoudPanel() { OpenPanel(() => BeginningFoudPanel.Instance); }
	public void ShowBeginThirtyPanel() { OpenPanel(() => BeginThirtyPanel.instance); }
	public void ShowBuyGoldSingleAwardPanel() { OpenPanel(() => BuyGoldSingleAwardPanel.Instance); }
	public void ShowBuyGoldAccumulateAwardPanel() { OpenPanel(() => BuyGoldAccumulateAwardPanel.Instance); }
	public void ShowCostGoldDailyAwardPanel() { OpenPanel(() => CostGoldDailyAwardPanel.Instance); }
	public void ShowCostGoldAccumulateAwardPanel() { OpenPanel(() => CostGoldAccumulateAwardPanel.Instance); }
	public void ShowStarRateAwardPanel() { OpenPanel(() => StarRateAwardPanel.Instance); }
	public void ShowDownloadGuidePanel() { OpenPanel(() => DownloadGuidePanel.instance); }
	public void ShowDownloadGuideAwardPanel() { OpenPanel(() => DownloadGuideAwardPanel.Instance); }
	public void ShowHolidayActivePanel() { OpenPanel(() => HolidayActivePanel.Instance); }
	public void ShowHolidayExchangePanel() { OpenPanel(() => HolidayExchangePanel.instance); }
	public void ShowRedBagPanel() { OpenPanel(() => RedBagPanel.Instance); }
	#endregion
}
