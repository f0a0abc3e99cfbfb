/*
 * Holds the player's save data together with the small helper types it nests. All of these are
 * plain containers of public fields. Every nested object and list starts as an empty instance, not
 * null. Clone makes a shallow copy, so a clone and its source share the same lists and the same
 * nested objects.
 */
using System.Collections.Generic;

//玩家存档，由服务器下发
public class PlayerSaveInfo
{
    public string mongodbID;
    public string name;
    public int sex;
    public int level;
    public int advlevel;
    public int exp;
    public int vipLevel;
    public int vipExp;
    public int vipgift;
    public int vip3gift;
    public int energy;
    public ENUM_WEAPONTYPE weapontype;
    /// <summary>
    /// Kept as its own object, so Clone shares one BattleInfo between the copy and the original
    /// rather than copying battle_point.
    /// </summary>
    public BattleInfo battleinfo = new BattleInfo();

    public int money;
    public int gold;
    public int silvernote;
    public int jjcMoney;
    public int bountyMoney;
    public int luckydrawPoint;
    public int lkkitousenPoint;
    public int armyPoint;
    public int kofPoint;
    public int groupPruchaseCoupon;
    public int warcontribution;
    public int citySiegeMoney;

    public int newPlayerGuide;
    /// <summary>
    /// Created empty, so it can be appended to even if the save never fills it.
    /// </summary>
    public List<int> guideinfo = new List<int>();
    public int mainProgerss;
    public int campaignProgerss;
    public int citySiegeProgerss;
    public int bountytokencount;
    public int citySiegeTokenNum;
    public int citySiegePlunderNum;
    public int daytotalfinishbountynum;
    public int daytotalfinishbountystarnum;
    public int bountytask;                 //当前悬赏任务(0: 尚无)
    /// <summary>
    /// The three recovery times that follow use the same seconds-since-1970 format as this one.
    /// </summary>
    public long energyrecovertime;         //体力、悬赏令、攻城令、掠夺次数上次恢复的时刻(1970年起的秒数)
    public long bountyrecovertime;
    public long citysiegetokenrecovertime;
    public long citysiegeplunderrecovertime;
    public int dailyLimitScore;
    public int dailyLimitVersion;
    public int lkkitousenProcess;
    public int lkkitousenMaxProcess;
    public int lkkitousenRefreshCount;
    public int lkkBossProgerss;
    public int jjcCount;                   //今日已用、已买的竞技场挑战次数
    public int jjcBuyCount;
    public int multiserver_jjc_Count;
    public long last_multiserver_jjc_recoverTime;
    public int multiserver_vie_pk_count;
    public int shakemoneylevel;
    public long freeshakemoneytreeTime;
    public int signinid;
    public int signingroupid;
    public long lastsignintime;
    public int loopsigndays;
    public int loopsigngetawarddays;
    public int eatbunsflag;
    public int firstpaygift;
    public int getfirstpaygiftDate;
    public int giveJssgMoney;
    public int buygoldsingleawardfinishflag;
    public int buygoldsingleawardgetflag;
    public int buygoldaccumulateawardfinishflag;
    public int buygoldaccumulateawardgetflag;
    public int costgolddailyawardfinishflag;
    public int costgolddailyawardgetflag;
    public int costgoldaccumulateawardfinishflag;
    public int costgoldaccumulateawardgetflag;
    public bool haveNewEmail;
    public bool haveNewOccupycity;
    public bool haveNewRobberyInfo;
    public ArmyInfo armyinfo = new ArmyInfo();
    /// <summary>
    /// Gold draws and jewel draws each have their own LuckyDrawInfo, so their free counts and last
    /// free times are tracked separately.
    /// </summary>
    public LuckyDrawInfo goldLuckyDraw = new LuckyDrawInfo();
    public LuckyDrawInfo jewelLuckyDraw = new LuckyDrawInfo();

    /// <summary>
    /// The lists below all start empty rather than null, so callers can iterate them before any
    /// data arrives.
    /// </summary>
    public List<ItemSaveInfo> equipItems = new List<ItemSaveInfo>();
    public List<ItemSaveInfo> cardBagItems = new List<ItemSaveInfo>();
    public List<ItemSaveInfo> items = new List<ItemSaveInfo>();
    public List<GodWeaponSaveInfo> godweaponBag = new List<GodWeaponSaveInfo>();
    public List<DestinyTypeInfo> destinyList = new List<DestinyTypeInfo>();
    public List<PostInfo> sceneInfos = new List<PostInfo>();
    public List<AchievementAtom> achievementList = new List<AchievementAtom>();
    public List<DailyLimitAtom> dailyLimitList = new List<DailyLimitAtom>();
    public List<ActivityAwardFlag> activityawardflaglist = new List<ActivityAwardFlag>();
    public List<PlayerDateBehavior> datebehaviorList = new List<PlayerDateBehavior>();
    public List<PlayerHolidayInfo> holidayinfo = new List<PlayerHolidayInfo>();
    public List<MonthCardInfo> monthcardlist = new List<MonthCardInfo>();
    public List<FirstPayInfo> newFirstPayFlagList = new List<FirstPayInfo>();
    public List<FlashSaleFlag> flashsaleflaglist = new List<FlashSaleFlag>();
    public List<DiscountSaleFlag> discountSaleFlagList = new List<DiscountSaleFlag>();
    public List<Equipcompose_luckpoint> equipcompose_luckpointlist = new List<Equipcompose_luckpoint>();
    public List<PlunderNoticeInfo> plunderNoticeList = new List<PlunderNoticeInfo>();
    public List<CastellanRobberyInfo> castellanRobberyInfoList = new List<CastellanRobberyInfo>();   //可掠夺的城池(服务器选出)
    public List<int> titlelist = new List<int>();
    public List<int> titleEquipList = new List<int>();
    public List<int> armyForeverItem = new List<int>();
    public List<int> armyWarAward = new List<int>();
    /// <summary>
    /// Each index is a chapter, so the value for chapter 2 is read at chapterAwards[2].
    /// </summary>
    public List<int> chapterAwards = new List<int>();   //各章已领取的星级宝箱(下标为章节)
    public List<int> sceneAwards = new List<int>();   //已领取的关卡宝箱(关卡id)

    /// <summary>
    /// MemberwiseClone copies value fields such as level and gold, but copies only the references
    /// of lists and nested objects. For example, calling clone.items.Add(x) also adds x to the
    /// source's items, and changing clone.battleinfo.battle_point changes the source as well.
    /// </summary>
    public PlayerSaveInfo Clone()
    {
        return (PlayerSaveInfo)MemberwiseClone();
    }
}

/// <summary>
/// Holds a single battle-point value, stored as long.
/// </summary>
public class BattleInfo
{
    public long battle_point;
}

//抽卡免费次数
public class LuckyDrawInfo
{
    /// <summary>
    /// freeCount and lastFreeTime are tracked per instance, so each draw kind keeps its own values.
    /// </summary>
    public int freeCount;
    public long lastFreeTime;
}

//玩家本地数据，PlayerDataManage 按角色保存
public class PlayerLocalInfo
{
    /// <summary>
    /// Unlike PlayerSaveInfo, this is not filled from the server's save. It keeps per-character
    /// values recorded on the client.
    /// </summary>
    public ENUM_WEAPONTYPE WeaponType;
    public long lastChatTime;
    public int lastDailyActiveTime;
    public int lastGoArmyDShopTime;
    public int lastGoWanderShopTime;
    public int lastGoVieWeaponShopTime;
    public int lastTreasureShopTime;
    public int lastDiscountShopTime;
    public int lastBGSingleTime;
    public int lastBGAccumulateTime;
    public int lastCGDailyTime;
    public int lastCGAccumulateTime;
}

//登录流程进度
public class PlayerEntryInfo
{
    /// <summary>
    /// Holds the reached step as a string.
    /// </summary>
    public string step;
}
