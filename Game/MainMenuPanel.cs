/*
 * Drives the main menu screen through one static instance. It switches between full-screen feature
 * panels, keeps the top row of event buttons and the red-dot badges in step with player state,
 * animates the displayed battle score, and moves the new-player guide forward. Many Show methods
 * follow one pattern: check a system switch, check a level or progress threshold, call
 * HideAllWindow so that only one feature panel stays visible, then open the target directly or
 * through ShowPanel.Inst. Start reopens the screen that LogicManage recorded as the previous one,
 * unless a guide step is in progress. ShowMain rebuilds the main view through InitHeadBNState and
 * UpdateMenuButton, which can also rewrite Player.Instance.NewPlayerGuide and send guide messages
 * through NetworkManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenuPanel : PanelCommon
{
	/// <summary>
	/// The screen this menu treats as current. Start and ShowMain set it to MAIN, and Start sets
	/// ROBBERY just before it reopens a robbery siege.
	/// </summary>
	public PANELTYPE panelType;

	/// <summary>
	/// Main background. HideAllWindow deactivates it and ShowMain reactivates it; both skip it when
	/// it is not assigned.
	/// </summary>
	public GameObject mainBK;

	/// <summary>
	/// Highlight effects used during the guide. ShowMainEffect(int) enables one by index and
	/// ignores indexes past the end. The parameterless Show and Hide forms toggle every non-null
	/// entry.
	/// </summary>
	public GameObject[] mainEffect;

	/// <summary>
	/// Buttons that guide arrows attach to. The Guide methods read indexes 0 through 5, so the
	/// array needs at least six entries.
	/// </summary>
	public GameObject[] mainButtons;

	/// <summary>
	/// Collapsible menu strips. Awake caches their TweenPosition components, MenuOpenClose slides
	/// them, and OpenMenuList snaps both back to the origin with no animation.
	/// </summary>
	public GameObject menuList;
	public GameObject menuList2;
	/// <summary>
	/// Menu buttons that guide arrows attach to. The Guide methods read indexes 0, 1, 2, 4, 5 and
	/// 6, so the array needs at least seven entries.
	/// </summary>
	public GameObject[] menuButtons;
	/// <summary>
	/// Assigned in Awake and exposed through Instance. If a second MainMenuPanel wakes, it replaces
	/// this reference.
	/// </summary>
	private static MainMenuPanel instance;
	
	/// <summary>
	/// Digit sprite names, ordered so that index n is the sprite for digit n. UpdateBattleLevelInfo
	/// indexes this array with value % 10, so reordering it would draw wrong digits.
	/// </summary>
	private string[] numberSprite = new string[] {"Main_ZhanLi_0", 
												"Main_ZhanLi_1", 
												"Main_ZhanLi_2", 
												"Main_ZhanLi_3",
												"Main_ZhanLi_4",
												"Main_ZhanLi_5",
												"Main_ZhanLi_6",
												"Main_ZhanLi_7",
												"Main_ZhanLi_8",
												"Main_ZhanLi_9"};
	
	/// <summary>
	/// Arrow on the equipment button. CheckEquipUpdate shows or hides it once a second and picks
	/// one of two sprites, depending on whether it found a better item or an affordable upgrade.
	/// </summary>
	public UISprite equipArrow;
	/// <summary>
	/// Arrow on the card button. UpdateButtonState shows it whenever IsHaveCardCouldEquip returns
	/// true.
	/// </summary>
	public UISprite cardArrow;

	/// <summary>
	/// Per-button light overlays. The ShowLightTextureN and HideLightTextureN pairs address indexes
	/// 0 to 5 directly, so the array needs six entries.
	/// </summary>
	public GameObject[] mainButtonsLight;

	private AnnouncementPanel announcementPanel;
	private GameObject item;
	private ItemPanel itemPanel;
	private ItemOperatePanel itemOperatePanel;
	/// <summary>
	/// Null when menuList has no TweenPosition. Awake only logs a warning in that case, and
	/// MenuOpenClose then just flips menuOpen without moving anything.
	/// </summary>
	private TweenPosition menuListTween;
	private TweenPosition menuList2Tween;
	/// <summary>
	/// Sprite on the direct child named Menu. Its UIButton normal sprite is swapped between the
	/// plus and minus images as the menu closes and opens.
	/// </summary>
	private UISprite menuSprite;
	/// <summary>
	/// Starts true to match an expanded menu. MenuOpenClose toggles it, and OpenMenuList forces it
	/// back to true.
	/// </summary>
	private bool menuOpen = true;

	/// <summary>
	/// Red-dot badges. Each one is switched by a matching SetNew...FlagShow or Hide method, and
	/// most of those calls come from UpdateButtonState.
	/// </summary>
	public GameObject newPlayerFlag;
	public GameObject newCardFlag;
	public GameObject newComposeFlag;
	
	public GameObject newActiveFlag;
	public GameObject newFriendFlag;
	public GameObject newFriendInfoFlag;

	public GameObject newEmailFlag;
	public GameObject newBoonActiveFlag;
	public GameObject newBoonShopFlag;
	public GameObject newFinishTaskFlag;
	/// <summary>
	/// Optional buttons in the top row. InitHeadBNState activates the ones whose event is running
	/// and places them from left to right.
	/// </summary>
	public GameObject beginBN;
	public GameObject pointRaceBN;
	public GameObject surpriseOfMazeBN;
	public GameObject turnTableBN;
	public GameObject payBN;
	public GameObject beginThirtyBN;
	public GameObject GroupBuyBN;
	public GameObject newBeginFlag;
	public GameObject newLuckyDrawFlag;
	public GameObject newCampaignFlag;
	public GameObject canGetSceneAward;
	public GameObject newChatFlag;
	public GameObject newPraiseFlag;
	public GameObject turnTableFlag;
	public GameObject newArmyFlag;
	public GameObject newPayAwardFlag;

	/// <summary>
	/// Lock overlays. UpdateButtonState shows each one while the player is below the progress or
	/// level that the matching Show method requires.
	/// </summary>
	public GameObject newPlayerChain;
	public GameObject newBagChain;
	public GameObject newComposeChain;
	public GameObject newActivityChain;
	public GameObject newFriendChain;
	public GameObject newRankingListChain;
	public GameObject turnTableChain;
	/// <summary>
	/// Container for the score digits. UpdateBattleLevelInfo moves it right by 16 units for each
	/// extra digit it shows.
	/// </summary>
	public GameObject battleNum;
	/// <summary>
	/// Digit sprites, with the least significant digit in slot 0. UpdateBattleLevelInfo always
	/// writes slots 0 to 5, so the array needs at least six entries.
	/// </summary>
	public UISprite[] battleLevelNum;
	/// <summary>
	/// Unit marker, shown once the displayed score reaches 1,000,000, at which point the digits
	/// show the score divided by 10000. UpdateBattleLevelInfo repositions it next to the highest
	/// digit.
	/// </summary>
	public GameObject wan;
	/// <summary>
	/// Scale tween that ControlBattleInfoPlay restarts whenever the displayed score has to move
	/// toward a new value.
	/// </summary>
	public TweenScale levelNum;
	public GameObject beginThirtyFlag;
	public GameObject surpriseOfMazeFlag;
	public GameObject redPacketBN;
	public GameObject redPacketFlag;

	public GameObject holidayBN;
	public GameObject holidayFlag;

	/// <summary>
	/// The score currently on screen. Awake seeds it from BATTLESCROE, and each
	/// UpdateBattleLevelInfo tick moves it by step until it equals BATTLESCROE.
	/// </summary>
	private long oldBattleLevel;
	/// <summary>
	/// Amount added to the displayed score on each animation tick. It is 0 when idle and negative
	/// when the score dropped by more than 50.
	/// </summary>
	private long step;
	/// <summary>
	/// Object registered through SetClickObj. GetClickObj returns this panel's own gameObject while
	/// it is null.
	/// </summary>
	private GameObject clickObj;
	
	/// <summary>
	/// Item type that the Step_EquipWeapon branch of TestGuideShow matches against
	/// Player.Instance.Items. When no inventory item has this type, that guide step is skipped.
	/// </summary>
	public ITEMTYPE ListEquipType
	{
		get;
		set;
	}
	
	public static MainMenuPanel Instance
	{
		get { return instance; }
	}
	/// <summary>
	/// Runs before Start. It publishes the instance and caches both tweens and the Menu sprite; a
	/// missing component is logged and left null.
	/// </summary>
	void Awake()
	{
		instance = this;
		menuListTween = menuList.gameObject.GetComponent<TweenPosition>();
		menuList2Tween = menuList2.gameObject.GetComponent<TweenPosition>();
		if(!menuListTween)
		{
			Debug.LogWarning("Can't find MenuList TweenPosition");
		}
		if(!menuList2Tween)
		{
			Debug.LogWarning("Can't find MenuList2 TweenPosition");
		}
		// FindChild without a path searches only direct children, so the sprite must sit on an
		// immediate child named Menu.
		Transform t =  gameObject.transform.FindChild("Menu");
		if(!t)
		{
			Debug.LogWarning("Can't find Menu.");
		}
		else
		{
			menuSprite = t.gameObject.GetComponent<UISprite>();
			if(!menuSprite)
			{
				Debug.LogWarning("Can't find Menu Sprite");
			}
		}


		// Player.Instance must already exist when this panel wakes. Seeding from the current score
		// means the first redraw shows the real value instead of counting up from 0.
		oldBattleLevel = Player.Instance.BATTLESCROE;
		step = 0;
	}
	
	// Use this for initialization
	void Start()
	{
		// TopPanel and AnnouncementPanel are shown only when inactive, so their Show is not re-run
		// while they are already open.
		panelType = PANELTYPE.MAIN;
		
		if (TopPanel.Instance&&!TopPanel.Instance.gameObject.activeSelf)
		{
			TopPanel.Instance.Show();
		}
		
		if (AnnouncementPanel.Instance&&!AnnouncementPanel.Instance.gameObject.activeSelf)
		{
			AnnouncementPanel.Instance.Show();
		}
		
		if (Instance)
			Instance.Show();

		// These refresh requests go out before InitHeadBNState reads the turntable and MSP states
		// to decide which top-row buttons appear.
		Player.Instance.RequestTurnTime();
		Player.Instance.PPTL.RefreshMSPActiveDate();
		InitHeadBNState();
		
		// UpdateMenuButton can change NewPlayerGuide through CardGuide and PlayerGuide, so it must
		// run before the guide-step test below reads that value.
		UpdateMenuButton();

		// While any listed guide step is active, no panel is restored and the main menu stays in
		// front for the guide. Otherwise OldPanelType names the screen to reopen. Each branch
		// opens that screen and then rewrites OldPanelType, to MAIN for top-level screens or to a
		// parent screen for sub-screens.
		if(Player.Instance.NewPlayerGuide != GuideStep.Step_EquipCard2 && Player.Instance.NewPlayerGuide != GuideStep.Step_EquipCard3 && Player.Instance.NewPlayerGuide != GuideStep.Step_TreasureBox && Player.Instance.NewPlayerGuide != GuideStep.Step_EquipWeapon && Player.Instance.NewPlayerGuide != GuideStep.Step_LuckyDraw1 && Player.Instance.NewPlayerGuide != GuideStep.Step_UseExpBook && Player.Instance.NewPlayerGuide != GuideStep.Step_Compose && Player.Instance.NewPlayerGuide != GuideStep.Step_Auction && Player.Instance.NewPlayerGuide != GuideStep.Step_Arena && Player.Instance.NewPlayerGuide != GuideStep.Step_Campaign && Player.Instance.NewPlayerGuide != GuideStep.Step_Thousand && Player.Instance.NewPlayerGuide != GuideStep.Step_Siege && Player.Instance.NewPlayerGuide != GuideStep.Step_Bounty && Player.Instance.NewPlayerGuide != GuideStep.Step_CardFeed && Player.Instance.NewPlayerGuide != GuideStep.Step_CardAddLevel && Player.Instance.NewPlayerGuide != GuideStep.Step_CardAwake && Player.Instance.NewPlayerGuide != GuideStep.Step_RankingList && Player.Instance.NewPlayerGuide != GuideStep.Step_Friend && Player.Instance.NewPlayerGuide != GuideStep.Step_Destiny && Player.Instance.NewPlayerGuide != GuideStep.Step_LKKFreeRefresh && Player.Instance.NewPlayerGuide != GuideStep.Step_Army)
		{
			if(LogicManage.Instance.OldPanelType == PANELTYPE.ScenePanel)
			{
				ShowScenePanel();
				LogicManage.Instance.OldPanelType = PANELTYPE.MAIN;
			}
			else if(LogicManage.Instance.OldPanelType == PANELTYPE.PLAYER)
			{
				ShowPlayer();
				LogicManage.Instance.OldPanelType = PANELTYPE.MAIN;
			}
			else if(LogicManage.Instance.OldPanelType == PANELTYPE.CARD)
			{
				ShowCardPanel();
				LogicManage.Instance.OldPanelType = PANELTYPE.MAIN;
			}
			else if(LogicManage.Instance.OldPanelType == PANELTYPE.LuckyDraw)
			{
				ShowLuckyDraw();
				LogicManage.Instance.OldPanelType = PANELTYPE.MAIN;
			}
			else if(LogicManage.Instance.OldPanelType == PANELTYPE.Arena)
			{
				// The arena is reopened only when PKSceneManager exists with SceneType 0. In every
				// case OldPanelType goes back to MAIN.
				if(PKSceneManager.instance!=null && PKSceneManager.instance.SceneType == 0)
				{
					ShowArena();
				}
				LogicManage.Instance.OldPanelType = PANELTYPE.MAIN;
			}
			else if(LogicManage.Instance.OldPanelType == PANELTYPE.CampaiginPanel)
			{
				// CampaignPanel.Instance must exist at this point. Its isNeedTween is cleared
				// before the campaign request goes out.
				CampaignPanel.Instance.isNeedTween = false;
				ShowCampaignPanel();
				LogicManage.Instance.OldPanelType = PANELTYPE.MAIN;
			}
			else if(LogicManage.Instance.OldPanelType == PANELTYPE.SIEGE)
			{
				// SiegeManager's siegeType chooses between the robbery and the regular siege
				// screen. The robbery case also records ROBBERY in panelType.
				if(SiegeManager.instance.siegeType == SiegeType.robbery)
				{
					panelType = PANELTYPE.ROBBERY;
					ShowRobbery();
				}
				else {
					ShowSiege();
				}
				LogicManage.Instance.OldPanelType = PANELTYPE.MAIN;
			}
			else if(LogicManage.Instance.OldPanelType == PANELTYPE.OneVSThousandPanel)
			{
				// The activity screens in this group record ACTIVITY as the previous screen
				// instead of MAIN, so code that reads OldPanelType next sees their parent screen.
				ShowOneVSThousandPanel();
				LogicManage.Instance.OldPanelType = PANELTYPE.ACTIVITY;
			}
			else if(LogicManage.Instance.OldPanelType == PANELTYPE.CrossRankPanel)
			{
				ShowCrossRankPanel();
				LogicManage.Instance.OldPanelType = PANELTYPE.ACTIVITY;
			}
			else if(LogicManage.Instance.OldPanelType == PANELTYPE.VieweaponPanel)
			{
				ShowVieWeaponPanel();
				LogicManage.Instance.OldPanelType = PANELTYPE.ACTIVITY;
			}
			else if(LogicManage.Instance.OldPanelType == PANELTYPE.GrabGrainPanel)
			{
				ShowGrabGrainPanel();
				LogicManage.Instance.OldPanelType = PANELTYPE.ACTIVITY;
			}
			else if(LogicManage.Instance.OldPanelType == PANELTYPE.GrabGrainRevengePanel)
			{
				ShowGrabGrainRevengePanel();
				LogicManage.Instance.OldPanelType = PANELTYPE.ACTIVITY;
			}
			else if(LogicManage.Instance.OldPanelType == PANELTYPE.BossHuntingPanel)
			{
				ShowBossHuntingPanel();
				LogicManage.Instance.OldPanelType = PANELTYPE.ACTIVITY;
			}
			else if(LogicManage.Instance.OldPanelType == PANELTYPE.DailyTaskPanel)
			{
				ShowDailyTaskPanel();
				LogicManage.Instance.OldPanelType = PANELTYPE.ACTIVITY;
			}
			else if(LogicManage.Instance.OldPanelType == PANELTYPE.ArmyWarPanel)
			{
				// The army war screen records ArmyMainPanel as its parent screen.
				ShowArmyWarPanel();
				LogicManage.Instance.OldPanelType = PANELTYPE.ArmyMainPanel;
			}
			else if(LogicManage.Instance.OldPanelType == PANELTYPE.CrossPKPanel)
			{
				ShowCrossPKPanel();
				LogicManage.Instance.OldPanelType = PANELTYPE.ACTIVITY;
			}
			else if(LogicManage.Instance.OldPanelType == PANELTYPE.BeginThirtyPanel)
			{
				ShowBeginThirtyPanel();
				LogicManage.Instance.OldPanelType = PANELTYPE.MAIN;
			}
			else if(LogicManage.Instance.OldPanelType == PANELTYPE.OneChallengePanel)
			{
				// OneVSThousandPanel is recorded as the parent, so the next Start that finds it
				// reopens the thousand screen and then sets ACTIVITY. Returning from a
				// one-challenge therefore steps back one level per Start.
				ShowOneChallengePanel();
				LogicManage.Instance.OldPanelType = PANELTYPE.OneVSThousandPanel;
			}
		}
		
		// Checks the equipment arrow once a second, starting 1 second from now. Hide cancels only
		// PlayRandTalk, so hiding this panel does not stop this timer.
		InvokeRepeating("CheckEquipUpdate", 1f, 1f); //每秒检查一次

		// step is still 0 here, so this single call draws oldBattleLevel as set in Awake without
		// animating.
		UpdateBattleLevelInfo();

		// The saved haveNewEmail flag sets the mail badge before any EmailPanel count is
		// consulted. UpdateButtonState later also considers EmailPanel's count.
		if(Player.Instance.PLAYERSAVEINFO.haveNewEmail == true)
		{
			SetNewEmailFlagShow();
		}
		else {
			SetNewEmailFlagHide();
		}

		// Flags on Player ask for the rating message and the download guide panel each time this
		// Start runs.
		if(Player.Instance.openStarRatePanel) {
			Player.Instance.SendOpenRatePanelMsg();
		}
		if(Player.Instance.isOpenDGP) {
			Player.Instance.OpenDownloadGuidePane();
		}
	}
	
	/// <summary>
	/// Shows the announcement panel whenever it exists, even if it is already active.
	/// </summary>
	public void ShowCommWindow()
	{
		if (AnnouncementPanel.Instance)
		{
			AnnouncementPanel.Instance.Show();
		}
	}
	
	/// <summary>
	/// Hides every feature panel whose singleton exists, then the item popups. Show methods call it
	/// first so the requested panel is the only one visible. Each check tolerates a panel that was
	/// never created. A newly added feature panel has to be listed here, or it stays open under the
	/// next screen.
	/// </summary>
	public void HideAllWindow()
	{
		if(mainBK!=null){
			mainBK.SetActive (false);
		}
		if(NewEquipPanel.instance!=null){
			NewEquipPanel.instance.Hide();
		}
		if(ScenePanel.Instance!=null)
		{
			ScenePanel.Instance.Hide();
		}

		if (CardPanel.Instance!=null)
		{
			CardPanel.Instance.Hide();
		}
		if (CardInfoPanel.Instance!=null)
		{
			CardInfoPanel.Instance.Hide();
		}
		if (ItemOperatePanel.Instance)
		{	
			ItemOperatePanel.Instance.Hide();
		}
		if (ItemPanel.Instance)
		{
		
			ItemPanel.Instance.Hide();
		}
		if (BagPanel.Instance)
		{
			BagPanel.Instance.Hide();
		}
		// Also hides this menu, which cancels PlayRandTalk through the Hide override. ShowMain
		// shows the menu again after calling this method.
		if (Instance)
		{
			Instance.Hide();
		}
		
		if (SettingPanel.Instance)
		{
			SettingPanel.Instance.Hide();
		}
		
		if (EquipComposePanel.Instance)
		{
			EquipComposePanel.Instance.Hide();
		}
		
		if (LuckyDrawPanel.Instance)
		{
			LuckyDrawPanel.Instance.Hide();
		}
		
		if (LuckyDrawResultPanel.Instance)
		{
			LuckyDrawResultPanel.Instance.Hide();
		}
		if (LuckyDrawExchangePanel.Instance)
		{
			LuckyDrawExchangePanel.Instance.Hide();
		}
		
		if (ArenaPanel.Instance)
		{
			ArenaPanel.Instance.Hide();
		}
		
		if (ArenaExchangePanel.Instance)
		{
			ArenaExchangePanel.Instance.Hide();
		}
		
		if (ActivityPanel.Instance)
		{
			ActivityPanel.Instance.Hide();
		}
		
		if (SiegePanel.Instance)
		{
			SiegePanel.Instance.Hide();
		}
		
		if (VIPPanel.instance)
		{
			VIPPanel.instance.Hide();
		}
		
		if (EmailPanel.Instance)
		{
			EmailPanel.Instance.Hide();
		}
		
		if (MoneyExchangePanel.Instance)
		{
			MoneyExchangePanel.Instance.Hide();
		}
		
		if (ExchangeMakeSurePanel.Instance)
		{
			ExchangeMakeSurePanel.Instance.Hide();
		}
		if (ExchangeOrUseMakeSurePanel.Instance)
		{
			ExchangeOrUseMakeSurePanel.Instance.Hide();
		}
		
		if (TaskPanel.Instance)
		{
			TaskPanel.Instance.Hide();
		}

		if (AuctionPanel.instance)
		{
			AuctionPanel.instance.Hide();
		}
		
		if (CampaignPanel.Instance)
		{
			CampaignPanel.Instance.Hide();
		}
		if (BountyTaskPanel.Instance)
		{		
			BountyTaskPanel.Instance.Hide();
		}
		if (QuickPassSceneResultPanel.Instance)
		{
			QuickPassSceneResultPanel.Instance.Hide();
		}
		if (BoonActivePanel.Instance)
		{
			BoonActivePanel.Instance.Hide();		
		}
		
		if (AnyExchangePanel.Instance)
		{
			AnyExchangePanel.Instance.Hide();
		}
		
		if (OneVSThousandPanel.Instance)
		{
			OneVSThousandPanel.Instance.Hide();
		}
		
		if (OthersEquipPanel.instance)
		{
			OthersEquipPanel.instance.Hide();
		}
		
		if (RankingListMainPanel.Instance)
		{
			RankingListMainPanel.Instance.Hide();		
		}
		if (GrabGrainPanel.Instance)
		{
			GrabGrainPanel.Instance.Hide();
		}
		if (GrabGrainRevengePanel.Instance)
		{
			GrabGrainRevengePanel.Instance.Hide();
		}
		if (AnyExchangePanel.Instance)
		{
			AnyExchangePanel.Instance.Hide();
		}

		if (BeginningAwardPanel.instance)
		{
			BeginningAwardPanel.instance.Hide();
		}
		if (FriendPanel.instance)
		{
			FriendPanel.instance.Hide();
		}
		if (JoinBattlePanel.Instance)
		{
			JoinBattlePanel.Instance.Hide();
		}
		if (FashionEquipPanel.Instance)
		{
			FashionEquipPanel.Instance.Hide();
		}
		if (BossHuntingPanel.Instance)
		{
			BossHuntingPanel.Instance.Hide();
		}
		if (ChangeEquipPanel.Instance)
		{
			ChangeEquipPanel.Instance.Hide();
		}
		if (ActiveGetAwardPanel.Instance)
		{
			ActiveGetAwardPanel.Instance.Hide();
		}
		if(CampaignTipsPanel.instance != null) {
			CampaignTipsPanel.instance.Hide();
		}
		if(LuckyturntablePanel.Instance) {
			LuckyturntablePanel.Instance.Hide();
		}
		if(GetCardWayPanel.Instance) {
			GetCardWayPanel.Instance.Hide();
		}
		if(BuyGoldSingleAwardPanel.Instance) {
			BuyGoldSingleAwardPanel.Instance.Hide();
		}
		if(BuyGoldAccumulateAwardPanel.Instance) {
			BuyGoldAccumulateAwardPanel.Instance.Hide();
		}
		if(LoopSignPanel.Instance) {
			LoopSignPanel.Instance.Hide();
		}
		if(DestinyPanel.Instance) {
			DestinyPanel.Instance.Hide();
		}
		if(DailyTaskPanel.Instance) {
			DailyTaskPanel.Instance.Hide();
		}
		if(JoinArmyPanel.instance) {
			JoinArmyPanel.instance.Hide();
		}
		if(ArmyMemberManagePanel.instance) {
			ArmyMemberManagePanel.instance.Hide();
		}
		if(OtherSiegePanel.Instance) {
			OtherSiegePanel.Instance.Hide();
		}
		if(ArmyMainPanel.Instance) {
			ArmyMainPanel.Instance.Hide();
		}
		if(ArmyHeavenPanel.Instance) {
			ArmyHeavenPanel.Instance.Hide();
		}
		if(ArmyShopPanel.Instance) {
			ArmyShopPanel.Instance.Hide();
		}
		if(ArmyAwardPanel.instance) {
			ArmyAwardPanel.instance.Hide();
		}
		if(ArmyWarPanel.instance) {
			ArmyWarPanel.instance.Hide();
		}
		if(CreateArmyPanel.instance) {
			CreateArmyPanel.instance.Hide();
		}
		if(NewEquipPanel.instance) {
			NewEquipPanel.instance.Hide();
		}
		if(DailyBehaviorPanel.Instance) {
			DailyBehaviorPanel.Instance.Hide();
		}
		if(CrossPkPanel.instance) {
			CrossPkPanel.instance.Hide();
		}
		if(CrossPKExchangePanel.instance) {
			CrossPKExchangePanel.instance.Hide();
		}
		if(CardAppreciatePanel.Instance) {
			CardAppreciatePanel.Instance.Hide();
		}
		if(HelpGuidePanel.Instance) {
			HelpGuidePanel.Instance.Hide();
		}
		if(BattlePointRacePanel.Instance) {
			BattlePointRacePanel.Instance.Hide();
		}
		if(ResultPreviewPanel.Instance) {
			ResultPreviewPanel.Instance.Hide();
		}
		if(InfoPanel.Instance) {
			InfoPanel.Instance.Hide();
		}
		if(ChangeNamePanel.Instance) {
			ChangeNamePanel.Instance.Hide();
		}
		if(DestinyResetTipsPanel.Instance) {
			DestinyResetTipsPanel.Instance.Hide();
		}
		if(BeginThirtyPanel.instance) {
			BeginThirtyPanel.instance.Hide();
		}
		if(SurpriseOfMazePanel.Instance)
		{
			SurpriseOfMazePanel.Instance.Hide();
		}
		if(MultiServerPurchasePanel.Instance)
		{
			MultiServerPurchasePanel.Instance.Hide();
		}
		if(TitlePanel.Instance)
		{
			TitlePanel.Instance.Hide();
		}
		if(RedBagPanel.Instance)
		{
			RedBagPanel.Instance.Hide();
		}
		if(ActiveGetAwardPanel.Instance)
		{
			ActiveGetAwardPanel.Instance.Hide();
		}
		if(GrabGrainRevengePanel.Instance)
		{
			GrabGrainRevengePanel.Instance.Hide();
		}
		if(HolidayWelfarePanel.instance)
		{
			HolidayWelfarePanel.instance.Hide();
		}
		if(HolidayActivePanel.Instance)
		{
			HolidayActivePanel.Instance.Hide();
		}
		if(HolidayExchangePanel.instance)
		{
			HolidayExchangePanel.instance.Hide();
		}
		if(OneChallengePanel.Instance)
		{
			OneChallengePanel.Instance.Hide();
		}
		if(CardAwakePanel.instance)
		{
			CardAwakePanel.instance.Hide();
		}
		if(CardTrainPanel.instance)
		{
			CardTrainPanel.instance.Hide();
		}
		if(DestinyLvUpPanel.Instance)
		{
			DestinyLvUpPanel.Instance.Hide();
		}
		if(DownloadGuidePanel.instance)
		{
			DownloadGuidePanel.instance.Hide();
		}
		if(CrossRankPanel.Instance)
		{
			CrossRankPanel.Instance.Hide();
		}
		if(RankAndAwardPanel.Instance)
		{
			RankAndAwardPanel.Instance.Hide();
		}
		if(RuleTextPanel.Instance)
		{
			RuleTextPanel.Instance.Hide();
		}
		if(GodWeaponPanel.Instance)
		{
			GodWeaponPanel.Instance.Hide();
		}
		if(VieWeaponPanel.Instance)
		{
			VieWeaponPanel.Instance.Hide();
		}
		if(CostGoldDailyAwardPanel.Instance)
		{
			CostGoldDailyAwardPanel.Instance.Hide();
		}
		if(CostGoldAccumulateAwardPanel.Instance)
		{
			CostGoldAccumulateAwardPanel.Instance.Hide();
		}

		// The item popups are closed last through the shared helper, which HideItemInfo also uses.
		HideAllInfoWindow();
	}
	
	/// <summary>
	/// Maps a PANELTYPE to its Show method so other screens can return to a screen by type. It does
	/// nothing while Instance is null. Several types share a target: CARDINFO opens the card panel,
	/// the lucky-draw result and exchange open the lucky draw, and pay, month card, shop and
	/// cost-gold types open BoonActivePanel on the matching page. The two buy-gold award types open
	/// nothing, and any unlisted type falls back to ShowMain.
	/// </summary>
	public void OpenPanel(PANELTYPE panel)
	{
		
		//只出现在main界面  
		if(Instance == null)
		{
			return;
		}
		
		switch(panel)
		{
			case PANELTYPE.PLAYER:
				ShowPlayer();
				break;
		case PANELTYPE.ScenePanel:
				ShowScenePanel();
				break;
		case PANELTYPE.CARD:
		case PANELTYPE.CARDINFO:
				ShowCardPanel();
				break;
		case PANELTYPE.SHOP:
				ShowShop();
				break;
		case PANELTYPE.BAG:
				ShowBag();
				break;
		case PANELTYPE.EquipCompose:
				ShowEquipComposePanel();
				break;
		case PANELTYPE.LuckyDraw:
				ShowLuckyDraw();
				break;
		case PANELTYPE.Arena:
				ShowArena();
				break;
		case PANELTYPE.OneVSThousandPanel:
				ShowOneVSThousandPanel();
				break;
		case PANELTYPE.VIPPanel:
				ShowVIP ();
				break;
		case PANELTYPE.LuckyDrawResult:
		case PANELTYPE.LuckyDrawExchange:
				ShowLuckyDraw();
				break;
		case PANELTYPE.ArenaExchange:
				ShowArena();
				break;
		case PANELTYPE.Setting:
				ShowSetting();
				break;
		case PANELTYPE.ACTIVITY:
				Debug.Log("兑换界面返回活动界面界面错乱 MainmenuPanel.OpenPanel（ACTIVITY）,ShowActivity()");
				ShowActivity();
				break;
		case PANELTYPE.SISEGEEXCHAGE:
				ShowSiege();
				break;
		case PANELTYPE.EMAILPANEL:
				ShowEmail();
				break;
		case PANELTYPE.PayPanel:
				ShowBoonActivePanelByType(BOONACTIVETYPE.MoneyBuyGoldPanel);
				break;
		case PANELTYPE.MonthcardWelfarePanel:
				ShowBoonActivePanelByType(BOONACTIVETYPE.MoneyBuyMCardPanel);
				break;
		case PANELTYPE.TaskPanel:
				ShowTaskPanel();
				break;
		case PANELTYPE.CampaiginPanel:
				ShowCampaignPanel();
				break;
		case PANELTYPE.ShakeMoneyPanel:
				ShowBoonActivePanelByType(BOONACTIVETYPE.SakeMoneyTreePanel);
				break;
		case PANELTYPE.EatToAddEnergy:
				ShowBoonActivePanelByType(BOONACTIVETYPE.EatFoodPanel);
				break;
		case PANELTYPE.BoonActivePanel:	
				ShowBoonActivePanel();
				break;
		case PANELTYPE.WanderShopPanel:
				ShowBoonActivePanelByType(BOONACTIVETYPE.WanderShopPanel);
				break;
		case PANELTYPE.VieWeaponShopPanel:
				ShowBoonActivePanelByType(BOONACTIVETYPE.VieWeaponShopPanel);
				break;
		case PANELTYPE.TreasureShopPanel:
				ShowBoonActivePanelByType(BOONACTIVETYPE.TreasureShopPanel);
				break;
		case PANELTYPE.VipWelfarePanel:
				ShowBoonActivePanelByType(BOONACTIVETYPE.VipWelfarePanel);
				break;
		case PANELTYPE.SIEGE:
				ShowSiege();
				break;
		case PANELTYPE.ROBBERY:
				ShowRobbery();
				break;
		case PANELTYPE.BountyTaskPanel:
				ShowBountyTaskPanel();
				break;
		case PANELTYPE.RankingListMainPanel:
				ShowRankingListMainPanel();
				break;
		case PANELTYPE.GrabGrainPanel:
				ShowGrabGrainPanel();
				break;
		case PANELTYPE.GrabGrainRevengePanel:
				ShowGrabGrainRevengePanel();
				break;
		case PANELTYPE.BeginningAwardPanel:
				ShowBeginningAward();
				break;
		case PANELTYPE.FashionEquipPanel:
				ShowFashionEquipPanel();
				break;
		case PANELTYPE.LuckyTurnTablePanel:
				ShowTurnTablePanel();
				break;
		case PANELTYPE.LoopSignPanel:
				ShowLoopSignPanel();
				break;
		case PANELTYPE.BuyGoldSingleAwardPanel:
				break;
		case PANELTYPE.BuyGoldAccumulateAwardPanel:
				break;
		case PANELTYPE.DailyTaskPanel:
				ShowDailyTaskPanel();
				break;
		case PANELTYPE.ArmyShopPanel:
				ShowArmyShopPanel();
				break;
		case PANELTYPE.ArmyHeavenPanel:
				ShowArmyHeavenPanel();
				break;
		case PANELTYPE.ArmyMainPanel:
				ShowTeam();
				break;
		case PANELTYPE.CrossPKPanel:
				ShowCrossPKPanel();
				break;
		case PANELTYPE.BeginThirtyPanel:
				ShowBeginThirtyPanel();
				break;
		case PANELTYPE.MultiServerPurchasePanel:
				ShowMultiServerPurchasePanel();
				break;
		case PANELTYPE.TitlePanel:
				ShowTitlePanel();
				break;
		case PANELTYPE.BattlePointRacePanel:
				ShowPointRacePanel();
				break;
		case PANELTYPE.RedBagPanel:
				ShowRedBagPanel();
				break;
		case PANELTYPE.HolidayWelfare:
				ShowHolidayActivePanelByType(HOLIDAYACTIVETYPE.HolidayWelfare);
				break;
		case PANELTYPE.HolidayActivePanel:
				ShowHolidayActivePanelByType(HOLIDAYACTIVETYPE.HolidayWelfare);
				break;
		case PANELTYPE.CostGoldDailyAwardPanel:
				ShowBoonActivePanelByType(BOONACTIVETYPE.CostGoldDailyAwardPanel);
				break;
		case PANELTYPE.CostGoldAccumulateAwardPanel:
				ShowBoonActivePanelByType(BOONACTIVETYPE.CostGoldAccumulateAwardPanel);
				break;
		default:
				ShowMain();
				break;
		}
	}


	/// <summary>
	/// Places the optional top-row buttons from left to right. buttonX starts at 145, and each
	/// active button adds distance (90) plus its own offset before taking that x, so hidden buttons
	/// leave no gap. Example: with only beginBN and pointRaceBN active, beginBN sits at 235,
	/// pointRaceBN at 320, and payBN, which is always shown last, at 410. beginBN counts as active
	/// when the claim day lies between 1 and beginningAwardMax.
	/// </summary>
	public void InitHeadBNState()
	{
		int distance = 90;
		int buttonX = 145;//0个按钮位置
		
		int cliamDay = Player.Instance.GetBeginningAwardDay();
		if(cliamDay < 1 || cliamDay > Player.Instance.beginningAwardMax)
		{
			beginBN.SetActive(false);
		}
		else
		{
			beginBN.SetActive(true);
			buttonX = buttonX+distance;
			beginBN.transform.localPosition =  new Vector3(buttonX, 0, 0);
		}
		
		if(Player.Instance.PPTL.BPRDays > 0)
		{
			pointRaceBN.SetActive(true);
			// Each button's step differs from distance by a fixed offset, here -5. Because every
			// later button builds on the current x, moving or removing one block shifts all
			// buttons after it.
			buttonX = buttonX + distance - 5;
			pointRaceBN.transform.localPosition = new Vector3(buttonX, 0, 0);
		}
		else
		{
			pointRaceBN.SetActive(false);
		}

		if(Player.Instance.GetSurpriseOfMazeState() != 0)
		{
			surpriseOfMazeBN.SetActive(true);
			buttonX = buttonX + distance - 5;
			surpriseOfMazeBN.transform.localPosition = new Vector3(buttonX, 0, 0);
		}
		else
		{
			surpriseOfMazeBN.SetActive(false);
		}

		//转盘按钮默认为不显示

		if(Player.Instance.PPTL.GetluckyttTimesState() != 0)
		{
			turnTableBN.SetActive(true);
			buttonX = buttonX + distance - 2;
			turnTableBN.transform.localPosition =  new Vector3(buttonX, 0, 0);
		}
		else
		{
			turnTableBN.SetActive(false);
		}

		if(Player.Instance.BegingThirtyTime())
		{
			beginThirtyBN.SetActive(true);
			buttonX = buttonX + distance + 1;
			beginThirtyBN.transform.localPosition =  new Vector3(buttonX, 0, 0);
		}
		else
		{
			beginThirtyBN.SetActive(false);
		}
		// GroupBuyBN shows only in MSP state 1, which is the same test
		// ShowMultiServerPurchasePanel uses before opening its panel. This button and the red
		// packet and pay buttons also get small negative y offsets.
		if(Player.Instance.PPTL.GetMSPActiveState() == 1)
		{
			GroupBuyBN.SetActive(true);
			buttonX = buttonX + distance - 1;
			GroupBuyBN.transform.localPosition =  new Vector3(buttonX, -3, 0);
		}
		else
		{
			GroupBuyBN.SetActive(false);
		}
		
		
		if(Player.Instance.PPTL.GetRedPacketState() == 1)
		{
			redPacketBN.SetActive(true);
			buttonX = buttonX + distance - 10;
			redPacketBN.transform.localPosition =  new Vector3(buttonX, -2, 0);
		}
		else
		{
			redPacketBN.SetActive(false);
		}
		
		// The holiday button is placed only while GetHolidayState returns 1.
		if(Player.Instance.GetHolidayState() == 1)
		{
			holidayBN.SetActive(true);
			buttonX = buttonX + distance - 10;
			holidayBN.transform.localPosition = new Vector3(buttonX, 0, 0);
		}
		else
		{
			holidayBN.SetActive(false);
		}

		// The pay button is shown unconditionally and placed after whatever optional buttons came
		// before it.
		payBN.SetActive(true);
		buttonX = buttonX + distance;
		payBN.transform.localPosition =  new Vector3(buttonX, -4, 0);
	}

	/// <summary>
	/// Rebuilds the main screen. It hides everything, including this panel, marks MAIN, re-enables
	/// the background, top bar, announcement and this panel, then recomputes the top row and badges
	/// and starts the score animation toward the current score. Because UpdateMenuButton can
	/// advance the guide, returning to the main screen can also start a guide step.
	/// </summary>
	public void ShowMain ()
	{
		HideAllWindow();
		panelType = PANELTYPE.MAIN;
		if(mainBK!=null){
			mainBK.SetActive(true);
		}
		if(TopPanel.Instance && !TopPanel.Instance.gameObject.activeSelf)
		{
			TopPanel.Instance.Show();
		}
		if(AnnouncementPanel.Instance&&!AnnouncementPanel.Instance.gameObject.activeSelf)
		{
			AnnouncementPanel.Instance.Show();
		}
		
		if(Instance)
			Instance.Show();
		
		InitHeadBNState();
		UpdateMenuButton();

		ControlBattleInfoPlay();

		Player.Instance.RequestTurnTime();

		// The buy-gold award data is requested only while each event reports it has started.
		if(Player.Instance.IsBuyGoldSingleAwardStart())
		{
			Player.Instance.RequestBuyGoldSingleAwardMsg();
		}
		
		if(Player.Instance.IsBuyGoldAccumulateAwardStart())
		{
			Player.Instance.RequestBuyGoldAccumulateAwardMsg();
		}

		Player.Instance.PPTL.RefreshMSPActiveDate();
	}
	

	
	/// <summary>
	/// Cancels any pending PlayRandTalk repeat and calls StopTalk before the base PanelCommon hide
	/// runs.
	/// </summary>
	public override void Hide()
	{
		CancelInvoke("PlayRandTalk");
		StopTalk();
		base.Hide();
	}
	
	/// <summary>
	/// Typical gate sequence. A closed NEWEQUIPPANEL switch passes false to PanelManage.panelState
	/// and returns. MainProgerss below 2 shows a notice and returns. Only then are all windows
	/// hidden and the equipment panel shown.
	/// </summary>
	public void ShowPlayer()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.NEWEQUIPPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return ;
		}
		
		if(Player.Instance == null || Player.Instance.MainProgerss < 2)
		{
			// Text entry 81366 is formatted with the required progress, 2 here, which must match
			// the comparison above. The compose and lucky-draw gates pass 5 and 4 the same way.
			NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81366),2),0);
			return;
		}
		
		HideAllWindow();
		if(NewEquipPanel.instance)
		{
			NewEquipPanel.instance.Show();
		}
	}
	public void ShowCardAppreciatePanel()
	{
		HideAllWindow();
		ShowPanel.Inst.ShowCardAppreciatePanel();
	}

	/// <summary>
	/// The existing help panel's nowType is reset to 0 before help page 0 is requested through
	/// ShowPanel.
	/// </summary>
	public void ShowHelpGuidePanel()
	{
		HideAllWindow();

		if(HelpGuidePanel.Instance)
		{
			HelpGuidePanel.Instance.nowType = 0;
		}

		ShowPanel.Inst.ShowHelpGuuidePanel(0);
	}
	
	/// <summary>
	/// Opens FriendInfoPanel on top of the current screen without calling HideAllWindow.
	/// </summary>
	public void ShowPlayerInfoPanel()
	{
		if (FriendInfoPanel.instance)
		{
			FriendInfoPanel.instance.Show();
		}
	}
	
	public void ShowScenePanel()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.SCENEPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		HideAllWindow();
		if(ScenePanel.Instance) {
			ScenePanel.Instance.Show();
		}
		// For the join-battle and treasure-box guide steps, GuidePanel is asked to UpdateInfo
		// after the scene panel appears, so the guide reads the newly shown panel.
		if(Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle1 || Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle2 || Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle3 || Player.Instance.NewPlayerGuide == GuideStep.Step_TreasureBox)
		{
			if( GuidePanel.Instance != null)
			{
				GuidePanel.Instance.UpdateInfo();
			}
		}
	}
	
	/// <summary>
	/// Gated only by the CARDPANEL switch. InitPanelInfo runs before Show(true), so the panel shows
	/// up-to-date data when it appears.
	/// </summary>
	public void ShowCardPanel()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.CARDPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		HideAllWindow();
		if(CardPanel.Instance != null)
		{
			CardPanel.Instance.InitPanelInfo();
			CardPanel.Instance.Show(true);
		}
	}
	
	/// <summary>
	/// Requires the EQUIPCOMPOSEPANEL switch and MainProgerss of at least 5, the same threshold
	/// that shows newComposeChain in UpdateButtonState.
	/// </summary>
	public void ShowEquipComposePanel()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.EQUIPCOMPOSEPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		if(Player.Instance == null || Player.Instance.MainProgerss < 5)
		{
			NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81366),5),0);
			return;
		}
		
		HideAllWindow();
		if(EquipComposePanel.Instance != null)
			EquipComposePanel.Instance.Show();
	}
	
	/// <summary>
	/// Requires the LUCKYDRAWPANEL switch and MainProgerss of at least 4.
	/// </summary>
	public void ShowLuckyDraw()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.LUCKYDRAWPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		if(Player.Instance == null || Player.Instance.MainProgerss < 4)
		{
			NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81366),4),0);
			return;
		}

		HideAllWindow();
		if(LuckyDrawPanel.Instance != null)
			LuckyDrawPanel.Instance.Show();
	}
	
	/// <summary>
	/// Gated by the ARENAPANEL switch and jjcjoinlevel. The arena also calls HideAllWindow itself
	/// before registering it with ShowPanel.Inst.SetHideFunc and opening the arena through
	/// ShowPanel.
	/// </summary>
	public void ShowArena()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.ARENAPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		if(Player.Instance == null || Player.Instance.LEVEL < GameConfigManager.gameConfig.jjcjoinlevel)
		{
			if(NoticePanel.Instance != null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876),GameConfigManager.gameConfig.jjcjoinlevel), 0);
				return;
			}
		}
		HideAllWindow();
		ShowPanel.Inst.SetHideFunc (HideAllWindow,true);
		ShowPanel.Inst.ShowArenaPanel();
	}
	
	/// <summary>
	/// Level gate uses openThousandLevel. The notice text 80876 is formatted with that level, the
	/// same way as the other level gates.
	/// </summary>
	public void ShowOneVSThousandPanel()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.ONEVSTHOUSANDPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		if(Player.Instance == null || Player.Instance.LEVEL < GameConfigManager.gameConfig.openThousandLevel)
		{
			if(NoticePanel.Instance != null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876),GameConfigManager.gameConfig.openThousandLevel), 0);
				return;
			}
		}
		HideAllWindow();
		if(OneVSThousandPanel.Instance != null)
			OneVSThousandPanel.Instance.Show();
	}
	
	/// <summary>
	/// Unlike the arena, this method does not call HideAllWindow directly. It only registers it
	/// through SetHideFunc, and it does nothing when ShowPanel.Inst is missing.
	/// </summary>
	public void ShowVieWeaponPanel()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.VieWeaponPanel);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		if(Player.Instance == null || Player.Instance.LEVEL < GameConfigManager.gameConfig.multiServer_Vie_joinlevel)
		{
			if(NoticePanel.Instance != null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876),GameConfigManager.gameConfig.multiServer_Vie_joinlevel), 0);
				return;
			}
		}
		
		if(ShowPanel.Inst) {
			ShowPanel.Inst.SetHideFunc(HideAllWindow, true);
			ShowPanel.Inst.ShowVieWeaponPanel();
		}
	}
	
	public void HideOneVSThousandPanel()
	{
		if(OneVSThousandPanel.Instance != null)
			OneVSThousandPanel.Instance.Hide();
	}
	
	/// <summary>
	/// Gated only by the CrossRankPanel switch. Hiding is handed to ShowPanel through SetHideFunc.
	/// </summary>
	public void ShowCrossRankPanel()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.CrossRankPanel);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}

		if(ShowPanel.Inst) {
			ShowPanel.Inst.SetHideFunc(HideAllWindow, true);
			ShowPanel.Inst.ShowCrossRankPanel();
		}
	}

	/// <summary>
	/// Opens the god weapon panel over the current screen for the given card and weapon ID, with no
	/// HideAllWindow call and no hide callback.
	/// </summary>
	public void ShowGodWeaponPanel(Card cardID, int weaponID)
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.GodWeaponPanel);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		if(ShowPanel.Inst) {
			ShowPanel.Inst.ShowGodWeaponPanel(cardID, weaponID);
		}
	}
	
	/// <summary>
	/// The parameterless overload shows the VIP panel; the int overload below opens it at a
	/// specific VIP level.
	/// </summary>
	public void ShowVIP()
	{
		HideAllWindow();
		if(VIPPanel.instance != null)
			VIPPanel.instance.Show ();
	}
	
	public void ShowVIP(int level)
	{
		HideAllWindow();
		if(VIPPanel.instance != null)
			VIPPanel.instance.ShowVipLevel(level);
	}
	
	/// <summary>
	/// Requires BPRDays above 0, the same test that shows pointRaceBN. The panel is not opened
	/// here: BPRType is set to 1 and a race-time request is sent instead.
	/// </summary>
	public void ShowPointRacePanel()
	{
		if(Player.Instance.PPTL.BPRDays <= 0)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80131), 0);
			return;
		}
		HideAllWindow();
		Player.Instance.PPTL.BPRType = 1;
		Player.Instance.RequestBattleRaceTime();
	}

	/// <summary>
	/// If the auction guide step is active, it is completed first. The guide is hidden, the step is
	/// recorded, a guide info message with ID 106 is sent, and NewPlayerGuide is restored from
	/// LastPlayerGuide and sent. This happens before the level check, so the step completes even
	/// when the auction stays locked.
	/// </summary>
	public void ShowAuction()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.AUCTIONPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		if(Player.Instance.NewPlayerGuide == GuideStep.Step_Auction)
		{
			if( GuidePanel.Instance != null)
			{
				GuidePanel.Instance.ResetGuideGO(false);
				GuidePanel.Instance.Hide();
				
				Player.Instance.AddGuideStep(GuideStep.Step_Auction);
				Messages.AddGuideInfoMsg reqContent = new Messages.AddGuideInfoMsg();
				reqContent.guideID = 106;
				NetworkManager.Instance.addGuidInfo.SendMessage (reqContent);
				
				Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;

				Messages.NewPlayerGuideMsg reqContent3 = new Messages.NewPlayerGuideMsg();
				reqContent3.guideID = (int)Player.Instance.NewPlayerGuide;
				NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent3);
			}
		}
		
		if (Player.Instance == null || Player.Instance.LEVEL < GameConfigManager.gameConfig.openAuctionLevel)
		{
			if(NoticePanel.Instance != null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876), GameConfigManager.gameConfig.openAuctionLevel), 0);
			}
		}
		else
		{
			ShowPanel.Inst.SetHideFunc(HideAllWindow, true);
			ShowPanel.Inst.ShowAuctionPanel();
		}
	}
	
	/// <summary>
	/// Gated by the ARMYPANEL switch and army_open_level. An armyId of "0" opens the join panel;
	/// any other value opens the army main panel.
	/// </summary>
	public void ShowTeam()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.ARMYPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}

		if(Player.Instance.LEVEL < GameConfigManager.gameConfig.army_open_level)
		{
			if(NoticePanel.Instance != null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876),GameConfigManager.gameConfig.army_open_level), 0);
				return;
			}
		}

		HideAllWindow();

		if(Player.Instance.PLAYERSAVEINFO.armyinfo.armyId == "0")
		{
			if(ShowPanel.Inst) {
				ShowPanel.Inst.ShowJoinTeamPanel();
			}
		}
		else
		{
			if(ShowPanel.Inst) {
				ShowPanel.Inst.ShowArmyMainPanel();
			}
		}
	}

	/// <summary>
	/// Level gate on openTitleLevel only. The title panel opens over the current screen without
	/// HideAllWindow.
	/// </summary>
	public void ShowTitlePanel()
	{
		if(Player.Instance.LEVEL < GameConfigManager.gameConfig.openTitleLevel)
		{
			if(NoticePanel.Instance != null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876),GameConfigManager.gameConfig.openTitleLevel), 0);
				return;
			}
		}
		if(ShowPanel.Inst) {
			ShowPanel.Inst.ShowTitlePanel();
		}
	}

	public void ShowArmyHeavenPanel()
	{
		HideAllWindow();
		if(ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowArmyHeavenPanel();
		}
	}

	/// <summary>
	/// The army shop always opens on its PointShop page from here.
	/// </summary>
	public void ShowArmyShopPanel()
	{
		HideAllWindow();
		if(ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowArmyShopPanel(ARMYSHOPTYPE.PointShop);
		}
	}

	/// <summary>
	/// The Hide... methods in this class mostly hide their own panel and then rebuild the main
	/// screen with ShowMain, which also refreshes badges and the guide.
	/// </summary>
	public void HideArmyPanel()
	{
		if(ArmyMainPanel.Instance)
		{
			ArmyMainPanel.Instance.Hide();
		}
		ShowMain();
	}

	public void ShowShop()
	{
	}
	public void HideShop()
	{
	}

	/// <summary>
	/// Same switch and progress-2 gate as ShowPlayer. After hiding everything, the item panel is
	/// requested through ShowPanel and then BagPanel is shown.
	/// </summary>
	public void ShowBag()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.BAGPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		if(Player.Instance == null || Player.Instance.MainProgerss < 2)
		{
			NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81366),2),0);
			return;
		}
		HideAllWindow();
		ShowPanel.Inst.ShowItemPanel();
		if(BagPanel.Instance != null)
			BagPanel.Instance.Show();
	}
	
	public void HideBag()
	{
	}

	public void ShowOther()
	{
	}
	public void HideOther()
	{
	}
	
	/// <summary>
	/// Hides everything first. The six equipment types open EquipInfoPanel with the item cast to
	/// Item, and CARD opens CardInfoPanel with a Card cast. Any other type leaves the screen with
	/// everything hidden.
	/// </summary>
	public void ShowItemInfo(BaseItem item)
	{
		HideAllWindow();
		switch (item.TYPE)
		{
		case ITEMTYPE.WEAPON:
		case ITEMTYPE.HELMET:
		case ITEMTYPE.ARMOR:
		case ITEMTYPE.SHOSE:
		case ITEMTYPE.JEWELRY:
		case ITEMTYPE.TALISMAN:
			EquipInfoPanel.Instance.Show((Item) item);
			break;
		case ITEMTYPE.CARD:
				CardInfoPanel.Instance.Show((Card) item);
			break;
		}
	}
	
	/// <summary>
	/// Closes the popups, shows this menu, then calls ShowPlayer. ShowPlayer runs HideAllWindow
	/// again once its switch and progress gates pass, which hides this menu too.
	/// </summary>
	public void HideItemInfo()
	{
		HideAllInfoWindow();
		Show();
		ShowPlayer();
	}
	
	/// <summary>
	/// Closes only the item operation, normal, scrap, consume and material popups. HideAllWindow
	/// ends by calling this.
	/// </summary>
	public void HideAllInfoWindow()
	{
		if (ItemOperatePanel.Instance != null)
		{
			ItemOperatePanel.Instance.Hide();
		}
		if (NormalPanel.Instance != null)
		{
			NormalPanel.Instance.Hide();
		}
		if (ScrapPanel.Instance != null)
		{
			ScrapPanel.Instance.Hide();
		}
		if (ConsumePanel.Instance != null)
		{
			ConsumePanel.Instance.Hide();
		}
		if (MaterialPanel.Instance != null)
		{
			MaterialPanel.Instance.Hide();
		}
	}
	
	
	/// <summary>
	/// Closing slides menuList from the origin to 1000 units right and menuList2 from the origin
	/// down to -433, then shows the plus sprite. Opening plays the reverse and shows the minus
	/// sprite. ResetToBeginning before PlayForward makes each tween start from the newly set from
	/// value. menuOpen flips even when the tweens are missing.
	/// </summary>
	public void MenuOpenClose()
	{
		if(menuOpen)
		{
			if(menuListTween && menuList2Tween)
			{
				menuListTween.from = 0 * Vector3.left;
				menuListTween.to = 1000 * Vector3.right;
				menuListTween.ResetToBeginning();
				menuListTween.PlayForward();
				menuList2Tween.from = 0 * Vector3.up;
				menuList2Tween.to = -433 * Vector3.up;
				menuList2Tween.ResetToBeginning();
				menuList2Tween.PlayForward();
				menuSprite.gameObject.GetComponent<UIButton>().normalSprite = "Main_anniu_+";
			}
		}
		else
		{
			if(menuListTween && menuList2Tween)
			{
				menuListTween.from = 1000 * Vector3.right;
				menuListTween.to = 0 * Vector3.left;
				menuListTween.ResetToBeginning();
				menuListTween.PlayForward();
				menuList2Tween.from = -433 * Vector3.up;
				menuList2Tween.to = 0 * Vector3.up;
				menuList2Tween.ResetToBeginning();
				menuList2Tween.PlayForward();
				menuSprite.gameObject.GetComponent<UIButton>().normalSprite = "Main_anniu_-";
			}
		}
		menuOpen = !menuOpen;
	}
	
	/// <summary>
	/// Shows only a notice with text 81367; no panel opens.
	/// </summary>
	public void ShowPlayerAdvInfoPanel()
	{
		NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81367), 0);
	}
	
	public void ShowSetting()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.SETTINGPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		HideAllWindow();
		if(ShowPanel.Inst) {
			ShowPanel.Inst.ShowSettingPanel();
		}
	}
	
	public void HideSetting()
	{
		if (SettingPanel.Instance)
		{
			SettingPanel.Instance.Hide();
		}
		ShowMain();
	}
	
	/// <summary>
	/// Uses jjcjoinlevel as its level gate, the same threshold as the arena and newActivityChain.
	/// Hiding is delegated through SetHideFunc before the activity panel opens.
	/// </summary>
	public void ShowActivity()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.ACTIVITYPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		if(Player.Instance == null || Player.Instance.LEVEL < GameConfigManager.gameConfig.jjcjoinlevel)
		{
			if(NoticePanel.Instance != null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876),GameConfigManager.gameConfig.jjcjoinlevel), 0);
				return;
			}
		}
		ShowPanel.Inst.SetHideFunc (HideAllWindow,true);
		if(ShowPanel.Inst) {
			ShowPanel.Inst.ShowActivityPanel();
		}
	}
	
	public void HideActivity()
	{
		if (ActivityPanel.Instance)
		{
			ActivityPanel.Instance.Hide();
		}
		ShowMain();
	}
	
	/// <summary>
	/// Regular siege and robbery share one panel. ShowSiegePanel(false) opens the siege, and
	/// ShowRobbery below passes true.
	/// </summary>
	public void ShowSiege()//攻城战
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.SIEGEPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		ShowPanel.Inst.SetHideFunc (HideAllWindow,true);
		ShowPanel.Inst.ShowSiegePanel(false);
	}
	
	/// <summary>
	/// Opens the shared siege panel in robbery mode. Unlike ShowSiege, it reads no system switch.
	/// </summary>
	public void ShowRobbery()//押镖
	{
		ShowPanel.Inst.SetHideFunc (HideAllWindow,true);
		ShowPanel.Inst.ShowSiegePanel(true);
	}
	
	public void HideSiege()
	{
		if (ActivityPanel.Instance)
		{
			ActivityPanel.Instance.Hide();
		}
		ShowMain();
	}
	
	public void ShowEmail()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.EMAILPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		HideAllWindow();
		if(ShowPanel.Inst) {
			ShowPanel.Inst.ShowEmailPanel();
		}
	}
	
	public void HideEmail()
	{
		if (EmailPanel.Instance)
		{
			EmailPanel.Instance.Hide();
		}
		ShowMain();
	}
	
	/// <summary>
	/// Records MAIN as the boon panel's oldPanel before opening its gold purchase page.
	/// </summary>
	public void ShowMainPayPanel()
	{
		if(BoonActivePanel.Instance != null)
		{
			BoonActivePanel.Instance.oldPanel = PANELTYPE.MAIN;
		}
		ShowBoonActivePanelByType(BOONACTIVETYPE.MoneyBuyGoldPanel);
	}

	/// <summary>
	/// Passes the type straight to MoneyExchangePanel, without hiding other windows.
	/// </summary>
	public void ShowPayPanel(int type)
	{
		if (MoneyExchangePanel.Instance)
		{
			MoneyExchangePanel.Instance.ShowPanelbyType(type);
		}
	}
	
	public void HidePayPanel(PANELTYPE type)
	{
		if (MoneyExchangePanel.Instance)
		{
			MoneyExchangePanel.Instance.Hide();
		}
	}

	public void ShowTaskPanel()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.TASKPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		HideAllWindow();
		if(TaskPanel.Instance)
		{
			TaskPanel.Instance.Show();
		}
	}
	
	public void HideTaskPanel()
	{
		if (TaskPanel.Instance)
		{
			TaskPanel.Instance.Hide();
		}
		ShowMain();
	}
	
	
	
	//活动界面
	public void ShowBoonActivePanel()
	{
		// With no arguments, ShowPanelByType picks its own page. The typed variants below pass a
		// page and false instead.
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.BOONACTIVEPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		HideAllWindow();
		if(BoonActivePanel.Instance)
		{
			BoonActivePanel.Instance.ShowPanelByType();
		}
	}
	//神秘商店
	public void ShowBoonShopPanel()
	{
		HideAllWindow();
		if(BoonActivePanel.Instance)
		{
			BoonActivePanel.Instance.ShowPanelByType(BOONACTIVETYPE.WanderShopPanel,false);
		}
	}
	//琅琊阁商店
	public void ShowVieWeaponShopPanel()
	{
		HideAllWindow();
		if(BoonActivePanel.Instance)
		{
			BoonActivePanel.Instance.ShowPanelByType(BOONACTIVETYPE.VieWeaponShopPanel,false);
		}
	}
	
	/// <summary>
	/// Shared route for OpenPanel's pay, month card, shop, vip welfare and cost-gold types. It
	/// hides everything and opens BoonActivePanel on the given page.
	/// </summary>
	public void ShowBoonActivePanelByType(BOONACTIVETYPE type)
	{
		HideAllWindow();
		if(BoonActivePanel.Instance)
		{
			BoonActivePanel.Instance.ShowPanelByType(type,false);
		}
	}
	
	public void HideBoonActivePanel()
	{
		if (BoonActivePanel.Instance)
		{
			BoonActivePanel.Instance.Hide();
		}
		ShowMain();
	}
	
	/*
	 * 新手礼包
	 * */
	public void ShowBeginningAward()
	{
		// Uses the same claim-day range that hides beginBN in InitHeadBNState. Outside that range,
		// notice 80272 is shown instead of the panel.
		int cliamDay = Player.Instance.GetBeginningAwardDay();
		if(cliamDay < 1 || cliamDay > Player.Instance.beginningAwardMax)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80272),0);
			return;
		}
		ShowPanel.Inst.SetHideFunc (HideAllWindow,true);
		if(ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowBeginningAwardPanel();
		}
	}
	
	public void HideBeginningAward()
	{
		if(BeginningAwardPanel.instance)
		{
			BeginningAwardPanel.instance.Hide();
		}
		ShowMain();
	}

	//Boss猎战
	public void ShowBossHuntingPanel()
	{
		// The panel is requested first, and then getBHPInfoType is set to 1.
		HideAllWindow();
		if(ShowPanel.Inst) {
			ShowPanel.Inst.ShowBossHuntingPanel();
		}
		Player.Instance.PPTL.getBHPInfoType = 1;
	}

	public void ShowFashionEquipPanel()
	{
		HideAllWindow();
		if(ShowPanel.Inst) {
			ShowPanel.Inst.ShowFashionEquipPanel();
		}
	}

	/// <summary>
	/// Returns to NewEquipPanel rather than the main screen. HideDestinyPanel below does the same.
	/// </summary>
	public void HideFashionEquipPanel()
	{
		if(FashionEquipPanel.Instance)
		{
			FashionEquipPanel.Instance.Hide();
		}
		if(NewEquipPanel.instance)
		{
			NewEquipPanel.instance.Show();
		}
	}

	public void HideDestinyPanel()
	{
		if(DestinyPanel.Instance)
		{
			DestinyPanel.Instance.Hide();
		}
		if(NewEquipPanel.instance)
		{
			NewEquipPanel.instance.Show();
		}
	}

	/// <summary>
	/// Checks only the switch and sends GetBossComeOneMsg(true). The panel itself is opened by
	/// OpenCampaignPanel.
	/// </summary>
	public void ShowCampaignPanel()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.CAMPAIGNPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}

		Player.Instance.GetBossComeOneMsg(true);
	}

	/// <summary>
	/// Completes the campaign guide step the same way ShowAuction completes the auction step, with
	/// guide info ID 107, then applies the openCampaignLevel gate and shows the campaign panel.
	/// </summary>
	public void OpenCampaignPanel()
	{
		if(Player.Instance.NewPlayerGuide == GuideStep.Step_Campaign)
		{
			if( GuidePanel.Instance != null)
			{
				GuidePanel.Instance.ResetGuideGO(false);
				GuidePanel.Instance.Hide();
				
				Player.Instance.AddGuideStep(GuideStep.Step_Campaign);
				Messages.AddGuideInfoMsg reqContent = new Messages.AddGuideInfoMsg();
				reqContent.guideID = 107;
				NetworkManager.Instance.addGuidInfo.SendMessage (reqContent);
				
				Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;
				Messages.NewPlayerGuideMsg reqContent3 = new Messages.NewPlayerGuideMsg();
				reqContent3.guideID = (int)Player.Instance.NewPlayerGuide;
				NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent3);
			}
		}
		
		if (Player.Instance == null || Player.Instance.LEVEL < GameConfigManager.gameConfig.openCampaignLevel)
		{
			if(NoticePanel.Instance != null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876), GameConfigManager.gameConfig.openCampaignLevel), 0);
				return;
			}
		}
		HideAllWindow();
		if(CampaignPanel.Instance)
			CampaignPanel.Instance.Show();
		
		// If GetCardWayPanel left a scene number above 0 and the campaign panel is now showing,
		// the tips for that scene open. camSceneNum is then reset to -1, so the tips open only
		// once.
		if(CampaignPanel.Instance && CampaignPanel.Instance.IsShow() && GetCardWayPanel.Instance && GetCardWayPanel.Instance.camSceneNum > 0)
		{
			CampaignSceneData sceneData = DataTableManager.Instance.GetCampaignSceneData(GetCardWayPanel.Instance.camSceneNum);
			ShowPanel.Inst.ShowCampaignTipsPanel(sceneData);
			GetCardWayPanel.Instance.camSceneNum = -1;
		}
	}
	
	public void ShowChatPanel()
	{
		//ChatPanel
		if(ChatPanel.Instance)
		{
			ChatPanel.Instance.Show();
		}
	}

	/// <summary>
	/// Gated by the FRIENDPANEL switch and openFriendLevel. The Step_Friend guide overlay is hidden
	/// here, but the step is not recorded, and FriendPanel opens without HideAllWindow.
	/// </summary>
	public void ShowFriendPanel()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.FRIENDPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		if(Player.Instance == null || Player.Instance.LEVEL < GameConfigManager.gameConfig.openFriendLevel)
		{
			if(NoticePanel.Instance != null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876),GameConfigManager.gameConfig.openFriendLevel), 0);
				return;
			}
		}
		if(GuidePanel.Instance != null && Player.Instance.NewPlayerGuide == GuideStep.Step_Friend)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.Hide();
		}
		if(FriendPanel.instance)
		{
			FriendPanel.instance.Show();
		}
	}

	/// <summary>
	/// Daily scene 1's normalNL is the unlock level, formatted into notice 80232. This check runs
	/// only when NoticePanel exists.
	/// </summary>
	public void ShowDailyTaskPanel()
	{
		if(NoticePanel.Instance)
		{
			DailySceneData data = DataTableManager.Instance.GetDailySceneDataByID(1);
			if(Player.Instance.LEVEL < data.normalNL)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80232), data.normalNL), 0);
				return;
			}
		}
		HideAllWindow();
		if(ShowPanel.Inst) {
			ShowPanel.Inst.ShowDailyTaskPanel();
		}
	}

	public void HideDailyTaskPanel()
	{
		if(DailyTaskPanel.Instance)
		{
			DailyTaskPanel.Instance.Hide();
		}
		ShowMain();
	}
	
	public void ShowGrabGrainPanel()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.GRABGRAINPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		HideAllWindow();
		if(ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowGrabGrainPanel();
		}
	}
	
	public void ShowGrabGrainRevengePanel()
	{
		//修复玩家掠夺记录跳过引导步骤打开抢粮血战界面导致空引用错误
		HideAllWindow();
		// The grab-grain panel is opened before the revenge panel, so the revenge screen opens
		// with its parent panel already shown.
		if(ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowGrabGrainPanel();
			ShowPanel.Inst.ShowGrabGrainRevengePanel();
		}
		
	}
	
	/*
	 * 转盘
	 */
	public void ShowTurnTablePanel()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.GRABGRAINPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}

		// A turntable state of 0 shows notice 81368. State 1 shows notice 81369 with the hour of
		// luckyttStartTime. Only other values go on to the lucky_turn_level_limit gate and open
		// the panel.
		int state = Player.Instance.PPTL.GetluckyttTimesState();
		if(state == 0)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81368), 0);
			return;
		}
		else if(state == 1)
		{
			NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81369), Player.Instance.PPTL.luckyttStartTime.Hour), 0);
			return;
		}

		if(Player.Instance.LEVEL < GameConfigManager.gameConfig.lucky_turn_level_limit)
		{
			string str = string.Format(DataTableManager.Instance.GetTxtDataByID(81370), GameConfigManager.gameConfig.lucky_turn_level_limit);
			NoticePanel.Instance.ShowNotice(str, 0);
			return;
		}

		HideAllWindow();
		if(ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowTurnTablePanel();
		}
	}
	//for the loop sign
	public void ShowLoopSignPanel()
	{
		HideAllWindow();
		if(ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowLoopSignPanel();
		}
	}

	public void ShowMultiServerPurchasePanel()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.MultiServerPurchase);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}

		// Outside MSP state 1, notice 80132 is shown and InitHeadBNState re-runs, which hides
		// GroupBuyBN from the top row.
		if(Player.Instance.PPTL.GetMSPActiveState() != 1)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80132), 0);//不在活动期间
			InitHeadBNState();
		}
		else
		{
			HideAllWindow();
			if(ShowPanel.Inst)
			{
				ShowPanel.Inst.ShowMultiServerPurchasePanel();
			}
		}
	}

	public void HideMultiServerPurchasePanel()
	{
		if(MultiServerPurchasePanel.Instance)
		{
			MultiServerPurchasePanel.Instance.Hide();
		}
		ShowMain();
	}

	/// <summary>
	/// Order matters. Badges are recomputed first, then CardGuide and PlayerGuide may set
	/// NewPlayerGuide and notify the server, and TestGuideShow runs last on the resulting step.
	/// When both guide methods choose a step, PlayerGuide's choice overwrites CardGuide's.
	/// </summary>
	public void UpdateMenuButton()
	{
		UpdateButtonState();

		CardGuide();
		PlayerGuide();
		
		TestGuideShow();
	}

	/// <summary>
	/// One animation tick, repeated every 0.02 s by ControlBattleInfoPlay. It adds step to
	/// oldBattleLevel and clamps the result to BATTLESCROE in the direction of travel, so it never
	/// overshoots. It then draws the value, and cancels its own repeat once the display equals the
	/// real score.
	/// </summary>
	public void UpdateBattleLevelInfo()
	{
		long curBattleLevel = oldBattleLevel + step;
		
		if(step > 0 && curBattleLevel > Player.Instance.BATTLESCROE)
		{
			curBattleLevel = Player.Instance.BATTLESCROE;
		}

		if(step < 0 && curBattleLevel < Player.Instance.BATTLESCROE)
		{
			curBattleLevel = Player.Instance.BATTLESCROE;
		}

		oldBattleLevel = curBattleLevel;

		// At 1,000,000 or more, the value is divided by 10000 and the wan marker is shown. For
		// example, 12,345,678 is drawn as 1234.
		if(curBattleLevel < 1000000)
		{
			if(wan != null){
				wan.SetActive(false);
			}
		}
		else
		{
			curBattleLevel = curBattleLevel/10000;
			if(wan != null){
				wan.SetActive(true);
			}
		}

		// The least significant digit goes into slot 0. Once the remaining value reaches 0, the
		// higher slots are hidden, so 1234 fills slots 0 to 3 and hides 4 and 5. A score of 0
		// hides every slot.
		for(int i = 0; i < 6; i++)
		{
			if(curBattleLevel <= 0)
			{
				battleLevelNum[i].gameObject.SetActive(false);
			}
			else
			{
				battleLevelNum[i].gameObject.SetActive(true);
				battleLevelNum[i].spriteName = numberSprite[curBattleLevel % 10];
				battleLevelNum[i].MakePixelPerfect();
				curBattleLevel = curBattleLevel/10;
				// Both positions are rewritten for each shown digit, so the highest shown slot
				// sets them. With four digits i ends at 3, which puts battleNum at x 58 and wan at
				// x 120.
				int temp = 10 + (16 * i);
				battleNum.transform.localPosition = new Vector3(temp,-1.9f,0);

				temp = 72 + (16 * i);
				wan.transform.localPosition = new Vector3(temp,-2.8f,0);
			}
		}

		if(oldBattleLevel == Player.Instance.BATTLESCROE)
		{
			step = 0;
			CancelInvoke("UpdateBattleLevelInfo");
		}
	}

	/// <summary>
	/// Starts counting the display toward the current score. A gap larger than 50 either way is
	/// split into 50 equal steps by integer division; otherwise step is 1. Example: 1,000 to 3,610
	/// gives step 52, which reaches 3,600 after 50 ticks and clamps to 3,610 on the 51st.
	/// </summary>
	public void ControlBattleInfoPlay()
	{
		step = 0;
		if(oldBattleLevel != Player.Instance.BATTLESCROE)
		{
			long difValue = Player.Instance.BATTLESCROE-oldBattleLevel;

			if(difValue > 50 || difValue < -50)
			{
				step = difValue/50;
			}
			else
			{
				// A small drop, such as -20, also gets step 1. The first tick then goes above
				// BATTLESCROE and is clamped straight to it.
				step = 1;
			}
			
			levelNum.ResetToBeginning();
			levelNum.PlayForward();
			InvokeRepeating("UpdateBattleLevelInfo", 0.2f, 0.02f);
		}
		else
		{
			// No change in score: the value is redrawn once with step 0.
			oldBattleLevel = Player.Instance.BATTLESCROE;
			UpdateBattleLevelInfo();
		}
	}

	/// <summary>
	/// Recomputes every lock overlay and badge from Player state, and returns at once when
	/// Player.Instance is null. The lock thresholds mirror the Show gates: MainProgerss 2 for
	/// player and bag, 5 for compose, jjcjoinlevel for activity, openFriendLevel for friends, and
	/// rankingListLimitLevel for rankings.
	/// </summary>
	public void UpdateButtonState()
	{
		if(Player.Instance == null)
		{
			return;
		}

		if(Player.Instance && Player.Instance.MainProgerss < 2)
		{
			newPlayerChain.SetActive(true);
		}
		else
		{
			newPlayerChain.SetActive(false);
		}

		if(Player.Instance && Player.Instance.MainProgerss < 5)
		{
			newComposeChain.SetActive(true);
		}
		else
		{
			newComposeChain.SetActive(false);
		}

		if(Player.Instance && Player.Instance.MainProgerss < 2)
		{
			newBagChain.SetActive(true);
		}
		else
		{
			newBagChain.SetActive(false);
		}
		
		if(Player.Instance && Player.Instance.LEVEL < GameConfigManager.gameConfig.jjcjoinlevel)
		{
			newActivityChain.SetActive(true);
		}
		else
		{
			newActivityChain.SetActive(false);
		}

		if(Player.Instance && Player.Instance.LEVEL < GameConfigManager.gameConfig.openFriendLevel)
		{
			newFriendChain.SetActive(true);
		}
		else
		{
			newFriendChain.SetActive(false);
		}

		if(Player.Instance && Player.Instance.LEVEL < GameConfigManager.gameConfig.rankingListLimitLevel)
		{
			newRankingListChain.SetActive(true);
		}
		else
		{
			newRankingListChain.SetActive(false);
		}
		if(Player.Instance.CouldCompose() || Player.Instance.CouldRecast())
		{
			// SetNewComposeFlagShow still refuses to light the badge while MainProgerss is below
			// 5, even when composing or recasting is possible.
			SetNewComposeFlagShow();
		}else {
			SetNewComposeFlagHide();
		}
		
		//聚财宝箱
		if(LuckyDrawPanel.Instance)
		{
			if(LuckyDrawPanel.Instance.IsGoldLuckyDrawFree() ||
				LuckyDrawPanel.Instance.IsHaveBrand() || 
				LuckyDrawPanel.Instance.IsDiamondLuckyDrawFree())
			{
				// The lucky-draw badge lights for a free gold draw, a held brand, or a free
				// diamond draw. When LuckyDrawPanel is missing it stays hidden.
				SetNewLuckyDrawFlagShow();
			}
			else
			{
				SetNewLuckyDrawFlagHide();
			}
		}
		else {
			SetNewLuckyDrawFlagHide();
		}
		
		//如果征战有红点
		if(Player.Instance.CanCampaign() || Player.Instance.CanGetCampaignAnyAward() || Player.Instance.CanCampaignBoss())
		{
			SetNewCampaignFlagShow ();
		}
		else
		{
			SetNewCampaignFlagHide();
		}
		
		//如果有可领取场景奖励
		if(Player.Instance.CanGetAnyAward())
		{
			SetGetAwardFlagShow();
		}
		else
		{
			SetGetAwardFlagHide();
		}
		//如果竞技场，千人斩，有攻城战 有红点
		if(Player.Instance.CanArena() || Player.Instance.CanThousand() || Player.Instance.CanSiege() || Player.Instance.CanBounty() || Player.Instance.HaveNewRobberyInfo()  || Player.Instance.CanHelpFriendCity() || CanDailyScene() || Player.Instance.PPTL.grabNewRecord || Player.Instance.CanCrossPK() || Player.Instance.CanCrossBattle() || Player.Instance.PPTL.vieWeaponRed == 1)
		{
			// Any one of the arena, thousand, siege, bounty, robbery, friend-city, daily-scene,
			// grab-grain record, cross PK, cross battle or vie-weapon conditions lights this
			// badge.
			SetNewActiveFlagShow();
		}
		else
		{
			SetNewActiveFlagHide();
		}

		//如果好友有新的未读消息
		if(FriendManager.instance && FriendManager.instance.HaveNewFriendTalk() || (GameConfigManager.gameConfig.friendPKCount - Player.Instance.FriendPKCount > 0 && Player.Instance.LEVEL >= GameConfigManager.gameConfig.openFriendLevel))
		{
			// && binds tighter than ||, so the badge lights for unread friend talk, or separately
			// when PK attempts remain at or above openFriendLevel. For example, friendPKCount 5
			// with FriendPKCount 3 leaves 2 attempts, which lights it.
			SetNewFriendFlagShow();
		}
		else
		{
			SetNewFriendFlagHide();
		}

		if(Player.Instance && Player.Instance.HaveFriendNotice)
		{
			SetNewFriendInfoFlagShow();
		}
		else
		{
			SetNewFriendInfoFlagHide();
		}
		//如果和主角有关的东西有红点
		if(Player.Instance.CanPlayerAdvLevel())
		{
			SetNewPlayerFlagHide();
		}
		else{
			SetNewPlayerFlagHide();
		}
		// The card badge lights for a card that CardPanel can call or any card ready for an
		// advanced level-up.
		if((CardPanel.Instance && CardPanel.Instance.haveCardCouldCall()) || (Player.Instance && Player.Instance.IsHaveAdvLevelUpCard(false)))
		{
			SetNewCardFlagShow();
		}
		else
		{
			SetNewCardFlagHide();
		}
		if(IsHaveCardCouldEquip())
		{
			cardArrow.gameObject.SetActive(true);
		}
		else
		{
			cardArrow.gameObject.SetActive(false);
		}

		//如果福利有红点
		if(IsCouldEat() == 1 || Player.Instance.IsHaveFreeShake() ||
			Player.Instance.IsHaveNotGetVipAward() ||
			Player.Instance.IsHaveGetAward() || 
			Player.Instance.IsHaveLoopSingAward() || Player.Instance.GetWelfwardState(Player.Instance.VipLevel) == 1 ||
			Player.Instance.IsHaveDailyAward() || Player.Instance.IsHaveNewFoud() ||
			Player.Instance.CanGetRateAward() || Player.Instance.CanGetDGPAward())
		{
			// IsCouldEat must return exactly 1. A return of -1 (flag already past the window's
			// limit) or 0 (outside both windows) does not light the badge.
			SetNewBoonActiveFlagShow();
		}
		else {
			SetNewBoonActiveFlagHide();
		}		
		
		if(Player.Instance.IsHaveNewRefresh() || Player.Instance.IsHaveNewVieRefresh() || Player.Instance.IsCanBuyDiscountShop() || Player.Instance.IsCanBuyTreasureShop())
		{
			SetNewBoonShopFlagShow();
		}
		else{
			SetNewBoonShopFlagHide();
		}
		
		if(TaskPanel.Instance != null)
		{
			TaskPanel.Instance.HaveFinishTask();
		}
		
		//如果邮件有红点
		if(EmailPanel.Instance && EmailPanel.Instance.GetEmailNum() > 0)
		{
			// The mail badge lights for either a positive mail count in EmailPanel or the saved
			// haveNewEmail flag.
			SetNewEmailFlagShow();
		}
		else if(Player.Instance.PLAYERSAVEINFO.haveNewEmail == true)
		{
			SetNewEmailFlagShow();
		}
		else {
			SetNewEmailFlagHide();
		}
		
		/*
		 * 新手礼包
		 */
		if(beginBN.activeSelf)
		{
			// newBeginFlag is updated only while beginBN is active, so InitHeadBNState must run
			// first; Start and ShowMain both call it before UpdateMenuButton.
			if(Player.Instance.HaveFinishAward() == true)
			{
				newBeginFlag.SetActive(true);
			}
			else
			{
				newBeginFlag.SetActive(false);
			}
		}


		if(RankingListMainPanel.Instance && RankingListMainPanel.Instance.HavePraiseNum() == true && Player.Instance.LEVEL >= GameConfigManager.gameConfig.rankingListLimitLevel)
		{
			// The praise badge also requires the player to be at or above rankingListLimitLevel.
			SetNewPraiseFlagShow();
		}
		else {
			SetNewPraiseFlagHide();
		}

		if(Player.Instance) {
			if(Player.Instance.IsHaveBuyGoldSingleAward() || Player.Instance.IsHaveBuyGoldAccumulateAward())
			{
				SetNewPayAwardFlagShow();
			}
			else {
				SetNewPayAwardFlagHide();
			}
		}
		else {
			SetNewPayAwardFlagHide();
		}

		UpdateTurnTableBnState();
		
		if(ChatPanel.Instance && ChatPanel.Instance.haveNewInfo)
		{
			SetNewChatPlay ();
		}
		else
		{
			SetNewChatStop();
		}
		// TopPanel.Instance must exist when this runs. The remaining helpers update the army,
		// beginning-thirty, maze, red packet and holiday badges.
		TopPanel.Instance.UpdateButtonState();
		UpdateArmyFlag();
		UpdateBeginThirtyFlag();
		UpdateSOMFlag();
		UpdateRedPacketFlag();
		Player.Instance.HolidayFlag();
	}

	
	/// <summary>
	/// State 0 hides the turntable button. Otherwise, below lucky_turn_level_limit the lock shows
	/// and the badge hides. At or above it, state 2 lights the badge when the unused free lucky and
	/// luxury spins add up to more than 0. Example: one free lucky spin unused and no luxury spins
	/// left gives 1, so the badge shows.
	/// </summary>
	public void UpdateTurnTableBnState()
	{
		if(Player.Instance.PPTL.GetluckyttTimesState() == 0)
		{
			turnTableBN.gameObject.SetActive(false);
		}
		else
		{
			turnTableBN.gameObject.SetActive(true);
			if(Player.Instance.LEVEL < GameConfigManager.gameConfig.lucky_turn_level_limit)
			{
				turnTableChain.SetActive(true);
				SetTurnTableFlagHide();
			}
			else
			{
				turnTableChain.SetActive(false);
				if(Player.Instance.PPTL.GetluckyttTimesState() == 2)
				{
					long tempAllNum = 0;
					int tempnum = 0;
					tempnum = GameConfigManager.gameConfig.lucky_turn_free_num;
					tempAllNum = tempnum - Player.Instance.GetdailyLimitTimes("dailyLuckyTurntableFree");
					tempnum = GameConfigManager.gameConfig.luxury_turn_free_num;
					tempAllNum = tempAllNum + (tempnum - Player.Instance.GetdailyLimitTimes("dailyLuxuryTurntableFree"));
					if(tempAllNum > 0)
					{
						SetTurnTableFlagShow();
					}
					else
					{
						SetTurnTableFlagHide();
					}
				}
				else
				{
					SetTurnTableFlagHide();
				}
			}
		}
	}

	/// <summary>
	/// Opens the menu instantly, with no tween. Every TestGuideShow branch calls it before a guide
	/// arrow is attached to a menu button.
	/// </summary>
	private void OpenMenuList()
	{
		menuList.transform.localPosition = Vector3.zero;
		menuList2.transform.localPosition = Vector3.zero;
		menuSprite.gameObject.GetComponent<UIButton>().normalSprite = "Main_anniu_-";
		menuOpen = true;
	}

	/// <summary>
	/// Shows the UI for the current guide step. It returns at once before save info has loaded, for
	/// step values of 114 or higher, or without GuidePanel. Many branches set the left talker from
	/// the player's name, sex and fashion, then queue a SceneTalkManager chat with the matching
	/// Guide method as its callback.
	/// </summary>
	private void TestGuideShow()
	{
		if(Player.Instance.isInitSaveInfo == false || (int)Player.Instance.NewPlayerGuide >= 114 || GuidePanel.Instance == null)
		{
			return;
		}

		if(Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle1 || Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle2 || Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle3 || Player.Instance.NewPlayerGuide == GuideStep.Step_TreasureBox)
		{
			OpenMenuList();
			if( GuidePanel.Instance != null)
			{
				GuidePanel.Instance.ResetGuideGO(false);
				// The join-battle and treasure-box steps point straight at mainButtons[0] and also
				// light its effect at index 0.
				GuidePanel.Instance.SetGuideGO(mainButtons[0], new Vector3(-80, 30), DataTableManager.Instance.GetTxtDataByID(1504), new Vector3(-80, 180), 120, new Vector3 (0, 0, 0));
				GuidePanel.Instance.Show();
				ShowMainEffect(0);
			}
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_Begin && SceneTalkManager.instance != null)
		{
			OpenMenuList();

			Player.Instance.TalkerNameL = Player.Instance.Name;
			Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
			Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();

			// GuideEquipCard1 is handed to AddChat as the callback rather than called here, so the
			// arrow appears when SceneTalkManager invokes it.
			SceneTalkManager.instance.AddChat(55, GuideEquipCard1);
			
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.Show();
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_EquipCard2 && SceneTalkManager.instance != null)
		{
			OpenMenuList();

			Player.Instance.TalkerNameL = Player.Instance.Name;
			Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
			Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();

			SceneTalkManager.instance.AddChat(50, GuideEquipCard2);
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.Show();
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_EquipWeapon && SceneTalkManager.instance != null)
		{
			OpenMenuList();
			// Collects inventory items of ListEquipType. With none, the guide closes and the step
			// jumps to Step_IntensifyEnd, which is sent to the server; the method returns without
			// queuing any chat.
			List<Item> items = new List<Item>();
			foreach(BaseItem item in Player.Instance.Items)
			{
				if(item.TYPE == ListEquipType)
				{
					Item bag = item as Item;
					items.Add(bag);
				}
			}
			if(items.Count == 0)
			{
				if(Player.Instance.NewPlayerGuide == GuideStep.Step_EquipWeapon) 
				{
					GuidePanel.Instance.ResetGuideGO(false);
					GuidePanel.Instance.Hide();
					Player.Instance.NewPlayerGuide = GuideStep.Step_IntensifyEnd;
					Messages.NewPlayerGuideMsg reqContent = new Messages.NewPlayerGuideMsg();
					reqContent.guideID = (int)Player.Instance.NewPlayerGuide;
					NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent);
				}
				return;
			}

			Player.Instance.TalkerNameL = Player.Instance.Name;
			Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
			Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();

			SceneTalkManager.instance.AddChat(202, GuideEquipWeapon);
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.Show();
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_Intensify && GuidePanel.Instance != null)
		{
			OpenMenuList();
			GuidePanel.Instance.ResetGuideGO(false);
			// The intensify step places its arrow directly on menuButtons[0] without a chat.
			GuidePanel.Instance.SetGuideGO(menuButtons[0], new Vector3(0, 20), DataTableManager.Instance.GetTxtDataByID(1554), new Vector3(0, 180), 180, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_EquipCard3 && SceneTalkManager.instance != null)
		{
			OpenMenuList();

			Player.Instance.TalkerNameL = Player.Instance.Name;
			Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
			Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();

			SceneTalkManager.instance.AddChat(201, GuideEquipCard3);
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.Show();
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_LuckyDraw1 && SceneTalkManager.instance != null)
		{
			OpenMenuList();

			Player.Instance.TalkerNameL = Player.Instance.Name;
			Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
			Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();

			SceneTalkManager.instance.AddChat(52, GuideLuckyDraw);
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.Show();
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_LuckyDraw2)
		{
			OpenMenuList();
			GuideLuckyDraw();
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_UseExpBook && SceneTalkManager.instance != null)
		{
			OpenMenuList();
			// Same pattern as the weapon step. Without any SPECIALITEMBEGIN item, the step jumps
			// to Step_UseExpBookEnd and is sent to the server.
			List<Item> items = new List<Item>();
			foreach(BaseItem item in Player.Instance.Items)
			{
				if(item.TYPE == ITEMTYPE.SPECIALITEMBEGIN)
				{
					Item bag = item as Item;
					items.Add(bag);
				}
			}

			if(items.Count == 0)
			{
				if(Player.Instance.NewPlayerGuide == GuideStep.Step_UseExpBook) 
				{
					GuidePanel.Instance.ResetGuideGO(false);
					GuidePanel.Instance.Hide();
					Player.Instance.NewPlayerGuide = GuideStep.Step_UseExpBookEnd;
					Messages.NewPlayerGuideMsg reqContent = new Messages.NewPlayerGuideMsg();
					reqContent.guideID = (int)Player.Instance.NewPlayerGuide;
					NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent);
				}
				return;
			}

			GuideUseExpBook();
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_TreasureBox)
		{
			OpenMenuList();
			GuideTreasureBox();
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_Compose && SceneTalkManager.instance != null)
		{
			OpenMenuList();

			Player.Instance.TalkerNameL = Player.Instance.Name;
			Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
			Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();

			SceneTalkManager.instance.AddChat(53, GuideCompose);
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.Show();
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_Auction && SceneTalkManager.instance != null)
		{
			OpenMenuList();
			
			Player.Instance.TalkerNameL = Player.Instance.Name;
			Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
			Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();
			
			SceneTalkManager.instance.AddChat(70, GuideAuction);
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.Show();
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_Arena && SceneTalkManager.instance != null)
		{
			OpenMenuList();

			Player.Instance.TalkerNameL = Player.Instance.Name;
			Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
			Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();

			SceneTalkManager.instance.AddChat(54, GuideArena);
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.Show();
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_Campaign && SceneTalkManager.instance != null)
		{
			OpenMenuList();

			Player.Instance.TalkerNameL = Player.Instance.Name;
			Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
			Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();

			SceneTalkManager.instance.AddChat(71, GuideCampaign);
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.Show();
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_Thousand && SceneTalkManager.instance != null)
		{
			OpenMenuList();

			Player.Instance.TalkerNameL = Player.Instance.Name;
			Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
			Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();

			SceneTalkManager.instance.AddChat(72, GuideThousand);
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.Show();
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_LKKFreeRefresh && SceneTalkManager.instance != null)
		{
			OpenMenuList();
			GuideLkkRefresh();
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_Siege && SceneTalkManager.instance != null)
		{
			OpenMenuList();

			Player.Instance.TalkerNameL = Player.Instance.Name;
			Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
			Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();

			SceneTalkManager.instance.AddChat(73, GuideSiege);
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.Show();
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_Bounty && SceneTalkManager.instance != null)
		{
			OpenMenuList();

			Player.Instance.TalkerNameL = Player.Instance.Name;
			Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
			Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();

			SceneTalkManager.instance.AddChat(74, GuideBounty);
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.Show();
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_RankingList && SceneTalkManager.instance != null)
		{
			OpenMenuList();
			GuideRankingList();
		}
		
		// This second chain is tested even when a branch above already ran, so one call can act
		// twice. The card steps also need a qualifying card, checked in guide mode with true.
		if (Player.Instance.NewPlayerGuide == GuideStep.Step_CardAddLevel && Player.Instance.IsHaveAdvLevelUpCard(true))
		{
			OpenMenuList();
			GuideCardAddLevel();
		}
		else if (Player.Instance.NewPlayerGuide == GuideStep.Step_CardFeed && IsHaveFeedCard(true))
		{
			OpenMenuList();
			GuideCardFeed();
		}
		else if (Player.Instance.NewPlayerGuide == GuideStep.Step_CardAwake && Player.Instance.IsHaveAwakeCard(true))
		{
			OpenMenuList();
			GuideCardAwake();
		}
		else if (Player.Instance.NewPlayerGuide == GuideStep.Step_Friend && SceneTalkManager.instance != null)
		{
			OpenMenuList();
			GuideFriend();
		}
		else if (Player.Instance.NewPlayerGuide == GuideStep.Step_Army && SceneTalkManager.instance != null)
		{
			OpenMenuList();
			GuideArmy();
		}
		else if (Player.Instance.NewPlayerGuide == GuideStep.Step_Destiny && SceneTalkManager.instance != null)
		{
			OpenMenuList();
			GuideDestiny();
		}
	}

	/// <summary>
	/// The Guide methods share one shape: clear the previous arrow, attach GuidePanel to one button
	/// with a text entry and fixed offsets, then show it. They do nothing when GuidePanel is
	/// missing. TestGuideShow calls this one for Step_Destiny.
	/// </summary>
	public void GuideDestiny()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(menuButtons[0], new Vector3(0, 35), DataTableManager.Instance.GetTxtDataByID(1564), new Vector3(200, 200), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}

	/// <summary>
	/// Called by TestGuideShow for Step_Army. The arrow goes on mainButtons[5].
	/// </summary>
	public void GuideArmy()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(mainButtons[5], new Vector3(0, 80), DataTableManager.Instance.GetTxtDataByID(1571), new Vector3(0, 250), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}

	/// <summary>
	/// Called by TestGuideShow for Step_LKKFreeRefresh, which PlayerGuide selects once
	/// lkkitousenProcess reaches 100.
	/// </summary>
	public void GuideLkkRefresh ()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(mainButtons[4], new Vector3(0, 35), DataTableManager.Instance.GetTxtDataByID(1567), new Vector3(0, 200), 230, new Vector3 (0, 0, 0));
            GuidePanel.Instance.Show();
        }
    }

    /// <summary>
    /// Called by TestGuideShow for Step_Friend. ShowFriendPanel later hides this overlay when the
    /// friend panel opens.
    /// </summary>
    public void GuideFriend()
    {
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(menuButtons[6], new Vector3(0, 35), DataTableManager.Instance.GetTxtDataByID(1545), new Vector3(100, 200), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}
	
	private void GuideRankingList()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(menuButtons[5], new Vector3(0, 35), DataTableManager.Instance.GetTxtDataByID(1551), new Vector3(100, 200), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}

	
	/// <summary>
	/// The three card guides share menuButtons[1] and differ only in their text entry.
	/// TestGuideShow picks one when CardGuide has selected the matching step.
	/// </summary>
	private void GuideCardAddLevel()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(menuButtons[1], new Vector3(0, 35), DataTableManager.Instance.GetTxtDataByID(1556), new Vector3(100, 200), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}
	
	private void GuideCardFeed()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(menuButtons[1], new Vector3(0, 35), DataTableManager.Instance.GetTxtDataByID(1558), new Vector3(100, 200), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}
	
	private void GuideCardAwake()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(menuButtons[1], new Vector3(0, 35), DataTableManager.Instance.GetTxtDataByID(1560), new Vector3(100, 200), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}
	
	/// <summary>
	/// Passed to AddChat for Step_Begin rather than called directly. The EquipCard2 and EquipCard3
	/// variants below are passed the same way.
	/// </summary>
	private void GuideEquipCard1()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(menuButtons[1], new Vector3(0, 35), DataTableManager.Instance.GetTxtDataByID(1500), new Vector3(100, 200), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}

    private void GuideEquipCard2()
    {
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(menuButtons[1], new Vector3(0, 35), DataTableManager.Instance.GetTxtDataByID(1507), new Vector3(100, 200), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}
	
	private void GuideEquipCard3()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(menuButtons[1], new Vector3(0, 35), DataTableManager.Instance.GetTxtDataByID(1514), new Vector3(100, 200), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}

    /// <summary>
    /// Runs only after TestGuideShow has confirmed at least one SPECIALITEMBEGIN item exists.
    /// </summary>
    private void GuideUseExpBook()
    {
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(menuButtons[4], new Vector3(0, 35), DataTableManager.Instance.GetTxtDataByID(1533), new Vector3(100, 200), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}
	
	private void GuideTreasureBox()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(mainButtons[0], new Vector3(25, 140), DataTableManager.Instance.GetTxtDataByID(1555), new Vector3(25, 300), 190, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}
	
	private void GuideEquipWeapon()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(menuButtons[0], new Vector3(0, 35), DataTableManager.Instance.GetTxtDataByID(1524), new Vector3(0, 200), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}

	

	
	/// <summary>
	/// Reached both as the chat callback for Step_LuckyDraw1 and directly for Step_LuckyDraw2.
	/// </summary>
	private void GuideLuckyDraw()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(mainButtons[3], new Vector3(25, 140), DataTableManager.Instance.GetTxtDataByID(1530), new Vector3(25, 300), 190, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}
	
	private void GuideCompose()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(menuButtons[2], new Vector3(0, 35), DataTableManager.Instance.GetTxtDataByID(1536), new Vector3(0, 200), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}

	/// <summary>
	/// Queued as the chat callback for Step_Auction. ShowAuction completes that step when the
	/// player opens the auction.
	/// </summary>
	private void GuideAuction()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(mainButtons[2], new Vector3(-130, 200), DataTableManager.Instance.GetTxtDataByID(1562), new Vector3(-130, 350), 210, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}

	private void GuideArena()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(mainButtons[4], new Vector3(0, 35), DataTableManager.Instance.GetTxtDataByID(1539), new Vector3(0, 200), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}
	
	/// <summary>
	/// Queued as the chat callback for Step_Campaign. OpenCampaignPanel completes that step.
	/// </summary>
	private void GuideCampaign()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(mainButtons[1], new Vector3(-85, 200), DataTableManager.Instance.GetTxtDataByID(1552), new Vector3(-85, 365), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}

	private void GuideThousand()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(mainButtons[4], new Vector3(0, 35), DataTableManager.Instance.GetTxtDataByID(1541), new Vector3(0, 200), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}

	private void GuideSiege()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(mainButtons[4], new Vector3(0, 35), DataTableManager.Instance.GetTxtDataByID(1543), new Vector3(0, 200), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}
	
	
	private void GuideBounty()
	{
		if( GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(mainButtons[4], new Vector3(0, 35), DataTableManager.Instance.GetTxtDataByID(1549), new Vector3(0, 200), 230, new Vector3 (0, 0, 0));
			GuidePanel.Instance.Show();
		}
	}
	
	//每秒检查装备列表 点击装备进入框的刷新
	void CheckEquipUpdate()
	{
		// Timer body scheduled by Start. It walks equipped slots 0 to 5; an empty slot takes its
		// type from its position. showType 1 means the bag holds a higher-QUALITY item of that
		// type, or any item for an empty slot, and it ends the scan. showType 2 means an equipped
		// item has baseLevel below twice the player level, its upgrade money is affordable, and
		// the player is under level 30.
		if(!(Player.Instance))
		{
			return;
		}
		
		// Nothing is checked until the guide step value reaches 19.
		if((int)Player.Instance.NewPlayerGuide < 19)
		{
			return;
		}
		
		//检查装备
		int j = 0;
		int showType = 0;//是否要显示强化图标 1.更好的装备 2.强化加成
		//如果有更好的装备，显示
		foreach(BaseItem item in Player.Instance.EquipItems)
		{
			ITEMTYPE type;
			if(item == null)
			{
				type = Player.Instance.GetItemTypeByPos(j);
			}
			else
			{
				type = item.TYPE;
			}
			// The break comes after the type lookup, so only slots 0 to 5 are compared.
			if(j == 6)
			{
				break;
			}

			List<BaseItem> items = Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_EQUIP);
			List<BaseItem> temp = items.FindAll (delegate (BaseItem x) {
				return x.TYPE == type;
			});

			// showType is never reset inside the loop, so a 2 found on an earlier slot stays
			// unless a later slot finds a 1.
			if (item != null && item.itemSaveInfo.baseLevel < Player.Instance.LEVEL * 2 && EquipIntensifyPanel.GetIntensifyNeedMoney(item) <= Player.Instance.MONEY && Player.Instance.LEVEL < 30)
			{
				showType = 2;
			}

			if(item != null)//有装备
			{
				foreach (BaseItem bagItem in temp)
				{
					Item itemTemp1 = bagItem as Item;
					Item itemTemp2 = item as Item;
					if (itemTemp1.QUALITY > itemTemp2.QUALITY)
					{
						showType = 1;
						break;
					}
				}
			}
			else//没装备
			{
				if (temp.Count > 0)
				{
					showType = 1;
				}
			}

			if (showType == 1)
			{
				break;
			}

			j++;
		}
		// Result 1 uses the Main_XiangShang sprite, result 2 uses Main_XiangShang2, and 0 hides
		// the arrow.
		if (showType == 1)
		{
			equipArrow.gameObject.SetActive(true);
			equipArrow.spriteName = "Main_XiangShang";
		}
		else if (showType == 2)
		{
			equipArrow.gameObject.SetActive(true);
			equipArrow.spriteName = "Main_XiangShang2";
		}
		else
		{
			equipArrow.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Card slots are EquipItems[6] to [9]. equipNum is the highest unlocked slot index plus 1. For
	/// example, unlock levels of 1, 10, 20 and 30 give 2 at level 15. The result is true when fewer
	/// cards are equipped than equipNum and some card in the card bag has haveCard set.
	/// </summary>
	public bool IsHaveCardCouldEquip()
	{
		int equipNum = 0;
		int cardNum = 0;
		for(int i = 0; i < 4; i++)
		{
			if(Player.Instance.LEVEL >= PlayerStaticParam.CardUnLockLevel[i])
			{
				equipNum = i + 1;
			}
		}
		for(int i = 6; i < 10; i++)
		{
			Card item = Player.Instance.EquipItems[i] as Card;
			if(item != null)
			{
				cardNum++;
			}
		}
		List<BaseItem> items = Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_CARD);
		List<BaseItem> temp = items.FindAll (delegate (BaseItem x) {
			return x.itemSaveInfo.haveCard == true;
		});

		if(cardNum < equipNum && temp.Count > 0)
		{
			return true;
		}
		return false;
	}

	public void SetNewEmailFlagShow()
	{
		newEmailFlag.SetActive(true);
	}

	public void SetNewEmailFlagHide()
	{
		newEmailFlag.SetActive(false);
	}

	/// <summary>
	/// The compose badge cannot appear before MainProgerss 5, whatever the caller found.
	/// </summary>
	public void SetNewComposeFlagShow()
	{
		if(Player.Instance == null || Player.Instance.MainProgerss < 5)
		{
			return;
		}
		
		newComposeFlag.SetActive(true);
	}
	
	public void SetNewComposeFlagHide()
	{
		newComposeFlag.SetActive(false);
	}

	public void SetNewLuckyDrawFlagShow()
	{
		newLuckyDrawFlag.SetActive(true);
	}
	
	public void SetNewLuckyDrawFlagHide()
	{
		newLuckyDrawFlag.SetActive(false);
	}
	
	public void SetNewCampaignFlagShow()
	{
		newCampaignFlag.SetActive(true);
	}
	
	public void SetNewCampaignFlagHide()
	{
		newCampaignFlag.SetActive(false);
	}

	public void SetGetAwardFlagShow()
	{
		canGetSceneAward.SetActive(true);
	}
	
	public void SetGetAwardFlagHide()
	{
		canGetSceneAward.SetActive(false);
	}

	public void SetNewActiveFlagShow()
	{
		newActiveFlag.SetActive(true);
	}
	
	public void SetNewActiveFlagHide()
	{
		newActiveFlag.SetActive(false);
	}
	
	public void SetNewFriendFlagShow()
	{
		newFriendFlag.SetActive(true);
	}
	
	public void SetNewFriendFlagHide()
	{
		newFriendFlag.SetActive(false);
	}

	public void SetNewFriendInfoFlagShow()
	{
		newFriendInfoFlag.SetActive(true);
	}
	
	public void SetNewFriendInfoFlagHide()
	{
		newFriendInfoFlag.SetActive(false);
	}
	
	public void SetNewPlayerFlagShow()
	{
	}
	
	public void SetNewPlayerFlagHide()
	{
		newPlayerFlag.SetActive(false);
	}
	
	public void SetNewCardFlagShow()
	{
		newCardFlag.SetActive(true);
	}
	
	public void SetNewCardFlagHide()
	{
		newCardFlag.SetActive(false);
	}

	public void SetNewBoonActiveFlagShow()
	{
		newBoonActiveFlag.SetActive(true);
	}
	
	public void SetNewBoonActiveFlagHide()
	{
		newBoonActiveFlag.SetActive(false);
	}	

	public void SetNewBoonShopFlagShow()
	{
		newBoonShopFlag.SetActive(true);
	}
	
	public void SetNewBoonShopFlagHide()
	{
		newBoonShopFlag.SetActive(false);
	}
	
	public void SetNewFinishTaskFlagShow()
	{
		newFinishTaskFlag.SetActive(true);
	}
	
	public void SetNewFinishTaskFlagHide()
	{
		newFinishTaskFlag.SetActive(false);
	}

	public void SetNewPraiseFlagShow()
	{
		newPraiseFlag.SetActive(true);
	}
	
	public void SetNewPraiseFlagHide()
	{
		newPraiseFlag.SetActive(false);
	}


	public void SetNewPayAwardFlagShow()
	{
		newPayAwardFlag.SetActive(true);
	}
	
	public void SetNewPayAwardFlagHide()
	{
		newPayAwardFlag.SetActive(false);
	}
	
	public void SetTurnTableFlagShow()
	{
		turnTableFlag.SetActive(true);
	}
	
	public void SetTurnTableFlagHide()
	{
		turnTableFlag.SetActive(false);
	}

	public void SetNewArmyFlagShow()
	{
		newArmyFlag.SetActive(true);
	}

	public void SetNewArmyFlagHide()
	{
		newArmyFlag.SetActive(false);
	}

	public void SetNewChatPlay()
	{
		newChatFlag.SetActive(true);
	}

	public void SetNewChatStop()
	{
		newChatFlag.SetActive(false);
	}

	public void SetHolidayFlagShow()
	{
		holidayFlag.SetActive(true);
	}
	
	public void SetHolidayFlagHide()
	{
		holidayFlag.SetActive(false);
	}

	/// <summary>
	/// Gated by the BOUNTYTASKPANEL switch and bountyLimitLevel, with notice 81371.
	/// BountyTaskPanel.Instance must exist, because it is used without a check.
	/// </summary>
	public void ShowBountyTaskPanel()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.BOUNTYTASKPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		if(Player.Instance.LEVEL < GameConfigManager.gameConfig.bountyLimitLevel)
		{
			NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81371), GameConfigManager.gameConfig.bountyLimitLevel), 0);
			return;
		}
		
		HideAllWindow();
		BountyTaskPanel.Instance.Show();
	}
	
	/// <summary>
	/// Unlike most Hide methods here, this one does not return to ShowMain.
	/// </summary>
	public void HideBountyTaskPanel()
	{
		BountyTaskPanel.Instance.Hide();
	}

	public void ShowRankingListMainPanel()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.RANKINGLISTMAINPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		// A null Player.Instance also takes the notice path here, so the panel opens only for a
		// known player at rankingListLimitLevel or above.
		if(Player.Instance == null || Player.Instance.LEVEL < GameConfigManager.gameConfig.rankingListLimitLevel)
		{
			NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876), GameConfigManager.gameConfig.rankingListLimitLevel), 0);
			return;
		}
		
		HideAllWindow();
		if(null != RankingListMainPanel.Instance)
		{
			RankingListMainPanel.Instance.Show ();
		}
	}
	public void HideRankingListMainPanel()
	{
		if(RankingListMainPanel.Instance)
		{
			RankingListMainPanel.Instance.Hide();
		}
		ShowMain();
	}

	#region 引导中的ui虚幻特效
	/// <summary>
	/// Lights every assigned guide effect; HideMainEffect below turns them all off.
	/// </summary>
	public void ShowMainEffect()
	{
		for(int i = 0; i < mainEffect.Length; i++)
		{
			if(mainEffect[i] != null)
			{
				mainEffect[i].SetActive(true);
			}
		}
	}

	public void HideMainEffect()
	{
		for(int i = 0; i < mainEffect.Length; i++)
		{
			if(mainEffect[i] != null)
			{
				mainEffect[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Indexes at or past the array length are ignored, and so are unassigned entries.
	/// </summary>
	public void ShowMainEffect(int index)
	{
		if(index < mainEffect.Length && mainEffect[index] != null)
		{
			mainEffect[index].SetActive(true);
		}
	}
	#endregion

	public void SetClickObj(GameObject obj)
	{
		clickObj = obj;
	}

	/// <summary>
	/// Falls back to this panel's own gameObject while no object has been set, so callers always
	/// get a non-null result.
	/// </summary>
	public GameObject GetClickObj()
	{
		if(clickObj == null)
		{
			return gameObject;
		}
		return clickObj;
	}

	public void PlayRandTalk()
	{
	}

	public void StopTalk()
	{
	}

	/// <summary>
	/// One show and hide pair per index from 0 to 5, each toggling a single mainButtonsLight entry.
	/// </summary>
	public void ShowLightTexture0()
	{
		mainButtonsLight[0].SetActive(true);
	}

	public void HideLightTexture0()
	{
		mainButtonsLight[0].SetActive(false);
	}

	public void ShowLightTexture1()
	{
		mainButtonsLight[1].SetActive(true);
	}
	
	public void HideLightTexture1()
	{
		mainButtonsLight[1].SetActive(false);
	}
	
	public void ShowLightTexture2()
	{
		mainButtonsLight[2].SetActive(true);
	}
	
	public void HideLightTexture2()
	{
		mainButtonsLight[2].SetActive(false);
	}

	public void ShowLightTexture3()
	{
		mainButtonsLight[3].SetActive(true);
	}
	
	public void HideLightTexture3()
	{
		mainButtonsLight[3].SetActive(false);
	}

	public void ShowLightTexture4()
	{
		mainButtonsLight[4].SetActive(true);
	}
	
	public void HideLightTexture4()
	{
		mainButtonsLight[4].SetActive(false);
	}
	
	public void ShowLightTexture5()
	{
		mainButtonsLight[5].SetActive(true);
	}
	
	public void HideLightTexture5()
	{
		mainButtonsLight[5].SetActive(false);
	}

	//是否可以吃包子 0 不在时间内 1 可以吃包子 -1 不可以吃包子
	public int IsCouldEat()
	{
		// Two server-time windows: hours 12–13 and 18–19. In the first, eatbunsflag must be 0; in
		// the second it may be 0 or 1. Examples: 18:30 with flag 1 returns 1, 13:00 with flag 1
		// returns -1, and 15:00 returns 0.
		if(ServersTimeManage.Instance.GetCurServersTime().Hour >= 12)
		{
			if(ServersTimeManage.Instance.GetCurServersTime().Hour < 14)
			{
				if(Player.Instance.PLAYERSAVEINFO.eatbunsflag == 0)
				{
					return 1;
				}
				else
				{
					return -1;
				}
			}
		}

		if(ServersTimeManage.Instance.GetCurServersTime().Hour >= 18)
		{
			if(ServersTimeManage.Instance.GetCurServersTime().Hour < 20)
			{
				if(Player.Instance.PLAYERSAVEINFO.eatbunsflag <= 1)
				{
					return 1;
				}
				else
				{
					return -1;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Checks card slots 6 to 9 and returns true for the first card that is marked equipped and can
	/// be fed. Empty slots are skipped.
	/// </summary>
	public bool IsHaveFeedCard(bool IsGuide = false)
	{
		for(int i = 6; i < 10; i++)
		{
			Card card = Player.Instance.EquipItems[i] as Card;
			if(card == null)
			{
				continue;
			}
			
			if(IsCardCouldFeed(card, IsGuide) && card.isEquip == true)
			{
				return true;
			}
		}
		
		return false;
	}
	/// <summary>
	/// Below openCardFeedLevel the result is false. In guide mode, the level alone is enough.
	/// Otherwise the shared train stuff must reach trainSoulStuffNum together with the card's
	/// StoneNum reaching trainSoulStoneNum, or the stuff alone must reach trainBaseStuffNum.
	/// </summary>
	public bool IsCardCouldFeed(Card cardItem, bool IsGuide = false)
	{
		if(cardItem == null)
		{
			return false;
		}
		
		int baseStuffnum = PanelCommon.GetStuffNum(GameConfigManager.gameConfig.trainStuffID);
		
		if(cardItem.cardLevel >= GameConfigManager.gameConfig.openCardFeedLevel)
		{
			if(IsGuide)
			{
				return true;
			}
			
			if(baseStuffnum >= GameConfigManager.gameConfig.trainSoulStuffNum && cardItem.StoneNum() >= GameConfigManager.gameConfig.trainSoulStoneNum)
			{
				return true;
			}
			if(baseStuffnum >= GameConfigManager.gameConfig.trainBaseStuffNum)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Picks at most one card guide step, in the order add-level, feed, awake, skipping steps
	/// SearchPlayerGuideInfo already reports. A current step value of 32 or less is saved and sent
	/// as LastPlayerGuide, which ShowAuction and OpenCampaignPanel restore after completing their
	/// steps. The new step is then set and sent, and this repeats on every call until the step is
	/// recorded.
	/// </summary>
	public void CardGuide()
	{
		//如果有战姬等级提升
		if(Player.Instance.IsHaveAdvLevelUpCard(true) && !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_CardAddLevel))
		{
			if((int)Player.Instance.NewPlayerGuide <= 32)
			{
				Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
				Messages.LastPlayerGuideMsg reqContent2 = new Messages.LastPlayerGuideMsg();
				reqContent2.guideID = (int)Player.Instance.LastPlayerGuide;
				NetworkManager.Instance.lastPlayerGuid.SendMessage (reqContent2);
			}
			Player.Instance.NewPlayerGuide = GuideStep.Step_CardAddLevel;
			Messages.NewPlayerGuideMsg reqContent3 = new Messages.NewPlayerGuideMsg();
			reqContent3.guideID = (int)Player.Instance.NewPlayerGuide;
			NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent3);
		}
		else if(Instance.IsHaveFeedCard(true) && !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_CardFeed))
		{
			if((int)Player.Instance.NewPlayerGuide <= 32)
			{
				Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
				Messages.LastPlayerGuideMsg reqContent2 = new Messages.LastPlayerGuideMsg();
				reqContent2.guideID = (int)Player.Instance.LastPlayerGuide;
				NetworkManager.Instance.lastPlayerGuid.SendMessage (reqContent2);
			}
			Player.Instance.NewPlayerGuide = GuideStep.Step_CardFeed;
			Messages.NewPlayerGuideMsg reqContent3 = new Messages.NewPlayerGuideMsg();
			reqContent3.guideID = (int)Player.Instance.NewPlayerGuide;
			NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent3); 
		}
		else if(Player.Instance.IsHaveAwakeCard(true) && !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_CardAwake))
		{
			if((int)Player.Instance.NewPlayerGuide <= 32)
			{
				Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
				Messages.LastPlayerGuideMsg reqContent2 = new Messages.LastPlayerGuideMsg();
				reqContent2.guideID = (int)Player.Instance.LastPlayerGuide;
				NetworkManager.Instance.lastPlayerGuid.SendMessage (reqContent2);
			}
			Player.Instance.NewPlayerGuide = GuideStep.Step_CardAwake;
			Messages.NewPlayerGuideMsg reqContent3 = new Messages.NewPlayerGuideMsg();
			reqContent3.guideID = (int)Player.Instance.NewPlayerGuide;
			NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent3);
		}
	}
	
	/// <summary>
	/// Chooses the next feature guide from level thresholds and the steps already recorded.
	/// Prerequisites form a chain: Arena needs only jjcjoinlevel, then Thousand, Siege, Friend,
	/// Bounty, RankingList, Auction, Campaign, Army and Destiny each require the step before. When
	/// more than one qualifies, the if order decides. As in CardGuide, a current step value of 32
	/// or less is saved as LastPlayerGuide first.
	/// </summary>
	public void PlayerGuide()
	{
		if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.bountyLimitLevel && Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_Friend) && !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_Bounty))
		{
			if((int)Player.Instance.NewPlayerGuide <= 32)
			{
				Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
				Messages.LastPlayerGuideMsg reqContent2 = new Messages.LastPlayerGuideMsg();
				reqContent2.guideID = (int)Player.Instance.LastPlayerGuide;
				NetworkManager.Instance.lastPlayerGuid.SendMessage (reqContent2);
			}
			Player.Instance.NewPlayerGuide = GuideStep.Step_Bounty;
			Messages.NewPlayerGuideMsg reqContent3 = new Messages.NewPlayerGuideMsg();
			reqContent3.guideID = (int)Player.Instance.NewPlayerGuide;
			NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent3);
		}
		else if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.openSiegeLevel && Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_Thousand) && !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_Siege))
		{
			if((int)Player.Instance.NewPlayerGuide <= 32)
			{
				Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
				Messages.LastPlayerGuideMsg reqContent2 = new Messages.LastPlayerGuideMsg();
				reqContent2.guideID = (int)Player.Instance.LastPlayerGuide;
				NetworkManager.Instance.lastPlayerGuid.SendMessage (reqContent2);
			}
			Player.Instance.NewPlayerGuide = GuideStep.Step_Siege;
			Messages.NewPlayerGuideMsg reqContent3 = new Messages.NewPlayerGuideMsg();
			reqContent3.guideID = (int)Player.Instance.NewPlayerGuide;
			NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent3);
		}
		else if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.openThousandLevel && Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_Arena) && !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_Thousand))
		{
			if((int)Player.Instance.NewPlayerGuide <= 32)
			{
				Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
				Messages.LastPlayerGuideMsg reqContent2 = new Messages.LastPlayerGuideMsg();
				reqContent2.guideID = (int)Player.Instance.LastPlayerGuide;
				NetworkManager.Instance.lastPlayerGuid.SendMessage (reqContent2);
			}
			Player.Instance.NewPlayerGuide = GuideStep.Step_Thousand;
			Messages.NewPlayerGuideMsg reqContent3 = new Messages.NewPlayerGuideMsg();
			reqContent3.guideID = (int)Player.Instance.NewPlayerGuide;
			NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent3);
		}
		else if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.jjcjoinlevel && !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_Arena))
		{
			if((int)Player.Instance.NewPlayerGuide <= 32)
			{
				Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
				Messages.LastPlayerGuideMsg reqContent2 = new Messages.LastPlayerGuideMsg();
				reqContent2.guideID = (int)Player.Instance.LastPlayerGuide;
				NetworkManager.Instance.lastPlayerGuid.SendMessage (reqContent2);
			}
			Player.Instance.NewPlayerGuide = GuideStep.Step_Arena;
			Messages.NewPlayerGuideMsg reqContent3 = new Messages.NewPlayerGuideMsg();
			reqContent3.guideID = (int)Player.Instance.NewPlayerGuide;
			NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent3);
		}
		else if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.openCampaignLevel && Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_Auction) && !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_Campaign))
		{
			if((int)Player.Instance.NewPlayerGuide <= 32)
			{
				Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
				Messages.LastPlayerGuideMsg reqContent2 = new Messages.LastPlayerGuideMsg();
				reqContent2.guideID = (int)Player.Instance.LastPlayerGuide;
				NetworkManager.Instance.lastPlayerGuid.SendMessage (reqContent2);
			}
			Player.Instance.NewPlayerGuide = GuideStep.Step_Campaign;
			Player.Instance.LastCampaignSceneID = 19999;
			Messages.NewPlayerGuideMsg reqContent3 = new Messages.NewPlayerGuideMsg();
			reqContent3.guideID = (int)Player.Instance.NewPlayerGuide;
			NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent3);
		}
		else if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.openAuctionLevel && Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_RankingList) && !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_Auction))
		{
			if((int)Player.Instance.NewPlayerGuide <= 32)
			{
				Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
				Messages.LastPlayerGuideMsg reqContent2 = new Messages.LastPlayerGuideMsg();
				reqContent2.guideID = (int)Player.Instance.LastPlayerGuide;
				NetworkManager.Instance.lastPlayerGuid.SendMessage (reqContent2);
			}
			Player.Instance.NewPlayerGuide = GuideStep.Step_Auction;
			Messages.NewPlayerGuideMsg reqContent3 = new Messages.NewPlayerGuideMsg();
			reqContent3.guideID = (int)Player.Instance.NewPlayerGuide;
			NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent3);
		}
		else if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.rankingListLimitLevel && Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_Bounty) && !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_RankingList))
		{
			if((int)Player.Instance.NewPlayerGuide <= 32)
			{
				Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
				Messages.LastPlayerGuideMsg reqContent2 = new Messages.LastPlayerGuideMsg();
				reqContent2.guideID = (int)Player.Instance.LastPlayerGuide;
				NetworkManager.Instance.lastPlayerGuid.SendMessage (reqContent2);
			}
			Player.Instance.NewPlayerGuide = GuideStep.Step_RankingList;
			Messages.NewPlayerGuideMsg reqContent3 = new Messages.NewPlayerGuideMsg();
			reqContent3.guideID = (int)Player.Instance.NewPlayerGuide;
			NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent3);
		}
		else if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.destiny_open_level && Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_Army) && !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_Destiny))
		{
			if((int)Player.Instance.NewPlayerGuide <= 32)
			{
				Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
				Messages.LastPlayerGuideMsg reqContent2 = new Messages.LastPlayerGuideMsg();
				reqContent2.guideID = (int)Player.Instance.LastPlayerGuide;
				NetworkManager.Instance.lastPlayerGuid.SendMessage (reqContent2);
			}
			Player.Instance.NewPlayerGuide = GuideStep.Step_Destiny;
			Messages.NewPlayerGuideMsg reqContent3 = new Messages.NewPlayerGuideMsg();
			reqContent3.guideID = (int)Player.Instance.NewPlayerGuide;
			NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent3);
		}
		else if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.army_open_level && Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_Campaign) && !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_Army))
		{
			if((int)Player.Instance.NewPlayerGuide <= 32)
			{
				Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
				Messages.LastPlayerGuideMsg reqContent2 = new Messages.LastPlayerGuideMsg();
				reqContent2.guideID = (int)Player.Instance.LastPlayerGuide;
				NetworkManager.Instance.lastPlayerGuid.SendMessage (reqContent2);
			}
			Player.Instance.NewPlayerGuide = GuideStep.Step_Army;
			Messages.NewPlayerGuideMsg reqContent3 = new Messages.NewPlayerGuideMsg();
			reqContent3.guideID = (int)Player.Instance.NewPlayerGuide;
			NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent3);
		}
		else if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.openFriendLevel && Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_Siege) && !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_Friend))
		{
			if((int)Player.Instance.NewPlayerGuide <= 32)
			{
				Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
				Messages.LastPlayerGuideMsg reqContent2 = new Messages.LastPlayerGuideMsg();
				reqContent2.guideID = (int)Player.Instance.LastPlayerGuide;
				NetworkManager.Instance.lastPlayerGuid.SendMessage (reqContent2);
			}
			Player.Instance.NewPlayerGuide = GuideStep.Step_Friend;
			Messages.NewPlayerGuideMsg reqContent3 = new Messages.NewPlayerGuideMsg();
			reqContent3.guideID = (int)Player.Instance.NewPlayerGuide;
			NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent3);
		}
		else if(Player.Instance.PLAYERSAVEINFO.lkkitousenProcess >= 100 && !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_LKKFreeRefresh) && Player.Instance.PLAYERSAVEINFO.lkkitousenRefreshCount == 0)
		{
			if((int)Player.Instance.NewPlayerGuide <= 32)
			{
				Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
				Messages.LastPlayerGuideMsg reqContent2 = new Messages.LastPlayerGuideMsg();
				reqContent2.guideID = (int)Player.Instance.LastPlayerGuide;
				NetworkManager.Instance.lastPlayerGuid.SendMessage (reqContent2);
			}
			Player.Instance.NewPlayerGuide = GuideStep.Step_LKKFreeRefresh;
			Messages.NewPlayerGuideMsg reqContent3 = new Messages.NewPlayerGuideMsg();
			reqContent3.guideID = (int)Player.Instance.NewPlayerGuide;
			NetworkManager.Instance.newPlayerGuid.SendMessage (reqContent3);
		}
	}

	/// <summary>
	/// Daily scenes 1 to 4. Any scene with data, a level at or above its normalNL, a hit day, and
	/// an unfinished task makes the result true.
	/// </summary>
	public bool CanDailyScene()
	{
		for(int i = 0; i < 4; i++)
		{
			DailySceneData data = DataTableManager.Instance.GetDailySceneDataByID(i + 1);
			if(data != null && Player.Instance.LEVEL >= data.normalNL && Player.Instance.DailyHitDayByID(i + 1) == true && Player.Instance.GetDailyTaskState(i + 1) == false)
			{
				return true;
			}
		}
		return false;
	}	

	/// <summary>
	/// The army panel openers only delegate to ShowPanel with HideAllWindow as the hide callback,
	/// and apply no gate.
	/// </summary>
	public void ShowArmyMemberManagePanel()
	{
		if(ShowPanel.Inst) 
		{
			ShowPanel.Inst.SetHideFunc(HideAllWindow, true);
			ShowPanel.Inst.ShowArmyMemberManagePanel();
		}
	}

	public void ShowArmyWarPanel()
	{
		if(ShowPanel.Inst) 
		{
			ShowPanel.Inst.SetHideFunc(HideAllWindow, true);
			ShowPanel.Inst.ShowArmyWarPanel();
		}
	}

	public void ShowArmyMainPanel()
	{
		if(ShowPanel.Inst) 
		{
			ShowPanel.Inst.SetHideFunc(HideAllWindow, true);
			ShowPanel.Inst.ShowArmyMainPanel();
		}
	}

	/// <summary>
	/// Gated by the CROSSPKPANEL switch; hiding is delegated through SetHideFunc.
	/// </summary>
	public void ShowCrossPKPanel()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.CROSSPKPANEL);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}
		
		if(ShowPanel.Inst) 
		{
			ShowPanel.Inst.SetHideFunc(HideAllWindow, true);
			ShowPanel.Inst.ShowCrossPkPanel();
		}
	}

	/// <summary>
	/// An armyId of "0" always hides the army badge. Otherwise any pending war, request, sacrifice,
	/// accept list entry, war award or army shop offer lights it.
	/// </summary>
	public void UpdateArmyFlag()
	{
		if(Player.Instance.PLAYERSAVEINFO.armyinfo.armyId != "0")
		{
			if(Player.Instance.CanArmyWar() ||
				Player.Instance.IsArmyHaveRequestInfo() ||
				Player.Instance.IsSacrifice() || Player.Instance.PPTL.acceptMemberinfo.Count > 0 ||
				Player.Instance.IsCanGetArmyWarAward() ||
				Player.Instance.IsCanArmyDiscountShop() ||
				Player.Instance.IsCanArmyForeverShop() ||
				Player.Instance.IsCanArmyForeverFashionShop())
			{
				SetNewArmyFlagShow();
			}
			else
			{
				SetNewArmyFlagHide();
			}
		}
		else
		{
			SetNewArmyFlagHide();
		}
	}

	public void ShowBeginThirtyPanel()
	{
		HideAllWindow();
		if(ShowPanel.Inst) {
			ShowPanel.Inst.ShowBeginThirtyPanel();
		}
	}

	/// <summary>
	/// The badge shows only while the beginning-thirty award has been bought and the first pay gift
	/// has not yet been taken.
	/// </summary>
	public void UpdateBeginThirtyFlag()
	{
		if(Player.Instance.IsBuyBegingThirtyAward())
		{
			if(Player.Instance.HaveGetFirstpaygift())
			{
				Instance.beginThirtyFlag.SetActive(false);
			}
			else
			{
				Instance.beginThirtyFlag.SetActive(true);
			}
		}
		else
		{
			Instance.beginThirtyFlag.SetActive(false);
		}
	}

	/// <summary>
	/// Maze state 0 shows notice 80132, state 1 requests panel info, and state 2 requests the
	/// ranking. Any other value is only logged. Opening the panel is left to OpenSurprisePanel.
	/// </summary>
	public void ShowSurpriseOfMazePanel()
	{
		bool IsOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.SurpriseOfMazePanel);
		if(!IsOpen)
		{
			PanelManage.Instance.panelState(IsOpen);
			return;
		}


		if(Player.Instance.GetSurpriseOfMazeState() == 0)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80132), 0);
		}
		else if(Player.Instance.GetSurpriseOfMazeState() == 1)
		{
			Player.Instance.RequestSOMPanelInfo();
		}
		else if(Player.Instance.GetSurpriseOfMazeState() == 2)
		{
			Player.Instance.RequestSOMPanelRank();
		}
		else
		{
			Debug.Log("打开幻境探宝界面错误! state:" + Player.Instance.GetSurpriseOfMazeState());
		}
	}

	/// <summary>
	/// Hides all windows, then passes every argument unchanged to ShowPanel's maze panel.
	/// </summary>
	public void OpenSurprisePanel(int type, int point, int round, int position, List<SurpriseMazeOneToFiveRoleInfo> endShowRank)
	{
		HideAllWindow();

		ShowPanel.Inst.ShowSurpriseOfMazePanel(type, point, round, position, endShowRank);
	}

	/// <summary>
	/// In state 1, unused free rolls light the badge immediately. Otherwise any non-zero state
	/// falls back to the two award checks. Example: 3 free rolls with 3 used leaves 0, so the award
	/// checks decide.
	/// </summary>
	public void UpdateSOMFlag()
	{
		if(Player.Instance.GetSurpriseOfMazeState() != 0)
		{
			if(Player.Instance.GetSurpriseOfMazeState() == 1)
			{
				long useTimes = Player.Instance.GetdailyLimitTimes("rollsurpriseMazenumFree");
				long leftTimes = GameConfigManager.gameConfig.surpriseMaze_roll_gold_freeTime - useTimes;
				if(leftTimes > 0)
				{
					surpriseOfMazeFlag.SetActive(true);
					return;
				}
			}
			
			if(Player.Instance.CanGetSOMPAward() || Player.Instance.CanGetSOMRAward())
			{
				surpriseOfMazeFlag.SetActive(true);
			}
			else
			{
				surpriseOfMazeFlag.SetActive(false);
			}
		}
		else
		{
			surpriseOfMazeFlag.SetActive(false);
		}
	}

	public void ShowRedBagPanel()
	{
		if(ShowPanel.Inst) 
		{
			ShowPanel.Inst.SetHideFunc(HideAllWindow, true);
			ShowPanel.Inst.ShowRedBagPanel();
		}
	}

	/// <summary>
	/// Remaining packet counts come from daily limits, but RedBagPanel's own counters replace them
	/// when that panel exists. In state 1, the badge shows when packetPoint covers the lucky cost
	/// with normal packets left, or the luxury cost with luxury packets left. Example: 30 points,
	/// lucky cost 20 with no normal packets left, luxury cost 50 gives a hidden badge.
	/// </summary>
	public void UpdateRedPacketFlag()
	{
		int costPointLucky = GameConfigManager.gameConfig.redpacket_lucky_cost;
		int costPointLuxury = GameConfigManager.gameConfig.redpacket_luxury_cost;

		long normalMaxLeftNum = GameConfigManager.gameConfig.redpacket_num_max - Player.Instance.GetdailyLimitTimes("dailyRedPacket");
		long luxuryMaxLeftNum = GameConfigManager.gameConfig.redpacket_luxurynum_max - Player.Instance.GetdailyLimitTimes("dailyLuxuryPacket");

		if(RedBagPanel.Instance)
		{
			normalMaxLeftNum = RedBagPanel.Instance.leftNormalPacketNum;
			luxuryMaxLeftNum = RedBagPanel.Instance.leftLuxuryPacketNum;
		}

		if(Player.Instance.PPTL.GetRedPacketState() == 1)
		{
			if(Player.Instance.PPTL.packetPoint >= costPointLucky && normalMaxLeftNum > 0)
			{
				redPacketFlag.SetActive(true);
			}
			else if(Player.Instance.PPTL.packetPoint >= costPointLuxury && luxuryMaxLeftNum > 0)
			{
				redPacketFlag.SetActive(true);
			}
			else
			{
				redPacketFlag.SetActive(false);
			}
		}
		else
		{
			redPacketFlag.SetActive(false);
		}
	}
	
	public void ShowHolidayPanel()
	{
		HideAllWindow();
		if(ShowPanel.Inst) {
			ShowPanel.Inst.ShowHolidayActivePanel();
		}
	}
	
	/// <summary>
	/// Hides everything and opens HolidayActivePanel on the given page. OpenPanel routes both
	/// holiday types here with HolidayWelfare.
	/// </summary>
	public void ShowHolidayActivePanelByType(HOLIDAYACTIVETYPE type)
	{
		HideAllWindow();
		if(HolidayActivePanel.Instance)
		{
			HolidayActivePanel.Instance.ShowPanelByType(type);
		}
	}
	
	public void HideHolidayActivePanel()
	{
		if(HolidayActivePanel.Instance)
		{
			HolidayActivePanel.Instance.Hide();
		}
	}
	/// <summary>
	/// Gated by openLkkBossLevel with notice 81372. Unlike several other gates, it returns even
	/// when NoticePanel is missing.
	/// </summary>
	public void ShowOneChallengePanel()
	{
		if(Player.Instance.LEVEL < GameConfigManager.gameConfig.openLkkBossLevel)
		{
			if(NoticePanel.Instance) 
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81372), GameConfigManager.gameConfig.openLkkBossLevel), 0); 
			}
			return ;
		}
		if(ShowPanel.Inst) 
		{
			ShowPanel.Inst.SetHideFunc(HideAllWindow,true);
			ShowPanel.Inst.ShowOneChallengePanel();
		}
	}
}
