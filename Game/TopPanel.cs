/*
 * Drives the top navigation bar: it watches MainMenuPanel.Instance.panelType, maps the current
 * panel to one of the TOPSTAT layouts, and shows the matching bar sections and return button.
 * Update stores the last seen type in lasePanelType and calls ShowPanelType only when that type
 * changes. ShowPanelType runs CloseAllObject, then JudgePanelType, then enables the sections for
 * the chosen layout. Return is the back handler: it switches on the current panel type, hides that
 * panel and its sub panels, and opens the one to go back to. LogicManage.Instance.TempPanelType
 * serves there as a one-shot marker of where the player came from. The rest handles the energy
 * purchase reply, the confirm flow before buying energy, jumps to VIP and pay panels, and the VIP
 * gift flag.
 */
using UnityEngine;
using Messages;

public class TopPanel : PanelCommon
{
	/// <summary>
	/// Static handle to the live bar. Awake replaces it, so the newest TopPanel wins and the older
	/// one's GameObject is destroyed.
	/// </summary>
	public static TopPanel Instance;
	/// <summary>
	/// Return button. ShowPanelType hides it only in the Main layout and shows it in every other
	/// layout.
	/// </summary>
	public GameObject returnBt;
	
	public GameObject nameObject;
	public GameObject zhandouliObject;
	
	public GameObject mainPanel;
	public GameObject equipPanel;
	public GameObject rechargePanel;
	
	
	public GameObject caseButton;//背包按钮
	public GameObject topCollider;

	/// <summary>
	/// Marker shown by UpdateButtonState when at least one VIP gift up to the player's level is
	/// still unclaimed.
	/// </summary>
	public GameObject haveVIPDrawFlag;

	public GameObject ZDLChange;//战斗力改变特效
	public GameObject MoneyChange;//钻石变化
	public GameObject GoldChange;//金币变化
	public GameObject SilverChange;//银币变化
	public GameObject EnergyChange;//体力变化

	/// <summary>
	/// Panel type seen on the last check. Update compares it with MainMenuPanel's current type so
	/// the layout is rebuilt only on a change, not every frame.
	/// </summary>
	private PANELTYPE lasePanelType;
	/// <summary>
	/// Current layout, set only by JudgePanelType and read by ShowPanelType. It is hidden in the
	/// inspector because it is derived at run time.
	/// </summary>
	[HideInInspector] public TOPSTAT  topstat ;


	void Awake ()
	{
		// A second TopPanel destroys the earlier instance's whole GameObject rather than itself,
		// so the bar loaded most recently stays.
		if (Instance != null)
		{
			DestroyObject(Instance.gameObject);;
		}
		Instance = this;

		// The collider and all change effects start off. CantUse and DoUse toggle the collider
		// later.
		topCollider.SetActive(false);
		ZDLChange.SetActive(false);
		MoneyChange.SetActive(false);
		GoldChange.SetActive(false);
		SilverChange.SetActive(false);
		EnergyChange.SetActive(false);
		
		// Default layout until Start or Update derives the real one from MainMenuPanel.
		topstat = TOPSTAT.Main;
	}
	void Start(){
		// Registers the energy purchase reply handler. It is assigned rather than added, so any
		// earlier handler on buyEnergyNum is replaced.
		NetworkManager.Instance.buyEnergyNum.OnTRCallBack = OnBuyEnergyNumReply;


        // MainMenuPanel may not exist yet. In that case the first layout is built later by Update,
        // once the instance appears with a type that differs from lasePanelType.
        if (MainMenuPanel.Instance != null)
        {
            lasePanelType = MainMenuPanel.Instance.panelType;
            ShowPanelType();
        }
        // The bar is shown whether or not a layout could be derived.
        Show();
	}

	//把导航条的所有item隐藏，用于切换页面显示
	public void CloseAllObject()
	{
		nameObject.SetActive(false);
		zhandouliObject.SetActive(false);

		mainPanel.SetActive(false);
		equipPanel.SetActive(false);
		rechargePanel.SetActive(false);
	}

    /// <summary>
    /// Rebuilds the bar for lasePanelType. Clearing all sections first is needed because each
    /// branch only turns sections on. Without it, sections from the previous layout would stay
    /// visible.
    /// </summary>
    public void ShowPanelType()
    {
        CloseAllObject();
        // Must run after CloseAllObject and before the branches, because it sets topstat from
        // lasePanelType.
        JudgePanelType();
        //面板变化显示不同的topPanel
        if (topstat == TOPSTAT.Main)
        {
            // Main layout: no return button; the main section and the name are shown.
            returnBt.SetActive(false);
            mainPanel.SetActive(true);
            nameObject.SetActive(true);
        }
        else if (topstat == TOPSTAT.Equip)
        {
            // Equip layout: return button, equip section, and zhandouliObject in place of the
            // name.
            returnBt.SetActive(true);
            equipPanel.SetActive(true);
            zhandouliObject.SetActive(true);
        }
        else if (topstat == TOPSTAT.Scene)
        {
            // Scene layout reuses the equip section but shows the name instead of zhandouliObject.
            returnBt.SetActive(true);
            equipPanel.SetActive(true);
            nameObject.SetActive(true);
        }
        else
        {
            // Reached for TOPSTAT.Luckydraw and any other value: return button, recharge section
            // and name. For example, PayPanel maps to Luckydraw in JudgePanelType and so lands
            // here.
            returnBt.SetActive(true);
            rechargePanel.SetActive(true);
            nameObject.SetActive(true);
        }
    }

    //判断panel状态，进行Top的判斷
    public void JudgePanelType()
    {
        // Helper groups that feed the branch tests below. rechargeFlag panels end up in the
        // Luckydraw layout.
        bool rechargeFlag = (lasePanelType == PANELTYPE.FirstRechargePanel
            || lasePanelType == PANELTYPE.UnparalleledLvbuPanel
            || lasePanelType == PANELTYPE.BuyGoldSingleAwardPanel
            || lasePanelType == PANELTYPE.BuyGoldAccumulateAwardPanel);

        // otherFlag and armyFlag panels are added to the Equip layout list.
        bool otherFlag = lasePanelType == PANELTYPE.Arena
            || lasePanelType == PANELTYPE.CampaiginPanel
            || lasePanelType == PANELTYPE.SIEGE
            || lasePanelType == PANELTYPE.OneVSThousandPanel
            || lasePanelType == PANELTYPE.BountyTaskPanel
            || lasePanelType == PANELTYPE.GrabGrainPanel
            || lasePanelType == PANELTYPE.GrabGrainRevengePanel
            || lasePanelType == PANELTYPE.ArenaExchange
            || lasePanelType == PANELTYPE.AnyExchangePanel
            || lasePanelType == PANELTYPE.ROBBERY
            || lasePanelType == PANELTYPE.BossHuntingPanel
            || lasePanelType == PANELTYPE.CrossRankPanel
            || lasePanelType == PANELTYPE.VieweaponPanel;

        bool armyFlag = lasePanelType == PANELTYPE.ArmyMainPanel
            || lasePanelType == PANELTYPE.ArmyShopPanel
            || lasePanelType == PANELTYPE.ArmyHeavenPanel
            || lasePanelType == PANELTYPE.ArmyMemberManagePanel
            || lasePanelType == PANELTYPE.JoinTeamPanel;


        // The tests run in order and the first match wins. The MAIN and FriendPanel types are the
        // only ones that give the Main layout.
        if (lasePanelType == PANELTYPE.MAIN || lasePanelType == PANELTYPE.FriendPanel)
        {
            topstat = TOPSTAT.Main;
        }

        else if (lasePanelType == PANELTYPE.PLAYER || lasePanelType == PANELTYPE.CARD
            || lasePanelType == PANELTYPE.ACTIVITY
            || lasePanelType == PANELTYPE.BAG
            || lasePanelType == PANELTYPE.FashionEquipPanel
            || lasePanelType == PANELTYPE.DestinyPanel
            || otherFlag
            || armyFlag
            || lasePanelType == PANELTYPE.DailyTaskPanel
            || lasePanelType == PANELTYPE.CrossPKPanel
            || lasePanelType == PANELTYPE.CrossPKSearchPanel
            || lasePanelType == PANELTYPE.GodWeaponPanel
            || lasePanelType == PANELTYPE.ActiveGodWeaponPanel
            )
        {
            // For example, Arena is in otherFlag, so it gets the Equip layout: return button,
            // equip section and zhandouliObject.
            topstat = TOPSTAT.Equip;
        }
        else if (lasePanelType == PANELTYPE.LuckyDraw || lasePanelType == PANELTYPE.LuckyDrawResult
            || lasePanelType == PANELTYPE.EquipCompose || lasePanelType == PANELTYPE.EMAILPANEL
            || lasePanelType == PANELTYPE.PayPanel || lasePanelType == PANELTYPE.AuctionPanel
            || lasePanelType == PANELTYPE.MyAuctionPanel
            || rechargeFlag
            || lasePanelType == PANELTYPE.BeginThirtyPanel
            || lasePanelType == PANELTYPE.MultiServerPurchasePanel
            || lasePanelType == PANELTYPE.RedBagPanel
            || lasePanelType == PANELTYPE.HolidayWelfare
            )
        {
            // Draw, mail, pay, auction and the recharge-type panels share the layout with the
            // recharge section.
            topstat = TOPSTAT.Luckydraw;
        }
        else
        {
            // Any type not listed above, for example ScenePanel or SHOP, falls through to the
            // Scene layout.
            topstat = TOPSTAT.Scene;
        }
		
    }
    /// <summary>
    /// Polls once per frame. A change of MainMenuPanel's panelType made anywhere, including the
    /// direct assignment in Return for SISEGEEXCHAGE, is picked up here on the next frame.
    /// </summary>
    void Update()
    {
        if (MainMenuPanel.Instance != null && lasePanelType != MainMenuPanel.Instance.panelType)
        {
            lasePanelType = MainMenuPanel.Instance.panelType;
            ShowPanelType();
        }
    }

    /// <summary>
    /// Back-button handler. It does nothing without MainMenuPanel. Each case decides the
    /// destination from the panel type that is current when it is pressed. The bar itself then
    /// refreshes through Update once the type changes.
    /// </summary>
    public void Return()
    {
        //处理二级菜单关闭，同时关闭二级内面板
        if (MainMenuPanel.Instance == null)
        {
            return;
        }
        switch (MainMenuPanel.Instance.panelType)
        {
            // Closes each equipment sub panel that exists before returning to main, so none stays
            // open over the main screen.
            case PANELTYPE.PLAYER:
                if (ChangeEquipPanel.Instance)
                {
                    ChangeEquipPanel.Instance.Hide();
                }
                if (EquipInfoPanel.Instance)
                {
                    EquipInfoPanel.Instance.Hide();
                }
                if (EquipIntensifyPanel.Instance)
                {
                    EquipIntensifyPanel.Instance.Hide();
                }
                if (EquipRefineInfoPanel.Instance)
                {
                    EquipRefineInfoPanel.Instance.Hide();
                }
                if (TipsPanel.Instance)
                {
                    TipsPanel.Instance.Hide();
                }
                MainMenuPanel.Instance.ShowMain();
                break;

            // These panels have no extra state to clean up and go straight back to main.
            case PANELTYPE.CARD:
            case PANELTYPE.SHOP:
            case PANELTYPE.LuckyDraw:
            case PANELTYPE.OTHER: //没有导航条返回主界面按钮，再次添加，置换导航条的设计
                MainMenuPanel.Instance.ShowMain();
                break;

            case PANELTYPE.BAG:
                // TempPanelType equal to CARD means the bag was opened from the card panel, so
                // back returns there. The marker is then reset to OTHER so the next back press
                // takes the normal route.
                if (LogicManage.Instance.TempPanelType == PANELTYPE.CARD)
                {
                    BagPanel.Instance.Hide();
                    ShowPanel.Inst.ShowCardPanel();
                    LogicManage.Instance.TempPanelType = PANELTYPE.OTHER;
                }
                else
                {
                    MainMenuPanel.Instance.ShowMain();
                }
                break;

            // A non-zero selectCompseType is cleared on leaving, so the compose panel starts with
            // no selection next time.
            case PANELTYPE.EquipCompose:
                if (LogicManage.Instance.selectCompseType != 0)
                {
                    LogicManage.Instance.selectCompseType = 0;
                }
                MainMenuPanel.Instance.ShowMain();
                break;

            case PANELTYPE.Arena:
                // The arena's Hide is handed to ShowPanel before the next panel is shown, so
                // ShowPanel can close the arena as part of that switch.
                ShowPanel.Inst.SetHideFunc(ArenaPanel.Instance.Hide);
                if (LogicManage.Instance.TempPanelType == PANELTYPE.CARD)
                {
                    ShowPanel.Inst.ShowCardPanel();
                    LogicManage.Instance.TempPanelType = PANELTYPE.OTHER;
                }
                else if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowActivityPanel();
                }
                break;

            case PANELTYPE.VIPPanel:
            case PANELTYPE.AuctionPanel:
                MainMenuPanel.Instance.ShowMain();
                break;

            case PANELTYPE.MyAuctionPanel:
                MainMenuPanel.Instance.ShowAuction();
                break;
            // Exchange screens go back to the screen they belong to rather than to main.
            case PANELTYPE.ArenaExchange:
                MainMenuPanel.Instance.ShowArena();
                break;
            // Card info returns to whichever screen opened it, recorded in CardInfoPanel.oldPanel.
            case PANELTYPE.CARDINFO:
                if (CardInfoPanel.Instance.oldPanel == PANELTYPE.CARD)
                {
                    CardInfoPanel.Instance.ReturnCardPanel();
                }
                else
                {
                    CardInfoPanel.Instance.ReturnCardAppreciatePanel();
                }
                break;
            case PANELTYPE.Setting:
                if (SettingPanel.Instance)
                {
                    SettingPanel.Instance.ShowMainWindow();
                }
                break;

            case PANELTYPE.ACTIVITY:
                MainMenuPanel.Instance.HideActivity();
                break;

            case PANELTYPE.OneVSThousandPanel:
                OneVSThousandPanel.Instance.Hide();
                if (LogicManage.Instance.TempPanelType == PANELTYPE.EquipCompose)
                {
                    if (ShowPanel.Inst)
                    {
                        ShowPanel.Inst.ShowEquipComposePanel();
                    }
                    LogicManage.Instance.TempPanelType = PANELTYPE.OTHER;
                }
                else if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowActivityPanel();
                }
                break;
            // Only hides the exchange panel and sets the type to SIEGE. No siege panel is shown
            // here; Update then rebuilds the bar for SIEGE.
            case PANELTYPE.SISEGEEXCHAGE:
                if (SiegeExchangePanel.Instance)
                {
                    SiegeExchangePanel.Instance.Hide();
                }
                MainMenuPanel.Instance.panelType = PANELTYPE.SIEGE;
                break;
            case PANELTYPE.EMAILPANEL:
                MainMenuPanel.Instance.HideEmail();
                break;
            // The destination depends on which panel opened the pay panel, stored in
            // BoonActivePanel.oldPanel. In every branch the pay panel is then hidden.
            case PANELTYPE.PayPanel:
                if (BoonActivePanel.Instance.oldPanel == PANELTYPE.VipWelfarePanel)
                {
                    ShowPanel.Inst.ShowVipWelfarePanel();
                }
                else if (BoonActivePanel.Instance.oldPanel == PANELTYPE.MonthcardWelfarePanel)
                {
                    MonthcardWelfarePanel.Instance.ResrefhInfo();
                }
                else if (BoonActivePanel.Instance.oldPanel == PANELTYPE.AuctionPanel)
                {
                    MainMenuPanel.Instance.ShowAuction();
                }
                else
                {
                    MainMenuPanel.Instance.ShowMain();
                }
                MainMenuPanel.Instance.HidePayPanel(MoneyExchangePanel.Instance.oldPanel);
                break;
            case PANELTYPE.TaskPanel:
                MainMenuPanel.Instance.HideTaskPanel();
                break;

            case PANELTYPE.UnparalleledLvbuPanel:
            case PANELTYPE.BuyGoldSingleAwardPanel:
            case PANELTYPE.BuyGoldAccumulateAwardPanel:
                // These purchase-reward panels return to the red bag panel if they were opened
                // from it, otherwise to main.
                if (BoonActivePanel.Instance.oldPanel == PANELTYPE.RedBagPanel)
                {
                    MainMenuPanel.Instance.ShowRedBagPanel();
                }
                else
                {
                    MainMenuPanel.Instance.ShowMain();
                }
                break;
            // The checks run in order: BoonActivePanel.oldPanel being RedBagPanel wins over the
            // TempPanelType marker. The marker is reset only in the branches that use it.
            case PANELTYPE.BoonActivePanel:
                if (BoonActivePanel.Instance.oldPanel == PANELTYPE.RedBagPanel)
                {
                    MainMenuPanel.Instance.ShowRedBagPanel();
                }
                else if (LogicManage.Instance.TempPanelType == PANELTYPE.CARD)
                {
                    BoonActivePanel.Instance.Hide();
                    ShowPanel.Inst.ShowCardPanel();
                    LogicManage.Instance.TempPanelType = PANELTYPE.OTHER;
                }
                else if (LogicManage.Instance.TempPanelType == PANELTYPE.VieweaponPanel)
                {
                    BoonActivePanel.Instance.Hide();
                    ShowPanel.Inst.ShowVieWeaponPanel();
                    LogicManage.Instance.TempPanelType = PANELTYPE.OTHER;
                }
                else
                {
                    MainMenuPanel.Instance.HideBoonActivePanel();
                }
                	
                break;
            case PANELTYPE.BeginningAwardPanel:
                MainMenuPanel.Instance.HideBeginningAward();
                break;
            // The AnyExchangePanel is hidden first. The checks below then reopen the arena, bounty
            // or one-vs-thousand panel according to MainMenuPanel's panelType.
            case PANELTYPE.AnyExchangePanel:
			Debug.Log ("兑换界面返回活动界面界面错乱 TopPanel.Return():MainMenuPanel.panelType == PANELTYPE.AnyExchangePanel");
                if (AnyExchangePanel.Instance)
                {
                    AnyExchangePanel.Instance.Hide();
                }
			if(MainMenuPanel.Instance.panelType == PANELTYPE.OneVSThousandPanel){
				if (null != OneVSThousandPanel.Instance) {
					OneVSThousandPanel.Instance.Show ();
				}
			}else if (MainMenuPanel.Instance.panelType == PANELTYPE.BountyTaskPanel) {
				if (null != BountyTaskPanel.Instance) {
					BountyTaskPanel.Instance.Show ();
				}
			}else if (MainMenuPanel.Instance.panelType == PANELTYPE.Arena) {
                if (null != ArenaPanel.Instance) {
                    ArenaPanel.Instance.Show();
                }
			}
                break;
            // Robbery back navigation is handled entirely by SiegePanel.
            case PANELTYPE.ROBBERY:
                SiegePanel.Instance.ReturnBobbery();
                break;
            case PANELTYPE.SIEGE:
                SiegePanel.Instance.Hide();
                if (LogicManage.Instance.TempPanelType == PANELTYPE.CARD)
                {
                    ShowPanel.Inst.ShowCardPanel();
                    LogicManage.Instance.TempPanelType = PANELTYPE.OTHER;
                }
                else if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowActivityPanel();
                }
                break;
            case PANELTYPE.OterhSiege:
                OtherSiegePanel.Instance.Hide();
                MainMenuPanel.Instance.ShowSiege();
                break;
            case PANELTYPE.BountyTaskPanel:
                BountyTaskPanel.Instance.Hide();
                if (LogicManage.Instance.TempPanelType == PANELTYPE.CARD)
                {
                    ShowPanel.Inst.ShowCardPanel();
                    LogicManage.Instance.TempPanelType = PANELTYPE.OTHER;
                }
                else if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowActivityPanel();
                }
                break;

            case PANELTYPE.GrabGrainPanel:
                GrabGrainPanel.Instance.Hide();
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowActivityPanel();
                }
                break;

            case PANELTYPE.BossHuntingPanel:
                BossHuntingPanel.Instance.Hide();
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowActivityPanel();
                }
                break;

            case PANELTYPE.RankingListMainPanel:
                MainMenuPanel.Instance.HideRankingListMainPanel();
                break;
            case PANELTYPE.FashionEquipPanel:
                MainMenuPanel.Instance.HideFashionEquipPanel();
                MainMenuPanel.Instance.ShowPlayer();
                break;
            case PANELTYPE.DestinyPanel:
                MainMenuPanel.Instance.HideDestinyPanel();
                MainMenuPanel.Instance.ShowPlayer();
                break;

            // Army sub panels below return to the army main panel. The army main panel itself
            // returns to the card panel or to main.
            case PANELTYPE.ArmyMainPanel:
                ArmyMainPanel.Instance.Hide();
                if (LogicManage.Instance.TempPanelType == PANELTYPE.CARD)
                {
                    ShowPanel.Inst.ShowCardPanel();
                    LogicManage.Instance.TempPanelType = PANELTYPE.OTHER;
                }
                else
                {
                    MainMenuPanel.Instance.ShowMain();
                }
                break;

            case PANELTYPE.ArmyHeavenPanel:
                ArmyHeavenPanel.Instance.Hide();
                if (ShowPanel.Inst != null)
                {
                    ShowPanel.Inst.ShowArmyMainPanel();
                }
                break;

            case PANELTYPE.ArmyShopPanel:
                ArmyShopPanel.Instance.Hide();
                if (ShowPanel.Inst != null)
                {
                    ShowPanel.Inst.ShowArmyMainPanel();
                }
                break;

            case PANELTYPE.ArmyMemberManagePanel:
                ArmyMemberManagePanel.instance.Hide();
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowArmyMainPanel();
                }
                break;

            case PANELTYPE.ArmyWarPanel:
                ArmyWarPanel.instance.Hide();
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowArmyMainPanel();
                }
                break;
            case PANELTYPE.DailyTaskPanel:
                DailyTaskPanel.Instance.Hide();
                if (LogicManage.Instance.TempPanelType == PANELTYPE.CARD)
                {
                    ShowPanel.Inst.ShowCardPanel();
                    LogicManage.Instance.TempPanelType = PANELTYPE.OTHER;
                }
                else if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowActivityPanel();
                }
                break;
            case PANELTYPE.CrossPKPanel:
                CrossPkPanel.instance.Hide();
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowActivityPanel();
                }
                break;
            case PANELTYPE.CrossPKSearchPanel:
                CrossPkPanel.instance.Hide();
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowCrossPkPanel();
                }
                break;
            case PANELTYPE.CrossPKExchangePanel:
                CrossPKExchangePanel.instance.Hide();
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowCrossPkPanel();
                }
                break;
            case PANELTYPE.CrossRankPanel:
                CrossRankPanel.Instance.Hide();
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowActivityPanel();
                }
                break;
            case PANELTYPE.VieweaponPanel:
                VieWeaponPanel.Instance.Hide();
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowActivityPanel();
                }
                break;
			// Reward and holiday panels hide themselves, where needed, and go back to main or to
			// their own hide routine.
			case PANELTYPE.BeginThirtyPanel: 
			BeginThirtyPanel.instance.Hide();
			MainMenuPanel.Instance.ShowMain();
                break;
			case PANELTYPE.MultiServerPurchasePanel:
				MainMenuPanel.Instance.HideEmail();
				break;
			case PANELTYPE.RedBagPanel:
				MainMenuPanel.Instance.ShowMain();
				break;
			case PANELTYPE.HolidayActivePanel:
				MainMenuPanel.Instance.HideHolidayActivePanel();
				break;
			case PANELTYPE.HolidayWelfare:
				if(HolidayWelfarePanel.instance)
					HolidayWelfarePanel.instance.Hide();
				MainMenuPanel.Instance.ShowMain();
				break;
            // The challenge panel goes back to the one-vs-thousand panel instead of main.
            case PANELTYPE.OneChallengePanel:
                OneChallengePanel.Instance.Hide();
                MainMenuPanel.Instance.ShowOneVSThousandPanel();
                break;
            // Scene, campaign and shop panels share one rule. The scene, campaign and boon panels
            // that exist are hidden before switching to the card or weapon panel, because those
            // switches do not go through ShowMain.
            case PANELTYPE.ScenePanel:
            case PANELTYPE.CampaiginPanel:
            case PANELTYPE.QuickPassScenePanel:
            case PANELTYPE.WanderShopPanel:
            case PANELTYPE.TreasureShopPanel:
            case PANELTYPE.DiscountShopPanel:
            case PANELTYPE.VieWeaponShopPanel:
                if (LogicManage.Instance.TempPanelType == PANELTYPE.CARD)
                {
                    if (ScenePanel.Instance)
                        ScenePanel.Instance.Hide();
                    if (CampaignPanel.Instance)
                        CampaignPanel.Instance.Hide();
                    if (BoonActivePanel.Instance)
                        BoonActivePanel.Instance.Hide();

                    ShowPanel.Inst.ShowCardPanel();
                    LogicManage.Instance.TempPanelType = PANELTYPE.OTHER;
                }
                else if(LogicManage.Instance.TempPanelType == PANELTYPE.VieweaponPanel)
                {
                    if (ScenePanel.Instance)
                        ScenePanel.Instance.Hide();
                    if (CampaignPanel.Instance)
                        CampaignPanel.Instance.Hide();
                    if (BoonActivePanel.Instance)
                        BoonActivePanel.Instance.Hide();

                    // As with CARD, the marker is reset so it is used only once.
                    ShowPanel.Inst.ShowVieWeaponPanel();
                    LogicManage.Instance.TempPanelType = PANELTYPE.OTHER;
                }
                else
                {
                    MainMenuPanel.Instance.ShowMain();
                }
                break;
            // Any type without its own case returns to the main screen.
            default:
                MainMenuPanel.Instance.ShowMain();
                break;
        }
    }

    //购买体力回包
    public void OnBuyEnergyNumReply(BuyEnergyReply reply)
    {
        // The result is matched as an exact string. The three known results all copy gold, energy
        // and the daily "energyTime" count from the reply into Player; any other result only shows
        // a notice and leaves Player unchanged.
        if (reply.result == "ok")
        {
            // The notice text comes from the data table by ID.
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80327));
            Player.Instance.SetGold(reply.gold);
            Player.Instance.SetEnergy(reply.energy);
            Player.Instance.SetdailyLimitTimes("energyTime", reply.times);
            if (null != TaskPanel.Instance)
            {
                if (TaskPanel.Instance.IsShow())
                    TaskPanel.Instance.SendRefreshMessage();
            }
        }
        else if (reply.result == "noGold")
        {
            // Even on failure, the server's gold, energy and purchase count are applied so the
            // client stays in step with the reply.
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81468));
            Player.Instance.SetGold(reply.gold);
            Player.Instance.SetEnergy(reply.energy);
            Player.Instance.SetdailyLimitTimes("energyTime", reply.times);
        }
        else if (reply.result == "noTimes")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81240));
            Player.Instance.SetGold(reply.gold);
            Player.Instance.SetEnergy(reply.energy);
            Player.Instance.SetdailyLimitTimes("energyTime", reply.times);
        }
        else
        {
            // Unknown results show a generic notice only.
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81469));
        }
    }

    //跳转到VIP
    public void ShowVipPanel()
    {
        // Each jump below does nothing when MainMenuPanel is absent.
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.ShowVIP();
        }
    }

    //跳转到充值
    public void ShowJadePayPanel()
    {
        if (MainMenuPanel.Instance)
        {
            MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.MoneyBuyGoldPanel);
        }
    }

    //跳转到充值
    public void ShowSilverPayPanel()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.ShowPayPanel(2);
        }
    }

    //跳转到摇钱树
    public void ShowShakeMoneyPanel()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.SakeMoneyTreePanel);
        }
    }

    /// <summary>
    /// Checks the daily energy purchase limit before buying. When purchases remain, it opens the
    /// confirm panel with the cost. When none remain, it suggests the next VIP level that allows
    /// more purchases.
    /// </summary>
    public void GoBuyTLMakesurePanel()
    {
        long buyTimes = Player.Instance.GetdailyLimitTimes("energyTime");
        VIPAward viplvl = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
        // Purchases left today. For example, a VIP row allowing 5 with 5 already bought gives 0,
        // so the upgrade branch runs.
        long leftTime = viplvl.energyTime - buyTimes;
        if (0 >= leftTime)
        {
            int getVipLevel = -1;
            int nexttimes = 0;
            int exp = 0;
            // Scans the higher VIP levels up to 15 in order and stops at the first level whose
            // allowance is larger than the current one. A level with an equal allowance is
            // skipped.
            for (int i = Player.Instance.VipLevel + 1; i <= 15; i++)
            {
                VIPAward vip = DataTableManager.Instance.GetVipDataByLevel(i);
                if (vip.energyTime > viplvl.energyTime)
                {
                    getVipLevel = i;
                    nexttimes = vip.energyTime;
                    // VIP experience still needed. For example, a needExp of 1000 with a VipExp of
                    // 600 gives 400, which is formatted into the prompt with the level and the new
                    // allowance.
                    exp = vip.needExp - Player.Instance.VipExp;
                    break;
                }
            }
            // -1 means no level up to 15 raises the allowance, so only a notice is shown.
            if (getVipLevel != -1)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(81497), getVipLevel, exp, nexttimes));
                }
            }
            else
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80887));
            }
            return;
        }
        // The cost is looked up from the number already bought, so it can change with each
        // purchase of the day.
        int cost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.energy, buyTimes);

        // Cost and remaining purchases are passed on. The literal arguments are passed as they
        // stand.
        ShowPanel.Inst.ShowExchangeMakeSurePanel(1, 0, cost, 20, leftTime);
    }

    /// <summary>
    /// CantUse and DoUse turn topCollider on and off; Awake starts it off.
    /// </summary>
    public void CantUse()
    {
        topCollider.SetActive(true);
    }

    public void DoUse()
    {
        topCollider.SetActive(false);
    }

    public void SetVIPDrawFlagShow()
    {
        haveVIPDrawFlag.SetActive(true);
    }

    public void SetVIPDrawFlagHide()
    {
        haveVIPDrawFlag.SetActive(false);
    }

    /// <summary>
    /// Bit i of VipGift records whether the gift for VIP level i was claimed. The loop checks
    /// levels 0 through VipLevel, and any zero bit shows the marker.
    /// </summary>
    public void UpdateButtonState()
    {
        bool flag = false;

        for (int i = 0; i <= Player.Instance.VipLevel; i++)
        {
            // For example, with VipLevel 2 and VipGift 0b011, bit 2 is 0, so the flag is set. With
            // 0b111, every checked bit is 1 and the marker is hidden.
            if (((Player.Instance.VipGift >> i) & 1) == 0)
            {
                flag = true;
            }
        }

        if (flag)
        {
            SetVIPDrawFlagShow();
        }
        else
        {
            SetVIPDrawFlagHide();
        }
    }
}
