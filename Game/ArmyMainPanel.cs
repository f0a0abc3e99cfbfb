/*
 * Drives the army main screen. Showing it completes a pending army guide step, requests red-dot
 * and request info, refreshes the feature flags and asks the server for the army's level and
 * experience. The reply handler registered in Start fills in the name, level digits, experience
 * bar and contribution, and stores the level in armyLevelNum. It then unlocks buttons by comparing
 * that level with the configured open levels. The shop and war buttons check the same stored level
 * again when pressed, so they follow the latest reply rather than a fresh query.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArmyMainPanel : PanelCommon {
	
	public UILabel armyNameLabel;
	
	public GameObject armyHeavenBN;
	public GameObject armyHeavenUnOpen;
	public UILabel armyHeavenLabel;
	public GameObject armyHeavenFlag;
	
	public GameObject armyShopBN;
	public GameObject armyShopUnOpen;
	public UILabel armyShopLabel;
	public GameObject armyShopFlag;
	
	
	public GameObject armyZhanshiBN;
	public GameObject armyZhanshiUnOpen;
	public UILabel armyZhanshiLabel;
	public GameObject armyZhanshiFlag;
	public GameObject armyWarOpenLabel;
	
	public GameObject armyManagerBN;
	public GameObject armyManagerUpOpen;
	public UILabel armyManagerOpenLabel;
	public GameObject armyManagerFlag;
	
	public GameObject waitBN;
	public GameObject waitFlag;
	public GameObject qidaiBN;
	public GameObject qidaiFlag;
	
    public GameObject[] mainButtonsLight;
	
	public static ArmyMainPanel Instance;
	public UISprite armyLevel;
	public UISprite armyShiLevel;
	public UISprite armyGeLevel;
	
	public UISlider armyExp;
	public UILabel armyExpLabel;
	
	public UISprite gongXianSprite;
	public UILabel gongxianLabel;
	
	public List<GameObject> ArmyMainEffect = new List<GameObject>();
	
	public UIScrollBar scrollBar;
	public UIScrollView scroll;
	
	
	/// <summary>
	/// Army level from the latest successful reply; the shop and war gating reads it, so before any
	/// reply it keeps its serialized value.
	/// </summary>
	public int armyLevelNum;
	
	
	public UILabel txtLabel1;
	
	public UILabel txtLabel2;
	
	public UILabel txtLabel3;
	
	public UILabel txtLabel4;
	
	public UILabel txtLabel5;
	
	public UILabel txtLabel6;
	
	/// <summary>
	/// Hides the panel at startup but forces the shop and placeholder buttons on; Instance is set
	/// first so static callers can reach the panel while it is hidden.
	/// </summary>
	void Awake()
	{
		Instance = this;
		Hide();
		armyShopBN.SetActive(true);
		qidaiBN.SetActive(true);
	}
	
	void Start()
	{
		// Plain assignment replaces any handler already on getArmypartInfo, so from here on only
		// this panel receives army info replies.
		NetworkManager.Instance.getArmypartInfo.OnTRCallBack = OnGetArmypartInfoReply;
		
		txtLabel1.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80270),2);
		
		txtLabel2.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80270),2);
		
		txtLabel3.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80270),3);
		
		txtLabel4.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80270),3);
		
		txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(81612);
		
		txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80639);
	}
	
	public override void Show()
	{
		// When the guide is at the army step, opening this panel completes it: the guide overlay
		// is dismissed, the step and guide record 113 are reported, and the guide returns to the
		// step saved in LastPlayerGuide.
		if(Player.Instance.NewPlayerGuide == GuideStep.Step_Army && GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.Hide();
			Player.Instance.AddGuideStep(GuideStep.Step_Army);
			
			Messages.AddGuideInfoMsg addInfo = new Messages.AddGuideInfoMsg();
			addInfo.guideID = 113;
			NetworkManager.Instance.addGuidInfo.SendMessage(addInfo);
			
			Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;
			Messages.NewPlayerGuideMsg guide= new Messages.NewPlayerGuideMsg();
			guide.guideID = (int)Player.Instance.NewPlayerGuide;
			NetworkManager.Instance.newPlayerGuid.SendMessage(guide);
		}
		
		Player.Instance.SendgetRedInfoMsg();
		
		if(ArmyRequestInfopanel.instance)
		{
			ArmyRequestInfopanel.instance.SendGetAcceptinfo();
		}
		
		// UpdateArmyLevel only sends a request; the level, bar and button locks change later in
		// OnGetArmypartInfoReply, so UpdateArmyWarLabel here still works from the previously
		// stored level.
		UpdateNewFlag();
		UpdateArmyLevel();
		UpdateArmyWarLabel();
		base.Show ();
		scroll.ResetPosition();
		
		if(MainMenuPanel.Instance != null)
			MainMenuPanel.Instance.panelType = PANELTYPE.ArmyMainPanel;
	}
	
	public void UpdateNewFlag()
	{
		UpdateHeavenFlag();
		UpDataShopFlag();
		ArmyWarFlag();
		ArmyMemberManageFlag();
	}
	
	public void UpdateHeavenFlag()
	{
		if(Player.Instance.IsSacrifice())
		{
			armyHeavenFlag.gameObject.SetActive(true);
		}
		else
		{
			armyHeavenFlag.gameObject.SetActive(false);
		}
	}
	
	public void UpDataShopFlag()
	{
		// Here the main menu's army flag follows these three shop checks alone, and the panel's
		// own shop flag is set alongside it.
		if(Player.Instance.IsCanArmyDiscountShop() || Player.Instance.IsCanArmyForeverShop()||Player.Instance.IsCanArmyForeverFashionShop())
		{
			if(MainMenuPanel.Instance)
			{
				MainMenuPanel.Instance.newArmyFlag.gameObject.SetActive(true);
			}
			if(Instance)
			{
				armyShopFlag.gameObject.SetActive(true);
			}
		}
		else
		{
			if(MainMenuPanel.Instance)
			{
				MainMenuPanel.Instance.newArmyFlag.gameObject.SetActive(false);
			}
			if(Instance)
			{
				armyShopFlag.gameObject.SetActive(false);
			}
		}
	}
	
	public void UpdateArmyLevel()
	{
		SendGetArmypartInfoMsg();
	}
	
	public void SendGetArmypartInfoMsg()
	{
		Messages.GetArmypartInfo getArmyInfo = new Messages.GetArmypartInfo();
		getArmyInfo.armyid = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
		NetworkManager.Instance.getArmypartInfo.SendMessage(getArmyInfo);
	}
	
	public void OnGetArmypartInfoReply(Messages.GetArmypartInfoReply reply)
	{
		// Any result other than ok leaves every label, the stored level and the button locks
		// unchanged.
		if(reply.result == "ok")
		{
			armyNameLabel.text = Player.Instance.PLAYERSAVEINFO.armyinfo.armname;
			
			armyLevelNum = reply.level;
			// Levels above 9 use two digit sprites, e.g. 12 gives Main_VIPS_1 and Main_VIPS_2;
			// only the first two characters of the number are read.
			if(armyLevelNum > 9)
			{
				armyLevel.gameObject.SetActive(false);
				armyShiLevel.gameObject.SetActive(true);
				armyGeLevel.gameObject.SetActive(true);
				armyShiLevel.spriteName = "Main_VIPS_" + armyLevelNum.ToString().Substring(0,1);
				armyGeLevel.spriteName = "Main_VIPS_" + armyLevelNum.ToString().Substring(1,1);
			}
			else
			{
				armyLevel.gameObject.SetActive(true);
				armyShiLevel.gameObject.SetActive(false);
				armyGeLevel.gameObject.SetActive(false);
				armyLevel.spriteName = "Main_VIPS_" + armyLevelNum.ToString();
			}
			
			
			float expLoc = reply.exp;
			float max;
			
			
			// needexp is treated as a running total, so the bar shows progress between two
			// consecutive levels' values; newExp must exist, and lastExp must also exist when
			// there is no next level.
			ArmyExp lastExp = DataTableManager.Instance.GetArmyExpByID(armyLevelNum-1);
			ArmyExp newExp = DataTableManager.Instance.GetArmyExpByID(armyLevelNum);
			ArmyExp nextExp = DataTableManager.Instance.GetArmyExpByID(armyLevelNum+1);
			
			if(nextExp != null)
			{
				// Example: needexp 100 at this level and 250 at the next, with exp 175, gives max
				// 150, a bar value of 0.5 and the label 75/150.
				max = nextExp.needexp - newExp.needexp;
				armyExp.value = (expLoc - newExp.needexp) / max;
				armyExpLabel.text = (expLoc - newExp.needexp).ToString() + "/" + max.ToString();
			}
			else
			{
				// At the top level the span from the previous level is reused, e.g. needexp 300
				// and 500 with exp 450 gives 0.75 and 150/200, while exp 600 gives a value of 1.5
				// and the label 100/ - .
				max = newExp.needexp-lastExp.needexp;
				armyExp.value = (expLoc - lastExp.needexp) / max;
				
				if(expLoc > newExp.needexp)
				{
					armyExpLabel.text = (expLoc - newExp.needexp).ToString() + "/ -";
				}
				else
				{
					armyExpLabel.text = (expLoc-lastExp.needexp).ToString() + "/" + max.ToString();
				}
			}
			
			gongxianLabel.text = Player.Instance.PLAYERSAVEINFO.armyPoint.ToString();
	
	
			// Button locks run after armyLevelNum is updated, so they use the new level.
			UpdateButtonOpen();
			UpdateArmyWarLabel();
		}
	}
	
	void UpdateButtonOpen()
	{
		// Below the configured level the shop shows its locked overlay, with the required level
		// formatted into text 80270.
		if(armyLevelNum < GameConfigManager.gameConfig.army_shop_open_level)
		{
			armyShopLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80270),GameConfigManager.gameConfig.army_shop_open_level);
			armyShopUnOpen.SetActive(true);
		}
		else
		{
			armyShopUnOpen.SetActive(false);
		}
		
		
		// For the war button the open label is hidden while locked and shown once unlocked;
		// UpdateArmyWarLabel then hides it again if a war is running.
		if(armyLevelNum < GameConfigManager.gameConfig.army_war_open_level)
		{
			armyZhanshiUnOpen.SetActive(true);
			armyWarOpenLabel.SetActive(false);
			armyZhanshiLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80270),GameConfigManager.gameConfig.army_war_open_level);
		}
		else
		{
			armyZhanshiUnOpen.SetActive(false);
			armyWarOpenLabel.SetActive(true);
		}
		
	}
	
	public void ShowArmyShopPanel()
	{
		
		// Pressing the button checks the stored level again and, if it is too low, shows notice
		// 80271 with the required level instead of opening the shop.
		if( Player.Instance == null || armyLevelNum < GameConfigManager.gameConfig.army_shop_open_level)
		{
			if(NoticePanel.Instance != null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80271),GameConfigManager.gameConfig.army_shop_open_level),0);
			}
				
				return;
		}
		
		MainMenuPanel.Instance.ShowArmyShopPanel();
	}
	
	public void ShowArmyHeaven()
	{
		MainMenuPanel.Instance.ShowArmyHeavenPanel();

	}
	
	public void ShowArmyManagePanel()
	{
		if(MainMenuPanel.Instance)
		{
			MainMenuPanel.Instance.ShowArmyMemberManagePanel();
		}
	}
	
	public void ShowArmyZhanshiPanel()
	{
		// Opening war needs both the level gate and an active war from IsArmyWar; either failure
		// shows a notice and returns.
		if(Player.Instance == null || armyLevelNum < GameConfigManager.gameConfig.army_war_open_level)
		{
			if(NoticePanel.Instance != null)
			{
				NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80271),GameConfigManager.gameConfig.army_war_open_level),0);
			}
			
			return;
		}
		
		
		if(!Player.Instance.IsArmyWar())
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80272),0);
			return;
		}
		
		if(MainMenuPanel.Instance)
		{
			MainMenuPanel.Instance.ShowArmyWarPanel();
		}
	}
	
	public void UpdateArmyWarLabel()
	{
		// Below the war open level nothing changes here, which leaves the label as
		// UpdateButtonOpen set it.
		if(armyLevelNum >= GameConfigManager.gameConfig.army_war_open_level)
		{
			if(Player.Instance.IsArmyWar())
			{
				armyWarOpenLabel.SetActive(false);
			}
			else
			{
				armyWarOpenLabel.SetActive(true);
			}
		}
	}
	
	public void WaitPanel()
	{
		if(NoticePanel.Instance != null)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80273),0);
		}
	}
	
	/// <summary>
	/// Each Show/Hide pair toggles one fixed slot of mainButtonsLight, so the array needs at least
	/// six entries for indexes 0 to 5.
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
	
	public void SetEffectState(bool b)
	{
		for(int i = 0; i< ArmyMainEffect.Count;i++)
		{
			ArmyMainEffect[i].SetActive(b);
		}
	}
	
	public void SetArmyHeavenFlagShow()
	{
		armyHeavenFlag.SetActive(true);
	}
	
	public void SetArmyHeavenFlagHide()
	{
		armyHeavenFlag.SetActive(false);
	}
	
	/// <summary>
	/// The war flag lights only during an active war, and only when the player can still fight or
	/// claim a war award.
	/// </summary>
	public void ArmyWarFlag()
	{
		if(Player.Instance.IsArmyWar())
		{
			if(Player.Instance.CanArmyWar() || Player.Instance.IsCanGetArmyWarAward())
			{
				armyZhanshiFlag.SetActive(true);
			}
			else
			{
				armyZhanshiFlag.SetActive(false);
			}
		}
		else
		{
			armyZhanshiFlag.SetActive(false);
		}
	}
	
	/// <summary>
	/// Lights the manager flag while IsArmyHaveRequestInfo reports request info.
	/// </summary>
	public void ArmyMemberManageFlag()
	{
		if(Player.Instance.IsArmyHaveRequestInfo())
		{
			armyManagerFlag.SetActive(true);
		}
		else
		{
			armyManagerFlag.SetActive(false);
		}
	}
}
