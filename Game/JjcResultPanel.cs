/*
 * Builds the end-of-battle result screen for daily tasks, army war, the personal world boss,
 * weapon contests, arena, cross-server rank, friend PK, bounty hunting and cross-server team PK.
 * Show copies the battle results from Player.Instance.PPTL into fields, then UpdateInfo picks a
 * branch from LogicManage's mode and, for PK scenes, from PKSceneManager's scene type. Each branch
 * turns on one info section, turns off the others, and fills a reward grid with copies of
 * itemPrefab. The arena-style branches set curPanelState to 1, so the first GoCapital call plays
 * the reward and ranking tweens and resets the state to 0. The next call waits one second and then
 * switches the logic to Capital.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Messages;
using JsonFx.Json;

/// <summary>
/// One panel serves every result type, and only one of the info sections below is active at a time.
/// The singleton instance is set in Awake.
/// </summary>
public class JjcResultPanel : PanelCommon {
	//---------------------------竞技结果------------------------
	//--------竞技场--------------
	public GameObject winText;				//竞技胜利图标
	public GameObject loseText;				//竞技失败图标
	public GameObject lkkBossWin;			//个人世界Boss胜利图片
	public GameObject lkkBossLose;			//个人世界Boss失败图片
	public GameObject arenaInfo;			//竞技信息界面
	public TweenPosition otherInfo;			//战败信息
	public UILabel otherName;				//战败信息玩家名
	public UILabel otherRank;				//战败信息玩家排名
	public TweenPosition myInfo;			//我信息
	public UILabel myName;					//我名字
	public UILabel myRank;					//我排名
	public UILabel myNameF;					//挑战失败时玩家名字
	public TweenPosition myInfoF;			//挑战失败信息
	public TweenPosition getItemInfo;		//获得物品信息
	public TweenPosition rankingInfo;		//排行信息
	public GameObject friendInfo;			//好友战斗信息
	public UILabel friendTip;				//好友提示胜利/失败
	public GameObject friendWinTitle;		//好友战斗胜利提示
	public GameObject friendLoseTitle;		//好友战斗失败提示
	public UIGrid friendAwardGrid;			//好友奖励Grid
	public GameObject itemPrefab;			//物品模版
	public GameObject Glint;				//好友胜利闪光

	//--------------------------------
	public UILabel damageNum;				//输出伤害值
	public UILabel fameNum;					//伤害排名
	public UILabel damageNumShow;			//军团war输出伤害值
	public UILabel pointNum;				//军团war积分排名
	public GameObject numInfoShow;			//军团war伤害与排名显示
	//--------竞技场--------------
	public UIGrid itemGrid;					//属性物品grid
	public GameObject otherIcon;			//对方头像
	//--------大悬赏--------------
	public GameObject huntingInfo;			//大悬赏
	public UIGrid huntItemGrid;				//大悬赏物品grid
	/// <summary>
	/// Copied from PPTL.jjcInt1 in Show. Its meaning depends on the branch: money for daily tasks,
	/// army points for army war, the new bounty total for hunting, and a win flag (greater than 0)
	/// for the personal boss and cross-server PK.
	/// </summary>
	private int getNum1;
	/// <summary>
	/// Copied from PPTL.jjcInt2 in Show. It is passed as the lucky-draw points for daily tasks and
	/// as renown for hunting.
	/// </summary>
	private int getNum2;
	//大悬赏奖励
	private OpenEmailGetItem huntItem;

	//--------日常任务------------
	public GameObject dailyInfo;			//日常任务
	public UIGrid dailyItemGrid;			//日常任务物品
	//日常任务奖励
	private Award dailyItem;
	//军团war奖励
	private Award armyWarItem;

	//--------个人世界BOSS--------
	public GameObject lkkBossInfo;          //个人世界Boss单场战斗信息
	public UIGrid lkkBossItemGrid;          //个人世界Boss物品grid

	//--------跨服--------------
	public GameObject crossPKInfo;			//跨服信息界面
	public GameObject crossWinText;			//跨服挑战胜利图标
	public GameObject crossLoseText;		//跨服挑战失败图标
	public GameObject crossMVP;				//跨服挑战mvp
	public TweenPosition crossFightInfo;	//跨服挑战结果
	public List<UILabel> crossName;			//跨服我方玩家名
	public List<UILabel> crossKillTip;		//跨服击杀提示
	public List<UILabel> crossKillNum;		//跨服击杀次数
	public TweenPosition crossGetInfo;		//跨服获得物品信息
	public UIGrid crossGrid;				//跨服属性物品grid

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

	/// <summary>
	/// A pool of friend-reward slots kept in step with friendShowItems, so index i in each list
	/// refers to the same instantiated object. The slots are reused across shows instead of being
	/// destroyed.
	/// </summary>
	List<GameObject> friendItemGos = new List<GameObject>();
	List<ShowItemInfo> friendShowItems = new List<ShowItemInfo>();

	/// <summary>
	/// Holds the list from PPTL.jrpItems as assigned in Show. The arena, cross-server, personal
	/// boss and weapon-contest branches read it.
	/// </summary>
	List<BaseItem> myGetItems = new List<BaseItem>();
	/// <summary>
	/// A pool of arena reward icons under itemGrid. UpdateGetItemInfo reuses it.
	/// </summary>
	List<GameObject> myChildPrefab = new List<GameObject>();
	/// <summary>
	/// Records every icon that the hunting, daily, army-war, boss and weapon-contest paths
	/// instantiate. Those paths create new icons on each call instead of reusing old ones.
	/// </summary>
	List<GameObject> huntAwardList = new List<GameObject>();	//已生成的奖励物品

	public static JjcResultPanel instance;

	//pk直接返回界面的时候判断是跳转动画还是直接显示
	private int curPanelState;

	/// <summary>
	/// NGUI colour tags put before the label text in the cross-server team list. The local player's
	/// row gets myColor, and teammates get otherColor.
	/// </summary>
	private string myColor = "[efc552]";
	private string otherColor = "[b8eefc]";

	List<GameObject> crossChildPrefab = new List<GameObject>();

	/// <summary>
	/// Five localized rank-tier names, filled in Awake. They are indexed by crossRankType or
	/// rankingtype, so those values must be in the range 0 to 4.
	/// </summary>
	string[] rankingTypeName = new string[5];
	// Use this for initialization
	void Awake()
	{
		// Set before anything else so that other panels can reach this panel through
		// JjcResultPanel.instance once Awake has run.
		instance = this;

		// The tier names are looked up once here. The cross-server branch joins a tier name with a
		// rank number, for example tier 2 plus rank 15.
		rankingTypeName [0] = DataTableManager.Instance.GetTxtDataByID (80922);
		rankingTypeName [1] = DataTableManager.Instance.GetTxtDataByID (80923);
		rankingTypeName [2] = DataTableManager.Instance.GetTxtDataByID (80924);
		rankingTypeName [3] = DataTableManager.Instance.GetTxtDataByID (80925);
		rankingTypeName [4] = DataTableManager.Instance.GetTxtDataByID (80926);

		// The static captions are filled from the text table. Some get a trailing colon and some
		// don't, to match their layout.
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81699)+":";
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81700)+":";
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81701);
		txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80727);
		txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(81702)+":";
		txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(81703)+":";
		txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80727);
		txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(81702)+":";
		txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(81704)+":";
		txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80727);
		txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80727);
		txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(81705)+":";

		// The panel starts hidden and appears only when Show is called.
		Hide();
	}
	
	public override void Show()
	{
		// Every result field must be read before UpdateInfo, because the branches use these fields
		// and don't read PPTL again.
		myGetItems = Player.Instance.PPTL.jrpItems;//竞技获得物品
		getNum1 = Player.Instance.PPTL.jjcInt1;
		getNum2 = Player.Instance.PPTL.jjcInt2;
		//大悬赏结果
		huntItem = Player.Instance.PPTL.huntItem;
		//日常任务结果
		dailyItem = Player.Instance.PPTL.dailyItem;

		// Runs before base.Show, so the sections are already set up when the panel becomes
		// visible.
		UpdateInfo();

		//pk界面关闭技能图标和遮罩
		if (JjcBattlePanel.instance != null) {
			// Closes the skill icons and mask on the PK panel if it is still alive, so they don't
			// stay on top of the result.
			JjcBattlePanel.instance.CloseSkillEffect ();
		}

		// The shared tweens are rewound to their start so GoCapital can play them forward later.
		// The branches have already hidden getItemInfo and crossGetInfo until then.
		base.Show();
		//获得物品信息
        getItemInfo.ResetToBeginning();
        //排行信息
        rankingInfo.ResetToBeginning();
		//跨服
		crossFightInfo.ResetToBeginning();
		crossGetInfo.ResetToBeginning();
	}

	/// <summary>
	/// Chooses one result layout. The four LOGICMODE cases come first, and any other mode falls
	/// through to the PK scene types.
	/// </summary>
	void UpdateInfo()
	{
        // Daily tasks pass getNum1 as money and getNum2 as lucky points. Army war passes getNum1
        // as army points and no award item.
        if (LogicManage.Instance.m_eMode == LOGICMODE.DailyScene)
        {
            UpdateDailyTaskResultInfo(getNum1, getNum2, dailyItem);
        }

        else if (LogicManage.Instance.m_eMode == LOGICMODE.ArmyWarScene)
        {
            UpdateArmyWarResultInfo(getNum1,null);
        }

        else if (LogicManage.Instance.m_eMode == LOGICMODE.OneChallenge)
        {
            UpdateOneChallengeInfo();
        }
        else if (LogicManage.Instance.m_eMode == LOGICMODE.VieWeapon)
        {
            UpdateVieWeaponPanel();
        }
        else
        {
			// With no PK scene manager, no section is updated, and whatever was active before
			// stays on screen.
			if (PKSceneManager.instance == null) {
				return;
			}
            //跨服个人
            if (CrossRankManage.instance != null && PKSceneManager.instance.SceneType == PKSceneType.CrossRank)
            {
                arenaInfo.SetActive(true);
                friendInfo.SetActive(false);
                huntingInfo.SetActive(false);
                dailyInfo.SetActive(false);
                lkkBossInfo.SetActive(false);
                crossPKInfo.SetActive(false);

                // Cross-server rank branch. Win and loss both show the reward icons now but keep
                // them hidden until GoCapital.
                if (CrossRankManage.instance.crossRankResult)               //胜利
                {
                    winText.SetActive(true);
                    loseText.SetActive(false);

                    // The rank-swap view is shown when the defeated player's index is positive and
                    // better (smaller) than the player's current cross rank, or when their tier is
                    // higher. Example: the player ranks 10 and beats index 4, so 4 < 10 and the
                    // swap is shown. Beating index 12 shows the plain view instead.
                    if ((CrossRankManage.instance.attackedPlayer.index > 0 && CrossRankManage.instance.attackedPlayer.index < Player.Instance.PPTL.crossRank) || CrossRankManage.instance.attackedPlayer.rankingtype > Player.Instance.PPTL.crossRankType)
                    {
                        otherInfo.gameObject.SetActive(true);
                        myInfo.gameObject.SetActive(true);
                        myInfoF.gameObject.SetActive(false);

                        // Marks that the first GoCapital call should play the reward tweens
                        // instead of leaving.
                        curPanelState = 1;

                        UpdateGetItemInfo();
                        getItemInfo.gameObject.SetActive(false);
                        otherName.text = CrossRankManage.instance.beattackPlayer.name;
                        // The defeated opponent is shown at the player's old tier and rank, which
                        // is the place they take after the swap.
                        otherRank.text = rankingTypeName[Player.Instance.PPTL.crossRankType] + Player.Instance.PPTL.crossRank.ToString();
                        // The opponent's icon comes from the first equipped item whose panelPos is
                        // Ornament. If there is none, -1 is passed.
                        int otherIconID = -1;
                        for (int i = 0; i < CrossRankManage.instance.beattackPlayer.equipItems.Count; i++)
                        {
                            if (CrossRankManage.instance.beattackPlayer.equipItems[i].panelPos == (int)ENUM_ITEM_SUPERTYPE.Ornament)
                            {
                                otherIconID = CrossRankManage.instance.beattackPlayer.equipItems[i].id;
                                break;
                            }
                        }
                        otherIcon.GetComponent<PlayerIconSetting>().SetNeedShowIcon(otherIconID, (ENUM_PROFESSION)CrossRankManage.instance.beattackPlayer.sex);
                        myName.text = Player.Instance.PLAYERSAVEINFO.name;
                        // The player's new rank is the index of the player who was beaten.
                        int rankIndex = CrossRankManage.instance.attackedPlayer.index;
                        myRank.text = rankingTypeName[CrossRankManage.instance.attackedPlayer.rankingtype] + rankIndex.ToString();

                        // Each tween is rewound before it plays, so it animates again each time
                        // the result is shown.
                        otherInfo.ResetToBeginning();
                        myInfo.ResetToBeginning();

                        otherInfo.PlayForward();
                        myInfo.PlayForward();

                    }
                    else
                    {
                        // A win that doesn't improve rank shows only the single-name view.
                        otherInfo.gameObject.SetActive(false);
                        myInfo.gameObject.SetActive(false);
                        myInfoF.gameObject.SetActive(true);

                        curPanelState = 1;
                        UpdateGetItemInfo();
                        getItemInfo.gameObject.SetActive(false);
                        myNameF.text = Player.Instance.PLAYERSAVEINFO.name;

                        myInfoF.ResetToBeginning();
                        myInfoF.PlayForward();
                    }
                }

                else																	//失败
                {
                    winText.SetActive(false);
                    loseText.SetActive(true);

                    otherInfo.gameObject.SetActive(false);
                    myInfo.gameObject.SetActive(false);
                    myInfoF.gameObject.SetActive(true);

                    curPanelState = 1;
                    UpdateGetItemInfo();
                    getItemInfo.gameObject.SetActive(false);
                    myNameF.text = Player.Instance.PLAYERSAVEINFO.name;

                    myInfoF.ResetToBeginning();
                    myInfoF.PlayForward();
                }


            }
            else if (ArenaManage.instance != null && PKSceneManager.instance.SceneType == PKSceneType.Arena)
            {
				// Every arena result shown adds one to the daily PVP count, before the result is
				// checked, so wins and losses both count.
				long dailyTimes = Player.Instance.GetdailyLimitTimes(dailyLimitType.pvp.ToString());
				Player.Instance.SetdailyLimitTimes(dailyLimitType.pvp.ToString(),dailyTimes+1,-1);
                arenaInfo.SetActive(true);
                friendInfo.SetActive(false);
                huntingInfo.SetActive(false);
                dailyInfo.SetActive(false);
                lkkBossInfo.SetActive(false);
                crossPKInfo.SetActive(false);

                if (ArenaManage.instance.arenaResult)               //胜利
                {
                    winText.SetActive(true);
                    loseText.SetActive(false);

                    // Same rule as cross-server, but without tiers. Example: JjcRank is 20 and the
                    // beaten index is 5, so the swap is shown. An index of 0 never passes.
                    if (ArenaManage.instance.attackedPlayer.index > 0 && ArenaManage.instance.attackedPlayer.index < Player.Instance.JjcRank)
                    {
                        otherInfo.gameObject.SetActive(true);
                        myInfo.gameObject.SetActive(true);
                        myInfoF.gameObject.SetActive(false);

                        curPanelState = 1;

                        UpdateGetItemInfo();
                        getItemInfo.gameObject.SetActive(false);
                        otherName.text = ArenaManage.instance.beattackPlayer.name;
                        // The opponent label shows the player's old arena rank, because they take
                        // it after losing.
                        otherRank.text = Player.Instance.JjcRank.ToString();
                        int otherIconID = -1;
                        for (int i = 0; i < ArenaManage.instance.beattackPlayer.equipItems.Count; i++)
                        {
                            if (ArenaManage.instance.beattackPlayer.equipItems[i].panelPos == (int)ENUM_ITEM_SUPERTYPE.Ornament)
                            {
                                otherIconID = ArenaManage.instance.beattackPlayer.equipItems[i].id;
                                break;
                            }
                        }
                        otherIcon.GetComponent<PlayerIconSetting>().SetNeedShowIcon(otherIconID, (ENUM_PROFESSION)ArenaManage.instance.beattackPlayer.sex);
                        myName.text = Player.Instance.PLAYERSAVEINFO.name;
                        int rankIndex = ArenaManage.instance.attackedPlayer.index;
                        myRank.text = rankIndex.ToString();

                        otherInfo.ResetToBeginning();
                        myInfo.ResetToBeginning();

                        otherInfo.PlayForward();
                        myInfo.PlayForward();
                    }
                    else
                    {
                        otherInfo.gameObject.SetActive(false);
                        myInfo.gameObject.SetActive(false);
                        myInfoF.gameObject.SetActive(true);

                        curPanelState = 1;
                        UpdateGetItemInfo();
                        getItemInfo.gameObject.SetActive(false);
                        myNameF.text = Player.Instance.PLAYERSAVEINFO.name;

                        myInfoF.ResetToBeginning();
                        myInfoF.PlayForward();
                    }
                }

                else																	//失败
                {
                    winText.SetActive(false);
                    loseText.SetActive(true);

                    otherInfo.gameObject.SetActive(false);
                    myInfo.gameObject.SetActive(false);
                    myInfoF.gameObject.SetActive(true);

                    curPanelState = 1;
                    UpdateGetItemInfo();
                    getItemInfo.gameObject.SetActive(false);
                    myNameF.text = Player.Instance.PLAYERSAVEINFO.name;

                    myInfoF.ResetToBeginning();
                    myInfoF.PlayForward();
                }
            }
            else if (FriendManager.instance != null && PKSceneManager.instance.SceneType == PKSceneType.Friend)
            {
				// Friend PK also counts toward the daily PVP limit, once per result shown.
				long dailyTimes = Player.Instance.GetdailyLimitTimes(dailyLimitType.pvp.ToString());
				Player.Instance.SetdailyLimitTimes(dailyLimitType.pvp.ToString(),dailyTimes+1,-1);
                arenaInfo.SetActive(false);
                friendInfo.SetActive(true);
                huntingInfo.SetActive(false);
                dailyInfo.SetActive(false);
				crossPKInfo.SetActive(false);
                lkkBossInfo.SetActive(false);

                if (FriendManager.instance.FriendPKResult)            //胜利
                {
                    friendTip.text = DataTableManager.Instance.GetTxtDataByID(81342) +"：";
                    friendWinTitle.SetActive(true);
                    Glint.SetActive(true);
                    friendLoseTitle.SetActive(false);
                }
                else												//失败
                {
                    friendTip.text = DataTableManager.Instance.GetTxtDataByID(81343) + "：";
                    friendWinTitle.SetActive(false);
                    Glint.SetActive(false);
                    friendLoseTitle.SetActive(true);
                }

                //本地直接获取好友pk结束之后的奖励并显示

                int itemIndex = 0;
                if (FriendManager.instance.PKGetPoint > 0) {
                    AddFriendItem (itemIndex, CommonItemID.jjcMoney, FriendManager.instance.PKGetPoint);
                    itemIndex += 1;
                }
                if (FriendManager.instance.PKGetGold > 0) {
                    AddFriendItem (itemIndex, CommonItemID.gold, FriendManager.instance.PKGetGold);
                    itemIndex += 1;
                }
                if (FriendManager.instance.PKGetStone > 0) {
                    // Unlike the other rewards, PKGetStone is passed here as the item id and 3 as
                    // the count.
                    AddFriendItem(itemIndex,FriendManager.instance.PKGetStone,3);
                    itemIndex += 1;
                }
                if (FriendManager.instance.PKGetHolidayItemNum > 0) {
                    // The holiday item id goes through FakeItem.GetTrueItemID before it is shown.
                    AddFriendItem(itemIndex,FakeItem.GetTrueItemID(FriendManager.instance.PKGetHolidayItemID),FriendManager.instance.PKGetHolidayItemNum);
                    itemIndex+=1;
                }

                // Slots left over from an earlier, larger reward list are hidden, not destroyed.
                for (int i = itemIndex; i < friendItemGos.Count; i ++) {
                    friendItemGos [i].SetActive (false);
                }

                // The grid is laid out again after the active slots change, so the hidden ones
                // leave no gaps.
                friendAwardGrid.Reposition ();
            }

            else if (BossHuntingManage.instance != null && PKSceneManager.instance.SceneType == PKSceneType.BossHunting)
            {
                // Hunting passes getNum1 as the new bounty total and getNum2 as renown.
                UpdateHuntingResultInfo(getNum1, getNum2, huntItem);
            }
			else if(CrossPKController.instance != null && PKSceneManager.instance.SceneType == PKSceneType.CrossPK)
			{
				UpdateCrossPKResultInfo();
			}
        }

    }

    //大悬赏
    public void UpdateHuntingResultInfo(int guanYin,int renown,OpenEmailGetItem iteminfo)
    {
        arenaInfo.SetActive(false);
        friendInfo.SetActive(false);
        huntingInfo.SetActive(true);
        dailyInfo.SetActive(false);
        lkkBossInfo.SetActive(false);
        crossPKInfo.SetActive(false);

        // The damage and fame text is copied from the battle panel only if that panel still
        // exists.
        if (BattlePanel.Instance)
        {
            damageNum.text = BattlePanel.Instance.damageNum.text;
            fameNum.text = BattlePanel.Instance.fameNum.text;
        }

        // guanYin is the new total, not the amount gained. Example: the stored total is 100 and
        // the server sends 120, so 20 is shown. SetBountyMoney then stores 120, so the next
        // difference starts from there.
        int realCount = guanYin - Player.Instance.BountyMoney;
        
        Player.Instance.SetBountyMoney(guanYin);

        // A total that didn't rise adds no icon.
        if (realCount > 0)
        {
            AwardItem item = new AwardItem();
            item.itemType = 5;      //表示大赏印
            item.num = realCount;
            AddPrefabToAwardGrid(item);
        }
	
		if( renown > 0 )
		{
	        AwardItem item = new AwardItem();
	        item.itemType = 6;
	        item.num = renown;
	        AddPrefabToAwardGrid(item);
		}

        if (iteminfo != null)
        {
            int realitemCount = 0;
            int recordItem = -1;
            AwardItem item = new AwardItem();
            // For money and gold, iteminfo.value holds the new total as a decimal string.
            // Int32.Parse throws if it isn't one.
            if (iteminfo.type == "money")
            {
                int totalMoney = System.Int32.Parse(iteminfo.value);
                int preMoney = Player.Instance.MONEY;
                realitemCount = totalMoney - preMoney;
                Player.Instance.SetMoney(totalMoney);

                if (realitemCount > 0)
                {
                    item.itemType = 1;
                    item.id = CommonItemID.money;
                    item.num = realitemCount;
                    AddPrefabToAwardGrid(item);
                }
            }
            else if (iteminfo.type == "gold")
            {
                int totalGold = System.Int32.Parse(iteminfo.value);
                int preGold = Player.Instance.GOLD;
                realitemCount = totalGold - preGold;
                Player.Instance.SetGold(totalGold);

                if (realitemCount > 0)
                {
                    item.itemType = 2;
                    item.id = CommonItemID.gold;
                    item.num = realitemCount;
                    AddPrefabToAwardGrid(item);
                }
            }
            else if (iteminfo.type == "item")
            {
                // For items, value is JSON for a TempItemInfos. Each item's gain is measured as
                // the count after AddItem minus the count before, so only the change is shown.
                Messages.TempItemInfos temp = new Messages.TempItemInfos();
                temp = JsonReader.Deserialize<Messages.TempItemInfos>(iteminfo.value);
                foreach (ItemSaveInfo info in temp.items)
                {
                    int curNum = Player.Instance.GetItemNumByExcelID(info.id);
                    Player.Instance.AddItem(info);
                    int nowNum = Player.Instance.GetItemNumByExcelID(info.id);

                    realitemCount = nowNum - curNum;
                    if (realitemCount > 0)
                    {
                        AwardItem infoItem = new AwardItem();
                        infoItem.itemType = 0;
                        infoItem.id = info.id;
                        infoItem.num = realitemCount;
                        AddPrefabToAwardGrid(infoItem);
                    }
                }

                if (recordItem > 0)
                {
                    item.itemType = 0;
                    item.id = recordItem; 
                    item.num = realitemCount;
                    AddPrefabToAwardGrid(item);
                }
            }
        }
    }

	//跨服pk
	public void UpdateCrossPKResultInfo()
	{
		arenaInfo.SetActive(false);
		friendInfo.SetActive(false);
		huntingInfo.SetActive(false);
		dailyInfo.SetActive(false);
		lkkBossInfo.SetActive(false);
		crossPKInfo.SetActive(true);

		curPanelState = 1;
		crossGetInfo.gameObject.SetActive(false);

		UpdateCrossFightInfo();
		UpdateCrossGetItemInfo();

		// A getNum1 greater than 0 is read as a win, which shows the MVP badge too.
		if (getNum1 > 0) 
		{
			crossWinText.SetActive(true);
			crossLoseText.SetActive(false);
			crossMVP.SetActive(true);
		}
		else
		{
			crossWinText.SetActive (false);
			crossLoseText.SetActive (true);
			crossMVP.SetActive (false);
		}
	}

	/// <summary>
	/// Fills one row per teammate, in order of rank. The order is sorted kills first, with damage
	/// breaking ties, and both descending. The crossName, crossKillTip and crossKillNum lists need
	/// at least as many labels as myTeam has members.
	/// </summary>
	void UpdateCrossFightInfo()
	{
		//击杀数排序
		if(CrossPKManage.instance != null)
		{
			List<MultiserverKofPlayerInfo> myTeam = CrossPKManage.instance.myTeam;
			List<int> myTeamKillNum = CrossPKManage.instance.myTeamKillNum;
			List<long> myTeamDamage = CrossPKManage.instance.myTeamDamage;

			// orderList holds indexes into the parallel team, kill and damage lists, so only the
			// indexes move and the three lists stay aligned.
			List<int> orderList = new List<int> ();
			for (int i = 0; i < myTeam.Count; i++) {
				orderList.Add(i);
			}
			// A swap sort over the indexes. Example: kills [2,5,5] with damage for members 1 and 2
			// of 100 and 300 gives the order 2, 1, 0.
			for (int i = 0; i < orderList.Count; i++) {
				for (int j = i; j < orderList.Count; j++) {
					if (myTeamKillNum[orderList[i]] < myTeamKillNum[orderList[j]] 
						|| myTeamKillNum[orderList[i]] == myTeamKillNum[orderList[j]] && myTeamDamage [orderList [i]] < myTeamDamage [orderList [j]]) {
						int tempOrder = orderList [i];
						orderList [i] = orderList [j];
						orderList [j] = tempOrder;
					}
				}
			}

			string tempColor;
			for (int i = 0; i < myTeam.Count; i++) {
				//颜色
				if (myTeam[orderList[i]].roleMongoId == Player.Instance.MongodbID)
				{
					tempColor = myColor;
				}
				else
				{
					tempColor = otherColor;
				}
				//名字
				if (myTeam [orderList [i]].serverID != null) {
					string serverName = " (s"+myTeam [orderList [i]].serverID+")";
					crossName [i].text = tempColor + myTeam [orderList [i]].roleName + serverName;
				} else {
					crossName [i].text = tempColor + myTeam [orderList [i]].roleName;
				}
				//击杀
				crossKillTip [i].text = tempColor + DataTableManager.Instance.GetTxtDataByID(81344) + "：";
				crossKillNum [i].text = tempColor + myTeamKillNum [orderList [i]].ToString()+DataTableManager.Instance.GetTxtDataByID(80856);
			}
		}
	}

	/// <summary>
	/// Looks up a server's display name by parsing serverInfo as an int and searching the login
	/// server list. If no match is found it logs an error and returns string.Empty. int.Parse
	/// throws on text that isn't a number.
	/// </summary>
	string ServerID2Name(string serverInfo)
	{
		global::Messages.ServerInfo tempServerInfo = new global::Messages.ServerInfo();
		string serverName = string.Empty;
		List<ServerInfo> serverInfos = Login_SelectServer.Instance.serverInfos;
		tempServerInfo = serverInfos.Find(delegate (global::Messages.ServerInfo si) { return int.Parse(serverInfo) == si.serverID; });
		
		if(tempServerInfo != null)
		{
			serverName = tempServerInfo.serverName;
		}
		else
		{
			Debug.LogError("找不到对应的服务器名称！");
		}
		
		return serverName;
	}
	
	/// <summary>
	/// Reuses the pooled cross-server icons. All of them are hidden first, then the first N are
	/// filled again, and more are instantiated only for items past the pool size. Example: 3 pooled
	/// and 5 items means 3 are reused and 2 are created.
	/// </summary>
	void UpdateCrossGetItemInfo()
	{
		if (myGetItems != null) {
			for (int ii = 0; ii < crossChildPrefab.Count; ii++) {
				crossChildPrefab [ii].SetActive (false);
			}

			for (int ii = 0; ii < myGetItems.Count; ii++) {
				if (ii < crossChildPrefab.Count) {
					crossChildPrefab [ii].SetActive (true);
					crossChildPrefab [ii].GetComponent<ShowItemInfo> ().Init (myGetItems [ii].ID, myGetItems [ii].itemSaveInfo.curNum);
				} else {
					AddPrefabToCrossGrid (myGetItems [ii].ID, myGetItems [ii].itemSaveInfo.curNum);
				}
			}
		}

		// Runs even when myGetItems is null, so the grid is laid out again after all icons are
		// hidden.
		crossGrid.Reposition ();
	}
	
	/// <summary>
	/// Instantiates one draggable icon under crossGrid and adds it to the pool. Scale and z are
	/// reset after AddChild so the icon matches the grid's space.
	/// </summary>
	void AddPrefabToCrossGrid(int id, int num)
	{
		GameObject prefab = GameObject.Instantiate(itemPrefab) as GameObject;
		if (prefab != null) {
			ShowItemInfo itemInfo = prefab.GetComponent<ShowItemInfo> ();
			itemInfo.doDrag = true;
			itemInfo.Init (id, num);
			crossGrid.AddChild (prefab.transform);
			crossChildPrefab.Add (prefab);
			prefab.transform.localScale = Vector3.one;
			prefab.transform.localPosition = new Vector3 (prefab.transform.localPosition.x, prefab.transform.localPosition.y, 0);
		}
	}

	/// <summary>
	/// The same hide-then-reuse pooling as the cross-server version, but for the arena itemGrid and
	/// myChildPrefab.
	/// </summary>
	void UpdateGetItemInfo()
	{
		if (myGetItems != null) {
			itemGrid.Reposition();
			for (int ii = 0; ii < myChildPrefab.Count; ii++) {
				myChildPrefab [ii].SetActive (false);
			}

			for (int ii = 0; ii < myGetItems.Count; ii++) {
				if( ii < myChildPrefab.Count) {
					myChildPrefab [ii].SetActive (true);
					myChildPrefab [ii].GetComponent<ShowItemInfo> ().Init (myGetItems [ii].ID, myGetItems [ii].itemSaveInfo.curNum);
				} else {
					AddPrefabToGrid(myGetItems[ii].ID,myGetItems[ii].itemSaveInfo.curNum);
				}
			}
		}
	}

	/// <summary>
	/// Creates a draggable arena reward icon under itemGrid and adds it to myChildPrefab so later
	/// calls can reuse it.
	/// </summary>
	void AddPrefabToGrid(int id,int num)
	{
		GameObject prefab = GameObject.Instantiate(itemPrefab) as GameObject;
		if (prefab != null) {
			ShowItemInfo itemInfo = prefab.GetComponent<ShowItemInfo> ();
			itemInfo.doDrag = true;
			itemInfo.Init (id, num);
			itemGrid.AddChild (prefab.transform);
			myChildPrefab.Add (prefab);
			prefab.transform.localScale = Vector3.one;
			prefab.transform.localPosition = new Vector3 (prefab.transform.localPosition.x, prefab.transform.localPosition.y, 0);
		}
	}

	/// <summary>
	/// Grows both friend pools until itemIndex exists, then turns on that slot and fills it. Both
	/// lists are added to together, so they keep the same length.
	/// </summary>
	void AddFriendItem(int itemIndex,int itemID,int itemNum)
	{
		while (friendItemGos.Count <= itemIndex) {
			GameObject itemGO = GameObject.Instantiate(itemPrefab) as GameObject;

			if (itemGO != null) {
				ShowItemInfo itemInfo = itemGO.GetComponent<ShowItemInfo>();
				if(itemInfo != null)
				{
					friendAwardGrid.AddChild (itemGO.transform);
					friendItemGos.Add (itemGO);
					friendShowItems.Add (itemInfo);
					itemGO.transform.localScale = Vector3.one;
				}
			}
		}

		friendItemGos [itemIndex].SetActive (true);
		friendShowItems [itemIndex].Init (itemID, itemNum);
	}

	/// <summary>
	/// The exit button's handler, which works in two steps. With curPanelState at 1, it plays the
	/// rewards and ranking (or the cross-server tweens) and sets the state to 0. With state 0, it
	/// starts the delayed return to Capital. Branches that never set the state to 1 leave on the
	/// first call.
	/// </summary>
	public void GoCapital()
    {
        if (curPanelState == 1)
        {
            //跨服
			if( CrossPKController.instance != null && PKSceneManager.instance.SceneType == PKSceneType.CrossPK)
			{
				crossFightInfo.ResetToBeginning();
				crossFightInfo.PlayForward();

				crossGetInfo.gameObject.SetActive(true);
				crossGetInfo.ResetToBeginning();
				crossGetInfo.PlayForward();

				curPanelState = 0;
			}
			else
			{
				rankingInfo.ResetToBeginning();
				rankingInfo.PlayForward();

				getItemInfo.gameObject.SetActive(true);
				getItemInfo.ResetToBeginning();
				getItemInfo.PlayForward();

				curPanelState = 0;
			}

        }
        else
        {
			// The switch is delayed by a coroutine, so the panel stays up for one second before
			// Capital loads.
			StartCoroutine(ResultDelay());
        }
    }

	IEnumerator ResultDelay () {
		//等待一秒后再跳转
		yield return new WaitForSeconds (1f);
		LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
	}

	//大悬赏、日常、军团war公用一个grid
	void AddPrefabToAwardGrid(AwardItem item)
	{
		if (item == null)
			return;
		GameObject prefab = GameObject.Instantiate(itemPrefab) as GameObject;
		if (prefab != null) {
			huntAwardList.Add(prefab);
			ShowItemInfo itemInfo = prefab.GetComponent<ShowItemInfo> ();
			itemInfo.showName = false;
			if (item.itemType == 0)
			{				
				itemInfo.Init(item.id, item.num);
			}
			else if(item.itemType == 1)
			{
				itemInfo.Init (CommonItemID.money, item.num);
			}
			else if(item.itemType == 2)
			{
				itemInfo.Init (CommonItemID.gold, item.num);
			}
			else if(item.itemType == 3)
			{
				itemInfo.Init (CommonItemID.jjcMoney, item.num);
            }
            else if (item.itemType == 4)
            {
                itemInfo.Init(CommonItemID.grassFoodNum, item.num);
            }
            else if (item.itemType == 5)        //贯印
            {
                // Bounty currency above 50 gets the lucky icon. For example 51 shows it, and 50
                // doesn't.
                if (item.num > 50)
                {
                    itemInfo.showLuckyIcon = true;
                }
                itemInfo.Init(CommonItemID.bountyMoney, item.num);
            }
            else if (item.itemType == 6)        //声望
            {
                itemInfo.Init(CommonItemID.renown, item.num);
            }
			else
			{
				itemInfo.Init (item.id, item.num);
			}
			huntItemGrid.AddChild (prefab.transform);
			prefab.transform.localScale = Vector3.one;
		}
	}

    //日常任务
    public void UpdateDailyTaskResultInfo(int money, int luckyPoint, Award awardItem)
    {
        arenaInfo.SetActive(false);
        friendInfo.SetActive(false);
        huntingInfo.SetActive(false);
        dailyInfo.SetActive(true);
        lkkBossInfo.SetActive(false);
        numInfoShow.SetActive(false);
		crossPKInfo.SetActive(false);

        if (money>0)
        { 
            GameObject prefab1 = GameObject.Instantiate(itemPrefab) as GameObject;
            if (prefab1 != null)
            {
                huntAwardList.Add(prefab1);
                ShowItemInfo itemInfo1 = prefab1.GetComponent<ShowItemInfo>();
                itemInfo1.showName = false;
                itemInfo1.Init(CommonItemID.money, money);

                dailyItemGrid.AddChild(prefab1.transform);
                prefab1.transform.localScale = Vector3.one;
            }
        }
        if (luckyPoint > 0)
        {
            GameObject prefab2 = GameObject.Instantiate(itemPrefab) as GameObject;
            if (prefab2 != null)
            {
                huntAwardList.Add(prefab2);
                ShowItemInfo itemInfo2 = prefab2.GetComponent<ShowItemInfo>();
                itemInfo2.showName = false;
                itemInfo2.Init(CommonItemID.luckydrawPoint,luckyPoint );
                dailyItemGrid.AddChild(prefab2.transform);
                prefab2.transform.localScale = Vector3.one;
            }
        }
        if (awardItem != null)
        {
            GameObject prefab = GameObject.Instantiate(itemPrefab) as GameObject;
            if (prefab != null)
            {
                huntAwardList.Add(prefab);
                ShowItemInfo itemInfo = prefab.GetComponent<ShowItemInfo>();
                itemInfo.showName = false;
                itemInfo.Init(awardItem.id, awardItem.num);

                dailyItemGrid.AddChild(prefab.transform);
                prefab.transform.localScale = Vector3.one;
            }
        }
    }

    //军团war
    public void UpdateArmyWarResultInfo(int armyPoint, Award awardItem)
    {
        arenaInfo.SetActive(false);
        friendInfo.SetActive(false);
        huntingInfo.SetActive(false);
        dailyInfo.SetActive(true);
        lkkBossInfo.SetActive(false);
		crossPKInfo.SetActive(false);

        if (armyPoint>0)
        {
            GameObject prefab1 = GameObject.Instantiate(itemPrefab) as GameObject;
            if (prefab1 != null)
            {
                huntAwardList.Add(prefab1);
                ShowItemInfo itemInfo1 = prefab1.GetComponent<ShowItemInfo>();
                itemInfo1.showName = false;
                itemInfo1.Init(CommonItemID.armyPoint,armyPoint );
                dailyItemGrid.AddChild(prefab1.transform);
                prefab1.transform.localScale = Vector3.one;
            }
        }
        if (BattlePanel.Instance)
        {
            damageNumShow.text = BattlePanel.Instance.damageNum.text;
            pointNum.text = BattlePanel.Instance.fameNum.text;
        }
        if (awardItem != null)
        {
            GameObject prefab = GameObject.Instantiate(itemPrefab) as GameObject;
            if (prefab != null)
            {
                huntAwardList.Add(prefab);
                ShowItemInfo itemInfo = prefab.GetComponent<ShowItemInfo>();
                itemInfo.showName = false;
                itemInfo.Init(awardItem.id, awardItem.num);

                dailyItemGrid.AddChild(prefab.transform);
                prefab.transform.localScale = Vector3.one;
            }
        }
    }

    //个人世界BOSS
    public void UpdateOneChallengeInfo()
    {
        arenaInfo.SetActive(false);
        friendInfo.SetActive(false);
        huntingInfo.SetActive(false);
        dailyInfo.SetActive(false);
        lkkBossInfo.SetActive(true);
        numInfoShow.SetActive(false);
        crossPKInfo.SetActive(false);

        if (getNum1 > 0)
        {
            lkkBossWin.SetActive(true);
            lkkBossLose.SetActive(false);
        }
        else
        {
            lkkBossWin.SetActive(false);
            lkkBossLose.SetActive(true);
        }
        if (myGetItems != null&&myGetItems.Count>0)
        {
            GameObject prefab = GameObject.Instantiate(itemPrefab) as GameObject;
            if (prefab != null)
            {
                huntAwardList.Add(prefab);
                ShowItemInfo itemInfo = prefab.GetComponent<ShowItemInfo>();
                itemInfo.showName = false;
                // Both branches show the saved id and the current count of that first item.
                if (myGetItems[0].itemSaveInfo.id == CommonItemID.money) {
                    itemInfo.Init(CommonItemID.money, myGetItems[0].itemSaveInfo.curNum);
                }else {
                    itemInfo.Init(myGetItems[0].itemSaveInfo.id, myGetItems[0].itemSaveInfo.curNum);
                }

                lkkBossItemGrid.AddChild(prefab.transform);
                prefab.transform.localScale = Vector3.one;
            }
        }
    }


    //战神grid
    public void UpdateVieWeaponPanel()
    {
        arenaInfo.SetActive(false);
        friendInfo.SetActive(false);
        huntingInfo.SetActive(false);
        dailyInfo.SetActive(false);
        lkkBossInfo.SetActive(true);
        numInfoShow.SetActive(false);
        crossPKInfo.SetActive(false);

        if(VieWeaponManage.instance.vieWeaponResult)
        {
            lkkBossWin.SetActive(true);
            lkkBossLose.SetActive(false);
        }
        else
        {
            lkkBossWin.SetActive(false);
            lkkBossLose.SetActive(true);
        }
        if (myGetItems != null && myGetItems.Count > 0)
        {
            for (int i = 0; i < myGetItems.Count; ++i)
            {
                GameObject prefab = GameObject.Instantiate(itemPrefab) as GameObject;
                if (prefab != null)
                {
                    huntAwardList.Add(prefab);
                    ShowItemInfo itemInfo = prefab.GetComponent<ShowItemInfo>();
                    itemInfo.showName = false;
                    // Money and viePoint are passed under their common ids, and any other id is
                    // shown as it is.
                    if (myGetItems[i].itemSaveInfo.id == CommonItemID.money) {
                        itemInfo.Init(CommonItemID.money, myGetItems[i].itemSaveInfo.curNum);
                    }else if (myGetItems[i].itemSaveInfo.id == CommonItemID.viePoint)
                    {
                        itemInfo.Init(CommonItemID.viePoint, myGetItems[i].itemSaveInfo.curNum);
                    }
                    else {
                        itemInfo.Init(myGetItems[i].itemSaveInfo.id, myGetItems[i].itemSaveInfo.curNum);
                    }

                    lkkBossItemGrid.AddChild(prefab.transform);
                    prefab.transform.localScale = Vector3.one;
                }
            }
        }

    }

}
