/*
 * Acts as the single scene-flow controller. ChangeLogic saves the previous LOGICMODE, shows the
 * loading panel and hands off to a per-mode method. That method switches the player's PPTL message
 * handling, starts outfit loads, sets OldPanelType and begins an asynchronous scene load.
 * Parameters such as SceneNum, LkkBossNum and DailySceneType must be set before ChangeLogic,
 * because the mode methods read them to pick a table row. Network replies wired in Start drive the
 * stage lifecycle: a successful enter reply switches to Battle, and an end reply applies rewards
 * before a delayed result panel releases SceneInfoManage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LogicManage : MonoBehaviour
{
    /// <summary>
    /// Both mode fields start as Invalid, so until the first ChangeLogic call neither names a real
    /// mode.
    /// </summary>
    public LOGICMODE m_eOldMode = LOGICMODE.Invalid;
    public LOGICMODE m_eMode = LOGICMODE.Invalid;

    public static LogicManage Instance { get; private set; }

    /// <summary>
    /// Stage ID that Battle, Campaign and BossComeOn modes use for their table lookup, and that is
    /// sent in the stage enter and end messages; the first Awake resets it to 0.
    /// </summary>
    public int SceneNum { get; set; }
    /// <summary>
    /// Sent next to SceneNum in the enter and end messages; no scene choice in this class depends
    /// on it.
    /// </summary>
    public int SceneType { get; set; }
    /// <summary>
    /// Row key that only OneChallenge mode reads, to look up LkkBossData.
    /// </summary>
    public int LkkBossNum { get; set; }
    /// <summary>
    /// Row key for the DailySceneData table in DailyScene mode, read there in place of SceneNum.
    /// </summary>
    public int DailySceneType { get; set; }
    public int DailySceneDifficylty { get; set; }
    public int ArmyWarID { get; set; }
    public int ArmyWarType { get; set; }
    public long ArmyWarBossHP { get; set; }
    /// <summary>
    /// Each mode method sets this to the panel tied to that mode before it starts the scene load.
    /// </summary>
    public PANELTYPE OldPanelType { get; set; }
    public PANELTYPE TempPanelType { get; set; }

    public Card selectCard { get; set; }
    public CardPrefab selectPrefab { get; set; }
    public float scrollValue { get; set; }
    public int selectCompseType { get; set; }

    /// <summary>
    /// The first instance becomes Instance, passes itself to VersionUpdater's login setup and
    /// clears the scene fields. Any later instance removes only this component, which keeps a
    /// single controller.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            VersionUpdater.Instance.Init_Login(this);
            SceneNum = 0;
            SceneType = 0;
        }
        else
        {
            Destroy(this);
        }
    }

    // Use this for initialization
    void Start ()
    {
		// Routes the stage enter, stage end and one-vs-thousand end replies to this object's
		// handlers; replies that come back before Start has run do not reach this class.
		NetworkManager.Instance.sceneEnterNetWork.OnTRCallBack = OnSceneEnterCallback;
		NetworkManager.Instance.sceneEndNetWork.OnTRCallBack = OnSceneEndCallback;
        NetworkManager.Instance.endOneVSThousand.OnTRCallBack = OnOneVSThousandEndCallback;
	}

    //切换逻辑状态
    public void ChangeLogic(LOGICMODE eMode)
    {
        Debug.LogInit("ChangeLogic Begin -  TimeScale: " + Time.timeScale + " Mode:" + m_eMode);

        // The old mode is saved before it is overwritten, so m_eOldMode always holds the mode that
        // was active just before this call; two calls with the same mode leave both fields equal.
        m_eOldMode = m_eMode;
        m_eMode = eMode;

        //显示加载界面
        Debug.Log("ChangeLogic 1");
        // The loading panel is shown before the mode work begins, so it covers the asynchronous
        // scene load; if no panel exists yet, the switch goes on without it.
        if (LoadingPanel.Inst)
        {
            LoadingPanel.Inst.Show();
        }
        Debug.Log("ChangeLogic 2");

        //根据逻辑模式进行不同的处理
        switch (m_eMode)
        {
            // Each branch only starts work, so ChangeLogic returns before the new scene is ready.
            // A mode without a case here, such as Invalid, still updates both mode fields and
            // shows the loading panel, but loads no scene.
            case LOGICMODE.Login:
                {
                    DoLoginMode();
                }
                break;
            case LOGICMODE.Capital:
                {
                    DoCapitalMode();
                }
                break;
            case LOGICMODE.Battle:
                {
                    DoBattleMode();
                }
                break;
            case LOGICMODE.PK:
                {
                    DoPKMode();
                }
                break;
            case LOGICMODE.Siege:
                {
                    DoSiegeMode();
                }
                break;
            case LOGICMODE.Campaign:    
                DoCampaignMode();
                break;
		    case LOGICMODE.OneVSThousand:
			    DoOneVSThousandMode();
			    break;
			case LOGICMODE.GrabGrain:
			    DoGrabGrainMode();
			    break;
            case LOGICMODE.Guide:
                DoGuidMode();
                break;
            case LOGICMODE.FriendPK:
                DoFriendPKMode();
                break;
            case LOGICMODE.BossHunting:
                DoBossHuntingMode();
                break;
            case LOGICMODE.DailyScene:
                DoDailyTaskMode();
                break;
            case LOGICMODE.ArmyWarScene:
                DoArmyWarMode();
                break;
            case LOGICMODE.CrossPKScene:
                DoCrossPKMode();
                break;
            case LOGICMODE.OneChallenge:
                DoOneChallengeMode();
                break;
            case LOGICMODE.BossComeOn:
                DoBossComeOnMode();
                break;
            case LOGICMODE.CrossRank:
                DoCrossRankMode();
                break;
            case LOGICMODE.VieWeapon:
                DoVieWeaponMode();
                break;
        }

        Debug.LogInit("ChangeLogic End");
    }

    //登录模式
    private void DoLoginMode()
    {
        // Player can be absent here, so the protocol switch is skipped in that case; the Login
        // scene loads either way.
        if (Player.Instance)
        {
            //切换收发数据处理逻辑
            Player.Instance.PPTL.ChangeToLogin();
        }

        //加载登录场景资源
        SceneManager.Instance.GotoSceneAsync("Login");
    }

    //战斗模式
    private void DoBattleMode()
    {
        Debug.LogInit("DoBattleMode SceneNum:" + SceneNum);

        // The player's own shape load starts before the stage scene load is requested.
        if (Player.Instance)
        {
            //切换收发数据处理逻辑
            Player.Instance.PPTL.ChangeToBattle();
            Player.Instance.LoadMyShape();
        }

        OldPanelType = PANELTYPE.ScenePanel;
        //加载对应关卡
        SceneData data = DataTableManager.Instance.GetSceneDataByID(SceneNum);
        // The SceneData row for SceneNum supplies the scene name, so this one mode serves every
        // story stage.
        SceneManager.Instance.GotoSceneAsync(data.sceneName);
    }

    //天魔幻境
    private void DoDailyTaskMode()
    {
        if (Player.Instance)
        {
            //切换收发数据处理逻辑
            Player.Instance.PPTL.ChangeToDailyScene();
            Player.Instance.LoadMyShape();
        }

        OldPanelType = PANELTYPE.DailyTaskPanel;
        //加载对应关卡
        DailySceneData data = DataTableManager.Instance.GetDailySceneDataByID(DailySceneType) ;
        // The DailySceneData row keyed by DailySceneType supplies the scene name; SceneNum is not
        // read here.
        SceneManager.Instance.GotoSceneAsync(data.sceneName);
    }

    //天下无双
    private void DoArmyWarMode()
    {
        // Damage numbers and army points are turned on for this mode; DoCapitalMode turns them off
        // again on return to the main city.
        Player.Instance.PPTL.isShowDamageNum = true;
        Player.Instance.PPTL.isShowArmyPoint = true;
        if (Player.Instance)
        {
            //切换收发数据处理逻辑
            Player.Instance.PPTL.ChangeToArmyWar();
            Player.Instance.LoadMyShape();
        }

        // This mode always loads the same scene, regardless of the ArmyWar fields.
        OldPanelType = PANELTYPE.ArmyWarPanel;
        //加载对应关卡
        SceneManager.Instance.GotoSceneAsync("Scene_YiQiDangQian_01");
    }

    //3V3乱斗模式
    private void DoCrossPKMode()
    {
        if (Player.Instance)
        {
            //切换收发数据处理逻辑
            Player.Instance.PPTL.ChangeToCrossPKScene();
        }
        // Both teams are scanned the same way. For each player, the first equip item with panelPos
        // 10 gives an id, and a positive id starts an outfit load for the profession parsed from
        // roleSex. Example: items with panelPos 3, then 10 (id 5012), then 10 (id 6000) give 5012,
        // because the loop stops at the first match.
        if (CrossPKManage.instance != null)
        {
            int id;
            MultiserverKofPlayerInfo playerInfo;
            int role;
            for (int i = 0; i < CrossPKManage.instance.myTeam.Count; i++)
            {
                // id is reset for each player, so a player with no matching item never reuses the
                // id found for the player before.
                id = -1;
                playerInfo = CrossPKManage.instance.myTeam[i];
                // roleSex is a string that is parsed to int and then cast to ENUM_PROFESSION. A
                // non-numeric value makes int.Parse throw, which ends the switch before the scene
                // load.
                role = int.Parse(playerInfo.roleSex);
                for (int k = 0; k < playerInfo.equipItems.Count; k++)
                {
                    if (playerInfo.equipItems[k].panelPos == 10)
                    {
                        id = playerInfo.equipItems[k].id;
                        break;
                    }
                }
                if (id > 0)
                {
                    // Outfit loads run as coroutines alongside the scene load; this method does
                    // not wait for them to finish.
                    StartCoroutine(Player.Instance.LoadShapeBySexAndFashionID((ENUM_PROFESSION)role, id));
                }
            }
            for (int i = 0; i < CrossPKManage.instance.otherTeam.Count; i++)
            {
                id = -1;
                playerInfo = CrossPKManage.instance.otherTeam[i];
                role = int.Parse(playerInfo.roleSex);
                for (int k = 0; k < playerInfo.equipItems.Count; k++)
                {
                    if (playerInfo.equipItems[k].panelPos == 10)
                    {
                        id = playerInfo.equipItems[k].id;
                        break;
                    }
                }
                if (id > 0)
                {
                    StartCoroutine(Player.Instance.LoadShapeBySexAndFashionID((ENUM_PROFESSION)role, id));
                }
            }
        }

        OldPanelType = PANELTYPE.CrossPKPanel;
        SceneManager.Instance.GotoSceneAsync("Scene_3V3");
    }

    //讨伐模式
    private void DoCampaignMode()
    {
        Debug.LogInit("DoCampaignMode SceneNum:" + SceneNum);

        if (Player.Instance)
        {
            //切换收发数据处理逻辑
            Player.Instance.PPTL.ChangeToBattle();
            Player.Instance.LoadMyShape();
        }

        OldPanelType = PANELTYPE.CampaiginPanel;
        //加载对应关卡
        CampaignSceneData data = DataTableManager.Instance.GetCampaignSceneData(SceneNum);
        // Campaign reuses the battle protocol, but takes its scene from the campaign table row for
        // SceneNum.
        SceneManager.Instance.GotoSceneAsync(data.sceneName);
    }

    //单挑
    private void DoOneChallengeMode()
    {
        Debug.LogInit("DoOneChallenge SceneNum:" + LkkBossNum);

        if (Player.Instance)
        {
            //切换收发数据处理逻辑
            Player.Instance.PPTL.ChangeToBattle();
            Player.Instance.LoadMyShape();
        }

        OldPanelType = PANELTYPE.OneChallengePanel;
        //加载对应关卡
        LkkBossData data = DataTableManager.Instance.GetLkkBossDataByID(LkkBossNum);
        // Scene choice comes from LkkBossNum, so SceneNum has no effect in this mode.
        SceneManager.Instance.GotoSceneAsync(data.sceneName);
    }

    //挑战
    private void DoBossComeOnMode()
    {
        Debug.LogInit("DoBossComeOnMode SceneNum:" + SceneNum);

        if (Player.Instance)
        {
            //切换收发数据处理逻辑
            Player.Instance.PPTL.ChangeToBattle();
            Player.Instance.LoadMyShape();
        }

        // Records the same return panel as campaign mode.
        OldPanelType = PANELTYPE.CampaiginPanel;
        //加载对应关卡
        BossComeonSceneData data = DataTableManager.Instance.GetBossComeonSceneDataByID(SceneNum);
        // Unlike the other modes, this one passes the row's id to GotoSceneAsync as the fourth
        // argument, with the two middle arguments left null.
        SceneManager.Instance.GotoSceneAsync(data.sceneName, null, null, data.id);
    }

    //主城模式
    private void DoCapitalMode()
    {
        // Clears the display flags that ArmyWar and BossHunting modes turn on, so the city starts
        // with damage numbers, MingWang and army points all off.
        Player.Instance.PPTL.isShowDamageNum = false;
        Player.Instance.PPTL.isShowMingWang = false;
        Player.Instance.PPTL.isShowArmyPoint = false;

        Debug.Log("DoCapitalMode Begin");
        if (Player.Instance)
        {
            //切换回城里直接干掉场景上面的Buff
            Debug.Log("DoCapitalMode 1");
            Player.Instance.ClearBuff();
            Debug.Log("DoCapitalMode 2");

            //切换收发数据处理逻辑
            Player.Instance.PPTL.ChangeToCapital();
            Debug.Log("DoCapitalMode 3");
        }

        //加载主城场景资源
        Debug.Log("DoCapitalMode 4");
        SceneManager.Instance.GotoSceneAsync("Capital");

        Debug.Log("DoCapitalMode 5");
    }

    //竞技场
    private void DoPKMode()
    {
        if (Player.Instance)
        {
            //切换收发数据处理逻辑
            Player.Instance.PPTL.ChangeToPK();

            // Loads outfits for both the local arena player and the attacked player, each from the
            // first equip item with panelPos 10. A missing manager or player only skips that
            // outfit; the scene still loads.
            if (ArenaManage.instance != null)
            {
                if (ArenaManage.instance.myPlayer != null)
                {
                    int id = -1;
                    for (int i = 0; i < ArenaManage.instance.myPlayer.equipItems.Count; i++)
                    {
                        if (ArenaManage.instance.myPlayer.equipItems[i].panelPos == 10)
                        {
                            id = ArenaManage.instance.myPlayer.equipItems[i].id;
                            break;
                        }
                    }
                    if (id > 0)
                    {
                        // The sex field is cast straight to ENUM_PROFESSION here, with no string
                        // parsing as in the 3V3 mode.
                        StartCoroutine(Player.Instance.LoadShapeBySexAndFashionID((ENUM_PROFESSION)ArenaManage.instance.myPlayer.sex, id));
                    }
                }
                if (ArenaManage.instance.beattackPlayer != null)
                {
                    int id = -1;
                    for (int i = 0; i < ArenaManage.instance.beattackPlayer.equipItems.Count; i++)
                    {
                        if (ArenaManage.instance.beattackPlayer.equipItems[i].panelPos == 10)
                        {
                            id = ArenaManage.instance.beattackPlayer.equipItems[i].id;
                            break;
                        }
                    }
                    if (id > 0)
                    {
                        StartCoroutine(Player.Instance.LoadShapeBySexAndFashionID((ENUM_PROFESSION)ArenaManage.instance.beattackPlayer.sex, id));
                    }
                }
            }
        }

        // Arena, CrossRank and VieWeapon modes all load Scene_PK; they differ only in protocol, in
        // the manager that supplies the opponent and in OldPanelType.
        OldPanelType = PANELTYPE.Arena;
        SceneManager.Instance.GotoSceneAsync("Scene_PK");
    }

    //官邸竞技场
    private void DoCrossRankMode()
    {
        if (Player.Instance)
        {
            //切换收发数据处理逻辑
            Player.Instance.PPTL.ChangeToCrossRank();

            // Uses the same outfit lookup as arena mode, with both players taken from
            // CrossRankManage.
            if (CrossRankManage.instance != null)
            {
                if (CrossRankManage.instance.myPlayer != null)
                {
                    int id = -1;
                    for (int i = 0; i < CrossRankManage.instance.myPlayer.equipItems.Count; i++)
                    {
                        if (CrossRankManage.instance.myPlayer.equipItems[i].panelPos == 10)
                        {
                            id = CrossRankManage.instance.myPlayer.equipItems[i].id;
                            break;
                        }
                    }
                    if (id > 0)
                    {
                        StartCoroutine(Player.Instance.LoadShapeBySexAndFashionID((ENUM_PROFESSION)CrossRankManage.instance.myPlayer.sex, id));
                    }
                }
                if (CrossRankManage.instance.beattackPlayer != null)
                {
                    int id = -1;
                    for (int i = 0; i < CrossRankManage.instance.beattackPlayer.equipItems.Count; i++)
                    {
                        if (CrossRankManage.instance.beattackPlayer.equipItems[i].panelPos == 10)
                        {
                            id = CrossRankManage.instance.beattackPlayer.equipItems[i].id;
                            break;
                        }
                    }
                    if (id > 0)
                    {
                        StartCoroutine(Player.Instance.LoadShapeBySexAndFashionID((ENUM_PROFESSION)CrossRankManage.instance.beattackPlayer.sex, id));
                    }
                }
            }
        }

        OldPanelType = PANELTYPE.CrossRankPanel;
        SceneManager.Instance.GotoSceneAsync("Scene_PK");
    }

    //我的兵器排位赛
    private void DoVieWeaponMode()
    {
        if (Player.Instance)
        {
            //切换收发数据处理逻辑
            Player.Instance.PPTL.ChangeToVieWeapon();

            // Uses the same outfit lookup as arena mode, with both players taken from
            // VieWeaponManage.
            if (VieWeaponManage.instance != null)
            {
                if (VieWeaponManage.instance.myPlayer != null)
                {
                    int id = -1;
                    for (int i = 0; i < VieWeaponManage.instance.myPlayer.equipItems.Count; i++)
                    {
                        if (VieWeaponManage.instance.myPlayer.equipItems[i].panelPos == 10)
                        {
                            id = VieWeaponManage.instance.myPlayer.equipItems[i].id;
                            break;
                        }
                    }
                    if (id > 0)
                    {
                        StartCoroutine(Player.Instance.LoadShapeBySexAndFashionID((ENUM_PROFESSION)VieWeaponManage.instance.myPlayer.sex, id));
                    }
                }
                if (VieWeaponManage.instance.beattackPlayer != null)
                {
                    int id = -1;
                    for (int i = 0; i < VieWeaponManage.instance.beattackPlayer.equipItems.Count; i++)
                    {
                        if (VieWeaponManage.instance.beattackPlayer.equipItems[i].panelPos == 10)
                        {
                            id = VieWeaponManage.instance.beattackPlayer.equipItems[i].id;
                            break;
                        }
                    }
                    if (id > 0)
                    {
                        StartCoroutine(Player.Instance.LoadShapeBySexAndFashionID((ENUM_PROFESSION)VieWeaponManage.instance.beattackPlayer.sex, id));
                    }
                }
            }
        }

        OldPanelType = PANELTYPE.VieweaponPanel;
        SceneManager.Instance.GotoSceneAsync("Scene_PK");
    }

    //好友切磋
    private void DoFriendPKMode()
    {
        if (Player.Instance)
        {
            //切换收发数据处理逻辑
            Player.Instance.PPTL.ChangeToSiege();
            Player.Instance.LoadMyShape();
            if (SiegeManager.instance != null)
            {
                if (SiegeManager.instance.beattackPlayer != null)
                {
                    int id = -1;
                    for (int i = 0; i < SiegeManager.instance.beattackPlayer.equipItems.Count; i++)
                    {
                        if (SiegeManager.instance.beattackPlayer.equipItems[i].panelPos == 10)
                        {
                            id = SiegeManager.instance.beattackPlayer.equipItems[i].id;
                            break;
                        }
                    }
                    if (id > 0)
                    {
                        StartCoroutine(Player.Instance.LoadShapeBySexAndFashionID((ENUM_PROFESSION)SiegeManager.instance.beattackPlayer.sex, id));
                    }
                }
            }
        }

        OldPanelType = PANELTYPE.Arena;
        SceneManager.Instance.GotoSceneAsync("Scene_FriendPK");
    }

    //竞技场模式
    private void DoSiegeMode()
    {
        if (Player.Instance)
        {
            //切换收发数据处理逻辑
            Player.Instance.PPTL.ChangeToSiege();
            Player.Instance.LoadMyShape();
            // Only the attacked player's outfit is looked up; the local player's shape comes from
            // LoadMyShape.
            if (SiegeManager.instance != null)
            {
                if (SiegeManager.instance.beattackPlayer != null)
                {
                    int id = -1;
                    for (int i = 0; i < SiegeManager.instance.beattackPlayer.equipItems.Count; i++)
                    {
                        if (SiegeManager.instance.beattackPlayer.equipItems[i].panelPos == 10)
                        {
                            id = SiegeManager.instance.beattackPlayer.equipItems[i].id;
                            break;
                        }
                    }
                    if (id > 0)
                    {
                        StartCoroutine(Player.Instance.LoadShapeBySexAndFashionID((ENUM_PROFESSION)SiegeManager.instance.beattackPlayer.sex, id));
                    }
                }
            }
        }

        OldPanelType = PANELTYPE.SIEGE;
        SceneManager.Instance.GotoSceneAsync("Scene_Siege");
    }

    //新手引导模式
    private void DoGuidMode()
    {
        if (Player.Instance)
        {
            //切换收发数据处理逻辑
            Player.Instance.PPTL.ChangeToGuide();
        }

        // Tutorial mode loads no shapes and sets MAIN as the panel to return to.
        OldPanelType = PANELTYPE.MAIN;
        SceneManager.Instance.GotoSceneAsync("GuanQia_Guide");
    }

    //一骑当千
    private void DoOneVSThousandMode()
    {
        if (Player.Instance)
        {
            //切换收发数据处理逻辑
            Player.Instance.PPTL.ChangeToBattle();
            Player.Instance.LoadMyShape();
        }

        OldPanelType = PANELTYPE.OneVSThousandPanel;
        // Loads the same scene as ArmyWar mode, but uses the battle protocol and sets no display
        // flags.
        SceneManager.Instance.GotoSceneAsync("Scene_YiQiDangQian_01");
    }

    //掠夺
    private void DoGrabGrainMode()
    {
		if(Player.Instance)
		{
			//切换收发数据处理逻辑
			Player.Instance.PPTL.ChangeToGrabGrain();
			Player.Instance.LoadMyShape();
			int id = -1;
            // The outfit scan needs both the manager and the target player; without them, only the
            // local shape loads.
            if (GrabGrainManage.instance != null && GrabGrainManage.instance.beGrabPlayer != null)
            {
                for (int i = 0; i < GrabGrainManage.instance.beGrabPlayer.equipItems.Count; i++)
                {
                    if (GrabGrainManage.instance.beGrabPlayer.equipItems[i].panelPos == 10)
                    {
                        id = GrabGrainManage.instance.beGrabPlayer.equipItems[i].id;
                        break;
                    }
                }
				if(id > 0)
				{
					StartCoroutine(Player.Instance.LoadShapeBySexAndFashionID((ENUM_PROFESSION)GrabGrainManage.instance.beGrabPlayer.sex, id));
				}
            }
		}
		
		OldPanelType = PANELTYPE.GrabGrainPanel;
		SceneManager.Instance.GotoSceneAsync("Scene_GrabGrain");
    }

    //全民乱斗
    private void DoBossHuntingMode()
    {
        // Damage numbers and MingWang are turned on here; DoCapitalMode clears them again.
        Player.Instance.PPTL.isShowDamageNum = true;
        Player.Instance.PPTL.isShowMingWang = true;
        if (Player.Instance)
        {
            //切换收发数据处理逻辑
            Player.Instance.PPTL.ChangeToHunting();
            Player.Instance.LoadMyShape();
        }

        OldPanelType = PANELTYPE.BossHuntingPanel;
        SceneManager.Instance.GotoSceneAsync("Scene_WorldBoss_01");
    }

    //场景进入请求
	private void OnSceneEnter()
	{
		//发送场景进入数据
		Messages.SceneEnterMsg msg    = new Messages.SceneEnterMsg();
		// Sends the current SceneNum and SceneType. The reply arrives later in
		// OnSceneEnterCallback, which performs the actual switch to Battle mode.
		msg.sceneID                   = SceneNum;
        msg.sceneType = SceneType;
		NetworkManager.Instance.sceneEnterNetWork.SendMessage(msg);
	}

    //场景进入返回
    private void OnSceneEnterCallback(Messages.SceneEnterMsgReply msg)
    {
        // Results are matched as exact strings. Only "ok" changes the mode; any result text not
        // listed here is shown to the player as it is.
        if(msg.result == "ok")
        {
            SceneInfoManage.Instance.Init(msg);

            // SceneInfoManage is set up from the reply first. SceneNum is then overwritten with
            // the server's scene ID before ChangeLogic, because DoBattleMode reads SceneNum to
            // pick the scene.
            Instance.SceneNum = msg.sceneID;
            Instance.ChangeLogic(LOGICMODE.Battle);

            Player.Instance.LastSceneID = msg.sceneID;
        }
        else if (msg.result == "limitlevel")//玩家等级限制
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129));
        }
        else if (msg.result == "noenergy")
        {
            // Remaining energy purchases are the VIP level's energyTime minus the purchases
            // already counted under the energyTime daily limit. With 5 allowed and 5 used, 0
            // remain, so a notice shows and no purchase prompt opens. With 5 allowed and 2 used, 3
            // remain.
            long haveExchangeTimes = Player.Instance.GetdailyLimitTimes("energyTime");
            VIPAward vipData = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
            long canExchangeTimes = vipData.energyTime - haveExchangeTimes;
            if (0 >= canExchangeTimes)
            {
                if (NoticePanel.Instance != null)
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80164));
                }
                return;
            }
            // The cost depends on how many purchases were already made. The cost and the remaining
            // count go to the exchange confirmation panel with the fixed arguments 1, 0 and 20.
            int CostMoney = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.energy, haveExchangeTimes);
            ShowPanel.Inst.ShowExchangeMakeSurePanel(1, 0, CostMoney, 20, canExchangeTimes);
        }
        else if (msg.result == "notimes")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80169));
        }
        else if (msg.result == "nodata")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80170));
        }
        else if (msg.result == "surpassBagHaveItem")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(905));
        }
        else
        {
            NoticePanel.Instance.ShowNotice(msg.result);
        }
    }

    //场景结束请求
    public void OnSceneEnd(int pass,int time)
    {
        Debug.Log("SceneEnd:" + SceneNum + "-" + pass);

        //发送场景结束数据
        Messages.SceneEndMsg msg    = new Messages.SceneEndMsg();
        // The report carries the star index, token and pass time that SceneInfoManage has held
        // since stage entry. SceneInfoManage therefore must still hold this stage; it is released
        // only after a result panel appears.
        msg.sceneID                 = SceneNum;
        msg.victory                 = pass;
        msg.sceneType               = SceneType;
        msg.starIndex               = SceneInfoManage.Instance.starIndex;
        msg.token                   = SceneInfoManage.Instance.token;
        msg.time                    = SceneInfoManage.Instance.passTime;
        msg.step                    = Player.Instance.playerentryinfo.step;
        NetworkManager.Instance.sceneEndNetWork.SendMessage(msg);
    }
         
    //场景结束返回
    private void OnSceneEndCallback(Messages.SceneEndMsgReply msg)
    {
        Debug.Log("SceneEnd:" + msg.sceneID + "-" + msg.result);

        //战斗结束时如果新手正在教学第二个核心玩法则直接给予技能
        if(Player.Instance.NewPlayerGuide == GuideStep.Step_CardSkill)
        {
            // This block runs on both win and loss, before the result check. The card-skill
            // tutorial step therefore ends after any battle outcome, and the new step is sent to
            // the server.
            Player.Instance.NewPlayerGuide = GuideStep.Step_CardSkillEnd;

            if (GuidePanel.Instance != null)
            {
                GuidePanel.Instance.ResetGuideGO(false);
                GuidePanel.Instance.Hide();
            }

            Messages.NewPlayerGuideMsg guideMsg = new Messages.NewPlayerGuideMsg();
            guideMsg.guideID = (int)Player.Instance.NewPlayerGuide;
            NetworkManager.Instance.newPlayerGuid.SendMessage(guideMsg);
        }

        if(msg.result == "ok")
        {
            //请求次数增加
			long passNum = Player.Instance.GetdailyLimitTimes("passPost");
			// Adds one to the local passPost daily count for every successful clear.
			Player.Instance.UpdateLimitInfo("passPost", passNum + 1, Player.Instance.GetdailyLimitAward("passPost"));

            string step = Player.Instance.PLAYERENTRYINFO.step;
            // The entry step moves from "1" to "2" only when scene 1 is cleared.
            if(msg.sceneID == 1 && step == "1")
            {
                Player.Instance.PLAYERENTRYINFO.step    = "2";
            }

            //设置体力
            Player.Instance.SetEnergy(msg.energy);

            //设置金币
            int addmoney        = msg.money - Player.Instance.MONEY;
            // The money gained is worked out before SetMoney replaces the balance. Example:
            // holding 100 and receiving 250 gives addmoney 150, which the victory panel shows.
            Player.Instance.SetMoney(msg.money);

            //增加经验
            Player.Instance.GetExp(msg.addExp);

            //设置关卡信息
            Player.Instance.SetSceneInfo(msg.sceneID, msg.passNum, msg.starIndex);

			// If main progress advances, the scene unlock effect is flagged. The chapter effect is
			// flagged as well only when the next scene belongs to a later chapter, for example
			// progress 10 in chapter 1 with scene 11 in chapter 2.
			if(msg.mainProgerss > Player.Instance.MainProgerss)
			{
                Player.Instance.isPlaySceneLockEffect = true;
                if (DataTableManager.Instance.GetChapterIDBySceneID(msg.mainProgerss + 1) > DataTableManager.Instance.GetChapterIDBySceneID(msg.mainProgerss))
                {
                    Player.Instance.isPlayChapterLockEffect = true;
                }
                
            }
            // The new progress is stored only after the comparison above, which needs the old
            // value.
            Player.Instance.MainProgerss = msg.mainProgerss;

            //设置保存装备卡牌经验
			for(int i = 6;i <= 9;i++)
			{
				// Equip slots 6 through 9 are cast to Card, and each card gets the same addExp as
				// the player; empty slots are skipped.
				if(Player.Instance.EquipItems[i] != null)
				{
					Card tmpCard = (Card)Player.Instance.EquipItems[i];
					tmpCard.GetExp(msg.addExp);
				}
			}

			//临时物品列表
			Messages.TempItemInfos tempItemInfos = new Messages.TempItemInfos();
			// msg.items is a JSON string parsed with JsonFx. A null result skips item adding;
			// otherwise every parsed entry goes to AddItem.
			tempItemInfos = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(msg.items);
			if (tempItemInfos!=null)
			{ 
				//保存物品
				for(int i = 0;i < tempItemInfos.items.Length;i++)
				{
					Player.Instance.AddItem(tempItemInfos.items[i]);
				}
			}

            //刷新战力显示
			if(Player.Instance)
			{
				Player.Instance.RefreshBattleScore();
			}
            
            //胜利有此功能
            BattlePanel.Instance.rebackBt.SetActive(false);
            //延迟1.5秒显示结算界面，因为胜利表现之后有个主角走出界面的动作需要播放
            StartCoroutine(DelayShowVictory(msg.addExp, addmoney, 1.5f));

            //新手引导按通关关卡推进
            int guideStep = (int)Player.Instance.NewPlayerGuide;
            // The first matching rule sets the new tutorial step. Step_ChangeWeapon is tested
            // before the scene-3 rule, so it always moves to its end step. For example, step 12
            // clearing scene 3, if it is not Step_ChangeWeapon, becomes Step_TreasureBox. A step
            // matching no rule stays as it is, and only a changed step is sent to the server.
            if (guideStep >= 1 && guideStep <= 114)
            {
                bool guideChanged = true;
                if (guideStep < 7 && msg.sceneID == 1)
                {
                    Player.Instance.NewPlayerGuide = GuideStep.Step_EquipCard2;
                }
                else if (guideStep < 11 && msg.sceneID == 2)
                {
                    Player.Instance.NewPlayerGuide = GuideStep.Step_EquipCard3;
                }
                else if (Player.Instance.NewPlayerGuide == GuideStep.Step_ChangeWeapon)
                {
                    Player.Instance.NewPlayerGuide = GuideStep.Step_ChangeWeaponEnd;
                }
                else if (guideStep < 17 && msg.sceneID == 3)
                {
                    Player.Instance.NewPlayerGuide = GuideStep.Step_TreasureBox;
                }
                else if (guideStep < 23 && msg.sceneID == 4)
                {
                    Player.Instance.NewPlayerGuide = GuideStep.Step_LuckyDraw1;
                }
                else if (guideStep < 31 && msg.sceneID == 5)
                {
                    Player.Instance.NewPlayerGuide = GuideStep.Step_Compose;
                }
                else
                {
                    guideChanged = false;
                }

                if (guideChanged)
                {
                    Messages.NewPlayerGuideMsg guideMsg = new Messages.NewPlayerGuideMsg();
                    guideMsg.guideID = (int)Player.Instance.NewPlayerGuide;
                    NetworkManager.Instance.newPlayerGuid.SendMessage(guideMsg);
                }
            }
        }
        else
        {
            // Any result other than "ok" is handled as a defeat. The return button is hidden and
            // the fail panel appears after 1.8 seconds, with no rewards applied.
            BattlePanel.Instance.rebackBt.SetActive(false);
            StartCoroutine(DelayShowFail(1.8f));
        }
    }

    /// <summary>
    /// SceneInfoManage is released only after the fail panel is shown, so stage data stays
    /// available while the panel opens.
    /// </summary>
    IEnumerator DelayShowFail(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        ShowPanel.Inst.ShowFailPanel();

        SceneInfoManage.Instance.Release();
    }
	
	/// <summary>
	/// Reports the end of a one-vs-thousand run. process is lkkitousenProcess modulo 100, plus one,
	/// so a stored 203 gives 4. Only buffs whose source type is LKK are listed, by source ID.
	/// </summary>
	public void OnOneVSThousandSceneEnd(int bout,int win,int totalsec)
	{
		Debug.Log("OneVSThousandEnd:" + SceneNum + "-" + bout);
		
		//发送场景结束数据
		Messages.EndLkkitousen msg	= new Messages.EndLkkitousen();
		msg.process					= Player.Instance.PLAYERSAVEINFO.lkkitousenProcess % 100 + 1;
		msg.bout					= bout;
		msg.win						= win;
        msg.totaltime               = totalsec;
		
        for (int i = 0; i < Player.Instance.Buffs.Count;i++ )
        {
            if (Player.Instance.Buffs[i].sourceType == BUFFSOURCETYPE.LKK)
            {
                msg.buffList.Add(Player.Instance.Buffs[i].sourceId);
            }
        }

		NetworkManager.Instance.endOneVSThousand.SendMessage(msg);
	}
	
	//空中一骑当千场景结束返回
	private void OnOneVSThousandEndCallback(Messages.EndLkkitousenReply msg)
	{
		// Replies other than "ok" are not handled here, so no result panel is shown for them.
		if(msg.result == "ok")
		{
			//设置金币
			int addMoney				= msg.money - Player.Instance.MONEY;
			// Money and points gained are each the reply total minus the stored value, read before
			// the stored value is overwritten.
			Player.Instance.SetMoney(msg.money);
			
			//设置一骑当千点数
			int addPoint				= msg.lkkitousenPoint - Player.Instance.LkkitousenPoint;
			Player.Instance.LkkitousenPoint = msg.lkkitousenPoint;
			
			//设置当前一骑当千关卡
			Player.Instance.PLAYERSAVEINFO.lkkitousenMaxProcess = msg.maxlkkitousenProcess;
			// The new process value also sets the flag below: below 100 gives true, 100 or more
			// gives false, and the result panel receives that flag.
			Player.Instance.PLAYERSAVEINFO.lkkitousenProcess	= msg.lkkitousenProcess;

			//是否一骑当前失败标志
			bool isFailure					= msg.lkkitousenProcess >= 100 ? false : true;
			
			//临时物品列表
			Messages.TempItemInfos tempItemInfos = new Messages.TempItemInfos();
			
			tempItemInfos = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(msg.items);
			
			List<BaseItem> tmpItems			= new List<BaseItem>();
			if(tempItemInfos != null)
			{
				//保存物品
				for(int i = 0;i < tempItemInfos.items.Length;i++)
				{
					ItemSaveInfo iInfo		= tempItemInfos.items[i];
					
					// Each reward's shown count is the reply's curNum minus the count held before
					// AddItem. Example: holding 3 and receiving curNum 8 shows 5.
					int haveItemNum 		= Player.Instance.GetItemNumByExcelID(iInfo.id);
					
					Player.Instance.AddItem(iInfo);
					
					int itemNum				= iInfo.curNum;
					BaseItem item			= Player.Instance.CreateItem(iInfo.id);
					item.itemSaveInfo.curNum= itemNum - haveItemNum;
					tmpItems.Add(item);
				}
			}
			
			BattlePanel.Instance.rebackBt.SetActive(false);
			StartCoroutine(DelayShowOneVSThousandResultPanel(addMoney, addPoint,tmpItems,isFailure,1.5f));

            if (OneVSThousandPanel.Instance)
            {
                // The server's best pass count is handed to the panel only if the panel exists.
                OneVSThousandPanel.Instance.serverMaxwinNum = msg.servermaxpass;
            }
		}
	}
	
	/// <summary>
	/// SceneInfoManage is released only after the victory panel has been shown with the exp and
	/// money gained.
	/// </summary>
	IEnumerator DelayShowVictory(int inExp, int inMoney, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		ShowPanel.Inst.ShowVictoryPanel(inExp, inMoney);
		
		SceneInfoManage.Instance.Release();
	}
	
	/// <summary>
	/// Shows the one-vs-thousand result with the gains worked out in the reply handler, then
	/// releases SceneInfoManage.
	/// </summary>
	IEnumerator DelayShowOneVSThousandResultPanel(int getMoney, int getPoint, List<BaseItem> items,bool isSuccess, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		ShowPanel.Inst.ShowOneVSThousandResultPanel(getMoney,getPoint,items,isSuccess);
		
		SceneInfoManage.Instance.Release();
	}
}
