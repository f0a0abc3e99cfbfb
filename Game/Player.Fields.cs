/*
 * Player's data: the save snapshot (PLAYERSAVEINFO), the per-role local info, the runtime bags and
 * the values the other pieces read. Currencies, level and progress read and write the snapshot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Messages;

public partial class Player : SGPerson
{
	public static Player instance;
	public static Player Instance { get { return instance; } }

	/// <summary>
	/// Most properties below read and write fields of this object directly. Assigning a different
	/// PlayerSaveInfo, as the lineup view does for a separate Player, changes everything they
	/// return at once.
	/// </summary>
	public PlayerSaveInfo PLAYERSAVEINFO = new PlayerSaveInfo();
	public PlayerLocalInfo PLAYERLOCALINFO = new PlayerLocalInfo();
	public PlayerEntryInfo playerentryinfo = new PlayerEntryInfo();
	public PlayerEntryInfo PLAYERENTRYINFO { get { return playerentryinfo; } }
	public PlayerPanelTempInfo PPTL = new PlayerPanelTempInfo();

	/// <summary>
	/// Keep the length at 11. The set star, enhance and refine calculations scan only indexes 0 to
	/// 5 and return 0 as soon as any of those slots is empty.
	/// </summary>
	public BaseItem[] EquipItems = new BaseItem[11];		//0-5 装备 6-9 卡牌 10 时装
	public List<BaseItem> Items = new List<BaseItem>();
	public List<BaseItem> CardBagItems = new List<BaseItem>();
	public List<BaseItem> TempItems = new List<BaseItem>();
	public List<int> FashionActiveList = new List<int>();
	public List<FriendSaveInfo> FriendList = new List<FriendSaveInfo>();
	public List<FriendRequestSaveInfo> FriendRequestList = new List<FriendRequestSaveInfo>();
	public List<FriendNoticeInfo> FriendNoticeList = new List<FriendNoticeInfo>();
	public List<BeginningDaysInfo> BeginningAwardInfo = new List<BeginningDaysInfo>();
	/// <summary>
	/// Both award lists are returned as the snapshot's own List objects, so adding to them changes
	/// the save data. They follow PLAYERSAVEINFO if it is replaced.
	/// </summary>
	public List<int> ChapterAwardInfo { get { return PLAYERSAVEINFO.chapterAwards; } }
	public List<int> SceneAwardInfo { get { return PLAYERSAVEINFO.sceneAwards; } }
	public List<DailyAwardInfo> DailyAwardList = new List<DailyAwardInfo>();
	public List<BossHuntingData> levelAwardList;
	public List<BossHuntingData> pointAwardList;
	public string[] skillPrefabName = new string[4];
	public Dictionary<int, PlayerShapeInfo> zhuJueShape0 = new Dictionary<int, PlayerShapeInfo>();
	public Dictionary<int, PlayerShapeInfo> zhuJueShape1 = new Dictionary<int, PlayerShapeInfo>();
	private string[] behavior = { "singlepay", "totalPay", "jjc", "pvp", "jyFB", "friendpk", "plundercity", "mainFB", "chaotingBounty", "lkkitousenreset", "lkkitousen", "login", "YunyouReset", "rollmoneytree" };

	public string userID;
	public string userName;
	public string roleName;
	public bool isGuest;
	public bool IsLoaded;
	public bool isInitSaveInfo;
	public long battleScore;
	public int equipAppendLv;
	public int intensifyAppendeLv;
	public int refineAppendeLv;
	public GuideStep LastPlayerGuide;
	public int LastSceneID;
	public int LastCampaignSceneID;
	public int LastLkkBossID;
	public int BountyTask = -1;
	public int bountyFinishIndex;
	public int bountyStarIndex;
	public int CampaignProcessIndex;
	public int SceneProgressIndex;
	public int SceneStartIndex;
	public int JJcRankingIndex;
	public int JjcRank;
	/// <summary>
	/// These two counts live in the snapshot, unlike FriendPKCount and BuyFriendPK below, which are
	/// plain fields on Player.
	/// </summary>
	public int JjcCount { get { return PLAYERSAVEINFO.jjcCount; } set { PLAYERSAVEINFO.jjcCount = value; } }
	public int JjcBuyCount { get { return PLAYERSAVEINFO.jjcBuyCount; } set { PLAYERSAVEINFO.jjcBuyCount = value; } }
	public int FriendPKCount;
	public int BuyFriendPK;
	public int DailyShakeNum;
	public int VipGift { get { return PLAYERSAVEINFO.vipgift; } set { PLAYERSAVEINFO.vipgift = value; } }
	public bool HaveFriendNotice;
	public bool gmShowID;
	public bool gmSkillNoCD;
	public bool isPlayChapterLockEffect;
	public bool isPlaySceneLockEffect;
	public bool isTrebleCharge;
	public bool isOpenDGP;
	public bool openStarRatePanel;
	public bool isHaveTreasureShopPanel;
	public bool isHaveDiscountShopPanel;
	public bool isHaveLoopSignPanel;
	/// <summary>
	/// These are read-only views of the isHave flags above, so code outside this class can still
	/// change the flags through the public fields.
	/// </summary>
	public bool HaveTreasureShopPanel { get { return isHaveTreasureShopPanel; } }
	public bool HaveDiscountShopPanel { get { return isHaveDiscountShopPanel; } }
	public bool HaveLoopSignPanel { get { return isHaveLoopSignPanel; } }
	public int myJiFen;
	public int myRank;
	public int teamKillNum;
	public int beginningAwardTime;
	public int beginningAwardMax;
	public long energyUsedTicks;
	public long bountyUsdTicks;
	public long siegeUsdTicks;
	public long siegePlunderTicks;
	public float siegeBeginTime;
	public DateTime tempStartTime = new DateTime(1970, 1, 1);
	public DateTime rateStartTime;
	public DateTime startDGPTime;
	public TimeSpan freeCDTime;
	public int surprisemazeaward;
	public long surprisemazeend;
	public int surpriseMazeStartTime = -1;
	public int surpriseMazeEndTime = -1;
	public int surpriseMazeOpendateAfterDay;
	public int multiServerPurchaseStartTime;
	public int multiServerPurchaseEndTime;
	public int multiServerPurchaseStartDay;
	public int TalkerProL;
	public int TalkerProR;
	public string TalkerNameL;
	public string TalkerNameR;
	public int TalkerFashionL;
	public int TalkerFashionR;

	/// <summary>
	/// Name and LEVEL override SGPerson members and store their values in the snapshot. Anything
	/// that reads them through the base type therefore sees the saved values.
	/// </summary>
	public override string Name { get { return PLAYERSAVEINFO.name; } set { PLAYERSAVEINFO.name = value; } }
	public override int LEVEL { get { return PLAYERSAVEINFO.level; } set { PLAYERSAVEINFO.level = value; } }
	public string MongodbID { get { return PLAYERSAVEINFO.mongodbID; } }
	public int AdvLevel { get { return PLAYERSAVEINFO.advlevel; } set { PLAYERSAVEINFO.advlevel = value; } }
	public int EXP { get { return PLAYERSAVEINFO.exp; } set { PLAYERSAVEINFO.exp = value; } }
	/// <summary>
	/// These values have no setters. Changes go through methods such as SetMoney, SetEnergy,
	/// SetBountyCount and SetVIPLevel, which the reply handlers call.
	/// </summary>
	public int VipLevel { get { return PLAYERSAVEINFO.vipLevel; } }
	public int VipExp { get { return PLAYERSAVEINFO.vipExp; } }
	public int Energy { get { return PLAYERSAVEINFO.energy; } }
	public long BATTLESCROE { get { return PLAYERSAVEINFO.battleinfo.battle_point; } set { PLAYERSAVEINFO.battleinfo.battle_point = value; } }
	public int MONEY { get { return PLAYERSAVEINFO.money; } }
	public int GOLD { get { return PLAYERSAVEINFO.gold; } }
	public int SILVER { get { return PLAYERSAVEINFO.silvernote; } }
	public int JjcPoint { get { return PLAYERSAVEINFO.jjcMoney; } set { PLAYERSAVEINFO.jjcMoney = value; } }
	public int BountyMoney { get { return PLAYERSAVEINFO.bountyMoney; } }
	public int LuckyDrawPoint { get { return PLAYERSAVEINFO.luckydrawPoint; } set { PLAYERSAVEINFO.luckydrawPoint = value; } }
	public int LkkitousenPoint { get { return PLAYERSAVEINFO.lkkitousenPoint; } set { PLAYERSAVEINFO.lkkitousenPoint = value; } }
	public int ArmyPoint { get { return PLAYERSAVEINFO.armyPoint; } set { PLAYERSAVEINFO.armyPoint = value; } }
	public int KofPoint { get { return PLAYERSAVEINFO.kofPoint; } set { PLAYERSAVEINFO.kofPoint = value; } }
	public int GroupPruchaseCoupon { get { return PLAYERSAVEINFO.groupPruchaseCoupon; } }
	public int CITYSIEGGEMONEY { get { return PLAYERSAVEINFO.citySiegeMoney; } set { PLAYERSAVEINFO.citySiegeMoney = value; } }
	public int BountyCount { get { return PLAYERSAVEINFO.bountytokencount; } }
	public int CitySiegeToken { get { return PLAYERSAVEINFO.citySiegeTokenNum; } }
	public int CitySiegePlunder { get { return PLAYERSAVEINFO.citySiegePlunderNum; } }
	public int DailyLimitScore { get { return PLAYERSAVEINFO.dailyLimitScore; } set { PLAYERSAVEINFO.dailyLimitScore = value; } }
	public int DailyLimitVersion { get { return PLAYERSAVEINFO.dailyLimitVersion; } set { PLAYERSAVEINFO.dailyLimitVersion = value; } }
	public int MainProgerss { get { return PLAYERSAVEINFO.mainProgerss; } set { PLAYERSAVEINFO.mainProgerss = value; } }
	public int CampaignProgerss { get { return PLAYERSAVEINFO.campaignProgerss; } set { PLAYERSAVEINFO.campaignProgerss = value; } }
	public int CitySiegeProgerss { get { return PLAYERSAVEINFO.citySiegeProgerss; } set { PLAYERSAVEINFO.citySiegeProgerss = value; } }
	/// <summary>
	/// The enum is stored as its int value. A saved number with no matching GuideStep member still
	/// casts without error and comes back as that raw number.
	/// </summary>
	public GuideStep NewPlayerGuide { get { return (GuideStep)PLAYERSAVEINFO.newPlayerGuide; } set { PLAYERSAVEINFO.newPlayerGuide = (int)value; } }
	public LuckyDrawInfo GoldLuckyDraw { get { return PLAYERSAVEINFO.goldLuckyDraw; } }
	public LuckyDrawInfo JewelLuckyDraw { get { return PLAYERSAVEINFO.jewelLuckyDraw; } }

	void Awake()
	{
		instance = this;
	}

	//新手引导：已完成的引导步骤
	public bool SearchPlayerGuideInfo(GuideStep step)
	{
		// Looks up the step's int value in the saved list of finished steps. AddGuideStep depends
		// on this check to avoid sending the same step twice.
		return PLAYERSAVEINFO.guideinfo.Contains((int)step);
	}

	public void AddGuideStep(GuideStep step)
	{
		// Repeated calls for a finished step return here, so they send no message and add no
		// duplicate entry.
		if (SearchPlayerGuideInfo(step))
		{
			return;
		}
		// The step is recorded locally before the message is sent. Nothing in this method undoes
		// the entry if the server rejects it.
		PLAYERSAVEINFO.guideinfo.Add((int)step);
		AddGuideInfoMsg msg = new AddGuideInfoMsg();
		msg.guideID = (int)step;
		NetworkManager.Instance.addGuidInfo.SendMessage(msg);
	}

	//军团申请列表
	public void AddArmyApplist(string armyID)
	{
		// There is no duplicate check, so adding the same army id twice leaves two entries.
		// SearchPlayerArmyApplist answers true in either case.
		PLAYERSAVEINFO.armyinfo.applist.Add(armyID);
	}

	public bool SearchPlayerArmyApplist(string armyID)
	{
		return PLAYERSAVEINFO.armyinfo.applist.Contains(armyID);
	}

	public void AddFriendNotice(FriendNoticeInfo info)
	{
		// The flag is set on every add. Nothing in this file clears it.
		FriendNoticeList.Add(info);
		HaveFriendNotice = true;
	}

	#region 开服活动
	//开服第几天可领奖(从1开始)
	public int GetBeginningAwardDay()
	{
		// beginningAwardTime is written only by an ok reply to SendRequestBeginningTimeMsg. Until
		// then it keeps its default of 0.
		return beginningAwardTime;
	}

	//领奖截止时间：最后一天结束
	public DateTime GetBeginningAwardLimit()
	{
		// The result is midnight at the start of the day after the last award day. With max 7 on
		// day 3, today's date plus 5 days is the moment day 7 ends.
		return ServersTimeManage.Instance.GetCurServersTime().Date.AddDays(beginningAwardMax - GetBeginningAwardDay() + 1);
	}

	//活动截止时间：领奖截止前一天
	public DateTime GetBeginningActiveLimit()
	{
		// One day earlier than the award limit. In the same example, that is the moment day 6
		// ends.
		return GetBeginningAwardLimit().AddDays(-1);
	}

	public BeginningDaysInfo GetBeginningDaysInfo(int day)
	{
		// Returns null when no entry for that day exists. HaveFinishAward treats a null entry as
		// nothing to claim.
		return BeginningAwardInfo.Find(x => x.day == day);
	}

	public void SetBeginningDaysInfo(BeginningDaysInfo info)
	{
		// Removing before adding keeps at most one entry per day. The replaced entry moves to the
		// end of the list.
		BeginningAwardInfo.RemoveAll(x => x.day == info.day);
		BeginningAwardInfo.Add(info);
	}

	public bool HaveGetBeginningAward(int groupID)
	{
		return FindDailyLimitContent("beginningAward", groupID);
	}

	//某天的奖励中有已达成未领取的
	public bool IsFinishAward(BeginningDaysInfo day0Info, BeginningDaysInfo daysInfo, BeginningAwardData data)
	{
		// All eight group ids are checked in order. An id with no row in the group table is
		// skipped.
		int[] groups = { data.award1, data.award2, data.award3, data.award4, data.award5, data.award6, data.award7, data.award8 };
		foreach (int id in groups)
		{
			BeginningAwardGroup group = DataTableManager.Instance.GetBeginningAwardGroup(id);
			if (group != null && !HaveGetBeginningAward(id) && IsFinishAwardGroup(day0Info, daysInfo, group))
			{
				return true;
			}
		}
		return false;
	}

	bool IsFinishAwardGroup(BeginningDaysInfo day0Info, BeginningDaysInfo daysInfo, BeginningAwardGroup group)
	{
		switch (group.awardType)
		{
		// Type 1 reads that day's own entry. Every other type compares the running totals in the
		// day 0 entry.
		case 1: return daysInfo.online > 0;
		case 2: return day0Info.chargeMoney >= group.awardLimit;
		case 3: return day0Info.passScene >= group.awardLimit;
		case 4: return day0Info.playerLevel >= group.awardLimit;
		case 5: return day0Info.equipLevel >= group.awardLimit;
		case 6: return day0Info.passLkk >= group.awardLimit;
		case 7: return day0Info.equipAdvLevel >= group.awardLimit;
		case 8: return day0Info.equipAdvMax >= group.awardLimit;
		// A lower rank is better and 0 means unranked. With a limit of 100, rank 50 passes, while
		// rank 0 and rank 150 fail.
		case 9: return day0Info.jjcRank > 0 && day0Info.jjcRank <= group.awardLimit;
		case 10: return day0Info.shopRefresh >= group.awardLimit;
		case 11: return day0Info.passCampaign >= group.awardLimit;
		case 12: return day0Info.playerBP >= group.awardLimit;
		default: return false;
		}
	}

	public bool HaveFinishAward()
	{
		// Day 0 holds the running totals that most award types compare against. Without that entry
		// no day can count as finished.
		BeginningDaysInfo day0Info = GetBeginningDaysInfo(0);
		if (day0Info == null)
		{
			return false;
		}
		// The loop runs from day 1 up to the smaller of the current day and the max. On day 9 with
		// max 7, only days 1 to 7 are checked.
		for (int day = 1; day <= GetBeginningAwardDay() && day <= beginningAwardMax; day++)
		{
			BeginningDaysInfo daysInfo = GetBeginningDaysInfo(day);
			BeginningAwardData data = DataTableManager.Instance.GetBeginningAwardData(day);
			if (daysInfo != null && data != null && IsFinishAward(day0Info, daysInfo, data))
			{
				return true;
			}
		}
		return false;
	}
	#endregion

	#region 福利活动
	public bool IsBuyGoldSingleAwardStart()
	{
		// -1 means not started. Any other value counts as started, including 0.
		return PPTL.bGSAwardStartDate != -1;
	}

	public bool IsBuyGoldAccumulateAwardStart()
	{
		return PPTL.bGAAwardStartDate != -1;
	}

	public bool IsCostGoldDailyAwardStart()
	{
		return PPTL.cGDAwardStartDate != -1;
	}

	public bool IsCostGoldAccumulateAwardStart()
	{
		return PPTL.cGAAwardStartDate != -1;
	}

	//今日行为奖励有已完成未领取的
	public bool IsHaveDailyAward()
	{
		DateTime curSerTime = ServersTimeManage.Instance.GetCurServersTime();
		// DayOfWeek casts to 0 for Sunday through 6 for Saturday, so the table's week values must
		// use the same numbering.
		foreach (DailyBehaviourAwardData data in DataTableManager.Instance.GetDailyBehaviorAwardDatabyWeek((int)curSerTime.DayOfWeek))
		{
			// An id already in DailyAwardList counts as claimed. Otherwise the award is ready once
			// today's count for its behaviour name reaches finishnum.
			if (!DailyAwardList.Exists(x => x.id == data.id) && GetdailyLimitTimes(data.behaviourName) >= data.finishnum)
			{
				return true;
			}
		}
		return false;
	}

	//今日还没打开过每日行为面板
	public bool IsNewDailyBehaviorActive()
	{
		DateTime curSerTime = ServersTimeManage.Instance.GetCurServersTime();
		// The server date is packed as year*10000 + month*100 + day, and lastDailyActiveTime has
		// to be stored in that same form. Any difference, whether earlier or later, counts as a
		// new day.
		return PLAYERLOCALINFO.lastDailyActiveTime != curSerTime.Year * 10000 + curSerTime.Month * 100 + curSerTime.Day;
	}

	//开服基金可购买
	public bool IsHaveNewFoud()
	{
		// Both thresholds come from config. Nothing here checks whether the fund was already
		// bought.
		return VipLevel >= GameConfigManager.gameConfig.newserver_fund_need_viplevel && GOLD >= GameConfigManager.gameConfig.newserver_fund_cost_num;
	}
	#endregion

	//人物进阶返回: 扣除进阶石(30003)与金钱, 显示进阶结果; 未满足条件时提示与 PlayerAdvLevel() 相同
	void OnPlayerAdvLevelReply(PlayerAdvLevelMsgReply reply)
	{
		// next is looked up before AdvLevel changes, so it describes the level being attempted. If
		// no row exists, as at the top level, the failure branches show no notice.
		PlayerAdvLevel next = DataTableManager.Instance.GetPlayerAdvLevel(AdvLevel + 1);
		if (reply.result == "ok")
		{
			// The stone count comes from the row for the level the server reports as reached. The
			// order is: deduct stones, then set money, then set the level, then show the result.
			UsedItemByExcelID(30003, DataTableManager.Instance.GetPlayerAdvLevel(reply.advlevel).stuffNum);
			SetMoney(reply.money);
			AdvLevel = reply.advlevel;
			StartCoroutine(ShowAdvLevelUp());
		}
		else if (reply.result == "limitlevel" && next != null)
		{
			NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80111), next.levelLimit), 0);
		}
		else if (reply.result == "nomoney" && next != null)
		{
			NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80112), next.money), 0);
		}
		else if (reply.result == "nostuff" && next != null)
		{
			NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80113), next.stuffNum), 0);
		}
	}

	// 进阶结果窗口: 其 Start 才设置 Instance (并隐藏自己), 故加载后等到它在再显示
	System.Collections.IEnumerator ShowAdvLevelUp()
	{
		if (PlayerShowAdvLevelUpPanel.Instance == null && PanelManage.Instance != null)
			yield return StartCoroutine(PanelManage.Instance.AysnShowMyCreateWindow("PlayerShowAdvLevelUpPanel"));
		// The check repeats once per frame. If PanelManage.Instance was null, the load was
		// skipped, so the wait ends only when the panel appears by some other route.
		while (PlayerShowAdvLevelUpPanel.Instance == null)
			yield return null;
		PlayerShowAdvLevelUpPanel.Instance.Show();
	}
}
