/*
 * Drives the activity menu panel: each time it is shown it updates lock overlays, red-dot flags,
 * tip labels and highlight effects from the player's level, config thresholds, server time and
 * activity state. Show runs UpdateButtonOpen, UpdateNewFlag, UpdateTipsLabel and
 * UpDateActivityEffect in that order, and the later steps can overwrite objects the earlier ones
 * set. Button handlers check the level and, for some activities, the day or time before forwarding
 * to MainMenuPanel; if a check fails they show a NoticePanel message instead. Player.Instance,
 * GameConfigManager.gameConfig and ServersTimeManage.Instance are read throughout, and the static
 * Instance lets other code reach this panel.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Every open/lock decision compares Player.Instance.LEVEL with a gameConfig threshold using
/// "&lt;", so a player whose level equals the threshold counts as unlocked.
/// </summary>
public class ActivityPanel : PanelCommon
{
	public GameObject emptybox;
	/// <summary>
	/// Most activities use a group of objects: a button, a lock overlay (UnOpen/UpOpen) shown while
	/// the player is below the level threshold, sometimes an open-time label, a red-dot "new" flag
	/// and a highlight effect.
	/// </summary>
	public GameObject arenaBN;
	public GameObject arenaUnOpen;
	public GameObject newArenaFlag;
	public GameObject bossHitBN;
	public GameObject bossHitUpOpen;
	public GameObject bossHitOpenLabel;
	public GameObject newBossHitFlag;
    /// <summary>
    /// Active only while Player.IsBossHitTime is true on a boss-hit day and the player meets
    /// bosshunting_level.
    /// </summary>
    public GameObject bossActivityEffect;
	public GameObject thousandBN;
	public GameObject thousandUnOpen;
	public GameObject newThousandFlag;
	public GameObject siegeBN;
	public GameObject siegeUnOpen;
	public GameObject newSiegeFlag;
	public GameObject bountyBN;
	public GameObject bountyUnOpen;
	public GameObject newBountyFlag;

	public GameObject grabGrainBN;
	public GameObject grabGrainUnOpen;
	public GameObject grabGrainOpenLabel;
	public GameObject newgrabGrainFlag;
    public GameObject grainActivityEffect;

	public GameObject crossPKBN;
	public GameObject crossPKUpOpen;
	public GameObject crossPkOpenLabel;
	public GameObject newCrossPKFlag;
    public GameObject crossPkEffect;

	public GameObject crossBattleBN;
	public GameObject crossBattleUpOpen;
	public GameObject crossBattleOpenLabel;
	public GameObject newCrossBattleFlag;
    public GameObject crossRankEffect;
    /// <summary>
    /// Follows PPTL.crossRankIsRealyGo: shown only when that value is 1 and the player meets
    /// multiServerJJC_join_level.
    /// </summary>
    public GameObject crossRankReadtGoEffect;

    /// <summary>
    /// Daily scene group; UpdateDailySceneFlag sets it and does not use a gameConfig threshold for
    /// the lock overlay.
    /// </summary>
    public GameObject newDailySceneFlag;
    public GameObject dailySceneUnopen;
    public UILabel dailySceneOpenLevel;
    public GameObject dailySceneBN;

	public GameObject vieWeaponBN;
	public GameObject vieWeaponUpOpen;
	public GameObject vieWeaponOpenLabel;
	public GameObject newVieWeaponFlag;
	public GameObject vieWeaponEffect;
	
	/// <summary>
	/// The guide sets this before pointing at a button: 0 for arena, thousand and siege, 0.35 for
	/// bounty.
	/// </summary>
	public UIScrollBar scrollBar;
	public UIScrollView scroll;

	/// <summary>
	/// Toggled all together by SetEffectState; the per-activity updates in this class do not touch
	/// it.
	/// </summary>
	public List<GameObject> ActivityEffect = new List<GameObject>();
	/// <summary>
	/// Set in Awake; other code reaches the panel through it, so it holds the most recently
	/// awakened instance.
	/// </summary>
	public static ActivityPanel Instance;
	
	/// <summary>
	/// Filled by UpdateTipsLabel; CrossBattleTimeLabel is only shown or hidden, in
	/// UpdateButtonOpen.
	/// </summary>
	public UILabel GrabGrainTimeLabel;
	public UILabel BossHuntingTimeLabel;
	public UILabel CrossBattleTimeLabel;
	public UILabel CrossPKTimeLabel;

	/// <summary>
	/// Static captions filled once in Start and not refreshed later.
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
	
	/// <summary>
	/// Sets the static reference before any Show call and starts the panel hidden through the base
	/// Hide.
	/// </summary>
	private void Awake()
	{
		Instance = this;
		Hide();
	}

	/// <summary>
	/// Runs once. Most captions reuse text entry 80731 as a format string and fill its single
	/// placeholder with a different constant per label. The others (80871, 80873, 80875, 80824) are
	/// plain text entries.
	/// </summary>
	void Start ()
	{	
		txtLabel1.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80731),9);
		txtLabel2.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80731),11);
		txtLabel3.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80731),13);
		txtLabel4.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80731),15);
		txtLabel5.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80731),18);
		txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80871);
		txtLabel7.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80731),20);
		txtLabel8.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80731),43);
		
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(80873);
        txtLabel10.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80731), 55);
		txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80875);
		
		txtLabel12.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80731),60);
		txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(80824);
		txtLabel14.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80731),70);
	}
	
	/// <summary>
	/// These three buttons are switched off on every Show, and nothing else in this class turns
	/// them back on.
	/// </summary>
	public override void Show()
	{
		crossPKBN.SetActive(false);
		crossBattleBN.SetActive(false);
		vieWeaponBN.SetActive(false);
		// UpdateTipsLabel runs after UpdateButtonOpen and sets grabGrainOpenLabel and
		// bossHitOpenLabel again, so its result is what the player sees.
		UpdateButtonOpen();
		UpdateNewFlag();
		UpdateTipsLabel();
		UpDateActivityEffect();
		// The base Show comes before ResetPosition so the scroll view is reset while the panel is
		// already active.
		base.Show();
		scroll.ResetPosition();
		
		if(MainMenuPanel.Instance!=null)
		{
			MainMenuPanel.Instance.panelType = PANELTYPE.ACTIVITY;
		}
		
		// Runs last, so a guide coroutine starts only after the panel is visible and scrolled.
		TestNewPlayerGuide();
	}

	/// <summary>
	/// Shows each lock overlay while the level is strictly below the activity's threshold. For
	/// example, with jjcjoinlevel 10, level 9 shows arenaUnOpen and level 10 hides it.
	/// </summary>
	void UpdateButtonOpen()
	{
		if(Player.Instance.LEVEL < GameConfigManager.gameConfig.jjcjoinlevel)
		{
			arenaUnOpen.SetActive(true);
		}
		else
		{
			arenaUnOpen.SetActive(false);
		}
		
		// Boss hit and grab grain also switch their open labels here (hidden while locked), but
		// UpdateTipsLabel later overrides these labels.
		if(Player.Instance.LEVEL < GameConfigManager.gameConfig.bosshunting_level)
		{
			bossHitOpenLabel.SetActive(false);
			bossHitUpOpen.SetActive(true);
		}
		else
		{
			bossHitOpenLabel.SetActive(true);
			bossHitUpOpen.SetActive(false);
		}
		
		if(Player.Instance.LEVEL < GameConfigManager.gameConfig.openThousandLevel)
		{
			thousandUnOpen.SetActive(true);
		}
		else
		{
			thousandUnOpen.SetActive(false);
		}
		
		if(Player.Instance.LEVEL < GameConfigManager.gameConfig.openSiegeLevel)
		{
			siegeUnOpen.SetActive(true);
		}
		else
		{
			siegeUnOpen.SetActive(false);
		}
		
		if(Player.Instance.LEVEL < GameConfigManager.gameConfig.bountyLimitLevel)
		{
			bountyUnOpen.SetActive(true);
		}
		else
		{
			bountyUnOpen.SetActive(false);
		}
		
		if(Player.Instance.LEVEL < GameConfigManager.gameConfig.transportationfoodminlevel)
		{
			grabGrainOpenLabel.SetActive(false);
			grabGrainUnOpen.SetActive(true);
		}
		else
		{
			grabGrainOpenLabel.SetActive(true);
			grabGrainUnOpen.SetActive(false);
		}
		
		int multiserver_kof_open_day = GameConfigManager.gameConfig.multiserver_kof_open_day;
		
	    // Cross PK stays locked if either condition fails. For example, with an open-day
	    // requirement of 5 and OpenServerDay 3, the overlay shows even for a high-level player.
	    if (Player.Instance.LEVEL < GameConfigManager.gameConfig.multiserver_kof_open_level || ServersTimeManage.Instance.OpenServerDay < multiserver_kof_open_day)
		{
			crossPKUpOpen.SetActive(true);
		}
		else
		{
			crossPKUpOpen.SetActive(false);
		}
		if(Player.Instance.LEVEL < GameConfigManager.gameConfig.multiServerJJC_join_level)
		{
			crossBattleOpenLabel.SetActive(false);
			crossBattleUpOpen.SetActive(true);
		}
		else
		{
			crossBattleUpOpen.SetActive(false);
			// crossRankOpstatus is a string compared with "True". In that case both the open label
			// and the time label are hidden.
			if(Player.Instance.PPTL.crossRankOpstatus == "True")
			{
				crossBattleOpenLabel.SetActive(false);
				CrossBattleTimeLabel.gameObject.SetActive(false);
			}
			else if(Player.Instance.PPTL.crossRankShowStatus == 1)
			{
				crossBattleOpenLabel.SetActive(false);
			}
			else
			{
				crossBattleOpenLabel.SetActive(true);
				CrossBattleTimeLabel.gameObject.SetActive(true);
			}
		}
		if(Player.Instance.LEVEL < GameConfigManager.gameConfig.multiServer_Vie_joinlevel)
		{
			vieWeaponUpOpen.SetActive(true);
		}
		else
		{
			vieWeaponUpOpen.SetActive(false);
		}
	}
	
	/// <summary>
	/// Most flags are set directly from Player checks. Grab grain and boss hunt, once unlocked,
	/// instead send a request and leave their flag unchanged here.
	/// </summary>
	void UpdateNewFlag()
	{
		UpdateNewArenaFlag();
		UpdateNewThousandFlag();
		UpdateSiegeFlag();
		UpdateBountyFlag();
		UpdateVieWeaponFlag();

		if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.transportationfoodminlevel)
		{
			// Running state 0 triggers a request for the player's grain info. Any other state
			// clears the flag right away.
			if(Player.Instance && Player.Instance.PPTL.GetActiveRunningState()==0)
			{
				Player.Instance.SendRequestMyTFInfoMsg();
			}
			else
			{
				SetGrabBrainFlagState(false);
			}
		}
		else
		{
			SetGrabBrainFlagState(false);
		}

        if (Player.Instance.LEVEL >= GameConfigManager.gameConfig.bosshunting_level)
        {
            if (Player.Instance != null)
            {
                // The info type is set before GetHuntingInfo so the request is marked as coming
                // from the menu panel.
                Player.Instance.PPTL.getBHPInfoType = (int)GETBHPINFOTYPE.MENUPANEL;
                Player.Instance.GetHuntingInfo();
            }
            else
            {
                SetBossHuntFlagState(false);
            }
        }
        else
        {
            SetBossHuntFlagState(false);
        }
		// The daily scene update runs last; it sets both the flag and the level text.
		UpdateNewCrossPKFlag();
		UpdateNewCrossBattleFlag();

        UpdateDailySceneFlag();
	}
	
	/// <summary>
	/// Sets the open labels and time texts for grab grain, boss hunt and cross PK from activity
	/// state and server time.
	/// </summary>
	void UpdateTipsLabel()
	{
		if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.transportationfoodminlevel)
		{
			if(Player.Instance.IsActiveDay())
			{
				// On an active day, states 0 and 3 hide the grab grain open label. Any other
				// state, or a non-active day, shows it. Below the level threshold it is hidden.
				if(Player.Instance.PPTL.GetActiveRunningState()==0 ||
                   Player.Instance.PPTL.GetActiveRunningState() == 3)
				{
					grabGrainOpenLabel.SetActive(false);
				}
				else
				{
					grabGrainOpenLabel.SetActive(true);
				}
			}
			else
			{
				grabGrainOpenLabel.SetActive(true);
			}
		}
		else
		{
			grabGrainOpenLabel.SetActive(false);
		}
		// The time text depends only on running state, not on level: 1 and 3 use entry 80871, 2
		// uses 80872, and any other value clears it.
		if(Player.Instance.PPTL.GetActiveRunningState()==1)
		{
			GrabGrainTimeLabel.text = DataTableManager.Instance.GetTxtDataByID(80871);
		}
		else if(Player.Instance.PPTL.GetActiveRunningState()==2)
		{
			GrabGrainTimeLabel.text = DataTableManager.Instance.GetTxtDataByID(80872);
		}
		else if(Player.Instance.PPTL.GetActiveRunningState()==3)
		{
			GrabGrainTimeLabel.text = DataTableManager.Instance.GetTxtDataByID(80871);
		}
		else 
		{
			GrabGrainTimeLabel.text = string.Empty;
		}
		if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.bosshunting_level)
		{
			if(Player.Instance.IsBossHitDay())
			{
				DateTime ServerTime = ServersTimeManage.Instance.GetCurServersTime();
				// On a boss-hit day the open label hides from bosshunting_begintime onward,
				// measured in whole server hours.
				if(ServerTime.Hour >= GameConfigManager.gameConfig.bosshunting_begintime)
				{
					bossHitOpenLabel.SetActive(false);
				}
				else
				{
					bossHitOpenLabel.SetActive(true);
				}
			}
			else
			{
				bossHitOpenLabel.SetActive(true);
			}
		}
		else
		{
			bossHitOpenLabel.SetActive(false);
		}

		if(!Player.Instance.IsBossHitDay())
		{
			BossHuntingTimeLabel.text = DataTableManager.Instance.GetTxtDataByID(80873);
		}
		else
		{
			DateTime ServerTime = ServersTimeManage.Instance.GetCurServersTime();
			// EndTime is begintime plus duration, in hours. For example, begintime 20 and time 1
			// give EndTime 21. At hours 20 and 21 the label is empty, because the check is
			// inclusive and covers the whole 21:xx hour. At hour 19 it shows 80874, and at hour 22
			// it shows 80873.
			int EndTime = GameConfigManager.gameConfig.bosshunting_begintime + GameConfigManager.gameConfig.bosshunting_time;
			if(ServerTime.Hour >= GameConfigManager.gameConfig.bosshunting_begintime && ServerTime.Hour <= EndTime)
			{
				BossHuntingTimeLabel.text = string.Empty;
			}
			else if(ServerTime.Hour < GameConfigManager.gameConfig.bosshunting_begintime)
			{
				BossHuntingTimeLabel.text = DataTableManager.Instance.GetTxtDataByID(80874);
			}
			else
			{
				BossHuntingTimeLabel.text = DataTableManager.Instance.GetTxtDataByID(80873);
			}
		}
		
		// Cross PK has no level check here; only the day decides the label and text.
		if(Player.Instance.IsCrossPKDay())
		{
			crossPkOpenLabel.SetActive(false);
			CrossPKTimeLabel.text = string.Empty;
		}
		else
		{
			crossPkOpenLabel.SetActive(true);
			CrossPKTimeLabel.text = DataTableManager.Instance.GetTxtDataByID(80875);
		}
	}
	
    /// <summary>
    /// Turns the per-activity highlight effects on only when the activity is unlocked and currently
    /// running or available. Each effect is switched off on every other path.
    /// </summary>
    public void UpDateActivityEffect()
    {
        if (Player.Instance.LEVEL >= GameConfigManager.gameConfig.bosshunting_level)
        {
            if (Player.Instance.IsBossHitDay())
            {
                if (Player.Instance && Player.Instance.IsBossHitTime())
                {
                    bossActivityEffect.SetActive(true);
                }
                else
                {
                    bossActivityEffect.SetActive(false);
                }
            }
            else
            {
                bossActivityEffect.SetActive(false);
            }
        }
        else
        {
            bossActivityEffect.SetActive(false);
        }

        if (Player.Instance.LEVEL >= GameConfigManager.gameConfig.transportationfoodminlevel)
        {
            if (Player.Instance.IsActiveDay())
            {
                // The grain effect shows only for running state 0 on an active day.
                if (Player.Instance.PPTL.GetActiveRunningState() == 0)
                {
                    grainActivityEffect.SetActive(true);
                }
                else
                {
                    grainActivityEffect.SetActive(false);
                }
            }
            else
            {
                grainActivityEffect.SetActive(false);
            }
        }
        else
        {
            grainActivityEffect.SetActive(false);
        }
        int multiserver_kof_open_day = GameConfigManager.gameConfig.multiserver_kof_open_day;
        // These are the exact opposite of the lock conditions in UpdateButtonOpen, so the effect
        // can show only when the cross PK overlay is hidden.
        if (Player.Instance.LEVEL >= GameConfigManager.gameConfig.multiserver_kof_open_level && ServersTimeManage.Instance.OpenServerDay >= multiserver_kof_open_day)
        {
            if (Player.Instance.IsCrossPKDay())
            {
                crossPkEffect.SetActive(true);
            }
            else
            {
                crossPkEffect.SetActive(false);
            }
        }
        else
        {
            crossPkEffect.SetActive(false);
        }

        if (Player.Instance.LEVEL >= GameConfigManager.gameConfig.multiServerJJC_join_level)
        {
            if (Player.Instance.IsCrossBattleDay())
            {
                crossRankEffect.SetActive(true);
            }
            else
            {
                crossRankEffect.SetActive(false);
            }
            // Inside the unlocked branch the ready effect is independent of IsCrossBattleDay; it
            // depends only on crossRankIsRealyGo.
            if (Player.Instance.PPTL.crossRankIsRealyGo == 1)
            {
                crossRankReadtGoEffect.SetActive(true);
            }
            else
            {
                crossRankReadtGoEffect.SetActive(false);
            }
        }
        else
        {
            crossRankEffect.SetActive(false);
            crossRankReadtGoEffect.SetActive(false);
        }
    }

	/// <summary>
	/// At most one guide step matches. Nothing happens if GuidePanel.Instance is null, and then the
	/// scroll bar is left untouched.
	/// </summary>
	void TestNewPlayerGuide()
	{
		if(Player.Instance.NewPlayerGuide==GuideStep.Step_Arena)
		{
			if(GuidePanel.Instance!=null)
			{
				scrollBar.value = 0;
				StartCoroutine(StartGuideArena());
			}
		}
		else if(Player.Instance.NewPlayerGuide==GuideStep.Step_Thousand)
		{
			if(GuidePanel.Instance!=null)
			{
				scrollBar.value = 0;
				StartCoroutine(StartGuideThousand());
			}	
		}
		else if(Player.Instance.NewPlayerGuide == GuideStep.Step_LKKFreeRefresh)
		{
			if(GuidePanel.Instance != null)
			{
				scrollBar.value = 0;
				StartCoroutine(StartGuideThousandRefresh());
			}
		}
		else if(Player.Instance.NewPlayerGuide==GuideStep.Step_Siege)
		{
			if(GuidePanel.Instance!=null)
			{
				scrollBar.value = 0;
				StartCoroutine(StartGuideSiege());
			}	
		}
		else if(Player.Instance.NewPlayerGuide==GuideStep.Step_Bounty)
		{
			if(GuidePanel.Instance!=null)
			{
				scrollBar.value = 0.35f;
				StartCoroutine(StartGuideBounty());
			}	
		}
	}
	
	/// <summary>
	/// The coroutine waits 0.5 s of scaled time, so it would not continue while Time.timeScale is
	/// 0. It then clears any previous guide marker and points at arenaBN with caption 1540.
	/// </summary>
	IEnumerator StartGuideArena()
	{
		yield return new WaitForSeconds(0.5f);
		GuidePanel.Instance.ResetGuideGO(false);
		GuidePanel.Instance.SetGuideGO(arenaBN,new Vector3(0,160),DataTableManager.Instance.GetTxtDataByID(1540),new Vector3(260,210),120,Vector3.zero);
	}
	
	/// <summary>
	/// Same pattern, pointing at thousandBN with caption 1542.
	/// </summary>
	IEnumerator StartGuideThousand()
	{
		yield return new WaitForSeconds(0.5f);
		GuidePanel.Instance.ResetGuideGO(false);
		GuidePanel.Instance.SetGuideGO(thousandBN,new Vector3(0,160),DataTableManager.Instance.GetTxtDataByID(1542),new Vector3(260,210),120,Vector3.zero);
	}

	/// <summary>
	/// Also points at thousandBN, but for the refresh step, with caption 1568.
	/// </summary>
	IEnumerator StartGuideThousandRefresh()
	{
		yield return new WaitForSeconds(0.5f);
		GuidePanel.Instance.ResetGuideGO(false);
		GuidePanel.Instance.SetGuideGO(thousandBN,new Vector3(0,160),DataTableManager.Instance.GetTxtDataByID(1568),new Vector3(260,210),120,Vector3.zero);
	}
	
	/// <summary>
	/// Points at siegeBN, with the caption placed at a negative x offset.
	/// </summary>
	IEnumerator StartGuideSiege()
	{
		yield return new WaitForSeconds(0.5f);
		GuidePanel.Instance.ResetGuideGO(false);
		GuidePanel.Instance.SetGuideGO(siegeBN,new Vector3(0,160),DataTableManager.Instance.GetTxtDataByID(1544),new Vector3(-115,210),120,Vector3.zero);
	}
	
	/// <summary>
	/// Points at bountyBN, with the caption placed higher; this pairs with the 0.35 scroll value
	/// set for the bounty step.
	/// </summary>
	IEnumerator StartGuideBounty()
	{
		yield return new WaitForSeconds(0.5f);
		GuidePanel.Instance.ResetGuideGO(false);
		GuidePanel.Instance.SetGuideGO(bountyBN,new Vector3(0,160),DataTableManager.Instance.GetTxtDataByID(1550),new Vector3(0,300),120,Vector3.zero);
	}
	
	/// <summary>
	/// If the arena guide step is active, clicking ends it before the level check. The guide is
	/// hidden, the step is recorded, and AddGuideInfoMsg 100 is sent. NewPlayerGuide is restored to
	/// LastPlayerGuide and that id is sent to the server. The other guide handlers use ids 101
	/// (thousand), 102 (siege) and 104 (bounty).
	/// </summary>
	public void ShowArena()
	{
		if(Player.Instance.NewPlayerGuide==GuideStep.Step_Arena)
		{
			if(GuidePanel.Instance!=null)
			{
				GuidePanel.Instance.ResetGuideGO(false);
				GuidePanel.Instance.Hide();
				Player.Instance.AddGuideStep(GuideStep.Step_Arena);
				Messages.AddGuideInfoMsg mgs = new Messages.AddGuideInfoMsg();
				mgs.guideID = 100;
				NetworkManager.Instance.addGuidInfo.SendMessage(mgs);
			
				Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;
				
				Messages.NewPlayerGuideMsg idMsg = new Messages.NewPlayerGuideMsg();
				idMsg.guideID = (int)Player.Instance.NewPlayerGuide;
				NetworkManager.Instance.newPlayerGuid.SendMessage(idMsg);
			}
		}
		
		// Entry 80876 is formatted with the required level and shown as a notice; the panel then
		// stays closed.
		if(Player.Instance==null || Player.Instance.LEVEL < GameConfigManager.gameConfig.jjcjoinlevel)
		{
			if(NoticePanel.Instance!=null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876),GameConfigManager.gameConfig.jjcjoinlevel),(int)NoticeType.Notice_Submit);
			}
			return;
		}
		
		MainMenuPanel.Instance.ShowArena();
	}
	
	public void ShowSiege()
	{
		if(Player.Instance.NewPlayerGuide==GuideStep.Step_Siege)
		{
			if(GuidePanel.Instance!=null)
			{
				GuidePanel.Instance.ResetGuideGO(false);
				GuidePanel.Instance.Hide();
				Player.Instance.AddGuideStep(GuideStep.Step_Siege);
				Messages.AddGuideInfoMsg mgs = new Messages.AddGuideInfoMsg();
				mgs.guideID = 102;
				NetworkManager.Instance.addGuidInfo.SendMessage(mgs);
			
				Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;
				
				Messages.NewPlayerGuideMsg idMsg = new Messages.NewPlayerGuideMsg();
				idMsg.guideID = (int)Player.Instance.NewPlayerGuide;
				NetworkManager.Instance.newPlayerGuid.SendMessage(idMsg);
			}
		}
		
		if(Player.Instance==null || Player.Instance.LEVEL<GameConfigManager.gameConfig.openSiegeLevel)
		{
			if(NoticePanel.Instance!=null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876),GameConfigManager.gameConfig.openSiegeLevel),(int)NoticeType.Notice_Submit);
			}
			return;
		}
		
		MainMenuPanel.Instance.ShowSiege();
	}
	
	
    /// <summary>
    /// Opens the boss hunting panel only on a boss-hit day and only during either the hunting time
    /// or the result time. Otherwise it shows notice 80272.
    /// </summary>
    public void ShowBossHitPanel()
    {
        if (Player.Instance == null || Player.Instance.LEVEL < GameConfigManager.gameConfig.bosshunting_level)
        {
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876), GameConfigManager.gameConfig.bosshunting_level), (int)NoticeType.Notice_Submit);
            }
            return;
        }
        if (!Player.Instance.IsBossHitDay() || (!Player.Instance.IsBossHitTime() && !Player.Instance.IsBossHitResultTime()))
        {
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80272), (int)NoticeType.Notice_Submit);
            }
            return;
        }
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.ShowBossHuntingPanel();
        }
			
    }
	
	/// <summary>
	/// Has no level or day check.
	/// </summary>
	public void ShowCampaign()
	{
        MainMenuPanel.Instance.ShowCampaignPanel();
	}

	public void ShowBounty()
	{
		if(Player.Instance.NewPlayerGuide==GuideStep.Step_Bounty)
		{
			if(GuidePanel.Instance!=null)
			{
				GuidePanel.Instance.ResetGuideGO(false);
				GuidePanel.Instance.Hide();
				Player.Instance.AddGuideStep(GuideStep.Step_Bounty);
				Messages.AddGuideInfoMsg mgs = new Messages.AddGuideInfoMsg();
				mgs.guideID = 104;
				NetworkManager.Instance.addGuidInfo.SendMessage(mgs);
			
				Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;
				
				Messages.NewPlayerGuideMsg idMsg = new Messages.NewPlayerGuideMsg();
				idMsg.guideID = (int)Player.Instance.NewPlayerGuide;
				NetworkManager.Instance.newPlayerGuid.SendMessage(idMsg);
			}
		}
		
		if(Player.Instance==null || Player.Instance.LEVEL < GameConfigManager.gameConfig.bountyLimitLevel)
		{
			if(NoticePanel.Instance!=null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876),GameConfigManager.gameConfig.bountyLimitLevel),(int)NoticeType.Notice_Submit);
			}
			return;
		}
		
		MainMenuPanel.Instance.ShowBountyTaskPanel();
	}
	
	public void ShowOneVSThousandPanel()
	{
		if(Player.Instance.NewPlayerGuide==GuideStep.Step_Thousand)
		{
			if(GuidePanel.Instance!=null)
			{
				GuidePanel.Instance.ResetGuideGO(false);
				GuidePanel.Instance.Hide();
				Player.Instance.AddGuideStep(GuideStep.Step_Thousand);
				Messages.AddGuideInfoMsg mgs = new Messages.AddGuideInfoMsg();
				mgs.guideID = 101;
				NetworkManager.Instance.addGuidInfo.SendMessage(mgs);
			
				Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;
				
				Messages.NewPlayerGuideMsg idMsg = new Messages.NewPlayerGuideMsg();
				idMsg.guideID = (int)Player.Instance.NewPlayerGuide;
				NetworkManager.Instance.newPlayerGuid.SendMessage(idMsg);
			}
		}
		
		if(Player.Instance==null || Player.Instance.LEVEL < GameConfigManager.gameConfig.openThousandLevel)
		{
			if(NoticePanel.Instance!=null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876),GameConfigManager.gameConfig.openThousandLevel),(int)NoticeType.Notice_Submit);
			}
			return;
		}
		
		MainMenuPanel.Instance.ShowOneVSThousandPanel();
	}
	
	/// <summary>
	/// Running states 1 and 2 block entry with notice 80272. State 0, state 3 and any other value
	/// open the panel.
	/// </summary>
	public void ShowGrabGrainPanel()
	{
		if(Player.Instance==null || Player.Instance.LEVEL < GameConfigManager.gameConfig.transportationfoodminlevel)
		{
			if(NoticePanel.Instance!=null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876),GameConfigManager.gameConfig.transportationfoodminlevel),(int)NoticeType.Notice_Submit);
			}
			return;		
		}
		
		if(Player.Instance.PPTL.GetActiveRunningState()==1 || Player.Instance.PPTL.GetActiveRunningState()==2)
		{
			if(NoticePanel.Instance!=null)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80272),(int)NoticeType.Notice_Submit);
			}
			return;		
		}
		
		MainMenuPanel.Instance.ShowGrabGrainPanel();
	}
	
	/// <summary>
	/// Never opens a panel. Even when the level and day checks pass, it only shows notice 80877.
	/// </summary>
	public void ShowDebatePanel()
	{
		if(Player.Instance==null || Player.Instance.LEVEL < GameConfigManager.gameConfig.openDebateLevel)
		{
			if(NoticePanel.Instance!=null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876),GameConfigManager.gameConfig.openDebateLevel),(int)NoticeType.Notice_Submit);
			}
			return;		
		}
		
		if(Player.Instance.IsDebateDay()==false)
		{
			if(NoticePanel.Instance!=null)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80272),(int)NoticeType.Notice_Submit);
			}
			return;				
		}
		
		if(NoticePanel.Instance!=null)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80877),(int)NoticeType.Notice_Submit);
		}
	}
	
	/// <summary>
	/// Checks level first, then server open day. The day notice formats entry 80878 with the
	/// required day count.
	/// </summary>
	public void ShowCrossPKPanel()
	{
		if(Player.Instance==null || Player.Instance.LEVEL < GameConfigManager.gameConfig.multiserver_kof_open_level)
		{
			if(NoticePanel.Instance!=null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876),GameConfigManager.gameConfig.multiserver_kof_open_level),(int)NoticeType.Notice_Submit);
			}
			return;		
		}
		
		int multiserver_kof_open_day = GameConfigManager.gameConfig.multiserver_kof_open_day;
		
		if(ServersTimeManage.Instance.OpenServerDay < multiserver_kof_open_day)
		{
			if(NoticePanel.Instance!=null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80878),multiserver_kof_open_day),(int)NoticeType.Notice_Submit);
			}
			return;	
		}
		
		if(MainMenuPanel.Instance)
		{
			MainMenuPanel.Instance.ShowCrossPKPanel();
		}
	}
	
	/// <summary>
	/// Opens the cross rank panel on either a battle day or a show day.
	/// </summary>
	public void ShowCrossBattlePanel()
	{
        if (Player.Instance == null || Player.Instance.LEVEL < GameConfigManager.gameConfig.multiServerJJC_join_level)
		{
			if(NoticePanel.Instance!=null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876),GameConfigManager.gameConfig.multiServerJJC_join_level),(int)NoticeType.Notice_Submit);
			}
			return;
		}
		if(!Player.Instance.IsCrossBattleDay() && !Player.Instance.IsCrossBattleShowDay())
		{
			if(NoticePanel.Instance!=null)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80272),(int)NoticeType.Notice_Submit);
			}
			return;	
		}
		
		if(MainMenuPanel.Instance!=null)
		{
			MainMenuPanel.Instance.ShowCrossRankPanel();
		}
	}
	/// <summary>
	/// Has no gating apart from MainMenuPanel existing.
	/// </summary>
	public void ShowDailyTaskPanel()
	{
		if(MainMenuPanel.Instance)
		{
			MainMenuPanel.Instance.ShowDailyTaskPanel();
		}
	}
    /// <summary>
    /// Unlike ShowCrossPKPanel, this does not null-check MainMenuPanel.Instance before forwarding.
    /// </summary>
    public void ShowVieWeaponPanel()
	{
		if(Player.Instance==null || Player.Instance.LEVEL < GameConfigManager.gameConfig.multiServer_Vie_joinlevel)
		{
			if(NoticePanel.Instance!=null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80876),GameConfigManager.gameConfig.multiServer_Vie_joinlevel),(int)NoticeType.Notice_Submit);
			}
			return;		
		}
		
		MainMenuPanel.Instance.ShowVieWeaponPanel();
	}
	public void UpdateNewArenaFlag()
	{
		if(Player.Instance.CanArena())
		{
			newArenaFlag.SetActive(true);
		}
		else
		{
			newArenaFlag.SetActive(false);
		}
	}
	
	public void UpdateNewThousandFlag()
	{
		// Any one condition is enough: thousand available, lkk boss available, or, once unlocked,
		// a lkkitousenRefreshCount of 0.
		if(Player.Instance.CanThousand() || Player.Instance.CanLkkBoss() || (Player.Instance.LEVEL >= GameConfigManager.gameConfig.openThousandLevel && Player.Instance.PLAYERSAVEINFO.lkkitousenRefreshCount == 0))
		{
			newThousandFlag.SetActive(true);
		}
		else
		{
			newThousandFlag.SetActive(false);
		}
	}
	public void UpdateVieWeaponFlag()
	{
		// vieWeaponRed must equal exactly 1, and the player must also meet the join level.
		if(Player.Instance.PPTL.vieWeaponRed == 1 && Player.Instance.LEVEL >= GameConfigManager.gameConfig.multiServer_Vie_joinlevel)
		{
			newVieWeaponFlag.SetActive(true);
		}
		else
		{
			newVieWeaponFlag.SetActive(false);
		}
	}
	public void UpdateSiegeFlag()
	{
		// Any one of siege availability, new robbery info or a friend's city to help turns the
		// flag on.
		if(Player.Instance.CanSiege() || Player.Instance.HaveNewRobberyInfo() || Player.Instance.CanHelpFriendCity())
		{
			newSiegeFlag.SetActive(true);
		}
		else
		{
			newSiegeFlag.SetActive(false);
		}
	}
	
	public void UpdateBountyFlag()
	{
		if(Player.Instance.CanBounty() || Player.Instance.CanGetBountyAward())
		{
			newBountyFlag.SetActive(true);
		}
		else
		{
			newBountyFlag.SetActive(false);
		}
	}
	
	public void UpdateGrabGrainFlag()
	{
		// Remaining revenge count is 2 plus bought uses minus used uses. For example, 1 bought and
		// 2 used gives 2 + 1 - 2 = 1, which is enough to light the flag.
		long left = 2 + Player.Instance.GetdailyLimitTimes("buytransportationfoodrevenge") - Player.Instance.GetdailyLimitTimes("transportationfoodrevenge");
		// grabNewRecord alone lights the flag. Otherwise the flag needs myGrainInfo present,
		// running state 0, and at least one of: grabs left, revenges left, or an award to collect
		// on GrabGrainPanel.
		if((Player.Instance.PPTL.myGrainInfo!=null && 
            (Player.Instance.PPTL.GetActiveRunningState() == 0) && 
            (Player.Instance.PPTL.GetGrabLeftTimes()>0 || left > 0 || GrabGrainPanel.Instance.IsHaveAwardCouldGet())) || Player.Instance.PPTL.grabNewRecord)
		{
			newgrabGrainFlag.SetActive(true);
		}
		else
		{
			newgrabGrainFlag.SetActive(false);
		}
	}
	
	/// <summary>
	/// Every branch checks that newBossHitFlag is not null, so a missing flag object just skips the
	/// update. The flag is on if boss hit is available or either award can be collected.
	/// </summary>
	public void UpdateNewBossHitFlag()
	{
		if(newBossHitFlag != null && Player.Instance.CanBossHit())
		{
			newBossHitFlag.SetActive(true);
		}
		else if(newBossHitFlag != null && (Player.Instance.CanGetBossRAward() || Player.Instance.CanGetBossKAward()))
		{
			newBossHitFlag.SetActive(true);
		}
		else if(newBossHitFlag != null)
		{
			newBossHitFlag.SetActive(false);
		}
	
		}
	
	
	public void UpdateNewCrossPKFlag()
	{
		// Both parts must hold: cross PK must be available, and there must be attack times left or
		// an award to collect.
		if(Player.Instance.CanCrossPK() && (Player.Instance.GetCrossPKAttackTimes()>0 || Player.Instance.CanGetCrossPKAward()))
		{
			newCrossPKFlag.SetActive(true);
		}
		else
		{
			newCrossPKFlag.SetActive(false);
		}
	}
	
	public void UpdateNewCrossBattleFlag()
	{
		if(Player.Instance.CanCrossBattle())
		{
			newCrossBattleFlag.SetActive(true);
		}
		else
		{
			newCrossBattleFlag.SetActive(false);
		}
	}
	
	/// <summary>
	/// Lets outside code set the grab grain flag directly; UpdateNewFlag uses it to clear the flag.
	/// </summary>
	public void SetGrabBrainFlagState(bool state)
	{
		newgrabGrainFlag.SetActive(state);
	}

	/// <summary>
	/// Unlike UpdateNewBossHitFlag, this setter does not null-check the flag object.
	/// </summary>
	public void SetBossHuntFlagState(bool state)
	{
		newBossHitFlag.SetActive(state);
	}

	/// <summary>
	/// Sets every object in ActivityEffect to the same state; an empty list does nothing.
	/// </summary>
	public void SetEffectState(bool b)
	{
		for(int i = 0; i < ActivityEffect.Count;i++)
		{
			ActivityEffect[i].SetActive(b);
		}
	}

    /// <summary>
    /// While MainMenuPanel exists, the flag and the level text are opposites. When the daily scene
    /// is not available, the text is filled from daily scene row 1's normalNL through format entry
    /// 80731. If that row is missing, the previous text stays.
    /// </summary>
    public void UpdateDailySceneFlag()
    {
        if (MainMenuPanel.Instance)
        {
            if (MainMenuPanel.Instance.CanDailyScene())
            {
                newDailySceneFlag.SetActive(true);
                dailySceneOpenLevel.gameObject.SetActive(false);
            }
            else
            {
                newDailySceneFlag.SetActive(false);
                dailySceneOpenLevel.gameObject.SetActive(true);

                DailySceneData dailySceneData = DataTableManager.Instance.GetDailySceneDataByID(1);
                if (dailySceneData != null)
                {
                    dailySceneOpenLevel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80731), dailySceneData.normalNL);
                }
            }
        }

        // The lock overlay uses a fixed level of 20 rather than a gameConfig value: level 20 hides
        // it and level 19 shows it.
        if (Player.Instance.LEVEL >= 20)
        {
            dailySceneUnopen.SetActive(false);
        }
        else
        {
            dailySceneUnopen.SetActive(true);
        }

       
    }
}
