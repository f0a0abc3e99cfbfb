/*
 * Fills one row of a card's "ways to obtain" list and lets the player jump to that way. Init takes
 * a way type, records it in curType, and looks up the icon, title and description text for it from
 * DataTableManager. It then shows either haveInfo or nothaveInfo depending on an unlock test read
 * from Player, game config or a switch. For the two battle kinds it also keeps the scene record
 * and shows a clear count. GoGet reads the type and scene record that Init stored and opens the
 * matching panel, so Init must run first.
 */
using UnityEngine;

public class GetCardWayInfoPrefab : MonoBehaviour 
{
	//用于上面显示获取途径的Icon
	public UISprite typeIcon;
	/// <summary>
	/// haveInfo and nothaveInfo form a pair: every switch case in Init that reaches its display
	/// code turns exactly one of them on and the other off.
	/// </summary>
	public GameObject haveInfo;
	public GameObject nothaveInfo;
	public UILabel infoLabel;
	/// <summary>
	/// Shown only for Battle and CampaignBattle stages the player has reached, where it shows the
	/// pass count against the allowed pass times; every other case hides it.
	/// </summary>
	public UILabel ulCount;
	//上面显示的获取途径的名字
	public UILabel typeLabel;
	//获取途径的类型
	GETWAYTYPE curType;

	/// <summary>
	/// Starts as a new instance rather than null, so GoGet's null test fails only when Init stores
	/// a null returned by GetSceneDataByID.
	/// </summary>
	SceneData mySceneData = new SceneData();
	/// <summary>
	/// Replaced only when the campaign lookup succeeds; otherwise it keeps the empty start instance
	/// or the record from an earlier Init call on this row.
	/// </summary>
	CampaignSceneData myCampaignSceneData = new CampaignSceneData();
	
	//初始化获取途径 cardID 为英雄的 ID
	public void Init(int cardID, GETWAYTYPE type,int scenceid)
	{
		// Recorded before the cardID check, so a rejected call still changes the type that GoGet
		// will act on. Apart from this check, cardID is only used in the BountyTask case.
		curType = type;
		// A negative id logs an error and returns, leaving the icon, labels and visibility as they
		// were.
		if(cardID < 0)
		{
			Debug.LogError("查找的卡牌ID有问题。");
			return;
		}
		
		// One case per way type. A type with no case here leaves the row's widgets untouched,
		// although curType has already been updated.
		switch(type) 
		{
			case GETWAYTYPE.Battle:
			// The scene record is kept in mySceneData so that GoGet can open this exact stage
			// later.
			mySceneData = DataTableManager.Instance.GetSceneDataByID(scenceid);

			// The icon loads through a coroutine started on StaticInstance rather than on this
			// component, so the coroutine's lifetime follows that host object and not this row's
			// GameObject.
			IconData _Icon = DataTableManager.Instance.GetIconDataByID(35097);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon.atlas, typeIcon, _Icon.name));

			//战役
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81250);
			
			// The chapter is shown as words. chapterType is offset by one before conversion; for
			// example, chapterType 2 becomes ChangeNum(3), which returns the text for id 81043.
			// The second argument is the stage name, looked up by the record's postName text id.
			infoLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81251),ChangeNum(mySceneData.chapterType + 1), DataTableManager.Instance.GetTxtDataByID(mySceneData.postName));

			// A stage is locked only when its id is greater than MainProgerss. For example, with
			// progress 104, stage 104 counts as reached and stage 105 is locked.
			if(mySceneData.id > Player.Instance.MainProgerss)
			{
				haveInfo.SetActive(false);
				nothaveInfo.SetActive(true);
				ulCount.gameObject.SetActive(false);
			}
			else
			{
				haveInfo.SetActive(true);
				nothaveInfo.SetActive(false);
				ulCount.gameObject.SetActive(true);
								
				// The count text is written only when a SceneInfoData row exists for scenceid; if
				// none exists, the label stays visible but keeps whatever text it had before.
				if(ulCount != null)
				{
					// The player's pass number and the table's passtimes fill the two slots of
					// format text 81252.
					int passnum = Player.Instance.GetPassNum (scenceid);	
					SceneInfoData sceneInfo= DataTableManager.Instance.GetSceneInfoData (scenceid);
					if (sceneInfo != null) {
						ulCount.text = string.Format (DataTableManager.Instance.GetTxtDataByID (81252), passnum, sceneInfo.passtimes);
					}
				}					
			}
			break;
			case GETWAYTYPE.CampaignBattle:
			// If there is no campaign record for scenceid, this whole case is skipped, and the
			// icon, labels and visibility keep their previous state.
			CampaignSceneData campaignData = DataTableManager.Instance.GetCampaignSceneData(scenceid); 
			if(campaignData != null)
			{
				myCampaignSceneData = campaignData;
				
				IconData _Icon1 = DataTableManager.Instance.GetIconDataByID(35080);
				StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon1.atlas, typeIcon, _Icon1.name));
				//战役
				typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81253);
				infoLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81251),ChangeNum(myCampaignSceneData.chapterType + 1), DataTableManager.Instance.GetTxtDataByID(myCampaignSceneData.postName));
				
				// Same reached/locked rule as the Battle case, but it compares against
				// CampaignProgerss instead of MainProgerss.
				if(myCampaignSceneData.id > Player.Instance.CampaignProgerss)
				{
					haveInfo.SetActive(false);
					nothaveInfo.SetActive(true);
					ulCount.gameObject.SetActive(false);
				}
				else
				{
					haveInfo.SetActive(true);
					nothaveInfo.SetActive(false);
					ulCount.gameObject.SetActive(true);
					
					if(ulCount != null)
					{
						// The count uses the same GetPassNum and GetSceneInfoData lookups, keyed
						// by scenceid, as the Battle case.
						int passnum = Player.Instance.GetPassNum (scenceid);	
						SceneInfoData sceneInfo= DataTableManager.Instance.GetSceneInfoData (scenceid);
						if (sceneInfo != null) {
							ulCount.text = string.Format (DataTableManager.Instance.GetTxtDataByID (81252), passnum, sceneInfo.passtimes);
						}
					}					
				}
			}
			break;
			// Arena entry. From here on, each case hides ulCount and uses a fixed description text
			// instead of a scene record.
			case GETWAYTYPE.Jjc:
			IconData _Icon2 = DataTableManager.Instance.GetIconDataByID(35079);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon2.atlas, typeIcon, _Icon2.name));

			//竞技场
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81208);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81254);

			ulCount.gameObject.SetActive(false);
			// The test uses >=, so a player whose level equals jjcjoinlevel already sees the way
			// as available.
			if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.jjcjoinlevel)
			{
				haveInfo.SetActive(true);
				nothaveInfo.SetActive(false);
			}
			else
			{
				haveInfo.SetActive(false);
				nothaveInfo.SetActive(true);
			}
			break;
			case GETWAYTYPE.BountyTask:
			IconData _Icon3 = DataTableManager.Instance.GetIconDataByID(35071);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon3.atlas, typeIcon, _Icon3.name));
			// Only cardID 100002 gets description 81255; every other valid id gets 81256.
			if(cardID == 100002)
            {
				infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81255);
			}
			else
            {
				infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81256);
			}

			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81257);
			ulCount.gameObject.SetActive(false);
			// Unlocked once the level reaches bountyLimitLevel from the game config.
			if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.bountyLimitLevel)
			{
				haveInfo.SetActive(true);
				nothaveInfo.SetActive(false);
			}
			else
			{
				haveInfo.SetActive(false);
				nothaveInfo.SetActive(true);
			}
			break;
			// Wander shop has no unlock test and always shows as available.
			case GETWAYTYPE.WanderShop:
			IconData _Icon4 = DataTableManager.Instance.GetIconDataByID(35093);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon4.atlas, typeIcon, _Icon4.name));
			//游商
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(70521);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81258);

			ulCount.gameObject.SetActive(false);
			haveInfo.SetActive(true);
			nothaveInfo.SetActive(false);
			break;
			case GETWAYTYPE.Siege:
			IconData _Icon5 = DataTableManager.Instance.GetIconDataByID(35076);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon5.atlas, typeIcon, _Icon5.name));
			
			//攻城
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81259);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81260);

			ulCount.gameObject.SetActive(false);
			
			// Unlocked once the level reaches openSiegeLevel.
			if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.openSiegeLevel)
			{
				haveInfo.SetActive(true);
				nothaveInfo.SetActive(false);
			}
			else
			{
				haveInfo.SetActive(false);
				nothaveInfo.SetActive(true);
			}
			break;
			case GETWAYTYPE.Friend:
			IconData _Icon6 = DataTableManager.Instance.GetIconDataByID(35077);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon6.atlas, typeIcon, _Icon6.name));
			//好友
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(80593);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81261);

			ulCount.gameObject.SetActive(false);
			
			// Unlocked once the level reaches openFriendLevel.
			if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.openFriendLevel)
			{
				haveInfo.SetActive(true);
				nothaveInfo.SetActive(false);
			}
			else
			{
				haveInfo.SetActive(false);
				nothaveInfo.SetActive(true);
			}
			break;
			case GETWAYTYPE.LuckyTurnTable:
			IconData _Icon7 = DataTableManager.Instance.GetIconDataByID(35096);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon7.atlas, typeIcon, _Icon7.name));
			//转运播
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81262);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(82163);
			ulCount.gameObject.SetActive(false);

			// Shown as locked if the GRABGRAINPANEL switch is off, or if PPTL's lucky turntable
			// state is 0 or 1. Any other state value with the switch on shows it as available.
			var grabGrainSwitchOn=DataTableManager.Instance.GetSwitchState(SYSSWITCHER.GRABGRAINPANEL);
			if(!grabGrainSwitchOn||Player.Instance.PPTL.GetluckyttTimesState()==0||Player.Instance.PPTL.GetluckyttTimesState()==1)
			{
				haveInfo.SetActive(false);
				nothaveInfo.SetActive(true);
			}
			else
			{
				haveInfo.SetActive(true);
				nothaveInfo.SetActive(false);
			}
			
			break;
			// This case has no condition and always ends with nothaveInfo shown.
			case GETWAYTYPE.Promote:
			IconData _Icon8 = DataTableManager.Instance.GetIconDataByID(35087);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon8.atlas, typeIcon, _Icon8.name));
			//宝物提升
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81264);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81265);
			
			ulCount.gameObject.SetActive(false);
			haveInfo.SetActive(false);
			nothaveInfo.SetActive(true);
			break;
			case GETWAYTYPE.Legion:
			IconData _Icon9 = DataTableManager.Instance.GetIconDataByID(35081);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon9.atlas, typeIcon, _Icon9.name));
			//团队
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81002);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81266);
			
			ulCount.gameObject.SetActive(false);

			// Unlocked once the level reaches army_open_level.
			if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.army_open_level)
			{
				haveInfo.SetActive(true);
				nothaveInfo.SetActive(false);
			}
			else
			{
				haveInfo.SetActive(false);
				nothaveInfo.SetActive(true);
			}
			break;
			case GETWAYTYPE.LuckyDraw:
			IconData _Icon10 = DataTableManager.Instance.GetIconDataByID(35090);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon10.atlas, typeIcon, _Icon10.name));
			//聚灵阵
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81267);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81268);
			
			ulCount.gameObject.SetActive(false);
			
			// Gated on main progress rather than level: MainProgerss 4 or more shows it as
			// available, and 3 shows it as locked.
			if(Player.Instance.MainProgerss >= 4)
			{
				haveInfo.SetActive(true);
				nothaveInfo.SetActive(false);
			}
			else
			{
				haveInfo.SetActive(false);
				nothaveInfo.SetActive(true);
			}
			break;
			case GETWAYTYPE.OneVSThousand:
			IconData _Icon11 = DataTableManager.Instance.GetIconDataByID(35091);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon11.atlas, typeIcon, _Icon11.name));
			//演武场
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81269);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81270);
			
			ulCount.gameObject.SetActive(false);
			// Unlocked once the level reaches openThousandLevel.
			if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.openThousandLevel)
			{
				haveInfo.SetActive(true);
				nothaveInfo.SetActive(false);
			}
			else
			{
				haveInfo.SetActive(false);
				nothaveInfo.SetActive(true);
			}
			break;
			// Differs from CampaignBattle: it shows general campaign text, gates on
			// openCampaignLevel and keeps no scene record, so GoGet only opens the campaign panel.
			case GETWAYTYPE.Campaign:
			IconData _Icon12 = DataTableManager.Instance.GetIconDataByID(35080);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon12.atlas, typeIcon, _Icon12.name));
			//战役
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81253);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81271);
			
			ulCount.gameObject.SetActive(false);
			
			if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.openCampaignLevel)
			{
				haveInfo.SetActive(true);
				nothaveInfo.SetActive(false);
			}
			else
			{
				haveInfo.SetActive(false);
				nothaveInfo.SetActive(true);
			}
			break;
			case GETWAYTYPE.CardDecompose:
			IconData _Icon13 = DataTableManager.Instance.GetIconDataByID(35078);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon13.atlas, typeIcon, _Icon13.name));
			//宝物锻造
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81272);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81273);
			
			ulCount.gameObject.SetActive(false);

			// Uses the same MainProgerss >= 4 threshold as the LuckyDraw case.
			if(Player.Instance.MainProgerss >= 4)
			{
				haveInfo.SetActive(true);
				nothaveInfo.SetActive(false);
			}
			else
			{
				haveInfo.SetActive(false);
				nothaveInfo.SetActive(true);
			}
			break;
			case GETWAYTYPE.CrossPK:
			IconData _Icon14 = DataTableManager.Instance.GetIconDataByID(35083);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon14.atlas, typeIcon, _Icon14.name));
			//三国会武
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81274);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81275);

			ulCount.gameObject.SetActive(false);
			// Both tests must hold: enough level and IsCrossPKDay returning true. Either one
			// failing shows the row as locked.
			if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.openCrossBattleLevel && Player.Instance.IsCrossPKDay())
			{
				haveInfo.SetActive(true);
				nothaveInfo.SetActive(false);
			}
			else
			{
				haveInfo.SetActive(false);
				nothaveInfo.SetActive(true);
			}
			break;
			case GETWAYTYPE.PointRace:
			IconData _Icon15 = DataTableManager.Instance.GetIconDataByID(35099);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon15.atlas, typeIcon, _Icon15.name));
			//点将台
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81276);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81277);

			ulCount.gameObject.SetActive(false);
			
			// Available while PPTL.BPRDays is positive; zero or a negative value shows it as
			// locked.
			if(Player.Instance.PPTL.BPRDays > 0)
			{
				haveInfo.SetActive(true);
				nothaveInfo.SetActive(false);
			}
			else
			{
				haveInfo.SetActive(false);
				nothaveInfo.SetActive(true);
			}
			break;
			// Money tree has no unlock test and always shows as available.
			case GETWAYTYPE.ShakeMoney:
			IconData _Icon16 = DataTableManager.Instance.GetIconDataByID(35087);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon16.atlas, typeIcon, _Icon16.name));
			//摇钱树
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(80956);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81278);

			ulCount.gameObject.SetActive(false);
			
			haveInfo.SetActive(true);
			nothaveInfo.SetActive(false);
			break;
			// Shop has no unlock test and always shows as available.
			case GETWAYTYPE.Shop:
			IconData _Icon17 = DataTableManager.Instance.GetIconDataByID(35086);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon17.atlas, typeIcon, _Icon17.name));
			//寻宝
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(80981);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81279);

			ulCount.gameObject.SetActive(false);
			
			haveInfo.SetActive(true);
			nothaveInfo.SetActive(false);
			break;
			
			case GETWAYTYPE.DailyScene:
			IconData _Icon71 = DataTableManager.Instance.GetIconDataByID(35085);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon71.atlas, typeIcon, _Icon71.name));
			//每日任务
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81280);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81281);
			
			ulCount.gameObject.SetActive(false);
			// The level threshold is not in the game config; it is the normalNL field of daily
			// scene row 1.
			DailySceneData dsd = DataTableManager.Instance.GetDailySceneDataByID(1);
			if(Player.Instance.LEVEL >= dsd.normalNL)
			{
				haveInfo.SetActive(true);
				nothaveInfo.SetActive(false);
			}
			else
			{
				haveInfo.SetActive(false);
				nothaveInfo.SetActive(true);
			}
			break;
			
			case GETWAYTYPE.BossHunting:
			IconData _Icon18 = DataTableManager.Instance.GetIconDataByID(35070);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon18.atlas, typeIcon, _Icon18.name));
			//剿灭
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81282);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81283);

			ulCount.gameObject.SetActive(false);
			// All three checks must pass: the level reaches bosshunting_level, and both
			// IsBossHitDay and IsBossHitTime return true.
			if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.bosshunting_level && Player.Instance.IsBossHitDay() && Player.Instance.IsBossHitTime())
			{
				haveInfo.SetActive(true);
				nothaveInfo.SetActive(false);
			}
			else
			{
				haveInfo.SetActive(false);
				nothaveInfo.SetActive(true);
			}
			break;
			
			case GETWAYTYPE.GrabGrain:
			IconData _Icon9x = DataTableManager.Instance.GetIconDataByID(35084);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon9x.atlas, typeIcon, _Icon9x.name));
			//劫粮
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(70548);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81283);

			ulCount.gameObject.SetActive(false);
			
			// Available when the level reaches transportationfoodminlevel and PPTL's active
			// running state is neither 1 nor 2.
			if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.transportationfoodminlevel && Player.Instance.PPTL.GetActiveRunningState()!=1&& Player.Instance.PPTL.GetActiveRunningState()!=2)
			{
				haveInfo.SetActive(true);
				nothaveInfo.SetActive(false);
			}
			else
			{
				haveInfo.SetActive(false);
				nothaveInfo.SetActive(true);
			}
			break;
			
			// Generic scene entry with no unlock test. Its GoGet branch opens the scene panel
			// without choosing a stage.
			case GETWAYTYPE.Scene:
			IconData _Icon76 = DataTableManager.Instance.GetIconDataByID(35097);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon76.atlas, typeIcon, _Icon76.name));
			//其他副本
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81284);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81285);

			ulCount.gameObject.SetActive(false);
			
			haveInfo.SetActive(true);
			nothaveInfo.SetActive(false);
			break;
			
			// VIP welfare has no unlock test and always shows as available.
			case GETWAYTYPE.VipWelfare:
			IconData _Icon67 = DataTableManager.Instance.GetIconDataByID(35088);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon67.atlas, typeIcon, _Icon67.name));
			//vip福利
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(70546);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81286);
			ulCount.gameObject.SetActive(false);
			
			haveInfo.SetActive(true);
			nothaveInfo.SetActive(false);
			break;
			
			case GETWAYTYPE.OneChallenge:
			IconData _Icon68 = DataTableManager.Instance.GetIconDataByID(35097);
			StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(_Icon68.atlas, typeIcon, _Icon68.name));
			//单挑BOSS
			typeLabel.text = DataTableManager.Instance.GetTxtDataByID(81287);
			infoLabel.text = DataTableManager.Instance.GetTxtDataByID(81288);
			ulCount.gameObject.SetActive(false);
			
			// Unlocked once the level reaches openLkkBossLevel.
			if(Player.Instance.LEVEL >= GameConfigManager.gameConfig.openLkkBossLevel)
			{
				haveInfo.SetActive(true);
				nothaveInfo.SetActive(false);
			}
			else
			{
				haveInfo.SetActive(false);
				nothaveInfo.SetActive(true);
			}
			break;
		}
	}

	/// <summary>
	/// Acts on the curType and scene records left by the last Init call. The type checks are
	/// separate if statements, but curType holds one value, so at most one branch runs.
	/// </summary>
	public void GoGet()
	{
		// This flag and the saved panel type below are set for every type, including types that
		// have no branch here.
		GetCardWayPanel.Instance.needReCardPanel = true;

		// Saves the main menu's current panel type into LogicManage; the Friend branch later
		// overwrites it with PANELTYPE.OTHER.
		LogicManage.Instance.TempPanelType = MainMenuPanel.Instance.panelType;
		
		// Order: record LastSceneID, point ScenePanel at this stage and chapter, show the scene
		// panel, then open the join-battle panel for the record, passing null as the second
		// argument.
		if(curType == GETWAYTYPE.Battle && mySceneData != null)
		{
			int type = mySceneData.chapterType;

			Player.Instance.LastSceneID = mySceneData.id;
			
			ScenePanel.Instance.ChangeBattlePanel(mySceneData.id, type);
			
			MainMenuPanel.Instance.ShowScenePanel();
			ShowPanel.Inst.ShowJoinBattlePanel(mySceneData, null);
		}
		
		// The stage id goes to both GetCardWayPanel.camSceneNum and Player.LastCampaignSceneID
		// before the campaign panel switches to it. Unlike the Battle branch, no join-battle panel
		// is opened.
		if(curType == GETWAYTYPE.CampaignBattle && myCampaignSceneData != null)
		{
			GetCardWayPanel.Instance.camSceneNum = myCampaignSceneData.id;
			int type = myCampaignSceneData.chapterType;
			
			Player.Instance.LastCampaignSceneID = myCampaignSceneData.id;
			
			CampaignPanel.Instance.ChangeCSBattlePanel(myCampaignSceneData.id, type);
			
			MainMenuPanel.Instance.ShowCampaignPanel();
		}
		
		// The branches from here to the end each make a single MainMenuPanel call. WanderShop,
		// ShakeMoney, Shop and VipWelfare share ShowBoonActivePanelByType and differ only in the
		// BOONACTIVETYPE they pass.
		if(curType == GETWAYTYPE.Jjc)
		{
			MainMenuPanel.Instance.ShowArena();
		}
		
		if(curType == GETWAYTYPE.BountyTask)
		{
			MainMenuPanel.Instance.ShowBountyTaskPanel();
		}

		if(curType == GETWAYTYPE.WanderShop)
		{
			MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.WanderShopPanel);
		}
		
		if(curType == GETWAYTYPE.Siege)
		{
			MainMenuPanel.Instance.ShowSiege();
		}
		
		// Instead of calling one method, this branch rebuilds the main screen step by step. It
		// hides all windows, sets panelType to MAIN, re-shows the background, top and announcement
		// panels, refreshes the buttons and battle info, and requests turn time. Only then does it
		// open the friend panel.
		if(curType == GETWAYTYPE.Friend)
		{
			LogicManage.Instance.TempPanelType = PANELTYPE.OTHER;

			MainMenuPanel.Instance.HideAllWindow();
		
			MainMenuPanel.Instance.panelType = PANELTYPE.MAIN;
		
			// mainBK and the two singleton panels are checked before use, and the top and
			// announcement panels are shown only if they are inactive. A missing one is skipped
			// instead of stopping the sequence.
			if(MainMenuPanel.Instance.mainBK != null)
			{
				MainMenuPanel.Instance.mainBK.SetActive(true);
			}
			
			if(TopPanel.Instance && !TopPanel.Instance.gameObject.activeSelf)
			{
				TopPanel.Instance.Show();
			}
			
			if(AnnouncementPanel.Instance && !AnnouncementPanel.Instance.gameObject.activeSelf)
			{
				AnnouncementPanel.Instance.Show();
			}
		
			if(MainMenuPanel.Instance)
			{
				MainMenuPanel.Instance.Show();
			}
			
			MainMenuPanel.Instance.UpdateButtonState();
			MainMenuPanel.Instance.ControlBattleInfoPlay();
			
			// Player.RequestTurnTime runs before the friend panel opens, as the second-to-last
			// step of the rebuild.
			Player.Instance.RequestTurnTime();

			MainMenuPanel.Instance.ShowFriendPanel();
		}
		
		if(curType == GETWAYTYPE.Legion)
		{
			MainMenuPanel.Instance.ShowTeam();
		}
		
		if(curType == GETWAYTYPE.LuckyTurnTable)
		{
			MainMenuPanel.Instance.ShowTurnTablePanel();
		}
		
		if(curType == GETWAYTYPE.OneVSThousand)
		{
			MainMenuPanel.Instance.ShowOneVSThousandPanel();
		}
		
		if(curType == GETWAYTYPE.LuckyDraw)
		{
			MainMenuPanel.Instance.ShowLuckyDraw();
		}

		// Opens the campaign panel without selecting a stage, unlike the CampaignBattle branch
		// above.
		if(curType == GETWAYTYPE.Campaign)
		{
			MainMenuPanel.Instance.ShowCampaignPanel();
		}
		
		if(curType == GETWAYTYPE.CardDecompose)
		{
			MainMenuPanel.Instance.ShowEquipComposePanel();
		}

		if(curType == GETWAYTYPE.CrossPK)
		{
			MainMenuPanel.Instance.ShowCrossPKPanel();
		}
		
		if(curType == GETWAYTYPE.PointRace)
		{
			MainMenuPanel.Instance.ShowPointRacePanel();
		}
		
		if(curType == GETWAYTYPE.ShakeMoney)
		{
			MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.SakeMoneyTreePanel);
		}
		
		if(curType == GETWAYTYPE.Shop)
		{
			MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.TreasureShopPanel);
		}
		
		if(curType == GETWAYTYPE.DailyScene)
		{
			MainMenuPanel.Instance.ShowDailyTaskPanel();
		}
		
		if(curType == GETWAYTYPE.BossHunting)
		{
			MainMenuPanel.Instance.ShowBossHuntingPanel();
		}
		
		if(curType == GETWAYTYPE.GrabGrain)
		{
			MainMenuPanel.Instance.ShowGrabGrainPanel();
		}
		
		// Opens the scene panel as it is; no stage id or chapter is set first.
		if(curType == GETWAYTYPE.Scene)
		{
			MainMenuPanel.Instance.ShowScenePanel();
		}

		if(curType == GETWAYTYPE.VipWelfare)
		{
			MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.VipWelfarePanel);
		}

		if(curType == GETWAYTYPE.OneChallenge)
		{
			MainMenuPanel.Instance.ShowOneChallengePanel();
		}
	}
	
	// 把1到30的阿拉伯数字转换成汉字
	public string ChangeNum(int num)
	{
		// Returns text pieces from the text table for 1 to 30. Values 1 to 19 each map to one id.
		// Values 20 to 29 join the case-2 text, the case-10 text and a units text. Value 30 joins
		// the case-3 text and the case-10 text.
		switch(num)
		{
		case 1:
			return DataTableManager.Instance.GetTxtDataByID(81041);
		case 2:
			return DataTableManager.Instance.GetTxtDataByID(81042);
		case 3:
			return DataTableManager.Instance.GetTxtDataByID(81043);
		case 4:
			return DataTableManager.Instance.GetTxtDataByID(81044);
		case 5:
			return DataTableManager.Instance.GetTxtDataByID(81045);
		case 6:
			return DataTableManager.Instance.GetTxtDataByID(81046);
		case 7:
			return DataTableManager.Instance.GetTxtDataByID(81047);
		case 8:
			return DataTableManager.Instance.GetTxtDataByID(81048);
		case 9:
			return DataTableManager.Instance.GetTxtDataByID(81049);
		case 10:
			return DataTableManager.Instance.GetTxtDataByID(81050);
		case 11:
			return DataTableManager.Instance.GetTxtDataByID(81289);
		case 12:
			return DataTableManager.Instance.GetTxtDataByID(81290);
		case 13:
			return DataTableManager.Instance.GetTxtDataByID(81291);
		case 14:
			return DataTableManager.Instance.GetTxtDataByID(81292);
		case 15:
			return DataTableManager.Instance.GetTxtDataByID(81293);
		case 16:
			return DataTableManager.Instance.GetTxtDataByID(81294);
		case 17:
			return DataTableManager.Instance.GetTxtDataByID(81295);
		case 18:
			return DataTableManager.Instance.GetTxtDataByID(81296);
		case 19:
			return DataTableManager.Instance.GetTxtDataByID(81297);
		case 20:
			// Twenty is built from two pieces: the text case 2 returns, followed by the text case
			// 10 returns.
			return DataTableManager.Instance.GetTxtDataByID(81042) + DataTableManager.Instance.GetTxtDataByID(81050);
		case 21:
			// Twenty-one adds the case-1 text after the twenty pieces. Cases 22 to 29 follow the
			// same three-part pattern, with a different third id for each.
			return DataTableManager.Instance.GetTxtDataByID(81042) + DataTableManager.Instance.GetTxtDataByID(81050) + DataTableManager.Instance.GetTxtDataByID(81041);
		case 22:
			return DataTableManager.Instance.GetTxtDataByID(81042) + DataTableManager.Instance.GetTxtDataByID(81050) + DataTableManager.Instance.GetTxtDataByID(81402);
		case 23:
			return DataTableManager.Instance.GetTxtDataByID(81042) + DataTableManager.Instance.GetTxtDataByID(81050) + DataTableManager.Instance.GetTxtDataByID(81403);
		case 24:
			return DataTableManager.Instance.GetTxtDataByID(81042) + DataTableManager.Instance.GetTxtDataByID(81050) + DataTableManager.Instance.GetTxtDataByID(81404);
		case 25:
			return DataTableManager.Instance.GetTxtDataByID(81042) + DataTableManager.Instance.GetTxtDataByID(81050) + DataTableManager.Instance.GetTxtDataByID(81405);
		case 26:
			return DataTableManager.Instance.GetTxtDataByID(81042) + DataTableManager.Instance.GetTxtDataByID(81050) + DataTableManager.Instance.GetTxtDataByID(81406);
		case 27:
			return DataTableManager.Instance.GetTxtDataByID(81042) + DataTableManager.Instance.GetTxtDataByID(81050) + DataTableManager.Instance.GetTxtDataByID(81407);
		case 28:
			return DataTableManager.Instance.GetTxtDataByID(81042) + DataTableManager.Instance.GetTxtDataByID(81050) + DataTableManager.Instance.GetTxtDataByID(81408);
		case 29:
			return DataTableManager.Instance.GetTxtDataByID(81042) + DataTableManager.Instance.GetTxtDataByID(81050) + DataTableManager.Instance.GetTxtDataByID(81409);
		case 30:
			return DataTableManager.Instance.GetTxtDataByID(81043) + DataTableManager.Instance.GetTxtDataByID(81050);
		// Zero, negative values and values above 30 give an empty string. Through Init, this
		// happens for any chapterType outside 0 to 29, which leaves the chapter slot of the
		// description blank.
		default:
			return string.Empty;
		}
	}
}
