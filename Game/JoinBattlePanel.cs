/*
 * Drives a stage-entry popup that has two modes. The scene mode shows a stage's name, star texts,
 * remaining entries, energy cost and drop icons, and can enter, sweep or buy more entries. The
 * chest mode lists a stage's clear rewards and claims them. Each Show overload stores the stage
 * record in fields that the action and reply methods read later. Each action runs its checks in
 * order and stops at the first failing one with a notice or a purchase prompt, otherwise it sends
 * a network message. The reply handlers registered in Start apply the server result to Player and
 * redraw the labels.
 */
using UnityEngine;

/// <summary>
/// One instance is published through the static Instance field. The sceneInfo and sceneAward roots
/// are toggled so that only one mode's widgets are visible at a time.
/// </summary>
public class JoinBattlePanel : PanelCommon
{
    /// <summary>
    /// Set in Awake, so other panels can reach this panel only after its Awake has run.
    /// </summary>
    public static JoinBattlePanel Instance;
    public UILabel sceneName, ul0, ul1, ul2, ulNum;
    public UISprite scenePic;

    public GameObject sceneInfo;
    /// <summary>
    /// Slot arrays for the scene-mode drop row; icon, iconBK, iconBg, scrap and doubleTips1 are
    /// indexed together by slot and need at least five entries, because InitDropInfo(SceneData)
    /// walks slots 0 to 4.
    /// </summary>
    public UISprite[] icon;
    public UISprite[] iconBK;
    public UISprite[] iconBg;
    public UISprite[] scrap;
    public UISprite[] doubleTips1;//双倍掉落1
    public GameObject joinButton;
    public UILabel energyCostLabel;

    public GameObject sceneAward;
    public UILabel awardTip;
    /// <summary>
    /// Slot arrays for the chest-mode reward row; awardIcon.Length bounds the fill loop, and
    /// awardIconBK, awardiconBg, awardScrap and awardNum are indexed in step with it.
    /// </summary>
    public UISprite[] awardIcon;
    public UISprite[] awardIconBK;
    public UISprite[] awardiconBg;
    public UISprite[] awardScrap;
    public UILabel[] awardNum;
    public GameObject getButton;
    public GameObject haveGet;
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;
    public UILabel txtLabel8;

    /// <summary>
    /// Non-null only while the chest mode is showing; UpdateInfo uses it to pick which view to
    /// redraw, and Show(SceneData) resets it to null.
    /// </summary>
    private SceneAwardData sceneAwardData = null;
    /// <summary>
    /// The stage whose id is used by entry, sweep, buy-count and normal chest claims; the chest
    /// mode overwrites it only for non-campaign stages.
    /// </summary>
    private SceneData mySceneData = null;
    private CampaignSceneData myCampaignSceneData = null;
    /// <summary>
    /// Chooses between the main-line and campaign paths in GetAward and OnGetSceneAwardMsgReply,
    /// and decides which progress value gates the claim button.
    /// </summary>
    private bool isCampaignScene = false;

    /// <summary>
    /// Item or card ids behind the five tip buttons, filled by both InitDropInfo overloads; -1
    /// marks a slot with no tip, such as gold, money or an id found in neither table.
    /// </summary>
    private int[] myid = new int[5];

    /// <summary>
    /// Compared with (int)DayOfWeek of the server time; in the .NET enum Sunday is 0, so the value
    /// 1 matches Monday.
    /// </summary>
    private int dailyBehaviorWeek = 1;//双倍掉落时间

    public JoinBattlePanel()
    {
    }


    void Awake()
    {
        // Fills the static captions from the text table; some of them get a trailing colon so the
        // value label beside them reads as a field.
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81632) + ":";
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81633) + ":";
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81634);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(81635);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(81636);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(81637) + ":";
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(81638) + ":";
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(81639);
        // Instance is published before Hide so the panel is reachable even though it starts
        // hidden.
        Instance = this;
        Hide();
    }

    void Start()
    {
        // The three reply callbacks are attached in Start, after every Awake has run, so the
        // network handlers go to this panel's methods.
        NetworkManager.Instance.quickPassScene.OnTRCallBack = OnQuickPassSceneReply;
        NetworkManager.Instance.getSceneAward.OnTRCallBack = OnGetSceneAwardMsgReply;
        NetworkManager.Instance.addSceneCount.OnTRCallBack = OnBuySceneCountMsgReply;
    }

    /// <summary>
    /// Redraws from the data cached on Player.Instance.PPTL. When both the scene record and the
    /// award record are set, the award view is drawn second and ends up visible, because each
    /// overload switches the two mode roots.
    /// </summary>
    public override void Show()
    {
        if (Player.Instance.PPTL.jbpData != null)
        {
            Show(Player.Instance.PPTL.jbpData);
        }
        if (Player.Instance.PPTL.jbpAwardData != null)
        {
            Show(Player.Instance.PPTL.jbpAwardData, Player.Instance.PPTL.jbpIsCampaign);
        }

    }
    /// <summary>
    /// Redraws whichever mode was last shown; a pending award record takes priority over the scene
    /// record.
    /// </summary>
    public void UpdateInfo()
    {
        if (sceneAwardData != null)
        {
            Show(sceneAwardData, isCampaignScene);
        }
        else if (mySceneData != null)
        {
            Show(mySceneData);
        }
    }

    public override void Hide()
    {
        // Closes any open item tip before the base class hides the panel, so no tip is left
        // floating over another screen.
        HidePanel();
        base.Hide();
    }

    /// <summary>
    /// Scene mode: colours the energy cost red when the player has less energy than the stage needs
    /// and green otherwise. For example, a cost of 6 with 4 energy is red, and a cost of 6 with 6
    /// energy is green.
    /// </summary>
    void Show(SceneData data)
    {
        // Clearing the award record makes UpdateInfo redraw this scene view from now on.
        this.sceneAwardData = null;
        SceneInfoData sceneInfoData = DataTableManager.Instance.GetSceneInfoData (data.id);
        int curEnergy = sceneInfoData.energy;
        energyCostLabel.text = curEnergy.ToString();
        if (curEnergy > Player.Instance.Energy)
        {
            energyCostLabel.color = Color.red;
        }
        else
        {
            energyCostLabel.color = Color.green;
        }

        mySceneData = data;

        sceneInfo.SetActive(true);
        sceneAward.SetActive(false);
        // Init runs before base.Show so labels and icons are filled before the panel becomes
        // visible.
        Init(data);
        base.Show();
        // During any of the three join-battle guide steps, the guide arrow is pointed at the join
        // button.
        if ((Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle1 || Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle2 || Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle3 )
            && GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ResetGuideGO(false);
            GuidePanel.Instance.SetGuideGO(joinButton, new Vector3(0, 30), DataTableManager.Instance.GetTxtDataByID(1506)
                                           , new Vector3(0, 180), 120);
        }
    }

    /// <summary>
    /// Chest mode. For a campaign stage only myCampaignSceneData is refreshed, and isCampaignScene
    /// routes the later claim to the campaign id and campaign progress.
    /// </summary>
    void Show(SceneAwardData data, bool isCampaign = false)
    {
        this.sceneAwardData = data;
        if (!isCampaign)
        {
            this.mySceneData = DataTableManager.Instance.GetSceneDataByID(data.id);
        }
        else
        {
            this.myCampaignSceneData = DataTableManager.Instance.GetCampaignSceneData(data.id);
        }

        this.sceneInfo.SetActive(false);
        this.sceneAward.SetActive(true);
        this.isCampaignScene = isCampaign;
        if (!isCampaign)
        {
            Init(data);
        }
        else
        {
            InitCampaign(data);
        }
        base.Show();

        // During the treasure-box guide step, the guide arrow is moved onto the claim button.
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_TreasureBox && GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ResetGuideGO(false);
            GuidePanel.Instance.SetGuideGO(this.getButton, new Vector3(0, 30), DataTableManager.Instance.GetTxtDataByID(1522)
                                           , new Vector3(0, 180), 120);

        }
    }

    //进入关卡
    public void JoinBattleNormal()
    {
        // Entry checks run in this order: bag space, then guide step advance, then energy, then
        // remaining entries, then player level. Only when all of them pass is SceneEnterMsg sent
        // and the panel hidden.
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }

        // Each join-battle guide step moves to its own next step: 1 goes to CardSkill, 2 to
        // JoinBattle2End and 3 to ChangeWeapon. The new step id is sent to the server.
        if ((Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle1 ) && null != GuidePanel.Instance)
        {
            GuidePanel.Instance.ResetGuideGO(false);
            GuidePanel.Instance.Hide();

            Player.Instance.NewPlayerGuide = GuideStep.Step_CardSkill;

            Messages.NewPlayerGuideMsg guideMsg = new Messages.NewPlayerGuideMsg();
            guideMsg.guideID = (int)Player.Instance.NewPlayerGuide;
            NetworkManager.Instance.newPlayerGuid.SendMessage(guideMsg);

        }
        else if ((Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle2) && null != GuidePanel.Instance)
        {
            GuidePanel.Instance.ResetGuideGO(false);
            GuidePanel.Instance.Hide();

            Player.Instance.NewPlayerGuide = GuideStep.Step_JoinBattle2End;
            
            Messages.NewPlayerGuideMsg guideMsg = new Messages.NewPlayerGuideMsg();
            guideMsg.guideID = (int)Player.Instance.NewPlayerGuide;
            NetworkManager.Instance.newPlayerGuid.SendMessage(guideMsg);
            
        }
        else if ((Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle3) && null != GuidePanel.Instance)
        {
            GuidePanel.Instance.ResetGuideGO(false);
            GuidePanel.Instance.Hide();

            Player.Instance.NewPlayerGuide = GuideStep.Step_ChangeWeapon;

            Messages.NewPlayerGuideMsg guideMsg = new Messages.NewPlayerGuideMsg();
            guideMsg.guideID = (int)Player.Instance.NewPlayerGuide;
            NetworkManager.Instance.newPlayerGuid.SendMessage(guideMsg);
            
        }
        // The energy cost and the required level come from the stage's SceneInfoData row, not from
        // the game config that the sweep methods use.
        SceneInfoData sceneInfoData = DataTableManager.Instance.GetSceneInfoData(mySceneData.id);
        int curEnergy = sceneInfoData.energy;

        // When energy is short, addval is how many purchases remain today, worked out as the VIP
        // cap energyTime minus the purchases already counted under "energyTime". For example, a
        // cap of 5 with 2 bought gives 3 left and opens the purchase confirmation priced by the
        // number already bought. At 0 or below, only a notice is shown.
        if (Player.Instance.Energy < curEnergy)
        {           
                long curBuyTimes = Player.Instance.GetdailyLimitTimes("energyTime");
                VIPAward vipdata = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
                long addval = vipdata.energyTime - curBuyTimes;
				if (0 >= addval)
                {
                    if(NoticePanel.Instance != null)
                    {
                        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80164), 0);
                    }
                    return;
                }
                int cost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.energy, curBuyTimes);
                ShowPanel.Inst.ShowExchangeMakeSurePanel(1, 0, cost,(int)IdipID.idip20, addval);
                return;
        }

        // With no entries left, the buy-entries flow runs instead of entering.
        if (Player.Instance.GetPassNum(this.mySceneData.id) <= 0)
        {            
            BuySceneCount();
            return;
        }

        if (Player.Instance.LEVEL < sceneInfoData.limitLevel)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129), 0);
            return;
        }

        Debug.Log("JoinBattle send:" + Time.time);
        Messages.SceneEnterMsg sceneEnterMsg = new Messages.SceneEnterMsg();
        sceneEnterMsg.sceneID = this.mySceneData.id;
        sceneEnterMsg.sceneType = (int)SceneType.NormalScene;

        NetworkManager.Instance.sceneEnterNetWork.SendMessage(sceneEnterMsg);
        Hide();
    }

    /// <summary>
    /// Fills the scene view. ulNum reads as remaining over maximum, so 2 entries left of a daily 3
    /// shows "2/3". Each star label is written only when both the widget and its text exist, so a
    /// missing text keeps the old label.
    /// </summary>
    void Init(SceneData data)
    {
        sceneName.text = DataTableManager.Instance.GetTxtDataByID(data.postName);
        if (ulNum != null)
        {
            int currentNum = Player.Instance.GetPassNum(data.id);
            SceneInfoData sceneInfoData = DataTableManager.Instance.GetSceneInfoData(data.id);
            if (sceneInfoData != null)
            {
                ulNum.text = currentNum.ToString() + "/" + sceneInfoData.passtimes.ToString();
            }
        }
        string sstr = DataTableManager.Instance.GetTxtDataByID(data.star0);
        if (ul0 != null && sstr != null)
        {
            ul0.text = sstr;
        }

        sstr = DataTableManager.Instance.GetTxtDataByID(data.star1);
        if (ul1 != null && sstr != null)
        {
            ul1.text = sstr;
        }

        sstr = DataTableManager.Instance.GetTxtDataByID(data.star2);
        if (ul2 != null && sstr != null)
        {
            ul2.text = sstr;
        }

        if (scenePic)
        {
            IconData iconData = DataTableManager.Instance.GetIconDataByID(data.postBk);
            // The icon is loaded by a coroutine started on StaticInstance rather than on this
            // panel, so the sprite may appear a few frames after the panel opens.
            StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, scenePic, iconData.name));
        }
        InitDropInfo(data);
    }

    /// <summary>
    /// Fills the chest view for a main-line stage. The tip text embeds the stage's name, so
    /// mySceneData must already have been set by Show.
    /// </summary>
    void Init(SceneAwardData data)
    {
        sceneName.text = DataTableManager.Instance.GetTxtDataByID(80212);
        awardTip.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81345), DataTableManager.Instance.GetTxtDataByID(mySceneData.postName));

        InitDropInfo(data);

        // Sends the current treasure-box guide step to the server again without changing it.
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_TreasureBox && GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ResetGuideGO(false);
            Player.Instance.NewPlayerGuide = GuideStep.Step_TreasureBox;

            Messages.NewPlayerGuideMsg guideMsg = new Messages.NewPlayerGuideMsg();
            guideMsg.guideID = (int)Player.Instance.NewPlayerGuide;
            NetworkManager.Instance.newPlayerGuid.SendMessage(guideMsg);
        }
        // Find returns the matched id, or the default 0 when none matches, so a result above zero
        // means this stage's reward is already recorded as claimed.
        if (Player.Instance.SceneAwardInfo.Find(i => i == this.mySceneData.id) > 0)
        {
            haveGet.SetActive(true);
            getButton.SetActive(false);
        }
        else
        {
            haveGet.SetActive(false);
            // An unclaimed reward shows the claim button only once MainProgerss has reached this
            // stage id. For example, with progress 12, stage 12 can claim and stage 13 cannot.
            if (this.mySceneData.id > Player.Instance.MainProgerss)
            {
                getButton.SetActive(false);
            }
            else
            {
                getButton.SetActive(true);
            }
        }

        if (scenePic)
        {
            StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon("UI_SceneMiniPic_Prefab", scenePic, "UI_Scene_JL"));
        }
    }

    /// <summary>
    /// Campaign counterpart of Init(SceneAwardData): same layout, but the name, claim record and
    /// unlock check use myCampaignSceneData and CampaignProgerss.
    /// </summary>
    void InitCampaign(SceneAwardData data)
    {
        sceneName.text = DataTableManager.Instance.GetTxtDataByID(80212);
        awardTip.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81345), DataTableManager.Instance.GetTxtDataByID(myCampaignSceneData.postName));
        InitDropInfo(data);
        if (Player.Instance.SceneAwardInfo.Find(i => i == this.myCampaignSceneData.id) > 0)
        {
            haveGet.SetActive(true);
            getButton.SetActive(false);
        }
        else
        {
            haveGet.SetActive(false);
            if (this.myCampaignSceneData.id > Player.Instance.CampaignProgerss)
            {
                getButton.SetActive(false);
            }
            else
            {
                getButton.SetActive(true);
            }
        }
        
        if (scenePic)
        {
            StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon("UI_SceneMiniPic_Prefab", scenePic, "UI_Scene_JL"));
        }
    }

    /// <summary>
    /// Builds the scene-mode drop row by reading the public fields item0, item1 and so on of the
    /// stage record through reflection. The loop stops at a missing field, at the value "-1", or at
    /// a null icon slot.
    /// </summary>
    void InitDropInfo(SceneData data)
    {
        string itemField = "item";
        // Every slot is hidden first, so slots left over from a previously shown stage do not stay
        // visible.
        for (int i = 0; i < 5; i++)
        {
            icon[i].gameObject.SetActive(false);
            iconBK[i].gameObject.SetActive(false);
        }

        string value;
        int dropItemID = 0;
        int show_item_count = 0;
        for (int i = 0; i < 5; i++)
        {
            if (icon[i] == null)
                break;
            itemField = "item" + i;
            if (data.GetType().GetField(itemField) == null)
                break;
            value = data.GetType().GetField(itemField).GetValue(data).ToString();
            if ("-1" == value)
                break;
            
            // An id is looked up first as an item and then as a card. The two branches draw the
            // same icon, scrap star and double-drop tip.
            dropItemID = System.Convert.ToInt32(value);
            if (null != DataTableManager.Instance.GetItemDataByID(dropItemID))
            {
                myid[i] = dropItemID;
                
                ItemData itemData = DataTableManager.Instance.GetItemDataByID(dropItemID);

                staticFun.UpdateItemIconInfo(null, iconBK[i], icon[i], iconBg[i], itemData);
                 
                icon[i].gameObject.SetActive(true);
                iconBK[i].gameObject.SetActive(true);

                // Equipment and card scraps get an extra scrap overlay showing their star; other
                // types hide the overlay.
                if(itemData.itemType == ITEMTYPE.EQUIPSCRAP || itemData.itemType == ITEMTYPE.CARDSCRAP)
                {
                    staticFun.UpdateItemScrapIcon(scrap[i], itemData.star);
                    scrap[i].gameObject.SetActive(true);
                }
                else
                {
                    scrap[i].gameObject.SetActive(false);
                }
                // The double-drop badge shows only when the daily-behaviour switch is on, the
                // server day of week equals dailyBehaviorWeek, and the item is a card scrap; in
                // every other case it is turned off.
                if(DataTableManager.Instance.GetSwitchState(SYSSWITCHER.DAILYBEHAVIOR)){
		                if((int)ServersTimeManage.Instance.GetCurServersTime().DayOfWeek == dailyBehaviorWeek)
		                {
		                	 if(doubleTips1[i] != null)
		                	 {
			                	 	 if(itemData.itemType == ITEMTYPE.CARDSCRAP)
			                	 	 {
			                	 	 	doubleTips1[i].enabled = true;
			                	 	 }
			                	 	 else
			                	 	 {
			                	 	 	doubleTips1[i].enabled = false;
			                	 	 }


		                	 }
		                }else
		                {
		                	if(doubleTips1[i] != null)
		                	{
		                		doubleTips1[i].enabled = false;
		                	}
		                }
	                }else{
		                	if(doubleTips1[i] != null)
		                	{
		                		doubleTips1[i].enabled = false;
		                	}
	                }
            }
            else if (null != DataTableManager.Instance.GetCardDataByID(dropItemID))
            {
                myid[i] = dropItemID;

                CardData cardData = DataTableManager.Instance.GetCardDataByID(dropItemID);
                staticFun.UpdateItemIconInfo(null, iconBK[i], icon[i], iconBg[i], cardData);

                icon[i].gameObject.SetActive(true);
                iconBK[i].gameObject.SetActive(true);

                if (cardData.itemType == ITEMTYPE.EQUIPSCRAP || cardData.itemType == ITEMTYPE.CARDSCRAP)
                {
                    staticFun.UpdateItemScrapIcon(scrap[i], cardData.star);
                    scrap[i].gameObject.SetActive(true);
                }
                else
                {
                    scrap[i].gameObject.SetActive(false);
                }
		                // Same double-drop rule as the item branch, with the two conditions
		                // combined into one test.
		                if(DataTableManager.Instance.GetSwitchState(SYSSWITCHER.DAILYBEHAVIOR) && (int)ServersTimeManage.Instance.GetCurServersTime().DayOfWeek == dailyBehaviorWeek)
		                {
		                 if(doubleTips1[i] != null)
		                 {
		                 	if(cardData.itemType == ITEMTYPE.CARDSCRAP)
		                 	{
		                 		doubleTips1[i].enabled = true;

		                 	}
		                 	else
		                 	{
		                 		doubleTips1[i].enabled = false;
		                 	}
		                 }
		                }else
		                {
		                	if(doubleTips1[i] != null)
		                	{
		                		doubleTips1[i].enabled = false;
		                	}
		                }
            }
            else
            {
                // An unknown id leaves its slot hidden and skips the count update, so
                // show_item_count still points just past the last slot that was drawn.
                myid[i] = -1;
                Debug.LogWarning("Can't find the dropItem.id:" + value);
                continue;
            }
            // show_item_count becomes the index after this slot. For example, drops at slots 0 and
            // 1 with item2 = -1 leave it at 2, which is where the holiday item goes.
            show_item_count = i + 1;
        }

        // When the holiday flag string equals "True" and a slot is free, the holiday drop item is
        // shown in the first slot after the stage's own drops, without a scrap overlay.
        if (show_item_count < 5 && Player.Instance.PPTL.holidayOpenState == "True")
        {
            HolidayDateData holidayData = DataTableManager.Instance.GetHolidayDateDataByID(Player.Instance.PPTL.actholidayid);
            if (null != holidayData)
            {

                ItemData holidayItemData = DataTableManager.Instance.GetItemDataByID(holidayData.dropitem1ID);
                    myid[show_item_count] = holidayItemData.id;
                    staticFun.UpdateItemIconInfo(null, iconBK[show_item_count], icon[show_item_count], iconBg[show_item_count], holidayItemData);

                    icon[show_item_count].gameObject.SetActive(true);
                    iconBK[show_item_count].gameObject.SetActive(true);


                    scrap[show_item_count].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Builds the chest reward row. Gold comes first, then money, each labelled "x" plus the
    /// amount, and then the stage items. For example, gold 100, money 0, item0 = 5 and num0 = 3
    /// give slot 0 "x100", slot 1 item 5 "x3", and every later slot hidden.
    /// </summary>
    void InitDropInfo(SceneAwardData data)
    {
        int showIndex = 0;
        if (data.gold > 0)
        {
            // Currency slots get -1 so their tip buttons do nothing.
            myid[showIndex] = -1;
            staticFun.UpdateGoldIconInfo(data.gold, null, false, null, awardIconBK[showIndex], awardIcon[showIndex], awardiconBg[showIndex]);

            awardIconBK[showIndex].gameObject.SetActive(true);
            awardScrap[showIndex].gameObject.SetActive(false);
            awardNum[showIndex].text = "x" + data.gold;
            awardNum[showIndex].gameObject.SetActive(true);
            showIndex++;
        }
        if(data.money > 0)
        {
            myid[showIndex] = -1;

            staticFun.UpdateMoneyIconInfo(data.money, null, false, null, awardIconBK[showIndex], awardIcon[showIndex], awardiconBg[showIndex]);

            awardIconBK[showIndex].gameObject.SetActive(true);
            awardScrap[showIndex].gameObject.SetActive(false);
            awardNum[showIndex].text = "x" + data.money;
            awardNum[showIndex].gameObject.SetActive(true);
            showIndex++;
        }

        string value;
        string strNum;
        int index = 0;
        // Item fields are read by index, itemN with its amount in numN, while showIndex runs
        // across the display slots. The two counters drift apart by the number of currency slots
        // placed before the items.
        while (showIndex < awardIcon.Length)
        {
            if (data.GetType().GetField("item" + index.ToString()) == null)
            {
                break;
            }

            value = data.GetType().GetField("item" + index.ToString()).GetValue(data).ToString();
            if ("-1" == value)
            {
                break;
            }

            // A missing numN field counts as an amount of 1.
            strNum = "1";
            if (data.GetType().GetField("num" + index.ToString()) != null)
            {
                strNum = data.GetType().GetField("num" + index.ToString()).GetValue(data).ToString();
            }

            ItemData itemData = DataTableManager.Instance.GetItemDataByID (int.Parse (value));
            if (itemData != null)
            {
                myid[showIndex] = int.Parse (value);

                staticFun.UpdateItemIconInfo(null, awardIconBK[showIndex], awardIcon[showIndex], awardiconBg[showIndex], itemData);
                awardIconBK[showIndex].gameObject.SetActive(true);
                if (itemData.itemType == ITEMTYPE.EQUIPSCRAP || itemData.itemType == ITEMTYPE.CARDSCRAP)
                {
                    staticFun.UpdateItemScrapIcon(awardScrap[showIndex], itemData.star);
                    awardScrap[showIndex].gameObject.SetActive(true);
                }
                else
                {
                    awardScrap[showIndex].gameObject.SetActive(false);
                }
            }
            else
            {
                CardData cardData = DataTableManager.Instance.GetCardDataByID(int.Parse(value));
                if (cardData != null)
                {
                    myid[showIndex] = int.Parse(value);
                    staticFun.UpdateItemIconInfo(null, awardIconBK[showIndex], awardIcon[showIndex], awardiconBg[showIndex], cardData);
                    awardIconBK[showIndex].gameObject.SetActive(true);
                    if (cardData.itemType == ITEMTYPE.EQUIPSCRAP || cardData.itemType == ITEMTYPE.CARDSCRAP)
                    {
                        staticFun.UpdateItemScrapIcon(awardScrap[showIndex], cardData.star);
                        awardScrap[showIndex].gameObject.SetActive(true);
                    }
                    else
                    {
                        awardScrap[showIndex].gameObject.SetActive(false);
                    }
                }
                else
                {
                    // An id found in neither the item table nor the card table ends the row, so no
                    // later reward is listed.
                    break;
                }
            }

            // The amount label appears only when more than one is given; a single reward shows the
            // bare icon.
            if (int.Parse(strNum) > 1)
            {
                awardNum[showIndex].text = "x" + strNum;
					awardNum[showIndex].gameObject.SetActive(true);
            }
            else
            {
					awardNum[showIndex].gameObject.SetActive(false);
            }
            showIndex++;
            index++;
        }

        // Hides every slot after the last filled one, so fewer rewards than slots leave no stale
        // icons.
        for (; showIndex < awardIcon.Length; showIndex++)
        {
            awardIconBK[showIndex].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tip buttons 0 to 4 each read their own myid entry and do nothing when it is -1.
    /// </summary>
    public void ShowItemTips0()
    {
        if (myid[0] != -1)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(myid[0]);
        }
    }

    public void ShowItemTips1()
    {
        if (myid[1] != -1)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(myid[1]);
        }
    }

    public void ShowItemTips2()
    {
        if (myid[2] != -1)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(myid[2]);
        }
    }

    public void ShowItemTips3()
    {
        if (myid[3] != -1)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(myid[3]);
        }
    }

    public void ShowItemTips4()
    {
        if (myid[4] != -1)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(myid[4]);
        }
    }

    /// <summary>
    /// Only closes the item tip; the panel itself is hidden by Hide, which calls this first.
    /// </summary>
    public void HidePanel()
    {
        if (TipsPanel.Instance != null)
        {
            TipsPanel.Instance.Hide();
        }
    }

    /// <summary>
    /// Starts the result panel's single-sweep flow for the current stage; the true flag in
    /// StartPassSomeTimes asks for the multi-sweep flow.
    /// </summary>
    public void StartPassOneTimes()
    {
        if (QuickPassSceneResultPanel.Instance)
        {
            QuickPassSceneResultPanel.Instance.StartQuickPass(false, this.mySceneData.id);
        }   
    }

    public void StartPassSomeTimes()
    {
        if (QuickPassSceneResultPanel.Instance)
        {
            QuickPassSceneResultPanel.Instance.StartQuickPass(true, this.mySceneData.id);
        }   
    }

    /// <summary>
    /// Sends a one-time sweep after these checks, in order: stage reached in MainProgerss, entries
    /// left, energy, player level, and the VIP-or-three-stars rule. The first check that fails
    /// shows its notice or purchase prompt and stops.
    /// </summary>
    public void QuickPassScene()
    {
        if (Player.Instance.MainProgerss < mySceneData.id)
        {
             NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81346), 0);
             return;
        }

        if (Player.Instance.GetPassNum(this.mySceneData.id) < 1)
        {            
            BuySceneCount();
            return;
        }

        SceneInfoData sceneInfoData = DataTableManager.Instance.GetSceneInfoData(mySceneData.id);
        // The sweep cost comes from the game config mainlineconsumelife, not from the stage's own
        // energy value.
        int curEnergy = GameConfigManager.gameConfig.mainlineconsumelife;	
        if (Player.Instance.Energy < curEnergy)
        {          
                long curBuyTimes = Player.Instance.GetdailyLimitTimes("energyTime");
                VIPAward vipdata = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
                long addval = vipdata.energyTime - curBuyTimes;
				if (0 >= addval)
                {
					if(NoticePanel.Instance != null)
                    {
                        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80164), 0);
                    }
                    return;
                }
                int cost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.energy, curBuyTimes);
                ShowPanel.Inst.ShowExchangeMakeSurePanel(1, 0, cost, (int)IdipID.idip20, addval);
                return;
        }

        if (Player.Instance.LEVEL < sceneInfoData.limitLevel)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129), 0);
            return;
        }

        // Below VIP level saodanglv, a stage needs a 3-star clear to be swept; at or above that
        // level, stars are not checked.
        if (Player.Instance.VipLevel < GameConfigManager.gameConfig.saodanglv && Player.Instance.GetProgerssStar(this.mySceneData.id) < 3)
        {
            NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81347), GameConfigManager.gameConfig.saodanglv), 0);
            return;
        }

        Messages.QuickPassScene quickPassScene = new Messages.QuickPassScene();
        quickPassScene.sceneID = mySceneData.id;
        quickPassScene.count = 1;
        NetworkManager.Instance.quickPassScene.SendMessage(quickPassScene);
    }

    /// <summary>
    /// Same checks as QuickPassScene, then sweeps as many times as both the remaining entries and
    /// the current energy allow.
    /// </summary>
    public void QuickPassSceneAll()
    {
        if (Player.Instance.MainProgerss < mySceneData.id)
        {
             NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81346), 0);
             return;
        }

        if (Player.Instance.GetPassNum(this.mySceneData.id) < 1)
        {           
            BuySceneCount();
            return;
        }

        SceneInfoData sceneInfoData = DataTableManager.Instance.GetSceneInfoData(mySceneData.id);
        int curEnergy = GameConfigManager.gameConfig.mainlineconsumelife;
        if (Player.Instance.Energy < curEnergy)
        {
                long curBuyTimes = Player.Instance.GetdailyLimitTimes("energyTime");
                VIPAward vipdata = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
                long addval = vipdata.energyTime - curBuyTimes;
				
				if (0 >= addval)
                {
                    if(NoticePanel.Instance != null)
                    {
                        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80164), 0);
                    }
                    return;
                }
                int cost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.energy, curBuyTimes);
                ShowPanel.Inst.ShowExchangeMakeSurePanel(1, 0, cost, (int)IdipID.idip20, addval);
                return;
        }

        if (Player.Instance.LEVEL < sceneInfoData.limitLevel)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129), 0);
            return;
        }

        if (Player.Instance.VipLevel < GameConfigManager.gameConfig.saodanglv && Player.Instance.GetProgerssStar(this.mySceneData.id) < 3)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81348), 0);
            return;
        }
        Messages.QuickPassScene quickPassScene = new Messages.QuickPassScene();
        quickPassScene.sceneID = mySceneData.id;
        int count = Player.Instance.GetPassNum(this.mySceneData.id);
        int energy = Player.Instance.Energy;
        // The count is cut down to what the energy can pay for. For example, 5 entries at a cost
        // of 6 need 30; with 23 energy, the count becomes 23 / 6 = 3 by integer division.
        if(energy < count * curEnergy)
        {
            count = energy / curEnergy;
        }
        // If no sweep is affordable after the cut, a notice is shown and nothing is sent.
        if(count <= 0)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80164), 0);
            return;
        }
        quickPassScene.count = count;
        NetworkManager.Instance.quickPassScene.SendMessage(quickPassScene);
    }

    /// <summary>
    /// Handles the server reply to a sweep request. On "ok" it applies the new energy, entry count,
    /// money and battle score, adds each pass's items and experience, then opens the result panel
    /// with the per-pass results. On failure it re-enables the result panel's button and shows a
    /// notice chosen by the result code.
    /// </summary>
    public void OnQuickPassSceneReply( Messages.QuickPassSceneReply reply )
    {	
        // A failed reply while the bag is full is reported as a full bag, whatever the server's
        // reason was.
        if ("ok" != reply.result && Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            QuickPassSceneResultPanel.Instance.button.SetActive(true);
            return;
        }

        if( "ok" == reply.result )
        {
            // The battle score is overwritten only when the reply carries a positive value.
            if (reply.battlePpint > 0)
            {
                Player.Instance.BATTLESCROE = reply.battlePpint;
            }
            Hide();
            Player.Instance.SetEnergy(reply.newEnergy);
            Player.Instance.SetSceneInfo(mySceneData.id, reply.passNum, 0);
            Player.Instance.SetMoney(reply.money);
            foreach (Messages.QuickPassSceneReply.PassResult passResult in reply.passResult)
            {
                if (passResult.items != null)
                {
                    foreach (ItemSaveInfo item in passResult.items)
                    {
                        Player.Instance.AddItem(item);
                    }
                }

                Player.Instance.GetExp(passResult.addExp);
                // Each pass's experience also goes to every occupied ranged-weapon slot from
                // RANGE1 to RANGE4. The item in a slot is cast to Card, so these slots are
                // expected to hold cards.
                for (int i = (int)EquipItemPosType.EQUIP_WEAPON_RANGE1; i <= (int)EquipItemPosType.EQUIP_WEAPON_RANGE4; i++)
                {
                    if (Player.Instance.EquipItems[i] != null)
                    {
                        Card equipCard = (Card)Player.Instance.EquipItems[i];
                        equipCard.GetExp(passResult.addExp);
                    }
                }
            }
            QuickPassSceneResultPanel.Instance.Show();
            QuickPassSceneResultPanel.Instance.AddInfo(reply.passResult);
        }
        else
        {
            if (QuickPassSceneResultPanel.Instance && QuickPassSceneResultPanel.Instance.IsShow())
            {
                QuickPassSceneResultPanel.Instance.button.SetActive(true);
            }

            // "noenergy" runs the same purchase-or-notice logic as the local energy checks.
            if ("noenergy" == reply.result)
            {
                long curBuyTimes = Player.Instance.GetdailyLimitTimes("energyTime");
                VIPAward vipdata = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
                long addval = vipdata.energyTime - curBuyTimes;
				if (0 >= addval)
                {
                    if(NoticePanel.Instance != null)
                    {
                        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80164), 0);
                    }
                    return;
                }
                int cost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.energy, curBuyTimes);
                ShowPanel.Inst.ShowExchangeMakeSurePanel(1, 0, cost, (int)IdipID.idip20, addval);
            }
            else if ("passstarinsufficient" == reply.result)
            {
                 NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81348), 0);
            }
            else if ("limitlevel" == reply.result)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81348), 0);
            }
            else if ("needpass" == reply.result)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81346), 0);
            }
            else if ("surpassBagHaveItem" == reply.result)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(905), 0);
            }
            else
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81348), 0);
            }
        }
    }

    /// <summary>
    /// Claims the shown chest. It first advances the treasure-box guide to the weapon-equip step
    /// and points it at the top bar's return button. It then refuses a reward that is already
    /// recorded or a stage not yet reached, and otherwise sends GetSceneAwardMsg with the main-line
    /// or campaign stage id.
    /// </summary>
    public void GetAward()
    {
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_TreasureBox && GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ResetGuideGO(false);
            GuidePanel.Instance.SetGuideGO(TopPanel.Instance.returnBt, new Vector3(0, -30)
                                          , DataTableManager.Instance.GetTxtDataByID(1523), new Vector3(-50, -180), 155, new Vector3(0, 0, 180));
            GetAwardPanel.Instance.clickBkBtn.SetActive(true);
            GuidePanel.Instance.clickBk.SetActive(true);
            Player.Instance.NewPlayerGuide = GuideStep.Step_EquipWeapon;

            Messages.NewPlayerGuideMsg guideMsg = new Messages.NewPlayerGuideMsg();
            guideMsg.guideID = (int)Player.Instance.NewPlayerGuide;
            NetworkManager.Instance.newPlayerGuid.SendMessage(guideMsg);
        }

        if (!isCampaignScene)
        {
            if (Player.Instance.SceneAwardInfo.Find(i => i == this.mySceneData.id) > 0)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80532), 0);
                return;
            }
            if (this.mySceneData.id > Player.Instance.MainProgerss)
            {
                NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81349), DataTableManager.Instance.GetTxtDataByID(mySceneData.postName)), 0);
                return;
            }
            Messages.GetSceneAwardMsg getBoxAward = new Messages.GetSceneAwardMsg();
            getBoxAward.sceneid = this.mySceneData.id;
            NetworkManager.Instance.getSceneAward.SendMessage(getBoxAward);
        }
        else
        {
            if (Player.Instance.SceneAwardInfo.Find(i => i == this.myCampaignSceneData.id) > 0)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80532), 0);
                return;
            }
            if (this.myCampaignSceneData.id > Player.Instance.CampaignProgerss)
            {
                NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81349), DataTableManager.Instance.GetTxtDataByID(myCampaignSceneData.postName)), 0);
                return;
            }
            Messages.GetSceneAwardMsg getBoxAward = new Messages.GetSceneAwardMsg();
            getBoxAward.sceneid = this.myCampaignSceneData.id;
            NetworkManager.Instance.getSceneAward.SendMessage(getBoxAward);
        }
    }

    /// <summary>
    /// Applies a claim reply. reply.getitems is JSON whose entries have a type and a value; money
    /// and gold values are the new totals, and item values are themselves JSON item lists.
    /// </summary>
    public void OnGetSceneAwardMsgReply(Messages.GetSceneAwardMsgReply reply)
    {
        if ("ok" != reply.result && Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }
        if ("ok" == reply.result)
        {	
            TempOpenEmailGetItem temp = new TempOpenEmailGetItem();
            temp = JsonFx.Json.JsonReader.Deserialize<TempOpenEmailGetItem>(reply.getitems);
            for (int j = 0; j < temp.getitems.Length; j++)
            {
                if (temp.getitems[j] != null)
                {
                    // The reward panel shows the difference. For example, money of 200 before and
                    // a reply value of 350 lists 150. The id -1 stands for money and -2 for gold
                    // in SetItemToPanel.
                    if (temp.getitems[j].type == "money")
                    {
                        int tempValue = int.Parse(temp.getitems[j].value);
                        int lastMoney = Player.Instance.MONEY;
                        Player.Instance.SetMoney(tempValue);
                        GetAwardPanel.Instance.SetItemToPanel(-1, tempValue - lastMoney, false);
                    }
                    else if (temp.getitems[j].type == "item")
                    {
                        Messages.TempItemInfos itemInfos = new Messages.TempItemInfos();
                        itemInfos = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(temp.getitems[j].value);
                        foreach (ItemSaveInfo iteminfo in itemInfos.items)
                        {
                            // Item gains are measured by reading the owned count before and after
                            // AddItem, so the listed amount is what was actually added.
                            int lastItemNum = Player.Instance.GetItemNumByExcelID(iteminfo.id);
                            Player.Instance.AddItem(iteminfo);
                            int curNum = Player.Instance.GetItemNumByExcelID(iteminfo.id);
                            int id = iteminfo.id;
                            GetAwardPanel.Instance.SetItemToPanel(id, curNum - lastItemNum, false);
                        }

                    }
                    else if (temp.getitems[j].type == "gold")
                    {
                        int tempValue = int.Parse(temp.getitems[j].value);
                        int lastGold = Player.Instance.GOLD;
                        Player.Instance.SetGold(tempValue);
                        GetAwardPanel.Instance.SetItemToPanel(-2, tempValue - lastGold, false);
                    }

                }
            }
            GetAwardPanel.Instance.ShowAwardPanel();
            // The claimed stage id is recorded so the claim checks refuse it from now on, and the
            // matching stage or campaign panel is asked to refresh its chest state.
            if (!isCampaignScene)
            {
                Player.Instance.SceneAwardInfo.Add(mySceneData.id);
                if (null != ScenePanel.Instance)
                {
                    ScenePanel.Instance.UpdateGetAwardState();
                }
            }
            else
            {
                Player.Instance.SceneAwardInfo.Add(myCampaignSceneData.id);
                if (null != CampaignPanel.Instance)
                {
                    CampaignPanel.Instance.UpdatePanelState();
                }
            }
            this.haveGet.SetActive(true);
            this.getButton.SetActive(false);
            Hide();
        }
        else if ("notpass" == reply.result)
        {
            // "notpass" names the stage from whichever record matches the current mode.
            int postName = isCampaignScene ? this.myCampaignSceneData.postName : this.mySceneData.postName;
            NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81349), DataTableManager.Instance.GetTxtDataByID(postName)), 0);
        }
        else if ("surpassBagHaveItem" == reply.result)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(905), 0);
        }
    }


    /// <summary>
    /// Offers to buy more entries for the current stage. GetHaveBuySceneTimes is compared against
    /// the VIP level's buyscenecount, so the value works as a count of purchases already made
    /// today. For example, a cap of 3 with 1 bought opens the purchase at the price for one prior
    /// purchase, with 2 purchases left.
    /// </summary>
    public void BuySceneCount()
    {
        VIPAward vipdata = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
        int canBuyNum = Player.Instance.GetHaveBuySceneTimes(mySceneData.id);
        if (canBuyNum < vipdata.buyscenecount)
        {
            int cost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.resetscene, canBuyNum);
            int addval = vipdata.buyscenecount - canBuyNum;
            ShowPanel.Inst.ShowExchangeMakeSurePanel(4, mySceneData.id, cost, (int)IdipID.idip5, addval);
        }
        else
        {
            // When the cap is reached, the loop finds the first higher VIP level up to LeaderVIP
            // with a larger cap. It then prompts the player to pay, naming that level, the VIP
            // experience still needed and the new cap. For example, at VIP 2 with cap 3, where VIP
            // 3 also has 3 and VIP 4 has 5, it names level 4. If no higher level raises the cap,
            // only a notice is shown.
            int nextVIPLevel = -1;
            int nextVIPAddCount = 0;
            int needExp = 0;
            for (int i = Player.Instance.VipLevel + 1; i <= (int)VIPLEVEL.LeaderVIP; i++)
            {
                VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(i);
                if (vipAward.buyscenecount > vipdata.buyscenecount)
                {
                    nextVIPLevel = i;
                    nextVIPAddCount = vipAward.buyscenecount;
                    needExp = vipAward.needExp - Player.Instance.VipExp;
                    break;
                }
            }
            if (nextVIPLevel != -1)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(81350)
                        , nextVIPLevel, needExp, nextVIPAddCount));
                }
               
            }
            else
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81054), 0);
            }
        }
        
    }

    /// <summary>
    /// On success, stores the new entry and purchase counts and the new gold total, then rewrites
    /// ulNum as remaining over daily maximum. Every other result code maps to a notice.
    /// </summary>
    public void OnBuySceneCountMsgReply(Messages.AddSceneCountMsgReply reply)
    {
        if ("ok" == reply.result)
        {
            Player.Instance.SetBuySceneCount(reply.sceneinfo.id, reply.sceneinfo.passNum, reply.sceneinfo.intraday_buy_count);
            int currentNum = Player.Instance.GetPassNum(reply.sceneinfo.id);
            Player.Instance.SetGold(reply.newgold);
            SceneInfoData sceneInfoData = DataTableManager.Instance.GetSceneInfoData(reply.sceneinfo.id);
            if(sceneInfoData != null)
            {
                ulNum.text = currentNum.ToString() + "/" + sceneInfoData.passtimes.ToString();
            }
        }
        else if ("notscene" == reply.result)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81056), 0);
        }
        else if ("notfound" == reply.result)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81056), 0);
        }
        else if ("have" == reply.result)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81351), 0);
        }
        else if ("insuffcientgold" == reply.result)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940), 0);
        }
        else if ("MaxCount" == reply.result)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81057), 0);
        }
    }
}
