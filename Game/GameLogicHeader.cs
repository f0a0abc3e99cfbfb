/*
 * Declares the shared vocabulary of enums, two small interfaces and two structs that name game
 * logic modes, UI panels, item categories, tutorial steps, Unity layers, ranking tabs and network
 * error codes. Nothing here holds state or runs code; everything carries meaning through its
 * integer value. Several enums mix implicit numbering with explicit values, aliases and BEGIN/END
 * markers, so one integer can have more than one name. In any implicitly numbered run, inserting a
 * member renumbers every member after it.
 */
using UnityEngine;


public enum LOGICMODE
{
    /// <summary>
    /// Sits below Capital at 0, so the real modes run from 0 (Capital) up to 17 (VieWeapon).
    /// </summary>
    Invalid = -1,//无效值

    Capital = 0,
    Battle,
    PK,
    Siege,
    Login,

    Campaign,//战役
    OneVSThousand,
    GrabGrain,//抢粮

    Guide,//引导
	
	FriendPK,//友谊切磋
	
	BossHunting,//逃财神
    DailyScene, //刷日常(多人战役场景)
	
	ArmyWarScene,//军团战
	
	CrossPKScene,	//跨服PK
	
	OneChallenge,	//一骑讨
	
	BossComeOn,		//BOSS来啦
	
	CrossRank,		//跨服排行榜
	
	VieWeapon,       //论剑
}

public enum PANELTYPE
{
	/// <summary>
	/// MAIN through CostGoldDailyAwardPanel and CostGoldAccumulateAwardPanel are numbered
	/// implicitly from 0, so adding a panel in the middle renumbers every later one. That run stays
	/// well below ArmyBegin.
	/// </summary>
	MAIN = 0,
    ScenePanel,
    PLAYER,
    CARD,
    CARDINFO,
    SHOP,
    BAG,
    PlayerAdvInfoPanel,
    Setting,
    EquipCompose,
    LuckyDraw,
    LuckyDrawResult,
    LuckyDrawExchange,
    Arena,
    ArenaExchange,
    ACTIVITY,
    SIEGE,
    ROBBERY,
    SISEGEEXCHAGE,
    VIPPanel,
    EMAILPANEL,
    PayPanel,
    TaskPanel,
    AuctionPanel,
    CampaiginPanel,
    BountyTaskPanel,//悬赏榜
    AnyExchangePanel, //兑换界面
    QuickPassScenePanel, //横版战役过图界面
    BoonActivePanel,
    ShakeMoneyPanel,//摇钱罐
    EatToAddEnergy,
    WanderShopPanel,
    MyAuctionPanel,
    FirstRechargePanel,//首充
    UnparalleledLvbuPanel,//无双吕布
    ExchangeAwardPanel,//限时兑换
    MonthcardWelfarePanel,
    TreasureShopPanel,//藏宝阁
    SignInPanel, //签到
    OneVSThousandPanel,//万人突击
    RankingListMainPanel,//排行榜面板
    GrabGrainPanel, //抢粮活动
    GrabGrainRevengePanel,//被抢粮面板
    VipWelfarePanel,// vip 福利
    DiscountShopPanel, //  特惠购
    BeginningAwardPanel, //新服限购7日活动
    FriendPanel,//好友面板
    BossHuntingPanel,//逃财神活动 
    FashionEquipPanel, //时装
    LuckyTurnTablePanel,//幸运转盘面板,
    LoopSignPanel,//连续登录
    DestinyPanel,//天命面板
    DailyTaskPanel,//日常任务面板
    OterhSiege,
    BuyGoldSingleAwardPanel,	// 充值单笔返利面板
    BuyGoldAccumulateAwardPanel,	// 充值累计返利面板
	CrossPKPanel,	//跨服PK
	CrossPKExchangePanel,	//跨服PK兑换面板
	CrossPKSearchPanel,	//查看对方阵容
	CardAppreciatePanel,
	HelpGuidePanel, // 游戏新手帮助界面
	BattlePointRacePanel,//积分赛
	BeginThirtyPanel,//14天登陆活动
	SurpriseOfMazePanel,//迷宫惊喜活动
	MultiServerPurchasePanel,//多服团购
	TitlePanel,//称号面板
	RedBagPanel, //红包
	HolidayWelfare, //假期活动
	HolidayActivePanel, //假期活动面板
	OneChallengePanel, //一骑讨面板
	CrossRankPanel,	//跨服排行榜
	GodWeaponPanel,	// 神兵面板
	ActiveGodWeaponPanel,//神兵激活面板
	VieweaponPanel,	// 论剑面板
	VieWeaponShopPanel,	// 论剑商城面板
	CostGoldDailyAwardPanel,//本日消费
	CostGoldAccumulateAwardPanel,//累计消费
	
	
	//下面都是军团模块
	ArmyBegin = 1000,    //军团面板开始

    JoinTeamPanel = 1001,
    ArmyMemberManagePanel = 1002,
    ArmyMainPanel = 1003,
    ArmyShopPanel = 1004,
    ArmyHeavenPanel = 1005,  //军团副本
    ArmyWarPanel = 1006,     //军团战
    ArmyEnd = 1007,   //军团比赛结束
    //军团到此结束
    OTHER = 1008,
    /// <summary>
    /// Aliases: Main equals MAIN (0), TeamMain equals ArmyBegin (1000) and TeamMainEquipment equals
    /// ArmyEnd (1007). Each alias compares equal to its target, and a switch cannot have case
    /// labels for both names.
    /// </summary>
    Main = MAIN,
    TeamMain = ArmyBegin,
    TeamMainEquipment = ArmyEnd,
}

public enum ObjectType
{
    Player,
    Monster,
    Boss,
    /// <summary>
    /// Jumps to 10, so 3 to 9 have no name. RobotOtherPlayer follows at 11.
    /// </summary>
    RobotPlayer = 10,
    RobotOtherPlayer,
}

// 类型												层级
//===========================================================
//用户界面类型:									    LAYER_0
//战役界面(包含战场的背景图):							LAYER_0
//战场模型:                                          LAYER_1【LAYER_0】
//战场模型特效对象										LAYER_1【LAYER_0】
//普通界面（如邮件界面背景图等）						LAYER_2【LAYER_0】
//加载界面的背景图										LAYER_2


[System.Flags]
public enum WINDOW_LAYER
{
    /// <summary>
    /// With Flags, LAYER_1 | LAYER_2 gives 3, the same value as LAYER_MAX. LAYER_0 is 0, so it adds
    /// no bit when combined with other layers.
    /// </summary>
    LAYER_0 = 0,
    LAYER_1 = 1,
    LAYER_2 = 2,
    LAYER_MAX = 3
};


public enum SYSSWITCHER
{
    SETTINGPANEL,  //设置面板
    BAGPANEL,  //背包面板
    TASKPANEL, //任务面板
    BOONACTIVEPANEL,//福利面板

    LUCKYDRAWPANEL,//抽卡面板
    SCENEPANEL, //4.1战役
    CAMPAIGNPANEL,//4.2群魔乱舞
    AUCTIONPANEL, //4.7宝物拍卖
    NEWEQUIPPANEL, //4.3装备强化面板 
    CARDPANEL, //卡牌分解面板
    EQUIPCOMPOSEPANEL,//装备合成面板
    ACTIVITYPANEL,// 活动面板
    ARENAPANEL, //竞技场面板
    ONEVSTHOUSANDPANEL,//万人突击
    SIEGEPANEL,//攻城掠地面板
    BOUNTYTASKPANEL,//悬赏榜
    GRABGRAINPANEL,//抢粮活动
    FRIENDPANEL,//好友面板
    EMAILPANEL,//邮件面板
    RANKINGLISTMAINPANEL, //排行榜面板
    CREATEPLATER,
    REGISTERID,
    ARMYPANEL,	//军团面板
    AUTOFIGHT,	//自动战斗
	FRIENDHHELP,//好友助战接口
	BGSAWARD,//首部充值返利
	BGAAWARD,//累计充值返利
	/// <summary>
	/// Pinned to 28, while the implicit run before it ends with BGAAWARD at 26, so 27 has no name.
	/// The members after it continue from 29 (CROSSPKPANEL) to 41 (CGAAWARD).
	/// </summary>
	DAILYBEHAVIOR = 28,
	CROSSPKPANEL,		//跨服PK
	BEGIN14,			// 14天登陆有惊喜
	IOSBUILD,			//ios分包关联sdk内更多游戏和购买月卡
	SurpriseOfMazePanel,//迷宫惊喜活动
	BEGINTHIRTYPANEL,//14天登陆入口开关
	MultiServerPurchase,//多服团购开关
	ArenaQuickPass,	//竞技场快速通关
	EquipAddStarPanel, //装备加星面板
	CrossRankPanel,		//跨服排行榜
	GodWeaponPanel,		//神兵面板
	VieWeaponPanel,		//论剑
	CGDAWARD,	//消费钻石日返利
	CGAAWARD,	//消费钻石累计返利
}

public enum ObjectLayer
{
    /// <summary>
    /// Default, TransparentFx, Water and UI use the indices of Unity's built-in layers 0, 1, 4 and
    /// 5. Player through DropItem use 8 to 12, the range Unity leaves for user layers. The matching
    /// mask bit is 1 &lt;&lt; value, so Enemy (9) gives 512.
    /// </summary>
    Default = 0,
    TransparentFx = 1,
    Water = 4,
    UI = 5,
    Player = 8,
    Enemy = 9,
    Building = 10,
    ConnectUI = 11,
    DropItem = 12,
}

public enum GuideStep
{
    /// <summary>
    /// Steps come in pairs, an odd start and the following even end; Step_Begin and Step_EquipCard1
    /// are both 1.
    /// </summary>
    Step_Begin = 1,
    Step_EquipCard1 = 1,
    Step_EquipCard1End = 2,

    Step_JoinBattle1 = 3,
    Step_JoinBattle1End = 4,

    Step_CardSkill = 5,
    Step_CardSkillEnd = 6,

    Step_EquipCard2 = 7,
    Step_EquipCard2End = 8,

    Step_JoinBattle2 = 9,
    Step_JoinBattle2End = 10,

    Step_EquipCard3 = 11,
    Step_EquipCard3End = 12,

    Step_JoinBattle3 = 13,
    Step_JoinBattle3End = 14,

    Step_ChangeWeapon = 15,
    Step_ChangeWeaponEnd = 16,

    Step_TreasureBox = 17,
    Step_TreasureBoxEnd = 18,

    Step_EquipWeapon = 19,
    Step_EquipWeaponEnd = 20,

    Step_Intensify = 21,
    Step_IntensifyEnd = 22,

    Step_LuckyDraw1 = 23,
    Step_LuckyDraw1End = 24,

    Step_LuckyDraw2 = 25,
    Step_LuckyDraw2End = 26,

    /// <summary>
    /// Jumps from 26 to 29, so 27 and 28 have no name.
    /// </summary>
    Step_UseExpBook = 29,
    Step_UseExpBookEnd = 30,

    Step_Compose = 31,
    Step_ComposeEnd = 32,

    /// <summary>
    /// Shares the value 32 with Step_ComposeEnd, so the two names compare equal.
    /// </summary>
    Step_AllButton = 32,

    /// <summary>
    /// Steps from 100 up run one apart, with Step_End at 114 after Step_Army at 113.
    /// </summary>
    Step_Arena = 100,
    Step_Thousand = 101,
    Step_Siege = 102,
	Step_Friend = 103,
	Step_Bounty = 104,
	Step_RankingList = 105,
	Step_Auction = 106,
	Step_Campaign = 107,
    
    Step_CardAwake = 108,
    Step_CardFeed = 109,
    Step_CardAddLevel = 110,
    Step_Destiny = 111,
	
	Step_LKKFreeRefresh = 112,
	Step_Army = 113,
    Step_End = 114,
    /// <summary>
    /// Alias for Step_Campaign, so it holds 107.
    /// </summary>
    Step_Defend3 = Step_Campaign,
}

public enum ITEMTYPE
{
    NONE = -1,
    	
    /// <summary>
    /// Equipment slots use 0 to 5 and CARD is 9; 6 to 8 have no name.
    /// </summary>
    WEAPON = 0,		//武器
    
    HELMET = 1,	//头盔
    
    ARMOR = 2,		//铠甲
    
    SHOSE = 3,		//鞋
    
    JEWELRY = 4,	//饰品
    
    TALISMAN = 5,	//兵符
    
    CARD = 9,		//卡牌
    //**********************************************
    SPECIALITEMBEGIN = 10,
    NORMAL = 10,	//普通道具
    MEDIC = 13,	//药方
    SELECTITEM = 14,	//礼包
    SPECIALITEMEND = 29,
    //**********************************************
    STUFFITEMBEGIN = 30,
    NORMALITEM = 30,	//普通材料
    EQUIPSCRAP = 31,	//碎片
    RECIPE = 33,	//图纸
    STONE = 34,	//灵魂石
    USERITEM = 35,
    STUFFITEMEND = 36,
    //**********************************************
    //交易栏
    DEAL_BEGIN = 50,
    DEAL_WEAPON = 50,	//武器
    DEAL_HELMET = 51,	//头盔
    DEAL_ARMOR = 52,	//铠甲
    DEAL_SHOSE = 53,	//鞋
    DEAL_JEWELRY = 54,	//饰品
    DEAL_TALISMAN = 55,	//兵符
    DEAL_CARD = 56,	//卡牌
	DEAL_STUFF = 57,	//材料//虎符
    DEAL_CARDSCRAP = 58,    //碎片    
    DEAL_END = 59,

    //卡牌碎片
    CARDSCRAP = 100,
	
	FASHIONEQUIP = 101,	//时装
	//区间
	WEAPONHAT = WEAPON,
	RING = TALISMAN,
	ITEMBEGIN = SPECIALITEMBEGIN,
	ITEMEND = SPECIALITEMEND,
	ITEMEXTENDSTART = CARDSCRAP,
	ITEMEXTENDEND = CARDSCRAP,
	CARDEXCLUSIVE = 15,
	BATTLECHEST = 28,
	STOREBEGIN = SELECTITEM,
	STOREEND = SELECTITEM,
	STUFFSOULBEGIN = STUFFITEMBEGIN,
	STUFFBASEEND = STUFFITEMEND,
	EXPSTAGE = NORMALITEM,
	LUCKYPOINT = USERITEM,
	ITEMTRADEBEGIN = DEAL_BEGIN,
	ITEMTRADEEND = DEAL_END,
	DEAL_CARDBAG = DEAL_BEGIN,
	DEAL_WOMANDEBRIS = DEAL_END,
	DEAL_BOOK = DEAL_END,
	//显示出售底框的材料
	SCRAPBEGIN = STUFFITEMBEGIN,
	SCRAPEND = STUFFITEMEND,
	SALE_SCRAP = STUFFITEMBEGIN,
	SALE_EQUIP = STUFFITEMEND,
	STUTS_CONCUBINE = STUFFITEMBEGIN,
	SALE_AVATAR = STUFFITEMEND,
	SHARDS_INIT = STUFFITEMBEGIN,
	SHARDS_RESERVED1 = STUFFITEMEND,
	MATERIAL_INVALID = STUFFITEMBEGIN,
	MATERIAL_TOURNAMENT_GODNOTE = STUFFITEMEND,
	FOODSCRAP = STUFFITEMBEGIN,
	GODMATERIAL = STUFFITEMEND,
	EMBLEM = STUFFITEMBEGIN,
	TREASURE_TREEGAME = STUFFITEMEND,
	SBOX = STUFFITEMBEGIN,
	RBOX = STUFFITEMEND,
	GOD_WEAPON = STUFFITEMBEGIN,
	INSIDE_DAN = STUFFITEMEND,
}


public enum LoadResType
{
    Type_UI = 0,
    Type_Icon,
    Type_Scene,
    Type_StaticObj,
    Type_DynamicObj,
    Type_Trigger,
    Type_SceneMaps
}

public enum LoadResState
{
    State_NoExist = 0,
    State_Error,
    State_Exist,
    State_Loading,
}

public enum ENUM_WEAPONTYPE
{
    INVALID = -1,
    SHUANGDAO = 0,
    GONGJIAN,
    FUZI,
    KONGSHOU,
    /// <summary>
    /// Explicit 4 matches what implicit numbering after KONGSHOU (3) would give, and the skill
    /// weapons run on to 10.
    /// </summary>
    SkillWeapon0=4,
	SkillWeapon1=5,
	SkillWeapon2=6,
	SkillWeapon3=7,
	SkillWeapon4=8,
	SkillWeapon5=9,
	SkillWeapon6=10,
}

public enum FIGHTTYPE
{
    MainScene_Common = 0,   //普通怪物
    MainScene_Protect,     //护主战
    MainScene_Escort,      //押镖战
    CamScene,
    LLKScene,   //连连看场景
    PVPScene,   //多人场景
	/// <summary>
	/// Alias for MainScene_Common, value 0.
	/// </summary>
	MainScene = MainScene_Common,
}

public enum SceneResult
{
    None = 0,
    Victory,
    Fail,
}

public enum NEWRANKINGTYPE
{
	NullPanel = -1,
	LuckyTurntable,
	/// <summary>
	/// Equals 1, the number of real entries before it.
	/// </summary>
	PanelNum,
}

public enum MAINRANKINGTYPE
{
	Null = -1,
	LevelRanking,//等级榜
	BattleRanking,//战力榜
	/// <summary>
	/// Equals 2, the count of LevelRanking and BattleRanking.
	/// </summary>
	PanelNum,
}

public enum RANKANDAWARDTYPE
{
   SOMRank,  //时光秘宝排行榜
   SOMSuperRank,//时光宴会超级排行榜
   SOMRankAward,//时光宴会排行奖励
   SOMSuperRankAward,//时光宴会超级排行奖励
   SOMPointAward,//时光宴会积分奖励
   SOMTimesAward,//时光宴会超级奖励
   
   LuckTurnRank,//转盘排行榜
   LuckTurnSuperRank,//超级转盘排行榜
   LuckTurnRankAward,//转盘排行奖励
   LuckTurnSuperRankAward,//超级转盘排行奖励
   
   CrossRankZSAward,		//跨服排行榜战神排名奖励
   CrossRankHJAward,		//跨服战力排行榜好汉排名奖励
   CrossRankBYAward,		//跨服排行榜伴婬排行奖励
   CrossRankQTAward,		//跨服排行榜全体排名奖励
   CrossRankXSAward,		//跨服排行榜寻事排名奖励
   
   CrossRankZS,		//战力排行榜战神等级排名
   CrossRankHJ,		//战力排行榜英雄战力排名
   CrossRankBY,		//战力排行榜伴婬挑战排名
   CrossRankQT,		//战力排行榜伯乐涨级排名
   CrossRankXS,		//战力排行榜寻事比例排名
   CrossActivityAward,  //跨服排行榜空闲时期可领取奖励

   /// <summary>
   /// Equals 21, the number of entries before it: six SOM, four LuckTurn, five cross-rank awards,
   /// five cross-rank lists and CrossActivityAward.
   /// </summary>
   PanelNum,
}
public enum RANKINGTYPE
{
	NullPanel = -1,
	FinishRanking,//通关排行榜
	StarRanking,//绝世战将榜
	AwardRule,
	GrabGrain,//抢粮榜
	GrabGrainAward,//抢粮奖励榜
	BossHuntRenownRanking,//逃财神声望榜
	BossHuntKillRanking,//逃财神积分榜
	BossHuntTeamRanking,//逃财神天下榜
	BossHuntAwardRanking,//逃财神奖励榜
	BossHuntedRenown,//被逃财神声望榜
	BossHuntedKill,//被逃财神积分榜
	TurnTableRanking,//幸运转盘排行榜
	SceneStartRanking,//过关斩将之闯关星数榜
	SceneProgressRanking,//过关斩将之闯关进度榜
	CampaignRanking,//群魔乱舞排行榜
	OneVsThousandRanking,//万人突关活动排行榜
	JJcRanking,//竞技场排行榜
	CrossPKRanking,		//跨服排行榜
	CrossPKAwardRanking, //跨服排行榜奖励
    
    /// <summary>
    /// Equals 19, the count of entries from FinishRanking to CrossPKAwardRanking.
    /// </summary>
    PanelNum,
	/// <summary>
	/// Declared after PanelNum, so it takes 20 and is not counted in PanelNum.
	/// </summary>
	BountyRanking,
}

public enum GETWAYTYPE
{
    NullPanel = -1,
    Battle,
    Jjc,
    BountyTask,
    WanderShop,
    Siege,
    Friend,
    Promote,
    Legion,
    LuckyTurnTable,
    OneVSThousand,
    LuckyDraw,
    Campaign,
    CampaignBattle,
    CardDecompose,
    CrossPK,
    PointRace,
    ShakeMoney,
    Shop,
    DailyScene,
    BossHunting,
    GrabGrain,
    Scene,
    VipWelfare,
    OneChallenge,
    /// <summary>
    /// Equals 24, the count of entries from Battle to OneChallenge.
    /// </summary>
    PanelNum,
}

public enum HelpGuideType
{
    NullPanel = -1,
    FightRule,
    MakeTeam,
    GetCard,
    GetEuip,
    LevelUp,
    GetMoney,
    Getjinjie,
    GetAwake,
    GetPoint,
}

public enum TOPSTAT
{
    Main,
    Equip,
    Scene,
    Luckydraw,
    Other,
	World,
}


public enum PKSceneType
{
    Arena,
    Friend,
    BossHunting,
	CrossPK,		//跨服PK
	CrossRank,		//跨服排行榜
	VieWeapon,   //论剑
	PK,
}

public enum ENUM_SCENE_DROP
{
    baozi,//馒头
    jitui,//鸡腿
    kaorou,//烤肉
    dabaozi,//大包子
    ruzu,//乳猪
    dalongxia,//大龙虾
    jiu,//酒
    test,
    test1,
    test2,
    test3,
    test4,
    test5,
    test6,
}

public enum ENUM_FAKE_ITEM
{
    /// <summary>
    /// Only item is zero; each other kind of currency or point takes its own negative value from -1
    /// down to -13.
    /// </summary>
    item = 0,
    money = -1,
    gold = -2,
    jjcpoint = -3,
    bountymoney = -4,
    silvernote = -5,//钱票
    dailyScore = -6,//斩将令
    bountyItem = -7,//悬赏令
    siegeItem = -8,//筹码
    luckydrawPoint = -9,//抽卡粉末
    exp = -10,
    lkkitousenPoint = -11,//'英雄0卡积分'
    armyPoint = -12,//'军团积分'
	groupPruchaseCoupon = -13,// 团购代金券
}

public enum HELPFRIENDTYPE
{
	Null = -1,
	FriendCity = 0,
	/// <summary>
	/// Equals 1, the count of entries before it.
	/// </summary>
	PanelNum
}

public enum SIGNINAWARDTYPE
{
   CanNotGet, //不能领取
    CanGet,	//可领取
    Got,	//已领取
}

public enum HOLIDAYACTIVETYPE
{
   /// <summary>
   /// HolidayBegin (0) and HolidayEnd (4) bracket the three real types 1 to 3, and PanelNum is 5,
   /// counting the markers too.
   /// </summary>
   HolidayBegin,
    HolidayWelfare,// 假日活动(福利)
    HolidayTask,//假日活动(任务)
    HolidayDisCount,//假日活动(折扣)
    HolidayEnd,     
    PanelNum,
}

public enum EquipTipsType
{
    equipAppendTips,
    fashionEquip,
	equipmentEquip,
}

public enum ENUM_PROFESSION
{
    Pro_Pro0 = 0,
    Pro_Pro1,
}

public enum ExchangePanel
{
	Bounty,
	OneVSThousand,
	JJCRank,
}

public enum EventTriggerCondition
{
    unconditionally = 0,
    waitForEventtriggersStop = 1,
    killAllEnemy=2,
    killEspecilEnemy = 3,
    especilFriendDead = 4,
    killAllEnemyOrWaitTime = 5,
}

public enum InputType
{
    Input_None = 0,
    Input_SingleTap,
    Input_DoubleTap,
    Input_LongTap,
    Input_Swipe,
}

public enum SGAnchorType
{
    None = 0,
    Unified,
    Advanced,
}

/// <summary>
/// One required method, Init, with no arguments or return value.
/// </summary>
public interface Inetwork
{
    void Init();
}

/// <summary>
/// Internal, so only code in the same assembly can see it.
/// </summary>
internal interface IDestroy
{
    void OnDestroy();
}

namespace NativeDialogModes
{
    public enum eModes
    {
        WEBVIEW_DIALOG_MODE,
        FAST_APP_SWITCH_SHARE_DIALOG,
    }
}

namespace AnimationOrTween
{
    public enum Direction
    {
        /// <summary>
        /// Values are the signs -1, 0 and 1, with Toggle in the middle.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum DisableCondition
    {
        /// <summary>
        /// Uses the same -1, 0, 1 pattern as Direction.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay,
        IgnoreDisabledState,
    }

    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
}

internal enum OPPANELTYPE
{
    EQUIP,
    TALISMAN,
    CARD,
}

public enum NetError
{
    /// <summary>
    /// Each code is fixed explicitly, so reordering or adding members does not change existing
    /// values.
    /// </summary>
    NO_NET = 100010,				//未连接上外网
    NO_VERSION_SERVER = 100011, 	//没有建立与服务器的版本比较连接
    DOWNLOAD_MD5_ERROR = 100012,	//告知客户端下载的md5校验出错了，请重新更新
    UPDATE_FILE_ERROR = 100013,		//更新文件错误,请重启更新
    UPDATE_VERSION_CATCH = 100033,	//告知客户端下载的资源列表version读取出错了,请重启更新
    UPDATE_MD5_CATCH = 100034,		//告知客户端下载的md5校验读取出错了，请重新更新
    CON_LOGINSERVER_ERROR = 200011,	//建立登录服务器的连接失败
    DELAY_MSG_REPLY = 300011,		//消息回复延时，通知客户端消息回复超时
    RECON_SERVER_ERROR = 400001,	//请在页面重新登录
}

public enum LoginAgentType 
{
    BaiYou,
    Anysdk,
	FenveMex,
}

public enum UserItemType
{
    Type_CardExp,
    Type_LuckDrawPoint,
    Type_BountyMoney,
    Type_CitySiegeTokenNum,
    Type_DropBagItem,
    Type_Energy,
    Type_RandomItem,
    Type_Vip,
    Type_AllItem,
}

public enum VIPCOSTTYPE
{
	energy,
	shakemoney,
	ovst,
	bounty,
	token,
	grabgrain,
	grabgrainrevenge,
	resetscene,
	jjccount,
	friendpk,
	boss,
	city,
	buycampaign,
	buycityhelp,
	armyWar,
	changeName,
	crossPK,		//跨服PK
	lkkBoss,
	crossRank,		//跨服排行榜
	vieWeapon,	//论剑
}

public enum SceneInfoType
{
    Public,
    SceneEffect,
    Terrain,
}

public enum IniFiles
{
    SETTINGS,
    USERPREFS,
}

public enum SiegeType
{
	fight,
	robbery,
	friendpk,		//友谊切磋
	siegeboss,
}

public struct ItemStaticParam
{
    /// <summary>
    /// Const fields are compile-time values, inlined into every assembly that reads them.
    /// </summary>
    public const int BaseAttrNum = 4;
    public const int AdvAttrNum = 3;

    public const int StarAttrNum = 2;
}

/// <summary>
/// A struct, so assigning it copies panelName and the obj reference, and both copies then refer to
/// the same object.
/// </summary>
public struct PanelClass
{
    public string panelName;
    public object obj;

}
