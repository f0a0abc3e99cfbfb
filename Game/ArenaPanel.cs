/*
 * Runs the arena ranking screen. Show refreshes the remaining-challenge label, starts a repeating
 * random card chatter and asks the server for the ranking list. The reply is parsed into
 * ArenaManage, sorted, slotted into up to 11 pre-built opponent cards and scrolled so the player's
 * area is visible. After a won battle, the same reply path plays a one-time card swap animation
 * and may show an extra award once loading has finished. Challenge, quick-challenge and purchase
 * requests go out through NetworkManager and return to handlers registered in Start, which switch
 * to PK logic, open result panels or turn server result strings into notices. ArenaManage holds
 * the shared state (rankings, both battle participants, effect and award flags) that these
 * handlers read and clear.
 */
using UnityEngine;
using System.Collections;
using Messages;
using JsonFx.Json;

public class ArenaPanel : PanelCommon {

    public UILabel challengeNum;
    public UILabel challengeTime;
    public UILabel battlePoint;

    public GameObject arenaPrefab;

    public UIScrollBar scrollBar;
    public UIScrollView info;

    public UILabel myRanking;
    public UILabel myRankAwardP;
    public UILabel myRankAwardM;
    public UILabel myRankAwardT;

    /// <summary>
    /// Sprite that Start fills with the icon of one item from the item table.
    /// </summary>
    public UISprite awardTrainS;

    public UILabel txtLabel1;//jjc简介
    public UILabel txtLabel2;//排行奖励
    public UILabel txtLabel3;//我的排名：
    public UILabel txtLabel4;//声望兑换商店
    public UILabel txtLabel5;//查看规则
    public UILabel txtLabel6;//历练：
    public UILabel txtLabel7;//声望：

    /// <summary>
    /// Number of filled entries in rankingList. UpdatePrefabInfo sets it and UpdatePrefabList uses
    /// it to decide how many cards to activate.
    /// </summary>
    private int currentNum = 0;
    /// <summary>
    /// Scroll anchor taken from the player's rank: the rank itself for ranks 1 to 5, otherwise 5.
    /// It starts at 0 and keeps its last value if the player is absent from a later list.
    /// </summary>
    private int playerPos = 0;
    public bool isExAwardLabelShow = false;

    /// <summary>
    /// Display order of ranking entries: slots 0 to 4 hold ranks 1 to 5 by rank, and later slots
    /// hold the remaining entries in sorted order. prefabList and arenaList hold the card objects
    /// and their ArenaPrefab components at matching indices.
    /// </summary>
    private JJcRankingInfo[] rankingList = new JJcRankingInfo[16];
    private GameObject[] prefabList = new GameObject[16];
    private ArenaPrefab[] arenaList = new ArenaPrefab[16];

    /// <summary>
    /// Temporary card created by PlayVictoryEffect to show the beaten opponent leaving;
    /// DestoryPrefab removes it.
    /// </summary>
    private GameObject tempPrefab;

    /// <summary>
    /// Index of the player's entry within the sorted rankings array (not its slot in rankingList),
    /// or -1 when unknown. startPlayEffect consumes it and resets it to -1.
    /// </summary>
    private int myPos = -1;
    private static ArenaPanel instance;

    /// <summary>
    /// Set in Awake, so it is null until this panel's object has awakened.
    /// </summary>
    public static ArenaPanel Instance
    {
        get { return ArenaPanel.instance; }
    }

    /// <summary>
    /// Local positions under the scroll view for each card slot, zig-zagging up and down while
    /// stepping left. Cards are placed by slot index, and Awake uses only the first 11.
    /// </summary>
    private Vector3[] prefabPositions = new Vector3[]
    {
        new Vector3(347,155,0),
        new Vector3(153,-119,0),
        new Vector3(-169,-116,0),
        new Vector3(-46,170,0),
        new Vector3(-370,148,0),
        new Vector3(-592,-57,0),
        new Vector3(-799,153,0),
        new Vector3(-988,-102,0),
        new Vector3(-1172,161,0),
        new Vector3(-1371,-67,0),
        new Vector3(-1601,101,0),
        new Vector3(-1817,-80,0),
        new Vector3(-2048,50,0),
        new Vector3(-2252,194,0),
        new Vector3(-2394,-78,0),
        new Vector3(-2597,90,0),
    };

    public int RobotID
    {
        get;
        set;
    }

    /// <summary>
    /// Name given to a robot opponent in OnJJcBattleMsgReply, so it must be set before a robot
    /// challenge reply arrives.
    /// </summary>
    public string RobotName
    {
        get;
        set;
    }
	
	/// <summary>
	/// Builds the 11 reusable cards once, parents them under the scroll view at their slot
	/// positions and keeps them hidden until a ranking list arrives. Hide then stops the chatter
	/// timer and hides the panel.
	/// </summary>
	void Awake()
    {
        for (int i = 0; i < 11; ++i)
        {
            GameObject obj = Instantiate(arenaPrefab) as GameObject;
            if (obj != null)
            {
                // The card prefab must have a child named Arena that carries the ArenaPrefab
                // component.
                ArenaPrefab ap = obj.transform.FindChild("Arena").GetComponent<ArenaPrefab>();
                prefabList[i] = obj;
                arenaList[i] = ap;

                obj.transform.parent = info.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = prefabPositions[i];
                obj.SetActive(false);
            }
            else
            {
                Debug.LogError("ArenaPrefab初始化失败！");
            }
        }

        instance = this;
        Hide();
	}

    void Start()
    {
        // Label texts come from the text table; the first label formats a single argument into its
        // template.
        txtLabel1.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80704), 22);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80493);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80692);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80705);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80478);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80604) + ":";
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80706) + ":";

        // Routes the network replies for the ranking list, challenge, count purchase and quick
        // challenge to this panel's handlers; each assignment replaces any earlier callback on
        // that channel.
        NetworkManager.Instance.jjcRankingList.OnTRCallBack = OnJJcRankingListMsgReply;
        NetworkManager.Instance.jjcChallenge.OnTRCallBack = OnJJcBattleMsgReply;
        NetworkManager.Instance.jjcBuyCount.OnTRCallBack = BuyJoinJJcCountReply;
        NetworkManager.Instance.jjcQuickChallenge.OnTRCallBack = QuickChallengeReply;

        ItemData itemData = DataTableManager.Instance.GetItemDataByID(30068);
        IconData iconData = DataTableManager.Instance.GetIconDataByID(itemData.icon);
        // The icon coroutine runs on StaticInstance, so the sprite load does not depend on this
        // panel's own GameObject staying active.
        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, awardTrainS, iconData.name));
    }

    /// <summary>
    /// Each opening refreshes the counts, restarts the chatter every 3.2 seconds starting now, and
    /// re-requests the ranking list. The cards change only when OnJJcRankingListMsgReply runs.
    /// </summary>
    public override void Show()
    {
        if(MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.Arena;
        }
        RefreshLeftCount();
        base.Show();
        InvokeRepeating("ShowOneTalk", 0,3.2f);

        //请求排行榜信息
        RequestJJcRankingList msg = new RequestJJcRankingList();
        NetworkManager.Instance.jjcRankingList.SendMessage(msg);
    }

    /// <summary>
    /// Stops the chatter timer started by Show.
    /// </summary>
    public override void Hide()
    {
        CancelInvoke("ShowOneTalk");
        base.Hide();
    }

    /// <summary>
    /// Remaining challenges = the VIP level's daily allowance + bought challenges − challenges
    /// used. For example, 5 daily, 2 bought and 4 used shows 3. StartQuickChallenge repeats the
    /// same sum to block a quick challenge at zero.
    /// </summary>
    public void RefreshLeftCount()
    {
        int level = Player.Instance.VipLevel;
        int cost = DataTableManager.Instance.GetVipDataByLevel(level).dailyJjcChallenge;
        cost += Player.Instance.JjcBuyCount;
        challengeNum.text = (cost - Player.Instance.JjcCount).ToString();

        battlePoint.text = Player.Instance.JjcPoint.ToString();
    }

    /// <summary>
    /// Walks the sorted rankings once. On the player's own entry it sets the rank label, reward
    /// labels, scroll anchor and myPos. It places every entry into rankingList: the top five by
    /// rank, and the rest appended from slot 5 on.
    /// </summary>
    void UpdatePrefabInfo()
    {
        if(ArenaManage.instance == null)
        {
            Debug.LogError("ArenaManage Missing!");
            return;
        }

        TempJJcRankingInfos info = ArenaManage.instance.rankingInfos;

        // Next free slot for entries ranked 6 or worse; slots 0 to 4 are reserved for ranks 1 to
        // 5.
        int size = 5;

        for (int i = 0; i < info.rankings.Length; ++i)
        {
            if(info.rankings[i].rolemongodbid.Equals(Player.Instance.MongodbID))
            {
                myRanking.text = info.rankings[i].index.ToString();
                Player.Instance.JjcRank = info.rankings[i].index;
                // Rank 3 gives playerPos 3; rank 40 gives 5, the first slot after the top five.
                if (Player.Instance.JjcRank < 6)
                {
                    playerPos = Player.Instance.JjcRank;
                }
                else
                {
                    playerPos = size;
                }

                myPos = i;

	            int maxIndex = GameConfigManager.gameConfig.jjcindex_reward_point.Length - 1;

                // The first reward entry must hold the largest qualifying rank. Any rank past it
                // earns nothing, so all three reward labels show 0.
                if (info.rankings[i].index > GameConfigManager.gameConfig.jjcindex_reward_point[0].index)
                {
                    myRankAwardP.text = "0";
                    myRankAwardM.text = "0";
                    myRankAwardT.text = "0";
                }
                else
                {
                    // Scans from the last entry backwards and takes the first bracket whose rank
                    // limit covers the player, which is the tightest one when limits decrease
                    // along the table. With limits 100, 50, 10 and 1, a rank of 30 fails 1 and 10
                    // and stops at 50.
                    for (int j = maxIndex; j >= 0; --j)
                    {
                        if (info.rankings[i].index <= GameConfigManager.gameConfig.jjcindex_reward_point[j].index)
                        {
                            myRankAwardP.text = GameConfigManager.gameConfig.jjcindex_reward_point[j].point.ToString();
                            myRankAwardM.text = GameConfigManager.gameConfig.jjcindex_reward_point[j].money.ToString();
                            myRankAwardT.text = GameConfigManager.gameConfig.jjcindex_reward_point[j].train.ToString();
                            break;
                        }
                    }
                }
                // The player's own card shows the battle score computed locally now. The write
                // happens before the entry is copied into rankingList below, so the slot carries
                // the new score.
                Player.Instance.RefreshBattleScore();
                info.rankings[i].roleBattlePoint = Player.Instance.BATTLESCROE;
            }
            //设置人物信息
            if(info.rankings[i].index < 6)
            {
                // Ranks 1 to 5 land in slots 0 to 4 regardless of their position in the array.
                rankingList[info.rankings[i].index - 1] = info.rankings[i];
            }
            else
            {
                rankingList[size++] = info.rankings[i];
            }
        }
        // size ends as 5 plus the number of entries ranked 6 or worse. With ranks 1 to 5 and six
        // more entries, currentNum is 11.
        currentNum = size;
    }

    /// <summary>
    /// Shows one card per filled slot and hides the rest, then scrolls. The view stays at the start
    /// (value 1) when playerPos is below 5 or when there are no cards past the top five. Otherwise
    /// value = 1 − (playerPos − 2) × 0.125, which is 0.625 for playerPos 5.
    /// </summary>
    void UpdatePrefabList()
    {
        for (int i = 0; i < 11; ++i)
        {
            if(i < currentNum)
            {
                prefabList[i].SetActive(true);
                arenaList[i].UpdateInfo(rankingList[i]);
            }
            else
            {
                prefabList[i].SetActive(false);
            }
        }

        if (playerPos < 5 || currentNum <= 5)
        {
            scrollBar.value = 1f;
            info.UpdatePosition();
        }
        else
        {
            scrollBar.value = 1f - ((playerPos - 2)*0.125f);
            info.UpdatePosition();
        }
    }

    /// <summary>
    /// Called every 3.2 seconds through InvokeRepeating. Random.Range with int bounds excludes the
    /// upper bound, so it picks one of cards 0 to 10.
    /// </summary>
    private void ShowOneTalk()
    {
        int rndID = UnityEngine.Random.Range(0, 11);
        if (null != arenaList[rndID])
        {
            arenaList[rndID].StartTalk();
        }
    }

    /// <summary>
    /// Registers Hide as the callback ShowPanel will use, then opens the shared exchange panel in
    /// its JJCRank mode.
    /// </summary>
    public void ShowArenaExchange()
    {
        ShowPanel.Inst.SetHideFunc(Hide);
        ShowPanel.Inst.ShowAnyExchangePanel(ExchangePanel.JJCRank);
    }

    public void ShowRule()
    {
        if(RuleTextPanel.Instance != null)
        {
            RuleTextPanel.Instance.Show(100);
        }
    }

    /// <summary>
    /// Order matters. Rankings are parsed into ArenaManage and sorted before UpdatePrefabInfo slots
    /// them. UpdatePrefabList needs the currentNum and playerPos from that pass, and
    /// startPlayEffect needs myPos before it resets it.
    /// </summary>
    public void OnJJcRankingListMsgReply(RequestJJcRankingListReply reply)
    {
       if(reply.result == "ok")
        {
            if (ArenaManage.instance == null)
            {
                Debug.LogError("ArenaManage Missing!");
                return;
            }

            ArenaManage.instance.rankingInfos = JsonReader.Deserialize<TempJJcRankingInfos>(reply.rankings);
            // Array.Sort with no comparer uses JJcRankingInfo's own comparison, so the order
            // UpdatePrefabInfo sees depends on that implementation.
            System.Array.Sort(ArenaManage.instance.rankingInfos.rankings);
            ArenaManage.instance.initJjcRankingList = true;

            UpdatePrefabInfo();
            UpdatePrefabList();
            startPlayEffect();

            ShowExAwardPanel();
        }
        else
        {
            Debug.LogError("RequestJJcRankingList Error：" + reply.result);
        }
    }

    /// <summary>
    /// On ok, builds the opponent in ArenaManage.beattackPlayer, either from robot data or from the
    /// server's player record. It fills the Talker fields with the local player on the left and the
    /// opponent on the right, then switches to PK logic in arena mode. Other results become notices
    /// or a purchase prompt.
    /// </summary>
    public void OnJJcBattleMsgReply(BeginJJcBattleReply reply)
    {
        if (reply.result == "ok")
        {
            // The robot branch edits the existing beattackPlayer in place, so it must already
            // exist when the reply arrives.
            if(ArenaManage.instance == null || ArenaManage.instance.beattackPlayer == null || ArenaManage.instance.myPlayer == null)
            {
                Debug.LogError("竞技场玩家信息丢失！");
                return;
            }
            // The server's copy of the local player replaces ArenaManage.myPlayer for the battle.
            PlayerSaveInfo myServerPlayer = JsonReader.Deserialize<PlayerSaveInfo>(reply.myroleinfo);
            ArenaManage.instance.myPlayer = myServerPlayer;

            PlayerSaveInfo beatServerPlayer = ArenaManage.instance.beattackPlayer;
            if (reply.robot == 1)
            {
                // Old equipment is cleared first, so only robot slots with a positive id end up
                // equipped. If robotInfo parses to null, the opponent keeps its other fields but
                // has no items.
                beatServerPlayer.equipItems.Clear();
                JjcRobotData robotInfo = JsonReader.Deserialize<JjcRobotData>(reply.robotinfo);
                if (robotInfo != null)
                {
                    beatServerPlayer.name = RobotName;
                    Player.Instance.TalkerNameL = Player.Instance.Name;
                    Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
                    Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();
                    Player.Instance.TalkerNameR = RobotName;
                    Player.Instance.TalkerProR = robotInfo.sex;
                    // -1 is also the value the player branch keeps when no item sits at panel
                    // position 10.
                    Player.Instance.TalkerFashionR = -1;

                    beatServerPlayer.sex = robotInfo.sex;
                    beatServerPlayer.level = robotInfo.level;
                    beatServerPlayer.advlevel = robotInfo.advlevel;
                    beatServerPlayer.titleEquipList = new System.Collections.Generic.List<int>();
                    beatServerPlayer.weapontype = (ENUM_WEAPONTYPE)robotInfo.weapontype;

                    //添加crad
                    if (robotInfo.cardid0 > 0)
                    {
                        // Robot card fields 0 to 3 map to panel positions 6 to 9, and equipment
                        // fields 0 to 5 map to positions 0 to 5 below. A field whose id is 0 or
                        // less is skipped.
                        ItemSaveInfo itemInfo = new ItemSaveInfo();
                        if (itemInfo != null)
                        {
                            itemInfo.id = robotInfo.cardid0;
                            itemInfo.cardLevel = robotInfo.cardlevel0;
                            itemInfo.cardAdvLevel = robotInfo.cardadvlevel0;
                            itemInfo.panelPos = 6;
                            beatServerPlayer.equipItems.Add(itemInfo);
                        }
                    }
                    if (robotInfo.cardid1 > 0)
                    {
                        ItemSaveInfo itemInfo = new ItemSaveInfo();
                        if (itemInfo != null)
                        {
                            itemInfo.id = robotInfo.cardid1;
                            itemInfo.cardLevel = robotInfo.cardlevel1;
                            itemInfo.cardAdvLevel = robotInfo.cardadvlevel1;
                            itemInfo.panelPos = 7;
                            beatServerPlayer.equipItems.Add(itemInfo);
                        }
                    }
                    if (robotInfo.cardid2 > 0)
                    {
                        ItemSaveInfo itemInfo = new ItemSaveInfo();
                        if (itemInfo != null)
                        {
                            itemInfo.id = robotInfo.cardid2;
                            itemInfo.cardLevel = robotInfo.cardlevel2;
                            itemInfo.cardAdvLevel = robotInfo.cardadvlevel2;
                            itemInfo.panelPos = 8;
                            beatServerPlayer.equipItems.Add(itemInfo);
                        }
                    }
                    if (robotInfo.cardid3 > 0)
                    {
                        ItemSaveInfo itemInfo = new ItemSaveInfo();
                        if (itemInfo != null)
                        {
                            itemInfo.id = robotInfo.cardid3;
                            itemInfo.cardLevel = robotInfo.cardlevel3;
                            itemInfo.cardAdvLevel = robotInfo.cardadvlevel3;
                            itemInfo.panelPos = 9;
                            beatServerPlayer.equipItems.Add(itemInfo);
                        }
                    }
                    //添加Equip
                    if (robotInfo.equip0 > 0)
                    {
                        ItemSaveInfo itemInfo = new ItemSaveInfo();
                        if (itemInfo != null)
                        {
                            itemInfo.id = robotInfo.equip0;
                            itemInfo.baseLevel = robotInfo.equipbaselevel0;
                            itemInfo.advLevel = robotInfo.equipadvlevel0;
                            itemInfo.panelPos = 0;
                            beatServerPlayer.equipItems.Add(itemInfo);
                        }
                    }
                    if (robotInfo.equip1 > 0)
                    {
                        ItemSaveInfo itemInfo = new ItemSaveInfo();
                        if (itemInfo != null)
                        {
                            itemInfo.id = robotInfo.equip1;
                            itemInfo.baseLevel = robotInfo.equipbaselevel1;
                            itemInfo.advLevel = robotInfo.equipadvlevel1;
                            itemInfo.panelPos = 1;
                            beatServerPlayer.equipItems.Add(itemInfo);
                        }
                    }
                    if (robotInfo.equip2 > 0)
                    {
                        ItemSaveInfo itemInfo = new ItemSaveInfo();
                        if (itemInfo != null)
                        {
                            itemInfo.id = robotInfo.equip2;
                            itemInfo.baseLevel = robotInfo.equipbaselevel2;
                            itemInfo.advLevel = robotInfo.equipadvlevel2;
                            itemInfo.panelPos = 2;
                            beatServerPlayer.equipItems.Add(itemInfo);
                        }
                    }
                    if (robotInfo.equip3 > 0)
                    {
                        ItemSaveInfo itemInfo = new ItemSaveInfo();
                        if (itemInfo != null)
                        {
                            itemInfo.id = robotInfo.equip3;
                            itemInfo.baseLevel = robotInfo.equipbaselevel3;
                            itemInfo.advLevel = robotInfo.equipadvlevel3;
                            itemInfo.panelPos = 3;
                            beatServerPlayer.equipItems.Add(itemInfo);
                        }
                    }
                    if (robotInfo.equip4 > 0)
                    {
                        ItemSaveInfo itemInfo = new ItemSaveInfo();
                        if (itemInfo != null)
                        {
                            itemInfo.id = robotInfo.equip4;
                            itemInfo.baseLevel = robotInfo.equipbaselevel4;
                            itemInfo.advLevel = robotInfo.equipadvlevel4;
                            itemInfo.panelPos = 4;
                            beatServerPlayer.equipItems.Add(itemInfo);
                        }
                    }
                    if (robotInfo.equip5 > 0)
                    {
                        ItemSaveInfo itemInfo = new ItemSaveInfo();
                        if (itemInfo != null)
                        {
                            itemInfo.id = robotInfo.equip5;
                            itemInfo.baseLevel = robotInfo.equipbaselevel5;
                            itemInfo.advLevel = robotInfo.equipadvlevel5;
                            itemInfo.panelPos = 5;
                            beatServerPlayer.equipItems.Add(itemInfo);
                        }
                    }
                }
            }
            else
            {
                // A real opponent's record replaces beattackPlayer entirely, unlike the robot
                // branch, which edits it.
                PlayerSaveInfo beatPlayer = JsonReader.Deserialize<PlayerSaveInfo>(reply.beattackroleinfo);
                beatServerPlayer = beatPlayer;
                ArenaManage.instance.beattackPlayer = beatServerPlayer;

                Player.Instance.TalkerNameL = Player.Instance.Name;
                Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
                Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();
                Player.Instance.TalkerNameR = beatServerPlayer.name;
                Player.Instance.TalkerProR = beatServerPlayer.sex;
                Player.Instance.TalkerFashionR = -1;
                // The first item at panel position 10 supplies the right-side fashion id; without
                // one the value stays -1.
                for (int i = 0; i < beatServerPlayer.equipItems.Count; ++i)
                {
                    if (beatServerPlayer.equipItems[i].panelPos == 10)
                    {
                        Player.Instance.TalkerFashionR = beatServerPlayer.equipItems[i].id;
                        break;
                    }
                }
            }
            // Both the robot and player branches reach here, so the battle starts whenever the
            // result is ok and the participant check above passed.
            PKSceneManager.instance.SceneType = PKSceneType.Arena;
            LogicManage.Instance.ChangeLogic(LOGICMODE.PK);
        }
        else if(reply.result == "insuffcientlevel")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129));
        }
        else if (reply.result == "insuffcientCount")
        {
            // Out of challenges. Once today's purchases reach the VIP limit, only a notice is
            // shown. Otherwise the confirmation panel offers the remaining purchases (limit −
            // bought) at the cost GetVipBuyTiemsCost returns for the current purchase count.
            VIPAward vipData = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
            int buyCount = Player.Instance.JjcBuyCount;
            if (buyCount >= vipData.dailyJjcbuy)
            {
                int nextVipLevel = -1;
                int nextBuyCount = 0;
                for (int i = Player.Instance.VipLevel + 1; i <= 15; ++i)
                {
                    VIPAward data = DataTableManager.Instance.GetVipDataByLevel(i);
                    if (data.dailyJjcbuy > vipData.dailyJjcbuy)
                    {
                        nextVipLevel = i;
                        nextBuyCount = data.dailyJjcbuy;
                        break;
                    }
                }

                if (nextVipLevel != -1)
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80881));
                }
                else
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80881));
                }
            }
            else
            {
                //显示购买界面
                int cost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.jjccount, buyCount);
                ShowPanel.Inst.ShowExchangeMakeSurePanel(2, 0, cost, 1, vipData.dailyJjcbuy - buyCount);
            }
        }
        else if (reply.result == "notin10ranking")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80882));
        }
        else if (reply.result == "attackcd")
        {
            // The attacker and target cooldown results share one notice text.
            string btip = DataTableManager.Instance.GetTxtDataByID(347);
            NoticePanel.Instance.ShowNotice(btip);
        }
        else if (reply.result == "beattackcd")
        {
            string btip = DataTableManager.Instance.GetTxtDataByID(347);
            NoticePanel.Instance.ShowNotice(btip);
        }
        else if(reply.result == "beAttackBattleInfoError")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80883));
        }
        else if(reply.result == "notpk")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80884));
        }
    }

    /// <summary>
    /// Shared out-of-challenges path. At the daily purchase limit, it looks for the lowest higher
    /// VIP level (up to 15) with a larger limit and offers to pay for it, or shows a notice when
    /// none exists. Below the limit, it opens the purchase confirmation.
    /// </summary>
    public void StartBuyJJcCount()
    {
        VIPAward vipData = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
        int buyCount = Player.Instance.JjcBuyCount;
        if (buyCount >= vipData.dailyJjcbuy)
        {
            int nextVipLevel = -1;
            int nextBuyCount = 0;
            int needExp = 0;
            // Example: at VIP 3 with limit 2, if VIP 4 also allows 2 and VIP 5 allows 4, the
            // prompt names level 5, 4 purchases, and that level's needExp minus the current VIP
            // exp.
            for (int i = Player.Instance.VipLevel + 1; i <= 15; ++i)
            {
                VIPAward data = DataTableManager.Instance.GetVipDataByLevel(i);
                if (data.dailyJjcbuy > vipData.dailyJjcbuy)
                {
                    nextVipLevel = i;
                    nextBuyCount = data.dailyJjcbuy;
                    needExp = data.needExp - Player.Instance.VipExp;
                    break;
                }
            }

            if (nextVipLevel != -1)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(80885), nextVipLevel, needExp, nextBuyCount));
                }
            }
            else
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80886));
            }
            return;
        }
        //显示购买界面
        int cost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.jjccount, buyCount);
        ShowPanel.Inst.ShowExchangeMakeSurePanel(2, 0, cost, 1, vipData.dailyJjcbuy - buyCount);
    }

    /// <summary>
    /// Same limit check as StartBuyJJcCount, but below the limit it sends the purchase request
    /// directly instead of opening the confirmation panel.
    /// </summary>
    public void BuyJoinJJcCount()
    {
        VIPAward vipData = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
        int buyCount = Player.Instance.JjcBuyCount;
        if (buyCount >= vipData.dailyJjcbuy)
        {
            int nextVipLevel = -1;
            int nextBuyCount = 0;
            int needExp = 0;
            for (int i = Player.Instance.VipLevel + 1; i <= 15; ++i)
            {
                VIPAward data = DataTableManager.Instance.GetVipDataByLevel(i);
                if (data.dailyJjcbuy > vipData.dailyJjcbuy)
                {
                    nextVipLevel = i;
                    nextBuyCount = data.dailyJjcbuy;
                    needExp = data.needExp - Player.Instance.VipExp;
                    break;
                }
            }

            if (nextVipLevel != -1)
            {
                ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(80885), nextVipLevel, needExp, nextBuyCount));
            }
            else
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80886));
            }
            return;
        }

        BuyJoinJJcCountMsg msg = new BuyJoinJJcCountMsg();
        NetworkManager.Instance.jjcBuyCount.SendMessage(msg);

    }

    /// <summary>
    /// The reply's bought count and gold overwrite the local values before the remaining-challenge
    /// label is recomputed from them.
    /// </summary>
    public void BuyJoinJJcCountReply(BuyJoinJJcCountMsgReply reply)
    {
        if(reply.result == "ok")
        {
            Player.Instance.JjcBuyCount = reply.buyCount;
            Player.Instance.SetGold(reply.gold);
            RefreshLeftCount();
        }
        else
        {
            Debug.LogError("BuyJoinJJcCount Error：" + reply.result);
        }
    }

    /// <summary>
    /// Client-side checks run in order before any request: VIP level gate, bag space, target rank,
    /// then remaining challenges. The first failing check shows its notice or panel and stops.
    /// </summary>
    public void StartQuickChallenge(int index)
    {
        if (Player.Instance.VipLevel < GameConfigManager.gameConfig.jjc_battle_times_viplevel)
        {
            if(NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80888), GameConfigManager.gameConfig.jjc_battle_times_viplevel));
            }
            return;
        }
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }
        // Only targets with a larger index than the player's rank pass, and rank 0 is always
        // refused. At rank 7, index 7 is refused and index 9 passes.
        if(Player.Instance.JjcRank >= index || Player.Instance.JjcRank == 0)
        {
            if(NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80889));
            }
            return;
        }
        int level = Player.Instance.VipLevel;
        int cost = DataTableManager.Instance.GetVipDataByLevel(level).dailyJjcChallenge;
        cost += Player.Instance.JjcBuyCount;
        // Same remaining-challenge sum as RefreshLeftCount; at zero or below it goes to the
        // purchase flow instead of sending.
        if(cost - Player.Instance.JjcCount <= 0)
        {
            StartBuyJJcCount();
            return;
        }

        QuickChallenge msg = new QuickChallenge();
        msg.beAttackIndex = index;
        NetworkManager.Instance.jjcQuickChallenge.SendMessage(msg);
    }

    /// <summary>
    /// On ok, the results panel receives the server's result list and the count label is recomputed
    /// from Player. Each listed error result maps to its own notice.
    /// </summary>
    public void QuickChallengeReply(QuickChallengeReply reply)
    {
        if(reply.result == "ok")
        {
            ShowPanel.Inst.ShowQuickArenaPanel(reply.resultList);
            RefreshLeftCount();
        }
        else if(reply.result == "notopen")
        {
            if(NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80877));
            }
        }
        else if (reply.result == "viplevelerror")
        {
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80888), GameConfigManager.gameConfig.jjc_battle_times_viplevel));
            }
        }
        else if (reply.result == "indexerror")
        {
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80890));
            }
        }
        else if(reply.result == "beattributeerror")
        {
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80891));
            }
        }

    }

    /// <summary>
    /// One-shot: the ArenaManage flag is cleared before the coroutine starts, so a later ranking
    /// reply does not show the same award again.
    /// </summary>
    public void ShowExAwardPanel()
    {
        if(ArenaManage.instance.isNeedShowExAward)
        {
            isExAwardLabelShow = true;
            ArenaManage.instance.isNeedShowExAward = false;
            StartCoroutine(ShowExAward());
        }
    }

    /// <summary>
    /// Polls once per frame until the award panel and loading panel both exist and the loading
    /// panel is inactive. It then shows the award and adds exAwardNum to the local gold.
    /// </summary>
    IEnumerator ShowExAward()
    {
        while (GetAwardPanel.Instance == null || LoadingPanel.Inst == null || LoadingPanel.Inst.gameObject.activeSelf == true)
        {
            yield return null;
        }
        GetAwardPanel.Instance.SetItemToPanel(ArenaManage.instance.exAwardId, ArenaManage.instance.exAwardNum);
        GetAwardPanel.Instance.ShowAwardPanel();
        Player.Instance.SetGold(Player.Instance.GOLD + ArenaManage.instance.exAwardNum);
    }

    /// <summary>
    /// Plays the swap animation only after a won battle (battleResult 1), with the player found in
    /// the list, an opponent recorded and the effect flag set. In either case the three values are
    /// cleared, so the effect cannot replay on the next ranking reply.
    /// </summary>
    public void startPlayEffect()
    {
        if(ArenaManage.instance.battleResult == 1 && myPos > -1 && ArenaManage.instance.attackedPlayer != null && ArenaManage.instance.isNeedPlayEffect)
        {
            PlayVictoryEffect(myPos, ArenaManage.instance.attackedPlayer);
            myPos = -1;
            ArenaManage.instance.attackedPlayer = null;
            ArenaManage.instance.isNeedPlayEffect = false;
        }
        else
        {
            myPos = -1;
            ArenaManage.instance.attackedPlayer = null;
            ArenaManage.instance.isNeedPlayEffect = false;
        }
    }

    /// <summary>
    /// Animates a rank change at card p. A temporary copy showing the beaten opponent starts on the
    /// slot, and after 0.4 s flies up and right (+500, +400) while spinning 359 degrees, then
    /// destroys itself. The real card drops in from (−300, +400) with a 30-degree tilt, and its
    /// title tween starts after 0.8 s.
    /// </summary>
    public void PlayVictoryEffect(int p, JJcRankingInfo attackedPlayer)
    {
        // p indexes prefabList directly; the caller passes myPos from the sorted rankings.
        GameObject title = prefabList[p].transform.FindChild("Arena").GetComponent<ArenaPrefab>().title.gameObject;
        title.transform.localPosition = new Vector3(4, 889, 0);
        TweenPosition titleTP = title.GetComponent<TweenPosition>();

        TweenPosition itemTP = prefabList[p].GetComponent<TweenPosition>();
        TweenRotation itemTR = prefabList[p].GetComponent<TweenRotation>();

        TweenPosition animItemTP = null;
        TweenRotation animItemTR = null;

        GameObject obj = Instantiate(arenaPrefab) as GameObject;
        if (obj != null)
        {
            tempPrefab = obj;
            ArenaPrefab ap = obj.transform.FindChild("Arena").GetComponent<ArenaPrefab>();

            obj.transform.parent = info.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = prefabPositions[p];
            ap.UpdateInfo(ArenaManage.instance.attackedPlayer);
            // The copy's title is hidden so only the real card's animated title shows.
            ap.title.gameObject.SetActive(false);

            animItemTP = obj.GetComponent<TweenPosition>();
            animItemTR = obj.GetComponent<TweenRotation>();
        }
        else
        {
            Debug.LogError("ArenaPrefab初始化失败！");
        }

        // If any of the five tween components is missing, the copy is destroyed at once and no
        // card animation plays.
        if (itemTP != null && animItemTP != null && itemTR != null && animItemTR != null && titleTP != null)
        {
            animItemTP.from = new Vector3(prefabList[p].transform.localPosition.x, prefabList[p].transform.localPosition.y, 0);
            animItemTP.to = new Vector3(prefabList[p].transform.localPosition.x + 500, prefabList[p].transform.localPosition.y + 400, 0);
            animItemTP.delay = 0.4f;
            animItemTP.ResetToBeginning();

            animItemTR.from = new Vector3(0, 0, 0);
            animItemTR.to = new Vector3(0, 0, -359);
            animItemTR.delay = 0.4f;
            animItemTR.ResetToBeginning();
            // Hooking DestoryPrefab to the rotation's finish removes tempPrefab when the fly-out
            // completes.
            animItemTR.AddOnFinished(DestoryPrefab);

            itemTP.from = new Vector3(prefabList[p].transform.localPosition.x - 300, prefabList[p].transform.localPosition.y + 400, 0);
            itemTP.to = new Vector3(prefabList[p].transform.localPosition.x, prefabList[p].transform.localPosition.y, 0);
            itemTP.ResetToBeginning();

            itemTR.from = new Vector3(0, 0, 30);
            itemTR.to = new Vector3(0, 0, 0);
            itemTR.ResetToBeginning();

            titleTP.ResetToBeginning();
            titleTP.delay = 0.8f;

            itemTP.PlayForward();
            itemTR.PlayForward();

            animItemTP.PlayForward();
            animItemTR.PlayForward();

            titleTP.PlayForward();
        }
        else
        {
            DestoryPrefab();
        }
    }

    /// <summary>
    /// Removes whatever card tempPrefab currently references.
    /// </summary>
    public void DestoryPrefab()
    {
        Destroy(tempPrefab);
    }

    /// <summary>
    /// Opens the shared ranking panel on its JJcRanking list, if that panel exists.
    /// </summary>
    public void ShowRankingPanel()
    {
        if (BountyRankingPanel.Instance)
        {
            BountyRankingPanel.Instance.ShowByPanelType(RANKINGTYPE.JJcRanking);
        }
    }
}
