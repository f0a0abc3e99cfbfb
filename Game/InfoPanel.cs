/*
 * Shows the player's profile panel: name, VIP frame, battle score drawn as digit sprites, currency
 * totals, and three resource counters with refill countdowns. Awake fills fixed captions from the
 * text table and hides the panel; Start fills the currency labels, starts a once-per-second
 * InvokeTime tick and registers the exit-game reply handler. InvokeTime rewrites the energy, city
 * siege token and bounty counters and calls the three Recover timers, which share one countdown
 * pattern. Show switches off effects owned by other panels that exist, and Hide switches them back
 * on. RebackLogin sends the exit request and RebackLoginReply finishes the return to login.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public class InfoPanel : PanelCommon
{
    /// <summary>
    /// Set in Awake and overwritten by each later Awake, so the last awakened panel is the one
    /// returned by Instance.
    /// </summary>
    private static InfoPanel instance;

    public UISprite myIcon;
    public UISprite vipLevel;
    public UILabel nameLabel;

    public UILabel time0;
    public UILabel time1;
    public UILabel energy;
    public UILabel time2;
    public UILabel time3;
    public UILabel bounty;
    public UILabel time4;
    public UILabel time5;
    public UILabel brand;
    public UIGrid battleNum;
    public UISprite numSprite;
    public UILabel userName;
    public UILabel goldNum;
    public UILabel bountymoneyNum;
    public UILabel moneyNum;
    public UILabel luckydrawpointNum;
    public UILabel jjcpointNum;
    public UILabel shentieNum;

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

    public GameObject UserInfoBN;

    /// <summary>
    /// Pool of digit sprite objects created by Show and kept between calls, so a shorter score only
    /// hides the extras and a longer one instantiates just the missing digits.
    /// </summary>
    List<GameObject> battlenumlist = new List<GameObject>();

    /// <summary>
    /// Sprite names indexed by decimal digit, so numberSprite[7] draws a 7.
    /// </summary>
    string[] numberSprite = new string[]{
		"Main_ZhanLi_0",
		"Main_ZhanLi_1",
		"Main_ZhanLi_2",
		"Main_ZhanLi_3",
		"Main_ZhanLi_4",
		"Main_ZhanLi_5",
		"Main_ZhanLi_6",
		"Main_ZhanLi_7",
		"Main_ZhanLi_8",
		"Main_ZhanLi_9"
	};

    private string vipLevelName = "UI_Common_VIP_Kuang_";

    /// <summary>
    /// Unix epoch; the Recover timers add the player's stored second counts to it to rebuild a
    /// DateTime.
    /// </summary>
    private DateTime startTime = new DateTime(1970, 1, 1);
    /// <summary>
    /// Builders reused on every tick; each method clears its own by setting Length to 0 before
    /// appending.
    /// </summary>
    private StringBuilder energySB = new StringBuilder();
    private StringBuilder brandSB = new StringBuilder();
    private StringBuilder bountySB = new StringBuilder();
    private StringBuilder sbESpanTime1 = new StringBuilder();
    private StringBuilder sbESpanTime2 = new StringBuilder();
    private StringBuilder sbBTSpanTime1 = new StringBuilder();
    private StringBuilder sbBTSpanTime2 = new StringBuilder();
    private StringBuilder sbCTSpanTime1 = new StringBuilder();
    private StringBuilder sbCTSpanTime2 = new StringBuilder();
    public static InfoPanel Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;

        // Captions come from the text table by ID, most with a trailing colon appended; IDs 81690
        // and 81691 are reused for three label pairs.
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81687) + ":";
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(1) + ":";
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81688);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(81689);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(70740) + ":";
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(70741) + ":";
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(70743) + ":";
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(70737) + ":";
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(70742) + ":";
        txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(70745) + ":";
        txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80126) + ":";
        txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(81690) + ":";
        txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(81691) + ":";
        txtLabel14.text = DataTableManager.Instance.GetTxtDataByID(80124) + ":";
        txtLabel15.text = DataTableManager.Instance.GetTxtDataByID(81690) + ":";
        txtLabel16.text = DataTableManager.Instance.GetTxtDataByID(81691) + ":";
        txtLabel17.text = DataTableManager.Instance.GetTxtDataByID(80125) + ":";
        txtLabel18.text = DataTableManager.Instance.GetTxtDataByID(81690) + ":";
        txtLabel19.text = DataTableManager.Instance.GetTxtDataByID(81691) + ":";
        // Starts hidden; Hide also runs its calls that switch other panels' effects on, guarded
        // against those panels not existing yet.
        Hide();
    }

    void Start()
    {
        UpdateWealthStat();
        // Calls InvokeTime by name at once and then every second; the string must match the method
        // name, so renaming InvokeTime breaks the tick.
        InvokeRepeating("InvokeTime", 0f, 1f);
        // Replaces any earlier exit-game reply handler, so RebackLoginReply only runs if Start has
        // run before RebackLogin sends its request.
        NetworkManager.Instance.exitGame.OnTRCallBack = new Action<Messages.ExitGameMsgReply>(RebackLoginReply);
    }


    /// <summary>
    /// Each currency above 1,000,000 is shown divided by 10,000 with text entry 80224 appended;
    /// e.g. 2,500,000 displays as 250 plus that suffix, while exactly 1,000,000 still shows in
    /// full.
    /// </summary>
    void UpdateWealthStat()
    {
        if (Player.Instance.GOLD > 1000000)
		{
			goldNum.text = (Player.Instance.GOLD / 10000).ToString() + DataTableManager.Instance.GetTxtDataByID(80224);
		}
		else
			goldNum.text = Player.Instance.GOLD.ToString();	
		
		if(Player.Instance.BountyMoney > 1000000)
		{
			bountymoneyNum.text = (Player.Instance.BountyMoney / 10000).ToString() + DataTableManager.Instance.GetTxtDataByID(80224);
		}
		else
			bountymoneyNum.text = Player.Instance.BountyMoney.ToString();
			
		if(Player.Instance.MONEY > 1000000)
		{

			moneyNum.text = (Player.Instance.MONEY / 10000).ToString() + DataTableManager.Instance.GetTxtDataByID(80224);
		}
		else	
        	moneyNum.text = Player.Instance.MONEY.ToString();
		if(Player.Instance.LuckyDrawPoint > 1000000)
		{
			luckydrawpointNum.text = (Player.Instance.LuckyDrawPoint / 10000).ToString() + DataTableManager.Instance.GetTxtDataByID(80224);
		}
		else	
        	luckydrawpointNum.text = Player.Instance.LuckyDrawPoint.ToString();

        if (Player.Instance.JjcPoint > 1000000)
		{

			jjcpointNum.text = (Player.Instance.JjcPoint / 10000).ToString() + DataTableManager.Instance.GetTxtDataByID(80224);
		}
		else
        	jjcpointNum.text = Player.Instance.JjcPoint.ToString();	
		if(Player.Instance.LkkitousenPoint > 1000000)
		{
			shentieNum.text = (Player.Instance.LkkitousenPoint / 10000).ToString() + DataTableManager.Instance.GetTxtDataByID(80224);
		}
		else
        	shentieNum.text = Player.Instance.LkkitousenPoint.ToString();	
    }

    public override void Show()
    {
        // While the main menu is on its main page its effect stays hidden for as long as this
        // panel is open; Hide shows it again.
        if (MainMenuPanel.Instance.panelType == PANELTYPE.Main)
        {
            MainMenuPanel.Instance.HideMainEffect();
        }
        UserInfoBN.SetActive(false);
        Player.Instance.VipIcon(Player.Instance.VipLevel, vipLevel);
        // Guests get a fixed label in place of their stored user name.
        if(Player.Instance.isGuest)
            userName.text = "遊客賬號";
        else
            userName.text = Player.Instance.userName;

        // Splits the battle score into decimal digits, filling arr from the right; e.g. 4071 gives
        // len 4 and arr {4,0,7,1}.
        long fightNum = Player.Instance.BATTLESCROE;
        int len = fightNum.ToString().Length;
        int[] arr = new int[len];
        for (int i = len - 1; i >= 0; i--)
        {
            arr[i] = (int)(fightNum % 10);
            fightNum /= 10;
        }
        // Hides every pooled digit first so digits left from a longer earlier score do not stay
        // visible.
        for (int i = 0; i < battlenumlist.Count; i++)
        {
            battlenumlist[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < len; i++)
        {
            // Positions beyond the pool get a fresh copy of the numSprite template added under the
            // grid; existing positions are reactivated and given the new digit's sprite.
            if (i >= battlenumlist.Count)
            {
                UISprite tempGo = Instantiate(numSprite) as UISprite;
                tempGo.gameObject.SetActive(true);
                battleNum.AddChild(tempGo.transform);
                tempGo.transform.localScale = Vector3.one;
                tempGo.spriteName = numberSprite[arr[i]];
                battlenumlist.Add(tempGo.gameObject);
            }
            else
            {
                battlenumlist[i].gameObject.SetActive(true);
                battlenumlist[i].GetComponent<UISprite>().spriteName = numberSprite[arr[i]];
            }
        }
        // Lays the active digits out again after their count may have changed.
        battleNum.Reposition();

		// Currency labels are refreshed here because otherwise they are set only once, in Start.
		UpdateWealthStat(); 
        
		base.Show();
		
		// Each other panel's effect is switched off only if that panel exists, and for some only
		// while it is shown; Hide holds the matching list of calls that switch them back on, so an
		// entry added here needs its counterpart there.
		if (GrabGrainPanel.Instance && GrabGrainPanel.Instance.IsShow())
        {
            GrabGrainPanel.Instance.HideAllVoitureEffect(5);
        }

        if (OneVSThousandPanel.Instance != null)
            OneVSThousandPanel.Instance.SetL2PanelCityEffectState(false);
        if (SiegePanel.Instance != null)
            SiegePanel.Instance.SetAttackEffect(false);
        if (OtherSiegePanel.Instance != null)
            OtherSiegePanel.Instance.SetAttackEffect(false);
        if (EquipComposePanel.Instance != null)
            EquipComposePanel.Instance.SetLuckEffectState(false);

        if (ShakeMoneyPanel.Instance != null)
            ShakeMoneyPanel.Instance.SetStarEffectState(false);
        if (ArmyWarPanel.instance != null)
            ArmyWarPanel.instance.SetAttackEffect(false);
        if (ArmyMainPanel.Instance != null)
            ArmyMainPanel.Instance.SetEffectState(false);
        if (ArmyHeavenPanel.Instance != null)
            ArmyHeavenPanel.Instance.SetEffectState(false);
        if (ActivityPanel.Instance != null)
            ActivityPanel.Instance.SetEffectState(false);
        if (ScenePanel.Instance && ScenePanel.Instance.IsShow() && ScenePanel.Instance.frameEffect != null)
            ScenePanel.Instance.frameEffect.SetActive(false);
        if (CampaignPanel.Instance && CampaignPanel.Instance.IsShow() && CampaignPanel.Instance.frameEffect != null)
            CampaignPanel.Instance.frameEffect.SetActive(false);
        // Turns off effect slot 4 of the lucky turntable by name; Hide passes the same slot and
        // name with true.
        if (LuckyturntablePanel.Instance != null && LuckyturntablePanel.Instance.effectinfo != null)
            LuckyturntablePanel.Instance.effectinfo.ChangeEffect(4, "EF_UI_JiangCi_YuanBao_01", false);   
    }

    /// <summary>
    /// Runs from Awake before the panel is ever shown as well as on close, so the main menu and
    /// every other panel are checked for existence before use.
    /// </summary>
    public override void Hide()
    {
        if (MainMenuPanel.Instance && MainMenuPanel.Instance.panelType == PANELTYPE.Main)
        {
            MainMenuPanel.Instance.ShowMainEffect();
        }
        if (GrabGrainPanel.Instance && GrabGrainPanel.Instance.IsShow())
        {
            GrabGrainPanel.Instance.ShowAllVoitureEffect(5);
        }

        if (OneVSThousandPanel.Instance != null)
            OneVSThousandPanel.Instance.SetL2PanelCityEffectState(true);
        if (SiegePanel.Instance != null)
            SiegePanel.Instance.SetAttackEffect(true);
       
        if (OtherSiegePanel.Instance != null)
            OtherSiegePanel.Instance.SetAttackEffect(true);
        if (EquipComposePanel.Instance != null)
            EquipComposePanel.Instance.SetLuckEffectState(true);

        if (ShakeMoneyPanel.Instance != null)
            ShakeMoneyPanel.Instance.SetStarEffectState(true);
        // ArmyWarPanel and ActivityPanel are restored through their own methods rather than by
        // passing true to the calls Show made.
        if (ArmyWarPanel.instance != null)
            ArmyWarPanel.instance.ShowAttackEffect();
        if (ArmyMainPanel.Instance != null)
            ArmyMainPanel.Instance.SetEffectState(true);
        if (ArmyHeavenPanel.Instance != null)
            ArmyHeavenPanel.Instance.SetEffectState(true);
        if (ActivityPanel.Instance != null)
            ActivityPanel.Instance.UpDateActivityEffect();
        if (ScenePanel.Instance && ScenePanel.Instance.IsShow() && ScenePanel.Instance.frameEffect != null)
            ScenePanel.Instance.frameEffect.SetActive(true);
        if (CampaignPanel.Instance && CampaignPanel.Instance.IsShow() && CampaignPanel.Instance.frameEffect != null)
            CampaignPanel.Instance.frameEffect.SetActive(true);

        if (LuckyturntablePanel.Instance != null && LuckyturntablePanel.Instance.effectinfo != null)
            LuckyturntablePanel.Instance.effectinfo.ChangeEffect(4, "EF_UI_JiangCi_YuanBao_01", true);     
        
        base.Hide();
    }

    public void ShowChangeName()
    {
        // Does nothing when ShowPanel.Inst is absent.
        if (ShowPanel.Inst)
        {
            ShowPanel.Inst.ShowChangeNamePanel();
        }
    }
    /// <summary>
    /// Runs once per second; formats each counter as current/max, e.g. 37/120 for energy, then
    /// refreshes the three countdown pairs.
    /// </summary>
    public void InvokeTime()
    {
        energySB.Length = 0;
        energySB.AppendFormat("{0}/{1}", Player.Instance.Energy, Player.Instance.GetEnergyMax());

        brandSB.Length = 0;
        brandSB.AppendFormat("{0}/{1}", Player.Instance.CitySiegeToken, GameConfigManager.gameConfig.citysiegetokenmaxnum);

        bountySB.Length = 0;
        bountySB.AppendFormat("{0}/{1}", Player.Instance.BountyCount, GameConfigManager.gameConfig.bountyTokenCountMax);

        energy.text = energySB.ToString();
        brand.text = brandSB.ToString();
        bounty.text = bountySB.ToString();
        RecoverEngryTimer();
        RecoverBountyTokencountTimer();
        RecoverCitysiegeTokenTimer();

        // The name label is rewritten every tick, so a changed saved name appears within a second.
        nameLabel.text = Player.Instance.PLAYERSAVEINFO.name;
    }

    /// <summary>
    /// Builds two energy countdowns: time0 until the next point and time1 until full; both read
    /// 00:00:00 when energy is at or above the maximum.
    /// </summary>
    public void RecoverEngryTimer()
    {
        int countEnergy = Player.Instance.GetEnergyMax() - Player.Instance.Energy;
        sbESpanTime1.Length = 0;
        sbESpanTime2.Length = 0;
        if (countEnergy <= 0)
        {
            sbESpanTime1.Append("00:00:00");
            sbESpanTime2.Append("00:00:00");
            
        }
        else
        {
            // energyUsedTicks counts seconds since the epoch, so it is scaled to ticks before
            // being added to startTime; sp1 is then the time elapsed since that moment on the
            // server clock.
            DateTime preTime1 = new DateTime(Player.Instance.energyUsedTicks * TimeSpan.TicksPerSecond + startTime.Ticks);
            TimeSpan sp1 = ServersTimeManage.Instance.GetCurServersTime() - preTime1;

            // Seconds left in the current refill interval, which is add_energy_time minutes long;
            // e.g. add_energy_time 6 and 100 s elapsed give 360 - 100 = 260.
            int second = -((int)sp1.TotalSeconds - 60 * GameConfigManager.gameConfig.add_energy_time);

            sp1 = TimeSpan.FromSeconds(second);

            // The hour field is fixed at 00, so only the span's Minutes and Seconds components are
            // written; 260 s prints as 00:04:20, with values under 10 padded by a leading zero.
            sbESpanTime1.Append("00:");
            if (sp1.Minutes / 10 <= 0)
            {
                sbESpanTime1.Append(0);
            }

            sbESpanTime1.Append(sp1.Minutes);
            sbESpanTime1.Append(":");

            if (sp1.Seconds / 10 <= 0)
            {
                sbESpanTime1.Append(0);
            }
            sbESpanTime1.Append(sp1.Seconds);

            // Adds one full interval for every point still missing after the next one; with 3
            // points missing, 2 * 360 + 260 = 980 s, printed as 00:16:20.
            second = (countEnergy-1) * 60 * GameConfigManager.gameConfig.add_energy_time + second;
            sp1 = TimeSpan.FromSeconds(second);

            // Uses TotalHours rather than Hours so spans of a day or more still show every hour,
            // e.g. 30 hours prints as 30.
            if ((int)sp1.TotalHours / 10 <= 0)
            {
                sbESpanTime2.Append(0);
            }
            sbESpanTime2.Append((int)sp1.TotalHours);
            sbESpanTime2.Append(":");
            if (sp1.Minutes / 10 <= 0)
            {
                sbESpanTime2.Append(0);
            }

            sbESpanTime2.Append(sp1.Minutes);
            sbESpanTime2.Append(":");

            if (sp1.Seconds / 10 <= 0)
            {
                sbESpanTime2.Append(0);
            }
            sbESpanTime2.Append(sp1.Seconds);
        }

        time0.text = sbESpanTime1.ToString();
        time1.text = sbESpanTime2.ToString();
    }

    /// <summary>
    /// Same countdown pattern as RecoverEngryTimer for bounty tokens, using bountyUsdTicks and
    /// bountyTokenCountResumeTime in minutes; time2 shows the next token and time3 the time until
    /// full.
    /// </summary>
    public void RecoverBountyTokencountTimer()
    {
        int countToken = GameConfigManager.gameConfig.bountyTokenCountMax - Player.Instance.BountyCount;
        sbBTSpanTime1.Length = 0;
        sbBTSpanTime2.Length = 0;
        if (countToken <= 0)
        {
            sbBTSpanTime1.Append("00:00:00");
            sbBTSpanTime2.Append("00:00:00");

        }
        else
        {
            DateTime preTime1 = new DateTime(Player.Instance.bountyUsdTicks * TimeSpan.TicksPerSecond + startTime.Ticks);
            TimeSpan sp1 = ServersTimeManage.Instance.GetCurServersTime() - preTime1;

            int second = -((int)sp1.TotalSeconds - 60 * GameConfigManager.gameConfig.bountyTokenCountResumeTime);

            sp1 = TimeSpan.FromSeconds(second);

            sbBTSpanTime1.Append("00:");
            if (sp1.Minutes / 10 <= 0)
            {
                sbBTSpanTime1.Append(0);
            }

            sbBTSpanTime1.Append(sp1.Minutes);
            sbBTSpanTime1.Append(":");

            if (sp1.Seconds / 10 <= 0)
            {
                sbBTSpanTime1.Append(0);
            }
            sbBTSpanTime1.Append(sp1.Seconds);

            second = (countToken - 1) * 60 * GameConfigManager.gameConfig.bountyTokenCountResumeTime + second;
            sp1 = TimeSpan.FromSeconds(second);

            if ((int)sp1.TotalHours / 10 <= 0)
            {
                sbBTSpanTime2.Append(0);
            }
            sbBTSpanTime2.Append((int)sp1.TotalHours);
            sbBTSpanTime2.Append(":");
            if (sp1.Minutes / 10 <= 0)
            {
                sbBTSpanTime2.Append(0);
            }

            sbBTSpanTime2.Append(sp1.Minutes);
            sbBTSpanTime2.Append(":");

            if (sp1.Seconds / 10 <= 0)
            {
                sbBTSpanTime2.Append(0);
            }
            sbBTSpanTime2.Append(sp1.Seconds);
        }
        time2.text = sbBTSpanTime1.ToString();
        time3.text = sbBTSpanTime2.ToString();
    }

    /// <summary>
    /// Same countdown pattern as RecoverEngryTimer for city siege tokens, using siegeUsdTicks and
    /// citysiegetokenrecovertime in minutes; time4 shows the next token and time5 the time until
    /// full.
    /// </summary>
    public void RecoverCitysiegeTokenTimer()
    {
        int countToken = GameConfigManager.gameConfig.citysiegetokenmaxnum - Player.Instance.CitySiegeToken;
        sbCTSpanTime1.Length = 0;
        sbCTSpanTime2.Length = 0;
        if (countToken <= 0)
        {
            sbCTSpanTime1.Append("00:00:00");
            sbCTSpanTime2.Append("00:00:00");

        }
        else
        {
            DateTime preTime1 = new DateTime(Player.Instance.siegeUsdTicks * TimeSpan.TicksPerSecond + startTime.Ticks);
            TimeSpan sp1 = ServersTimeManage.Instance.GetCurServersTime() - preTime1;

            int second = -((int)sp1.TotalSeconds - 60 * GameConfigManager.gameConfig.citysiegetokenrecovertime);

            sp1 = TimeSpan.FromSeconds(second);

            sbCTSpanTime1.Append("00:");
            if (sp1.Minutes / 10 <= 0)
            {
                sbCTSpanTime1.Append(0);
            }

            sbCTSpanTime1.Append(sp1.Minutes);
            sbCTSpanTime1.Append(":");

            if (sp1.Seconds / 10 <= 0)
            {
                sbCTSpanTime1.Append(0);
            }
            sbCTSpanTime1.Append(sp1.Seconds);

            second = (countToken - 1) * 60 * GameConfigManager.gameConfig.citysiegetokenrecovertime + second;
            sp1 = TimeSpan.FromSeconds(second);

            if ((int)sp1.TotalHours / 10 <= 0)
            {
                sbCTSpanTime2.Append(0);
            }
            sbCTSpanTime2.Append((int)sp1.TotalHours);
            sbCTSpanTime2.Append(":");
            if (sp1.Minutes / 10 <= 0)
            {
                sbCTSpanTime2.Append(0);
            }

            sbCTSpanTime2.Append(sp1.Minutes);
            sbCTSpanTime2.Append(":");

            if (sp1.Seconds / 10 <= 0)
            {
                sbCTSpanTime2.Append(0);
            }
            sbCTSpanTime2.Append(sp1.Seconds);
        }
        time4.text = sbCTSpanTime1.ToString();
        time5.text = sbCTSpanTime2.ToString();
    }

    /// <summary>
    /// Starts logging out: the stored panel type becomes OTHER unless it is Main, then an exit
    /// request goes to the server, and the rest happens in RebackLoginReply when the reply arrives.
    /// </summary>
    public void RebackLogin()
    {
        if (LogicManage.Instance.TempPanelType != PANELTYPE.Main)
        {
            LogicManage.Instance.TempPanelType = PANELTYPE.OTHER;
        }

        Messages.ExitGameMsg msg = new Messages.ExitGameMsg();
        NetworkManager.Instance.exitGame.SendMessage(msg);
    }

    public void RebackLoginReply(Messages.ExitGameMsgReply reply)
    {
        // Only an ok result proceeds; any other result is ignored here.
        if (reply.result == "ok")
        {
            if (ChatNetwork.Instance)
            {
                ChatNetwork.Instance.DeleteTalkList();
            }
            // Player data is saved before the player prefab is deleted and the logic switches to
            // Login.
            PlayerDataManage.Instance.SavePlayerData();
            PlayerManager.instance.DeletePlayerPrefab();
            LogicManage.Instance.ChangeLogic(LOGICMODE.Login);
            if(FB.IsLoggedIn)
            FB.Logout();
            // Clearing the guest flag makes Show label the next account by its user name unless
            // the flag is set again.
            Player.Instance.isGuest = false;
        }
    }

    public void GotoUserInfoPanel()
    {
    }

}
