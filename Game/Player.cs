/*
 * Holds the local player's runtime state, which is rebuilt from a PlayerSaveInfo snapshot and kept
 * in step with the server. Init(PlayerSaveInfo) clears the equipment slots and bags, stores the
 * snapshot, and calls Init(). Init() turns saved entries into Item and Card objects and then runs
 * RefreshAttr, which rebuilds base stats from level tables before re-applying equipment and other
 * effects. GetExp walks the level table to raise LEVEL, refreshes stats, and sends at most one
 * chained tutorial step per call, plus the separate friend step. Server reply callbacks are wired
 * once in Start, while store billing events are subscribed and unsubscribed with the component's
 * enabled state.
 */
using UnityEngine;

using System.Security.Cryptography;

using ProtoBuf;

public partial class Player : SGPerson
{
	void Start()
	{
		// BuffLogic runs once a second, starting one second after Start.
		InvokeRepeating ("BuffLogic", 1.0f, 1.0f);

		// Each callback is assigned with "=", so it replaces any handler already set on that
		// message object rather than adding a second one.
		NetworkManager.Instance.playerChangeEquip.OnTRCallBack = OnPlayerChangeEquipReply;																				//装备
		NetworkManager.Instance.playerTackEquip.OnTRCallBack = OnPlayerTackOffEquipRepley;	
		NetworkManager.Instance.playerSellItem.OnTRCallBack = OnPlayerSellItemReply;
		NetworkManager.Instance.newPlayerGuid.OnTRCallBack = OnNewPlayerGuideReply;
		NetworkManager.Instance.addGuidInfo.OnTRCallBack = OnAddGuideReply;
		NetworkManager.Instance.lastPlayerGuid.OnTRCallBack = OnLastPlayerGuideReply;
		NetworkManager.Instance.exchangeDealItem.OnTRCallBack = OnExchangeDealItemMsgReply;
		NetworkManager.Instance.requestFriend.OnTRCallBack = OnRequestFriendToOtherReply;
		NetworkManager.Instance.useItem.OnTRCallBack = OnUseItemMsgReply;
		NetworkManager.Instance.playerAdvLevel.OnTRCallBack = OnPlayerAdvLevelReply;

		NetworkManager.Instance.requestMyTFInfo.OnTRCallBack = OnRequestMyTFInfoMsgReply;															//天帆信息
		NetworkManager.Instance.requestOtherInfo.OnTRCallBack = OnRequestOtherInfoMsgReply;															

		NetworkManager.Instance.getBossHuntingInfo.OnTRCallBack = GetHuntingInfoReply;
		NetworkManager.Instance.getLuckyTurnTimeMsg.OnTRCallBack = GetTurnTimeMsgReply;
		NetworkManager.Instance.getBehinningTime.OnTRCallBack = OnGetBeginningTimeMsgReply;
		NetworkManager.Instance.getSurpriseMazeTime.OnTRCallBack = OnGetGetSurpriseMazeTimeMsgReply;								//神秘商店
		NetworkManager.Instance.getMultiServerPurchaseTime.OnTRCallBack = OnGetMultiServerPurchaseTimeMsgReply;						//跨服采购
		NetworkManager.Instance.pushRegistrationID.OnTRCallBack = OnPushRegistrationIDReply;
		NetworkManager.Instance.pay.OnTRCallBack = OnPayMsgReply;			//充值

		NetworkManager.Instance.requestFlashSalt.OnTRCallBack = OnRequesetFlashSaltInfoReply;													//限时特惠信息
		NetworkManager.Instance.requestDiscount.OnTRCallBack = OnRequestDiscountSaltReply;

		NetworkManager.Instance.requestLSAwardMsg.OnTRCallBack = OnRequestLoopSignAwardReply;													//签到
		NetworkManager.Instance.requestBGSAwardMsg.OnTRCallBack = OnRequestBuyGoldSingleAwardReply;
		NetworkManager.Instance.requestBGAAwardMsg.OnTRCallBack = OnRequestBuyGoldAccumulateAwardReply;
		NetworkManager.Instance.requestCGDAwardMsg.OnTRCallBack = OnRequestCostGoldDailyAwardReply;
		NetworkManager.Instance.requestCGAAwardMsg.OnTRCallBack = OnRequestCostGoldAccumulateAwardReply;

		NetworkManager.Instance.getRedInfo.OnTRCallBack = OnGetRedInfoReply;
		NetworkManager.Instance.getBattlePointRaceTime.OnTRCallBack = RequestBattleRaceReply;
		NetworkManager.Instance.requestSOMPanelInfo.OnTRCallBack = RequestSOMPanelInfoReply;
		NetworkManager.Instance.getEndShowInfo.OnTRCallBack = RequestSOMPanelRankReply;
		NetworkManager.Instance.surpirseMazeGetRedMsg.OnTRCallBack = OnSurpirseMazeGetRedMsgReply;
		NetworkManager.Instance.paySuccess.OnTRCallBack = OnPaySucessMsgReply;													//充值成功回调

		NetworkManager.Instance.getRedPacketTimeMsg.OnTRCallBack = OnGetRedPacketTimeReplyMsg;									//限时红包

		NetworkManager.Instance.getMultiserverKofInfoMsg.OnTRCallBack = OnGetMultiserverKofInfoMsgReply;							//跨服buff

		NetworkManager.Instance.respondFriend.OnTRCallBack = OnRespondFriendRequestReply;
		NetworkManager.Instance.getNowHolidayIDMsg.OnTRCallBack = OnGetNowHolidayIDMsgReply;

		NetworkManager.Instance.getBossComeonInfo.OnTRCallBack = GetBossComeOneReply;

		NetworkManager.Instance.getRateInfo.OnTRCallBack = OnRequestRateInfoMsgReply;											//五星评级
		NetworkManager.Instance.openStarRatePanel.OnTRCallBack = OnOpenRatePanelMsgReply;
		NetworkManager.Instance.finishRateMsg.OnTRCallBack = FinishRateReply;

		NetworkManager.Instance.crossRankState.OnTRCallBack = OnCrossRankState;														//跨服竞技(需求11141)
		NetworkManager.Instance.getGuideDownloadInfoMsg.OnTRCallBack = OnGetGuideDownloadInfoMsgReply;
		NetworkManager.Instance.finishGuideDownloadMsg.OnTRCallBack = FinishGuideDownloadMsgReply;

		NetworkManager.Instance.getGiftBox.OnTRCallBack = OnGetGiftBoxMsgReply;																//宝箱调控

		NetworkManager.Instance.getActivityInfoMsg.OnTRCallBack = OnGetActivityInfoMsgReply;													//活动开关

		NetworkManager.Instance.requestMVRRedInfo.OnTRCallBack = OnVieWeaponFlagReply;															//天帆武器mark

		NetworkManager.Instance.IABSuccess.OnTRCallBack = OnIABSuccessMsgReply;

	}

	void OnEnable()
	{
		// The billing events are reached through the type name, so each subscription here is
		// paired with a removal in OnDisable, and a disabled player stops getting purchase
		// callbacks.
		GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += PurchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;
	}

	void OnDisable()
	{
		GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= PurchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= PurchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= ConsumePurchaseFailedEvent;
	}

	public void ReloadData()
	{
		// The full Init runs only once, and only if LoadPlayerData leaves IsLoaded true; otherwise
		// bIsInit stays false and a later call tries again.
		if (!bIsInit && PlayerDataManage.Instance != null)
		{
			PlayerDataManage.Instance.LoadPlayerData();
			if (IsLoaded)
			{
				Init();
				bIsInit = true;
			}
		}
		if (!bIsLocalInfo && PlayerDataManage.Instance != null)
		{
			PlayerDataManage.Instance.LoadPlayerData();
			bIsLocalInfo = true;
		}
	}

	public void Init(PlayerSaveInfo tempData)
	{
		// Slots are nulled first because Init() only writes the slots that appear in the new
		// save's equipItems, so without this, equipment from an earlier save would linger in the
		// empty positions.
		for (int i = 0; i < EquipItems.Length; ++i)
		{
			EquipItems[i] = null;
		}

		CardBagItems.Clear();
		Items.Clear();
		TempItems.Clear();
		FashionActiveList.Clear();

		// The snapshot must be stored before Init(), since Init() and InitAttributeByLevel read
		// LEVEL and the item lists from it.
		PLAYERSAVEINFO = tempData;
		Init();
		siegeBeginTime = Time.realtimeSinceStartup;

		ArenaManage.instance.initJjcRankingList = false;
		// The passive skill is read from the fashion slot, so it has to run after Init() has
		// filled EquipItems.
		UpdatePassivitySkill();

		// Starts the server and store requests whose replies arrive through the callbacks
		// registered in Start; isInitSaveInfo is set only after all of them have been sent.
		RequestGoogleSkus();
		SendGetGiftBoxMsg();
		SendRequestRateInfoMsg();
		SendGetGuideDownloadInfoMsg();
		SendRequestBeginningTimeMsg();
		SendGetSurpriseMazeTimeMsg();
		SendGetMultiServerPurchaseTimeMsg();
		RequestTurnTime();
		RequestBattleRaceTime();
		RequestBuyGoldAccumulateAwardMsg();
		RequestCostGoldDailyAwardMsg();
		RequestCostGoldAccumulateAwardMsg();
		UpdateRegistrationID2Role();
		SendgetRedInfoMsg();
		RequestDiscountSaltInfo();
		RequesetFlashSaltInfo();
		CancelInvoke("InvokeEnergy");
		InvokeRepeating("InvokeEnergy", 1.0f, 1.0f);

		SendSurpirseMazeGetRedMsg();
		UpdateAllCardSkillPrefabName();
		SendGetRedPacketTimeMsg();
		SendGetMultiserverKofInfoMsg();
		SendGetNowHolidayIDMsg();
		SendVieWweaponFlagMsg();
		SendCrossStateMsg();
		SendGetActivityInfoMsg();
		isInitSaveInfo = true;

		get_holidayServerTable ();
	}

	public void get_holidayServerTable()
	{
		// Each holiday table is requested only if ServerTableManager does not already report it as
		// loaded, so repeat calls send nothing for tables that are already present.
		if(!ServerTableManager.instance.IsLoadServerTable("holidaydate"))
		{
			ServerTableManager.instance.RequestServerTable ("holidaydate");
		}
		if(!ServerTableManager.instance.IsLoadServerTable("holidayAwardDate"))
		{
			ServerTableManager.instance.RequestServerTable ("holidayAwardDate");
		}
		if(!ServerTableManager.instance.IsLoadServerTable("holidayexchangeAwardDate"))
		{
			ServerTableManager.instance.RequestServerTable ("holidayexchangeAwardDate");
		}
	}

	public void Init()
	{
		// Base stats come first so that RefreshAttr at the end rebuilds from the same level and
		// AdvLevel.
		InitAttributeByLevel(LEVEL, AdvLevel);
		// panelPos decides the object type: negative entries are skipped, 0–5 become Item, 6–9
		// become Card, and 10 or more become Item again.
		foreach (ItemSaveInfo item in PLAYERSAVEINFO.equipItems)
		{
			if (item.panelPos < 0)
			{
				continue;
			}
			if (item.panelPos < 6)
			{
				Item tempItem = new Item();
				tempItem.Init(item);
				EquipItems[item.panelPos] = tempItem;

			}
			else if (item.panelPos < 10)
			{
				Card tempItem = new Card();
				CardData tempData = DataTableManager.Instance.GetCardDataByID(item.id);
				var godweaponDataAll = PLAYERSAVEINFO.godweaponBag;
				for (int j = 0; j < godweaponDataAll.Count; j++)
				{
					// The scan does not stop at the first match, so if several active god-weapon
					// entries share the card's godweaponID, the last one wins. It runs before Init
					// so the info is already set when Init runs.
					if (tempData != null && tempData.godweaponID == godweaponDataAll[j].id && godweaponDataAll[j].activeState == (int)GodweaponAcitveState.ENUM_GODWEAPON_ACTIVE)
					{
						tempItem.godWeaponInfo = godweaponDataAll[j];
					}
				}
				tempItem.Init(item);
				EquipItems[item.panelPos] = tempItem;
			}
			else
			{
				Item tempItem = new Item();
				tempItem.Init(item);
				EquipItems[item.panelPos] = tempItem;

			}
			// battleScore is set inside the loop, so it is copied from the save only when at least
			// one equipped entry has a non-negative panelPos.
			battleScore = PLAYERSAVEINFO.battleinfo.battle_point;
		}
		foreach (ItemSaveInfo item in PLAYERSAVEINFO.cardBagItems)
		{
			Card tempItem = new Card();
			CardData tempData = DataTableManager.Instance.GetCardDataByID(item.id);
			var godweaponDataAll = PLAYERSAVEINFO.godweaponBag;
			for (int j = 0; j < godweaponDataAll.Count; j++)
			{
				if (tempData != null && tempData.godweaponID == godweaponDataAll[j].id && godweaponDataAll[j].activeState == (int)GodweaponAcitveState.ENUM_GODWEAPON_ACTIVE)
				{
					tempItem.godWeaponInfo = godweaponDataAll[j];
				}
			}
			// A bag card is kept only if its Init returns true; failed entries are dropped.
			if (tempItem.Init(item))
			{
				CardBagItems.Add(tempItem);

			}
		}
		foreach (ItemSaveInfo item in PLAYERSAVEINFO.items)
		{
			Item tempItem = new Item();
			tempItem.Init(item);
			Items.Add(tempItem);

		}
		// This has to follow the bag load, because it adds temporary cards only for IDs that
		// FindCardFromBagByID did not find.
		InitCardBagInfo();
		RefreshAttr();
	}
	public void UpdatePassivitySkill()
	{
		// Both lists are cleared first, so an empty fashion slot leaves the player with no passive
		// skills.
		passivityDefenseSkill.Clear();			//被动技能
		passivityAttackSkill.Clear();

		if (EquipItems[(int)EquipPosEnum.Fashion] == null) return;

		Item equipment = EquipItems[(int)EquipPosEnum.Fashion] as Item;
		var passivitySkill = new PassivitySkillInfo();
		// The tier is picked from the highest threshold that BASELEVEL reaches. For example,
		// BASELEVEL 100 fails the 160 and 120 checks, passes 80, and uses the *80 fields, while
		// anything below 40 uses the unsuffixed fields.
		if (equipment.BASELEVEL >= 160)
		{
			passivitySkill.id = equipment.fashionData.passivityskill160;
			passivitySkill.level = equipment.fashionData.passivitylevel160;
			passivitySkill.probability = equipment.fashionData.passivityprobability160;
		}
		else if (equipment.BASELEVEL >= 120)
		{
            passivitySkill.id = equipment.fashionData.passivityskill120;
            passivitySkill.level = equipment.fashionData.passivitylevel120;
            passivitySkill.probability = equipment.fashionData.passivityprobability120;
        }
        else if (equipment.BASELEVEL >= 80)
        {
            passivitySkill.id = equipment.fashionData.passivityskill80;
            passivitySkill.level = equipment.fashionData.passivitylevel80;
            passivitySkill.probability = equipment.fashionData.passivityprobability80;
        }
        else if (equipment.BASELEVEL >= 40)
        {
            passivitySkill.id = equipment.fashionData.passivityskill40;
            passivitySkill.level = equipment.fashionData.passivitylevel40;
            passivitySkill.probability = equipment.fashionData.passivityprobability40;
        }
        else
        {
            passivitySkill.id = equipment.fashionData.passivityskill;
            passivitySkill.level = equipment.fashionData.passivitylevel;
            passivitySkill.probability = equipment.fashionData.passivityprobability;

        }

        SkillData equipSkill = DataTableManager.Instance.GetSkillDataByID(passivitySkill.id);
        // The skill is added only if its ID is in the skill table. A skill type that is neither
        // ENUM_ATK nor ENUM_DEF is added to neither list.
        if (equipSkill != null)
        {
            if (equipSkill.skilltype == (int)SkillTypeEnum.ENUM_ATK)
            {
                passivityAttackSkill.Add(passivitySkill);
            }

            if (equipSkill.skilltype == (int)SkillTypeEnum.ENUM_DEF)
            {
                passivityDefenseSkill.Add(passivitySkill);

            }
        }
	}

	public void InitCardBagInfo()
	{
		// Every card ID in the data table that the bag does not already hold gets a temporary
		// card, so the bag ends up covering the whole table apart from IDs where
		// CreateTemporaryCard returns null.
		foreach (var item in DataTableManager.Instance.GetCardDataTable())
		{
			BaseItem temp = FindCardFromBagByID(item.Value.id);
			if (temp == null)
			{
				temp = CreateTemporaryCard(item.Value.id);
				if (temp != null)
					CardBagItems.Add(temp);
			}
		}
	}

	//初始化玩家属性
	void InitAttributeByLevel(int level, int advLevel)
	{
		dataTable = new PersonData();
		dataTable.nation = (int)CardNationEnum.ENUM_SOLO;

		PlayerLevel playerLevel = DataTableManager.Instance.GetPlayerLevel(level);
		PlayerAdvLevel playerAdvLevel = DataTableManager.Instance.GetPlayerAdvLevel(advLevel);
		dataTable.type = (int)AvtarHeadTypeEnum.ENUM_PLAYER;
		dataTable.level = level;

		// HP, attack and defence add the level row, the advance row, and a truncated share of an
		// advance attribute. For example, playerAdvLevel.ldr = 10 adds 30 HP, and playerAdvLevel.war = 7 adds (int)3.5 = 3
		// attack. HP is also set to the new maximum here.
		dataTable.hpmax = HP = playerLevel.hp + playerAdvLevel.hp + (int)(playerAdvLevel.ldr * 3f);
		dataTable.atk = playerLevel.atk + playerAdvLevel.atk + (int)(playerAdvLevel.war * 0.5f);
		dataTable.pdef = playerLevel.pdef + playerAdvLevel.pdef + (int)(playerAdvLevel.war * 0.2f);
		dataTable.mdef = playerLevel.mdef + playerAdvLevel.mdef + (int)(playerAdvLevel.lnt * 0.2f);
		dataTable.ratehit = playerLevel.ratehit;
		dataTable.ratedog = playerLevel.ratedog;
		dataTable.luckrate_a = playerLevel.luckrate;
		dataTable.luckvalue = playerLevel.luckvalue;

		// PERSONDATA takes dataTable.Clone() rather than dataTable itself.
		PERSONDATA = dataTable.Clone();
	}

	public bool AddMoney(int num)
	{
		// Every currency setter and adder below rejects a negative amount by returning false and
		// leaving the value unchanged.
		if (num < 0) return false;
		PLAYERSAVEINFO.money += num;
		return true;
	}

	public bool SetGold(int num)
	{
		if (num < 0) return false;
		PLAYERSAVEINFO.gold = num;
		return true;
	}

	public bool SubMoney(int num)
	{
		if (num < 0) return false;
		// A withdrawal larger than the current money is refused whole, with no partial deduction,
		// so money cannot be driven below zero through this method.
		if (num > PLAYERSAVEINFO.money) return false;
		PLAYERSAVEINFO.money -= num;
		return true;
	}

	public bool SetMoney(int inMoney)
	{
		if (inMoney < 0)
			return false;
		PLAYERSAVEINFO.money = inMoney;
		return true;
	}

	public bool SetBountyMoney(int inBountyMoney)
	{
		if (inBountyMoney < 0)
			return false;
		PLAYERSAVEINFO.bountyMoney = inBountyMoney;
		return true;
	}

	public bool SetBountyCount(int inBountyCount)
	{
		if (inBountyCount < 0)
			return false;
		// BountyCount is read before the new count is stored. bountyUsdTicks is recorded only on
		// the step from at-or-above bountyTokenCountMax to below it, as whole seconds from
		// tempStartTime to the current server time.
		if (BountyCount >= GameConfigManager.gameConfig.bountyTokenCountMax && inBountyCount < GameConfigManager.gameConfig.bountyTokenCountMax)
		{
			bountyUsdTicks = (long)(ServersTimeManage.Instance.GetCurServersTime() - tempStartTime).TotalSeconds;
		}
		PLAYERSAVEINFO.bountytokencount = inBountyCount;
		return true;
	}

	public bool SetSilver(int num)
	{
		if (num < 0) return false;
		PLAYERSAVEINFO.silvernote = num;
		return true;
	}

	public bool SetGroupPruchaseCoupon(int num)
	{
		if (num < 0) return false;
		PLAYERSAVEINFO.groupPruchaseCoupon = num;
		return true;
	}

	public bool SetVipExp(int num)
	{
		if (num < 0) return false;
		PLAYERSAVEINFO.vipExp = num;
		return true;
	}

	public bool SetDailyLimitVersion(int num)
	{
		if (num < 0) return false;
		PLAYERSAVEINFO.dailyLimitVersion = num;
		return true;
	}

	public bool SetDailyLimitScore(int num)
	{
		if (num < 0) return false;
		PLAYERSAVEINFO.dailyLimitScore = num;
		return true;
	}

	public bool AddGold(int num)
	{
		if (num < 0) return false;
		PLAYERSAVEINFO.gold += num;
		return true;
	}
	public bool AddSilver(int num)
	{
		if (num < 0) return false;
		PLAYERSAVEINFO.silvernote += num;
		return true;
	}
	//通过装备位置获得SaveInfo 装备在了上一次登录
	public ItemSaveInfo GetEquipSaveInfoByPos(int pos)
	{
		// Reads the save snapshot rather than EquipItems, returns the first entry whose panelPos
		// equals pos, and returns null when none does.
		foreach (ItemSaveInfo item in PLAYERSAVEINFO.equipItems)
		{
			if (item.panelPos < 0)
			{
				continue;
			}
			if (item.panelPos == pos)
				return item;
		}
		return null;
	}

	//获取经验
	public void GetExp(int nExp)
	{
		// At or above MAX_LEVEL the experience is discarded, not stored.
		if (LEVEL >= (int)PLAYER_LEVEL.MAX_LEVEL)
		{
			return;
		}

		PlayerLevel nowLevelTable = DataTableManager.Instance.GetPlayerLevel(LEVEL);

		if (null == nowLevelTable)
			return;

		int tempLevel = LEVEL;
		int exp = nExp;

		// Each level's table exp is the amount needed to leave that level. Example: LEVEL 10, EXP
		// 30, nExp 200, where level 10 needs 100 and level 11 needs 120. First 200 − 70 = 130,
		// reaching level 11 with EXP 0. Then 130 − 120 = 10, reaching level 12. If level 12 needs
		// more than 10, the loop stops there and EXP becomes 10.
		while (exp > 0 )
		{
			if (exp + EXP < nowLevelTable.exp)
				break;
			else
			{
				exp -= (nowLevelTable.exp - EXP);

				EXP = 0;
				LEVEL++;
				nowLevelTable = DataTableManager.Instance.GetPlayerLevel(LEVEL);
			}
		}

		// A zero or negative nExp skips the loop and is added straight to EXP.
		EXP += exp;

		if (LEVEL != tempLevel)
		{
			// LevelUp runs once however many levels were gained, so the HP ratio is carried across
			// the whole jump.
			LevelUp();
			// In this else-if chain only one step can start per level-up. Each step needs its
			// predecessor done: Arena, then Thousand, Siege, Friend, Bounty, RankingList, Auction,
			// Campaign, Army and Destiny. Friend is checked separately after the chain, so it can
			// start in the same call as another step.
			if (LEVEL >= GameConfigManager.gameConfig.bountyLimitLevel && SearchPlayerGuideInfo(GuideStep.Step_Friend) && !SearchPlayerGuideInfo(GuideStep.Step_Bounty))
			{
				// The current step is saved and reported as LastPlayerGuide only while its enum
				// value is at most Step_Campaign; later steps are overwritten without being sent
				// as last.
				if ((int)NewPlayerGuide <= (int)GuideStep.Step_Campaign)
				{
					LastPlayerGuide = NewPlayerGuide;
					Messages.LastPlayerGuideMsg msg = new Messages.LastPlayerGuideMsg ();
					msg.guideID = (int)LastPlayerGuide;
					NetworkManager.Instance.lastPlayerGuid.SendMessage (msg);
				}
				NewPlayerGuide = GuideStep.Step_Bounty;
				Messages.NewPlayerGuideMsg msgGuide = new Messages.NewPlayerGuideMsg ();
				msgGuide.guideID = (int)NewPlayerGuide;
				NetworkManager.Instance.newPlayerGuid.SendMessage (msgGuide);
			}
			else if (LEVEL >= GameConfigManager.gameConfig.openSiegeLevel && SearchPlayerGuideInfo(GuideStep.Step_Thousand) && !SearchPlayerGuideInfo(GuideStep.Step_Siege))
			{
				if ((int)NewPlayerGuide <= (int)GuideStep.Step_Campaign)
				{
					LastPlayerGuide = NewPlayerGuide;
					Messages.LastPlayerGuideMsg msg = new Messages.LastPlayerGuideMsg();
					msg.guideID = (int)LastPlayerGuide;
					NetworkManager.Instance.lastPlayerGuid.SendMessage(msg);
				}
				NewPlayerGuide = GuideStep.Step_Siege;
				Messages.NewPlayerGuideMsg msgGuide = new Messages.NewPlayerGuideMsg();
				msgGuide.guideID = (int)NewPlayerGuide;
				NetworkManager.Instance.newPlayerGuid.SendMessage(msgGuide);
			}
			else if (LEVEL >= GameConfigManager.gameConfig.openThousandLevel && SearchPlayerGuideInfo(GuideStep.Step_Arena) && !SearchPlayerGuideInfo(GuideStep.Step_Thousand))
			{
				if ((int)NewPlayerGuide <= (int)GuideStep.Step_Campaign)
				{
					LastPlayerGuide = NewPlayerGuide;
					Messages.LastPlayerGuideMsg msg = new Messages.LastPlayerGuideMsg();
					msg.guideID = (int)LastPlayerGuide;
					NetworkManager.Instance.lastPlayerGuid.SendMessage(msg);
				}
				NewPlayerGuide = GuideStep.Step_Thousand;
				Messages.NewPlayerGuideMsg msgGuide = new Messages.NewPlayerGuideMsg();
				msgGuide.guideID = (int)NewPlayerGuide;
				NetworkManager.Instance.newPlayerGuid.SendMessage(msgGuide);
			}
            else if (tempLevel < GameConfigManager.gameConfig.jjcjoinlevel && LEVEL >= GameConfigManager.gameConfig.jjcjoinlevel && !SearchPlayerGuideInfo(GuideStep.Step_Arena))
            {
                if ((int)NewPlayerGuide <= (int)GuideStep.Step_Campaign)
                {
                    LastPlayerGuide = NewPlayerGuide;
                    Messages.LastPlayerGuideMsg msg = new Messages.LastPlayerGuideMsg();
                    msg.guideID = (int)LastPlayerGuide;
                    NetworkManager.Instance.lastPlayerGuid.SendMessage(msg);
                }
                NewPlayerGuide = GuideStep.Step_Arena;
                Messages.NewPlayerGuideMsg msgGuide = new Messages.NewPlayerGuideMsg();
                msgGuide.guideID = (int)NewPlayerGuide;
                NetworkManager.Instance.newPlayerGuid.SendMessage(msgGuide);
            }
			else if (LEVEL >= GameConfigManager.gameConfig.openCampaignLevel && SearchPlayerGuideInfo(GuideStep.Step_Auction) && !SearchPlayerGuideInfo(GuideStep.Step_Campaign))
			{
				if ((int)NewPlayerGuide <= (int)GuideStep.Step_Campaign)
				{
					LastPlayerGuide = NewPlayerGuide;
					Messages.LastPlayerGuideMsg msg = new Messages.LastPlayerGuideMsg();
					msg.guideID = (int)LastPlayerGuide;
					NetworkManager.Instance.lastPlayerGuid.SendMessage(msg);
				}
				NewPlayerGuide = GuideStep.Step_Campaign;
                // LastCampaignSceneID is set to this fixed value only when the Campaign step
                // starts.
                LastCampaignSceneID = 19999;
				Messages.NewPlayerGuideMsg msgGuide = new Messages.NewPlayerGuideMsg();
				msgGuide.guideID = (int)NewPlayerGuide;
				NetworkManager.Instance.newPlayerGuid.SendMessage(msgGuide);
			}
			else if (LEVEL >= GameConfigManager.gameConfig.openAuctionLevel && SearchPlayerGuideInfo(GuideStep.Step_RankingList) && !SearchPlayerGuideInfo(GuideStep.Step_Auction))
			{
				if ((int)NewPlayerGuide <= (int)GuideStep.Step_Campaign)
				{
					LastPlayerGuide = NewPlayerGuide;
					Messages.LastPlayerGuideMsg msg = new Messages.LastPlayerGuideMsg();
					msg.guideID = (int)LastPlayerGuide;
					NetworkManager.Instance.lastPlayerGuid.SendMessage(msg);
				}
				NewPlayerGuide = GuideStep.Step_Auction;
				Messages.NewPlayerGuideMsg msgGuide = new Messages.NewPlayerGuideMsg();
				msgGuide.guideID = (int)NewPlayerGuide;
				NetworkManager.Instance.newPlayerGuid.SendMessage(msgGuide);
			}
			else if (LEVEL >= GameConfigManager.gameConfig.rankingListLimitLevel && SearchPlayerGuideInfo(GuideStep.Step_Bounty) && !SearchPlayerGuideInfo(GuideStep.Step_RankingList))
			{
				if ((int)NewPlayerGuide <= (int)GuideStep.Step_Campaign)
				{
					LastPlayerGuide = NewPlayerGuide;
					Messages.LastPlayerGuideMsg msg = new Messages.LastPlayerGuideMsg();
					msg.guideID = (int)LastPlayerGuide;
					NetworkManager.Instance.lastPlayerGuid.SendMessage(msg);
				}
				NewPlayerGuide = GuideStep.Step_RankingList;
				Messages.NewPlayerGuideMsg msgGuide = new Messages.NewPlayerGuideMsg();
				msgGuide.guideID = (int)NewPlayerGuide;
				NetworkManager.Instance.newPlayerGuid.SendMessage(msgGuide);
			}
			else if(LEVEL >= GameConfigManager.gameConfig.destiny_open_level && SearchPlayerGuideInfo(GuideStep.Step_Campaign) && !SearchPlayerGuideInfo(GuideStep.Step_Army))
			{
				if ((int)NewPlayerGuide <= (int)GuideStep.Step_Campaign)
				{
					LastPlayerGuide = NewPlayerGuide;
					Messages.LastPlayerGuideMsg msg = new Messages.LastPlayerGuideMsg();
					msg.guideID = (int)LastPlayerGuide;
					NetworkManager.Instance.lastPlayerGuid.SendMessage(msg);
				}
				NewPlayerGuide = GuideStep.Step_Army;
				Messages.NewPlayerGuideMsg msgGuide = new Messages.NewPlayerGuideMsg();
				msgGuide.guideID = (int)NewPlayerGuide;
				NetworkManager.Instance.newPlayerGuid.SendMessage(msgGuide);
			}
			else if(LEVEL >= GameConfigManager.gameConfig.destiny_open_level && SearchPlayerGuideInfo(GuideStep.Step_Army) && !SearchPlayerGuideInfo(GuideStep.Step_Destiny))
			{
				if ((int)NewPlayerGuide <= (int)GuideStep.Step_Campaign)
				{
					LastPlayerGuide = NewPlayerGuide;
					Messages.LastPlayerGuideMsg msg = new Messages.LastPlayerGuideMsg();
					msg.guideID = (int)LastPlayerGuide;
					NetworkManager.Instance.lastPlayerGuid.SendMessage(msg);
				}
				NewPlayerGuide = GuideStep.Step_Destiny;
				Messages.NewPlayerGuideMsg msgGuide = new Messages.NewPlayerGuideMsg();
				msgGuide.guideID = (int)NewPlayerGuide;
				NetworkManager.Instance.newPlayerGuid.SendMessage(msgGuide);
			}

			// This check sits outside the chain, so the friend step can replace a step just set
			// above within the same level-up.
			if (LEVEL >= GameConfigManager.gameConfig.openFriendLevel && SearchPlayerGuideInfo(GuideStep.Step_Siege) && !SearchPlayerGuideInfo(GuideStep.Step_Friend))
			{
				if ((int)NewPlayerGuide <= (int)GuideStep.Step_Campaign)
				{
					LastPlayerGuide = NewPlayerGuide;
					Messages.LastPlayerGuideMsg msg = new Messages.LastPlayerGuideMsg();
					msg.guideID = (int)LastPlayerGuide;
					NetworkManager.Instance.lastPlayerGuid.SendMessage(msg);
				}
				NewPlayerGuide = GuideStep.Step_Friend;
				Messages.NewPlayerGuideMsg msgGuide = new Messages.NewPlayerGuideMsg();
				msgGuide.guideID = (int)NewPlayerGuide;
				NetworkManager.Instance.newPlayerGuid.SendMessage(msgGuide);
			}
		}
	}

	public void LevelUp()
	{
		// Keeps the HP percentage across the stat rebuild. For example, 500 of 1000 is 0.5, and a
		// new HPMax of 1200 gives nHP 600.
		float curHPRate = nHP * 1.0f / HPMax;
		RefreshAttr();
		nHP = (int)(curHPRate * HPMax);
	}

	public void GmLevelUP(int upLevelNum)
	{
		// This adds levels directly, with no experience, HP-ratio carry or tutorial steps.
		LEVEL += upLevelNum;
		RefreshAttr();
	}

	public void RefreshAttr()
	{
		// Stats are rebuilt from base values and SUBEFFECT is cleared before the Refresh* calls
		// add their effects again, so calling RefreshAttr repeatedly starts from the same base
		// each time.
		InitAttributeByLevel(LEVEL, AdvLevel);

		SUBEFFECT.ClearEffect();

		RefreshEquipAttr();
		RefreshPlayerAdevAttr();
		RefreshEquipAppendAttr(true);
		RefreshFashionEquipInbornAttr();
		RefreshDestinyAttr();		
		RefreshTitleAttr();
		RefreshBattleScore();
	}

	void AddCardAttr(int pos1, int pos2 = -1)
	{
		// pos1 must hold a Card, because the cast is unchecked. Only the first four advAttr
		// entries are applied.
		Card tempCard = (Card)EquipItems[pos1];

		for (int i = 0; i < 4; ++i)
		{
			float tempValue = tempCard.advAttr[i].value;
			if (tempCard.advAttr[i].type == ENUM_EFFECTTYPE.ENUM_EFFECTTYPE_HP)
			{
				// HP bonuses are in ten-thousandths. For example, a value of 1000 with a gift
				// bonus of 1500 gives 1000 × 11500 / 10000 = 1150.
				tempValue = tempValue * (10000 + GetGiftAddHP(tempCard.nation, pos2)) / 10000.0f;

				// Only 7-star cards add a second multiplier, built from the
				// ENUM_EFFECTTYPE_CARD_TO_HP gifts among their first cardAdvLevel entries. A total
				// of 500 turns 1150 into 1207.5.
				if (tempCard.STAR == 7)
				{
					int tempValue2 = 0;
					for (int j = 0; j < tempCard.cardAdvLevel; ++j)
					{
						AdvAttrData temp = DataTableManager.Instance.GetAdvAttrDataTable(tempCard.gift[j]);
						if (temp == null)
						{
							continue;
						}
						if (temp.effect == (int)ENUM_EFFECTTYPE.ENUM_EFFECTTYPE_CARD_TO_HP)
						{
							tempValue2 += (int)temp.value;
						}
					}
					tempValue = tempValue * (10000 + tempValue2) / 10000.0f;
				}
			}
			PersonAddEffect(tempCard.advAttr[i].type, tempValue, true);
		}

		// Advance gifts whose effect counts as a card effect are skipped here, and the rest are
		// added directly; gift IDs not found in the table are ignored.
		if (tempCard.cardAdvLevel > 0)
		{
			AdvAttrData tempData = null;
			for (int i = 0; i < tempCard.cardAdvLevel; ++i)
			{
				tempData = DataTableManager.Instance.GetAdvAttrDataTable(tempCard.gift[i]);
				if (tempData == null)
				{
					continue;
				}

				if (SubEffect.IsCardEffect((ENUM_EFFECTTYPE)tempData.effect))
				{
					continue;
				}
				PersonAddEffect((ENUM_EFFECTTYPE)tempData.effect, tempData.value, true);
			}
		}
	}
}
