/*
 * Holds game-wide tuning values as public fields grouped by feature. Nested classes cover
 * structured entries: lottery draws, ranking and task rewards, siege robot ranges, chat group info
 * and referer product lists. The type has no methods. Number fields without an initializer start
 * at zero, and lists, arrays, strings and nested objects start null until assigned. The siege
 * block and the minimum star, intensify and refine values near the end carry defaults in code
 * instead.
 */
using System.Collections.Generic;


public class GameConfig 
{
    public string comment;
    public int eat_add_energy;
    public int change_role_name_money;
    public int card_max_advlevel;
    public int add_energy_time;
    public int max_energy;
    public int player_max_level;
    public int card_max_level;
	
    public int friendMaxCount;
	public int friendPKCount;
	public int friendNoticeMax;
	public int buyFriendPKCost;
	public int buyFriendPKCost_Add;
	public int friend_receiveGift_daliyLimit;
	
	/// <summary>
	/// Eight scene money coefficients, C1 to C8. The exp group below declares only C5 to C8, so
	/// there is no sceneExpC1 to sceneExpC4.
	/// </summary>
	public float sceneMoneyC1;
	public float sceneMoneyC2;
	public float sceneMoneyC3;
	public float sceneMoneyC4;
	public float sceneMoneyC5;
	public float sceneMoneyC6;
	public float sceneMoneyC7;
	public float sceneMoneyC8;
	
	public float sceneExpC5;
	public float sceneExpC6;
	public float sceneExpC7;
	public float sceneExpC8;
	
	
	/// <summary>
	/// Item money and star coefficient series, with four money values and seven star values. The
	/// fashion block below mirrors the same four and seven layout.
	/// </summary>
	public float item_AddMoneyC1;
	public float item_AddMoneyC2;
	public float item_AddMoneyC3;
	public float item_AddMoneyC4;
	
	public float itemStarC1;
	public float itemStarC2;
	public float itemStarC3;
	public float itemStarC4;
	public float itemStarC5;
	public float itemStarC6;
	public float itemStarC7;
	
	public float sellitemreturnIntensifymoney;
	
	public float fashion_AddMoneyC1;
	public float fashion_AddMoneyC2;
	public float fashion_AddMoneyC3;
	public float fashion_AddMoneyC4;
	
	public float fashionStarC1;
	public float fashionStarC2;
	public float fashionStarC3;
	public float fashionStarC4;
	public float fashionStarC5;
	public float fashionStarC6;
	public float fashionStarC7;
	
	public float sellfashionreturnIntensifymoney;
	
	
	
	public float carddecomposereturnpoint;
    public float equipsmeltreturnpoint;
	public int	equipsmeltreturnredstone;
	
	/// <summary>
	/// The refine coefficients jump from C4 to C9; C5 to C8 are not declared.
	/// </summary>
	public float itemRefineC1;
	public float itemRefineC2;
	public float itemRefineC3;
	public float itemRefineC4;
	public float itemRefineC9;
	
	public float composeC1;
	public float composeC2;
	public float composeC3;
	public int goldluckydraw_consumeItem;
	
	/// <summary>
	/// Gold lottery settings. It holds a cost and a drapbag, free draw count and time, a point
	/// value, three numbered loop count/id pairs, and a list of extra count/drapbag pairs.
	/// </summary>
	public class Goldluckydraw
	{
		public int money;
        public int drapbag;
        public int goldluckyfreecount;
        public int goldluckyfreetime;
        public int luckydrawpoint;
       
        public int loopdrapbagcount1;
        public int loopdrapbagid1;
        public int loopdrapbagcount2;
        public int loopdrapbagid2;
        public int loopdrapbagcount3;
        public int loopdrapbagid3;

        /// <summary>
        /// This class is declared separately inside each lottery class.
        /// Goldluckydraw.Specialdrapbag and Jewelluckydraw.Specialdrapbag are therefore distinct
        /// types despite identical fields, and a list of one cannot be assigned to a field of the
        /// other.
        /// </summary>
        public class Specialdrapbag
        {
            public int count;
            public int drapbag;
        }
        public List<Specialdrapbag> specialdrapbag;
        
	}
	
	/// <summary>
	/// Adds a continuous-draw money and drapbag, plus separate free time and point values for
	/// continuous draws. It otherwise has the same loop and special drapbag layout as the gold
	/// lottery.
	/// </summary>
	public class Jewelluckydraw
	{
		public int money;
        public int drapbag;
        public int continuousmoney;
        public int continuousdrapbag;
        public int jewelluckyfreetime;
        public int jewelluckydrawpoint;
        public int continueluckyfreetime;
        public int continueluckydrawpoint;
        
        public int loopdrapbagcount1;
        public int loopdrapbagid1;
        public int loopdrapbagcount2;
        public int loopdrapbagid2;
        public int loopdrapbagcount3;
        public int loopdrapbagid3;

        public class Specialdrapbag
        {
            public int count;
            public int drapbag;
        }
        public List<Specialdrapbag> specialdrapbag;
        
	}
	/// <summary>
	/// Both lottery objects start null; the nested classes above only describe their shape.
	/// </summary>
	public Goldluckydraw goldluckydraw;
	public Jewelluckydraw jewelluckydraw;
	
	/// <summary>
	/// One point value per star level from 2 to 8; there is no star1 field.
	/// </summary>
	public class GivelkkitousenPoint
	{
		public int star2;
        public int star3;
        public int star4;
        public int star5;
        public int star6;
        public int star7;
        public int star8;
	}
	public GivelkkitousenPoint composeequipfailgivelkkitousenPoint;
	
	/// <summary>
	/// Equip battle coefficients C1 to C4, then one weight each for ATK, DEF, MDF and HP. The card
	/// battle, player attribute and player battle series that follow have five, five and nine
	/// coefficients.
	/// </summary>
	public float equipbattleC1;
	public float equipbattleC2;
	public float equipbattleC3;
	public float equipbattleC4;
	public float equipbattleATK;
    public float equipbattleDEF;
    public float equipbattleMDF;
    public float equipbattleHP;
	public float cardbattleC1;
	public float cardbattleC2;
	public float cardbattleC3;
	
	public float cardbattleC4;
	public float cardbattleC5;
	public float playerattributeC1;
	public float playerattributeC2;
	public float playerattributeC3;
	public float playerattributeC4;
	public float playerattributeC5;
	public float playerbattleC1;
	
	public float playerbattleC2;
	public float playerbattleC3;
	public float playerbattleC4;
	public float playerbattleC5;
	public float playerbattleC6;
	public float playerbattleC7;
	public float playerbattleC8;
	public float playerbattleC9;
	
	public int openFriendLevel;
	public int system_friend_robot_id;
    
    public int openAuctionLevel;
    
    public int openDebateLevel;
    
    //! 多区pvp活动配置
    public int multiserver_kof_open_level;		//多区pvp活动开启等级
    public int multiserver_kof_open_day;		//每周第几天开启（1-7）
    public int multiserver_kof_begin_day;		//每周第几天允许进入（1-7）
    public int multiserver_kof_end_day;		//每周第几天活动结束（1-7）
    public int multiserver_kof_rank_time;	//每天排名刷新时间
    public int multiserver_kof_rank_num;		//每天排名个数
    public int multiserver_kof_join_num;		//每天次数
    public int multiserver_kof_recover_hp;	//恢复百分比
    
    public int openCrossBattleLevel;
    public int jjcjoinlevel;
	public int jjcjioninterval;
	/// <summary>
	/// One ranking reward entry. jjcindex_reward_point stores these in an array, unlike the List
	/// fields used for the other reward groups in this class.
	/// </summary>
	public class JjcRankingAward
	{
		public int index;
		public int point;
		public int money;
		public int train;
	}
	public JjcRankingAward[] jjcindex_reward_point;
	
	public int jjc_battle_times_viplevel;
	
    public int openCardAwakeLevel;
    public int openCardAddLevel;
    public int openCardFeedLevel;
    public int scenerank_open_level;
    
    public int openCampaignLevel;
	public int campaignDailyTime;
	public int campaignNormalTime;
	public int campaignHardTime;
	public int campaignEndHour;
	public int campaignEndMin;
	
    
    /// <summary>
    /// Money tree settings: a cost and its _add value, two float coefficients, a money amount and a
    /// list of level-up open levels. The list is null until assigned.
    /// </summary>
    public int shakemoneytreeconsumegold;
	public int shakemoneytreeconsumegold_add;
	public float shakemoneytreeC1;
	public float shakemoneytreeC2;
	public int shakemoneygetmoney;
	public List<int> shakemoneylvupopenlv;
	public int shakemoneylvupcostgold;
	
	/// <summary>
	/// Bounty gold costs come in a normal set and a special set of three each, named One to Three.
	/// </summary>
	public int bountyLimitLevel;
	public int bountyConsumeGoldNormalOne;
	public int bountyConsumeGoldNormalTwo;
	public int bountyConsumeGoldNormalThree;
	public int bountyConsumeGoldSpecialOne;
	public int bountyConsumeGoldSpecialTwo;
	public int bountyConsumeGoldSpecialThree;
	public int bountyTimesDaily;
	
	public int mainlineconsumelife;
	public float mainlinegetexparg;
	public int buyscenecount_consumegoldc1;
	public int buyscenecount_consumegoldc2;
	public int buyenergyconsumegold;
	public int buyenergyconsumegold_add;
	
	public int saodanglv;
	
	public int AutoEatLv;
	public int AutoMoneyTreeLv;
	public int MysteriousShopLv;
	public int MysteriousMan;

	
	public int openThousandLevel;
	public int AutoThousandKillLv;
	
	/// <summary>
	/// This is a separate field from campaignHardTime above. The names differ only in the case of
	/// the first letter, which C# treats as two distinct fields.
	/// </summary>
	public int CampaignHardTime;
	
	public int PassConsumeEnergyNum;
	
	/// <summary>
	/// This is the first group with field initializers, so a new GameConfig already holds these
	/// values before any assignment.
	/// </summary>
	public int openSiegeLevel = 18;
	public int citySiegeAllTimes0 = 240;		// 普通+王城+要塞
	public int citySiegeAllTimes1 = 480;		// 会长+副会长
	public int citySiegeAllTimes2 = 720;		// VIP
	public int citysiegetokenrecovertime = 15;	// 令牌回复时间
	public int onehourconsumetokennum = 6;
	public int citysiegetokenmaxnum = 80;		// 令牌最大数量
	public int citysiegeplunderrecovertime = 480;	// 掠夺一个玩家回复时间
	public int citysiegeplundermaxnum = 2;		// 掠夺一个玩家最大次数
	public int citysiegeplunderbuymax = 2;		// 可购买最大掠夺玩家数量
	public int findopponentconsumemoney = 500;	// 寻找对手花费
	public int onecitycansiegenum = 3;			// 一个城池可攻占恢复次数
	/// <summary>
	/// These are per ten-thousand rates: 9500 means 95 percent, 6000 below means 60 percent, and
	/// the 3000 further down means 30 percent.
	/// </summary>
	public int citysiegeautoplunderprobability = 9500;	// 自动掠夺概率(万分比) 被攻城前掠夺概率
	public int citysiegeautoplundersuccess = 6000;// 自动掠夺单次时长(万分比) 被攻城时掠夺概率
	public int citysiegeautoplundertick = 2;	// 自动掠夺间隔时间Tick(秒)
	public int citysiegegivemoneyminute = 2;		// 结算反金币需要在线时间(分钟)
	public int citysiegegiveitemminute = 3;		// 结算反材料需要在线时间(分钟)
	public int citysiegegiveherominute = 5;		// 结算反英雄需要在线时间(分钟)
	public int citysiegeprovidegoldprobability = 3000;	// 上缴金币概率(万分比) 会战金币翻倍
	public int citysiegeplundergivemoneycoefficient = 3;	// 做被掠夺玩家反哺系数		
	
	/// <summary>
	/// The field is declared before its nested class, which C# allows. The class holds low and high
	/// float pairs for atk, pdef, mdef and hp.
	/// </summary>
	public SiegeRobot siegeRobot;
	public class SiegeRobot
	{
		public float atkLow;
		public float atkHigh;
		public float pdefLow;
		public float pdefHigh;
		public float mdefLow;
		public float mdefHigh;
		public float hpLow;
		public float hpHigh;
	}
	
	public int rankingListLimitLevel;
	
	/// <summary>
	/// A list of index/viplevel pairs, null until assigned.
	/// </summary>
	public List<SigninAwardDoubleVipLevel> signindoubleaward;
	public class SigninAwardDoubleVipLevel
	{
		public int index;
		public int viplevel;
	}
	public int bountyTokenCountMax;
	public int bountyTokenCountResumeTime;
	
	public int transportationfood_day;
	public int transportationfood_begintime;
	public int transportationfood_time;
	public int transportationfoodminlevel;
	
	public float transportationgetfoodnum;
	public float transportationgetconstfoodnum;
	public float transportationautogetfoodnum;
	/// <summary>
	/// This is an int while the other three get-food values are floats, so it holds whole numbers
	/// only.
	/// </summary>
	public int transportationautogetconstfoodnum;
	
	/// <summary>
	/// Each reward tier holds an index, a point and an itemnum. buytransportationfoodnumgold below
	/// is a plain List&lt;int&gt;.
	/// </summary>
	public List<TransportationfoodAward> transportationfoodaward;
	public class TransportationfoodAward
	{
		public int index;
		public int point;
		public int itemnum;
	}
	public List<int> buytransportationfoodnumgold;
	
	public int bosshunting_level;
	public int bosshunting_day;
	public int bosshunting_huntnum;
	public int bosshunting_bosslevel_max;
	public int bosshunting_pointfix;
	public int bosshunting_addtime;
	public int bosshunting_begintime;
	public int bosshunting_time;
	public int bosshunting_pointaward_num;
	public int bosshunting_levelaward_num;
	
	
	
	public int fashion_open_level;
	public int fashion_birth_equip;
	public int fashion_max_level;
	public int fashion_rebirth_level;
	public int fashion_rebirth_cost;
	public int fashion_intensify_material;
	
	
	/// <summary>
	/// The lucky and luxury turns have parallel fields: free count, cost, cost_add, cost_max, point
	/// and jackpot. Only the lucky side has a level limit and begin and end times.
	/// </summary>
	public int luckyturn_begin_time;
	public int luckyturn_end_time;
	public int lucky_turn_level_limit;
	public int lucky_turn_free_num;
	public int lucky_turn_cost;
	public int lucky_turn_cost_add;
	public int lucky_turn_cost_max;
	public int lucky_turn_point;
	public int lucky_turn_jackpot;
	public int luxury_turn_free_num;
	public int luxury_turn_cost;
	public int luxury_turn_cost_add;
	public int luxury_turn_cost_max;
	public int luxury_turn_point;
	public int luxury_turn_jackpot;
	
	public int NormalChapterNum;
	
	
	/// <summary>
	/// VipAwardItem is declared further down. It is the element type for vipgiftaward,
	/// vip3giftaward and starRateAward.
	/// </summary>
	public List<VipAwardItem> vipgiftaward;
	public List<VipAwardItem> vip3giftaward;

	/// <summary>
	/// Bountytask_tasknum_reward and Bountytask_starnum_reward have the same index and point fields
	/// but are separate types.
	/// </summary>
	public class Bountytask_tasknum_reward
	{
		public int index;
		public int point;
	}
	public List<Bountytask_tasknum_reward> bountytask_tasknum_reward;
	public class Bountytask_starnum_reward
	{
		public int index;
		public int point;
	}
	public List<Bountytask_starnum_reward> bountytask_starnum_reward;
	public int onedaypraisemaxnum;
	
	public int trainStuffID;
	public int trainBaseStuffNum;
	public int trainSoulStuffNum;
	public int trainSoulStoneNum;
	public float trainC1;
	public float trainC2;
	public float trainC3;
	public float trainC4;
	public float trainC5;
	public List<Equipcompose_luckpoint> epuipcomposeluckpoint;
	
	/// <summary>
	/// A list of ids, null until assigned. It is separate from the single first_pay_gift_id at the
	/// end of the class.
	/// </summary>
	public List<int> firstpayawardids;

	public float passivityASkillSpaceTime;
	public float passivityDSkillSpaceTime;
	
	public int destiny_open_level;
	public int destiny_stuff_id;
	public int destiny_reset_cost;
	
	public int daily_money_open_time;
	public int daily_stone_open_time;
	
	/// <summary>
	/// Army settings mix levels, counts, costs and times. Only army_cd_time states its unit,
	/// seconds, in its comment.
	/// </summary>
	public int army_open_level;
	public int army_war_recover_time;
	public int army_war_begin_time;
	public int army_war_end_time;
	public int army_war_num;
	public int army_war_enemy_num;
	public int army_war_enemy_level;
	public int army_begin_member_num;
	public int army_add_membernum_by_level;
	public int army_shop_open_level;
	public int army_war_open_level;
	public int army_cd_time;//军团建立，解散间隔时间。s
	public int army_Update_notice_gold;
	public int army_need_create_gold;
	
	/// <summary>
	/// c1 and c2 are floats, while c3 and c4 are ints and cannot hold fractional factors.
	/// </summary>
	public float army_war_get_point_c1;
	public float army_war_get_point_c2;//战中，获得积分c2
	public int army_war_get_point_c3;//防御者活下的积分系数
	public int army_war_get_point_c4;
	
	
	
    public int autofight_open_level;
    
    
	
    public List<Card_adv_factor> card_adv_factor;
    public List<Card_awake_factor> card_awake_factor;
    
    
	public int newserver_fund_need_viplevel;
	public int newserver_fund_cost_num;
	
	
	public int battlepoint_race_rank_num;
	
	
	/// <summary>
	/// These five fields have no initializer, so they read 0 until assigned. The numbers in their
	/// comments are not applied by this code.
	/// </summary>
	public int surpriseMaze_roll_gold;					// 黄金抛骰花费 40
	public int surpriseMaze_roll_gold_step;				// 每层加多少 10
	public int surpriseMaze_roll_gold_addGold;			// 至少加多金金币20
	public int surpriseMaze_roll_gold_max;				// 最大花费金币额度 400
	public int surpriseMaze_roll_gold_freeTime;			// 挑战是免费次数
	
	/// <summary>
	/// Stored as a byte, so the value is limited to the range 0 to 255.
	/// </summary>
	public byte forbidComposeStart;
	public int openTitleLevel;
	public string qq;
	
	
	/// <summary>
	/// Holds a groupUin string and a key string. Two instances, ios_sg_qq and ios_mj_qq, each start
	/// null.
	/// </summary>
	public class IosQQ
	{
		public string groupUin;
		public string key;
	}
	
	public IosQQ ios_sg_qq;
	public IosQQ ios_mj_qq;
	
	public int redpacket_num_max;						// 每次可发红包的数量
	public int redpacket_luxurynum_max;					// 每次可发豪华红包的数量
	public int redpacket_lucky_cost;					// 祝福红包花费
	public int redpacket_luxury_cost;					// 豪华红包花费
	public int redpacket_lucky_cost_add;				// 祝福红包加倍
	public int redpacket_luxury_cost_add;				// 豪华红包加倍
	public int redpacket_reset_cost;					// 普通红包重置花费
	public int redpacket_resetluxury_cost;				// 豪华红包重置花费
	public int redpacket_reset_cost_add;				// 普通红包重置加倍
	public int redpacket_resetluxury_cost_add;			// 豪华红包重置加倍
	
	public int totalgivejssgmoney1;
	public int totalgivejssgmoney2;
	
	public int openLkkBossLevel;						// 开启等级
	public int dailyLkkBossNum;							// 每日刷新次数
	
	/// <summary>
	/// A list of referers, each with a referername and its own list of id/productIdentifier pairs.
	/// The outer list and each inner list start null.
	/// </summary>
	public class Referer_productIdentifier
	{
		public class ProductIdentifierinfo
		{
			public int id;
			public string productIdentifier;
		}
		public List<ProductIdentifierinfo> productIdentifiers;
		public string referername;
	}
	public List<Referer_productIdentifier> productIdentifierlist;
	
	public int showLkkBossLevel;						// 优先显示等级
	
	public List<VipAwardItem> starRateAward;			// 评分奖励
	
	public int ratefinishtime;							// 挑战评分完成时间
	public int ratepanelopentime;						// 评分评分打开时间
	
	public class VipAwardItem
	{
		public int itemtype;
		public int itemID;
		public int itemNum;
	}
	
		public int equipAddStar_open_level; //打造系统开启等级
	public int equipAddStar_show_level; //可以展示打造，可以点
	
	public int multiServerJJC_recover_hour;
	public int multiServerJJC_Max_Count;
	public int multiServerJJC_join_level;
	
	/// <summary>
	/// In this download and godWeapon block, each comment sits on the line under the field it
	/// describes, not above the next field.
	/// </summary>
	public int downloadPopTimes;
// 下载提示弹出次数 -1表示无限次
		public int downloadSpanTime;
// 下载提示弹出间隔时间 -1表示不间隔
		public int downloadFinishTime;
// 当下载进度到totalcount时，间隔多少秒检查一次下载进度来隐藏下载进度（s）

		public int godWeaponOpen_CardLevel;
// 神兵系统开放等级
		
		public int godWeaponInsentifyExp_Low;
//神兵强化最低心法值
		public int godWeaponInsentifyExp_Middle;
//神兵强化中级心法值
		public int godWeaponInsentifyExp_High;
//神兵强化高级心法值
		
		public float godWeaponInsentifyFactor;
// 全部强化放大倍率

		public float godWeaponInsentifyAddAtributeFacor;
// 神兵的增益百分比

		public int multiServerVieForReward_PvP_Count;
//跨服战场获得一场与其他服玩家的pvp战斗要花费多少次机会
		
		public int multiServer_Vie_joinlevel;
//跨服战场参加等级

	public int minEquipStar = 8;
	/// <summary>
	/// Like minEquipStar just above, these have defaults in code, 600 and 235, which hold unless
	/// another value is assigned.
	/// </summary>
	public int minIntensifyLv = 600;
	public int minRefineLv = 235;	
	
	public string lannevikGoogleRsa;
	
	public string[] lannevikGoogleSkus;
	
	public int partytrackAppidGP;
    public string partytrackAppkeyGP;
    public int turn_rank;
    
    public int superTurn_rank;
    
    public int superTanbao_rank;
    
    public int first_pay_gift_id;
}
