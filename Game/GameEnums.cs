//福利活动子面板，BoonBegin/BoonEnd、ShopBegin/ShopEnd、MoneyBegin/MoneyEnd 之间为各组面板
public enum BOONACTIVETYPE
{
    /// <summary>
    /// Values run on from 0 one by one, so each Begin/End pair brackets its group: a panel belongs
    /// to a group when Begin &lt; value &lt; End. Inserting a member shifts every later value,
    /// including PanelNum.
    /// </summary>
    BoonBegin = 0,
    SignInPanel,
    VipWelfarePanel,
    EatFoodPanel,
    SakeMoneyTreePanel,
    ExchangeAwardPanel,
    LoopSignPanel,
    BeginningFundPanel,
    FirstRechargePanel,
    UnparalleledLvbuPanel,
    StarRateAwardPanel,
    DownloadGuidePanel,
    /// <summary>
    /// BoonEnd is 12 and ShopBegin is 13, so the boon panels are 1-11 and the shop panels are
    /// 14-17.
    /// </summary>
    BoonEnd,
    ShopBegin,
    TreasureShopPanel,
    DiscountShopPanel,
    WanderShopPanel,
    VieWeaponShopPanel,
    ShopEnd,
    MoneyBegin,
    MoneyBuyGoldPanel,
    MoneyBuyMCardPanel,
    SilverBuyGoldPanel,
    BuyGoldSingleAwardPanel,
    BuyGoldAccumulateAwardPanel,
    CostGoldDailyAwardPanel,
    CostGoldAccumulateAwardPanel,
    MonthcardWelfarePanel,
    DailyBehaviorPanel,
    /// <summary>
    /// These are the money-group copies of first recharge and the Lvbu panel (29 and 30). They are
    /// distinct values from their boon-group namesakes (8 and 9).
    /// </summary>
    FirstRechargePanel1,
    UnparalleledLvbuPanel1,
    MoneyEnd,
    /// <summary>
    /// Equals the count of all values before it (32), so it can size an array indexed by this enum.
    /// </summary>
    PanelNum,
}

public static class BOONACTIVEPANELTYPE
{
    public const int BOON_ACTIVE_PANEL = 0;
}

//军团商店
public enum ARMYSHOPTYPE
{
    PointShop = 0,
    DiscountShop = 1,
    ForeverShop = 2,
    ForeverFashionShop = 3,
    /// <summary>
    /// Numbered on from the explicit values: HotShop is 4, NullPanel is 5 and PanelNum is 6.
    /// </summary>
    HotShop,
    NullPanel,
    PanelNum,
}

public enum BeAttack_Type
{
    Type_None = 0,
    Type_Normal = 1,
}

public enum BUFFUSEDTYPE
{
}

public enum BUFFSOURCETYPE
{
    LKK = 1,
}

/// <summary>
/// Numbered 0-5 with nothing set explicitly; the player kinds come before the enemy kinds.
/// </summary>
public enum DamageType
{
    playerDamage,
    playerLuckDamage,
    playerRemedy,
    enemyDamage,
    enemyLuckDamage,
    enemyRemedy,
}

//物品表ID
public static class CommonItemID
{
    public const int gold = 30040;               //元宝
    /// <summary>
    /// Gold, BountyMoney, LuckyDrawPoint, ArmyPoint, Lkkitousen and Silver are other spellings of
    /// the same IDs, so each pair of names compiles to one value.
    /// </summary>
    public const int Gold = gold;
    public const int jjcPoint = 30060;           //竞技场积分
    public const int money = 30070;              //方孔钱
    public const int jjcMoney = 30071;           //斗技币
    public const int bountyMoney = 30072;        //赏金币
    public const int BountyMoney = bountyMoney;
    public const int luckydrawPoint = 30073;     //转盘币
    public const int LuckyDrawPoint = luckydrawPoint;
    public const int armyPoint = 30074;          //军令点数
    public const int ArmyPoint = armyPoint;
    public const int groupPruchaseCoupon = 30075;//团购券
    public const int kofPoint = 30077;
    public const int viePoint = 30078;           //战争贡献
    public const int CitySiegePoint = 30079;
    public const int contributionMoney = 30080;
    public const int destinyStuff = 30082;
    public const int grassFoodNum = 30083;       //粮草
    public const int renown = 30084;             //声望
    public const int lkkitousenPoint = 30090;    //一骑当千积分
    public const int Lkkitousen = lkkitousenPoint;
    public const int silvernote = 30100;         //银券
    public const int Silver = silvernote;
}

public enum ITEMID
{
    /// <summary>
    /// These values are taken from CommonItemID, so changing a constant there changes this enum
    /// too.
    /// </summary>
    GOLD = CommonItemID.gold,
    MONEY = CommonItemID.money,
    JJCMONEY = CommonItemID.jjcMoney,
    BOUNTYMONEY = CommonItemID.bountyMoney,
    LUCKYDRAWPOINT = CommonItemID.luckydrawPoint,
    ARMYPOINT = CommonItemID.armyPoint,
    GROUPPRUCHASECOUPON = CommonItemID.groupPruchaseCoupon,
    KOFPOINT = CommonItemID.kofPoint,
    WARCONTRIBUTION = CommonItemID.viePoint,
    LKBONUSPOINT = CommonItemID.lkkitousenPoint,
    SILVERNPOTE = CommonItemID.silvernote,
}

public enum ENUM_ITEMEXCELTYPE
{
    /// <summary>
    /// Item-table IDs next to the CommonItemID values. FakeItem.GetTrueItemID returns WANTEDTOKEN
    /// (30086) for bountyItem.
    /// </summary>
    ITEMEXCELTYPE_DIVINECOFFER = 30085,
    ENUM_ITEMEXCELTYPE_WANTEDTOKEN = 30086,
    ENUM_ITEMEXCELTYPE_CITYSIEGETOKEN = 30087,
}

public static class ItemCostType
{
    public const int Money = 1;
    public const int Gold = 2;
    public const int WarContribution = 11;
}

public enum CostType
{
    CostType_Gold = 2,
}

public enum AWARDTYPE
{
    ITEM = 0,
    GOLD = 1,
    YUANBAO = 2,
    ARMYPOINT = 3,
}

public enum ArmyMemberType
{
    ARMYMEMBERTYPE_MASTER = 1,
    ARMYMEMBERTYPE_VICE_MASTER = 2,
}

public enum ENUM_OPERATE_TYPE
{
    ENUM_OPERATE_TYPE_MASTERTRANS = 2,
    ENUM_OPERATE_TYPE_VICEMASTER = 3,
    ENUM_OPERATE_TYPE_QUIT = 4,
    ENUM_OPERATE_TYPE_REMOVEVICEMASTER = 6,
}

//装备位置：0-5 装备，6-9 卡牌，10 时装
public enum EQUIPMENTPOS
{
    CARD1 = 6,
    CARD4 = 9,
    /// <summary>
    /// Index into Player.EquipItems that FashionEquipPanel reads the worn fashion from.
    /// EquipPosEnum.Fashion, eEquipPos.equip_fashion and EQUIP_INDEX.Fashion hold the same 10.
    /// </summary>
    FASHIONEQUIP = 10,
    /// <summary>
    /// One past the last slot, so slots 0-10 make 11.
    /// </summary>
    MAXNUM = 11,
}

public enum EquipPosEnum
{
    Fashion = 10,
}

public static class eEquipPos
{
    public const int equip_fashion = 10;
}

public enum EQUIP_INDEX
{
    Fashion = 10,
}

public enum ENUM_ITEM_SUPERTYPE
{
    Ornament = 10,
}

public enum EquipItemPosType
{
    /// <summary>
    /// Uses the same 6-9 card range as CARD1-CARD4 under other names, as do AllyCard and
    /// TACTIC_SITE below.
    /// </summary>
    EQUIP_WEAPON_RANGE1 = 6,
    EQUIP_WEAPON_RANGE4 = 9,
}

public enum EnumEquipLimit
{
    AllyCard1 = 6,
    AllyCard4 = 9,
}

public enum TACTIC_SITE
{
    TACTIC_SITE_ARMOR_1 = 6,
    TACTIC_SITE_FRIEND_4 = 9,
}

public enum EEquipPOS
{
    /// <summary>
    /// 6 equals the number of plain equipment slots, 0-5, in the EQUIPMENTPOS layout.
    /// </summary>
    EQUIPMAX = 6,
}

public enum ENUM_EQUIPLEVELTYPE
{
    MAZHOU01 = 6,
}

public enum ENUM_NATION_TYPE
{
    /// <summary>
    /// NATION_WU is 0 here while Nations.WU is 2, so casting between the two nation enums changes
    /// the nation.
    /// </summary>
    NATION_WU = 0,
    NATION_MAKA = 3,
}

public enum Nations
{
    WEI = 0,
    SHU = 1,
    WU = 2,
    QUNXIONG = 3,
}

//ENUM_EFFECTTYPE 中每个国家 (nation + 1) * 100 之后的序号
public enum ENUM_EFFECT_TYPE_COUNT
{
    /// <summary>
    /// Under the offset rule above, nation 1 with EFFECT_TYPE_NATION_ATK_ADDITION gives (1 + 1) *
    /// 100 + 6 = 206.
    /// </summary>
    EFFECT_TYPE_NATION_WEAPON_ATK_ADDITION = 2,
    EFFECT_TYPE_NATION_FRIEND_ATK_ADDITION = 3,
    EFFECT_TYPE_NATION_FRIEND_HPMAX_ADDITION = 5,
    EFFECT_TYPE_NATION_ATK_ADDITION = 6,
    EFFECT_TYPE_NATION_HP_ADDITION = 7,
    EFFECT_TYPE_LIFE_EFFECT_ADDITION = 8,
}

public enum ENUM_TACTIC_TYPE
{
    TACTIC_WEAPON = 0,
}

public enum ENUM_ATTR_TYPE
{
    ATTR_TYPE_ATK = 0,
    ATTR_TYPE_DEF = 1,
}

public enum ENUM_PLAYER_RESOURCE
{
    /// <summary>
    /// Reuses the money item ID 30070.
    /// </summary>
    E_PR_MONEY = CommonItemID.money,
}

public enum ENUM_QUALITY
{
    /// <summary>
    /// These values line up with FontColorManager's star colors: 3 blue, 4 purple, 5 orange.
    /// </summary>
    QUALITY_BLUE = 3,
    QUALITY_PURPLE = 4,
    QUALITY_ORANGE = 5,
}

public enum GodWeaponQuality
{
    GodWeaponQuality_Purple = 4,
    GodWeaponQuality_Orange = 5,
    GodWeaponQuality_Red = 6,
}

public enum GodweaponAcitveState
{
    ENUM_GODWEAPON_ACTIVE = 1,
}

public enum FASHIONSTYLE
{
    MALE = 0,
    FEMALE = 1,
}

public enum SKILLTYPE
{
    ACTIVE = 0,
}

public enum SkillTypeEnum
{
    ENUM_ATK = 1,
    ENUM_DEF = 2,
}

public enum CardNationEnum
{
    ENUM_SOLO = 4,
}

public enum AvtarHeadTypeEnum
{
    ENUM_PLAYER = 0,
}

public enum PLAYER_LEVEL
{
    MAX_LEVEL = 100,
}

public enum GUIDE_ENDTYPE
{
    GUIDE_END_5 = 5,
}

public enum ID_SEGMENT
{
    /// <summary>
    /// Bounds of the 30000-39999 item ID segment. Every CommonItemID and ENUM_ITEMEXCELTYPE value
    /// falls inside it.
    /// </summary>
    ID_SEGMENT_ITEM_COPPER = 30000,
    ID_SEGMENT_ITEM_GANLAN = 39999,
}

public enum IdipID
{
    idip5 = 5,
    idip20 = 20,
}

public enum VIPLEVEL
{
    LeaderVIP = 15,
}

public enum PLAYERBUFF
{
    BEGIN = 0,
}

public enum LineType
{
    One_line = 1,
    Two_line = 2,
}

//TimePanel 倒计时类型
public enum TIMEPANELTYPE
{
    LKK = 7,
}

public enum eDamageDest
{
    eReward = 5,
}

public enum CROSSRANK_SHOW
{
    CROSSRANK_HIDE = 1,
}

public enum GETBHPINFOTYPE
{
    MENUPANEL = 0,
}

public enum GENERAL
{
    SANGUO = 0,
}

public enum EnumPoolType
{
    Object = 0,
}

public enum EquipType
{
    godWeapon = 0,
}

public enum EXCHANGEPURPOSE
{
    energy = 1,
    scene = 4,
}

public enum ExChangeType
{
    XIANYUDIAN = 23,
}

public enum MsgQcationType
{
    TypeOnly = 0,
}

public static class HolidayAwardType
{
    public const int HolidayTasks = 2;
}

public static class HolidayType
{
    public const int Discount = 1;
    public const int Welfare = 2;
}

public static class REAL_OBJECT_TYPE
{
    public const int REAL_OBJECT_TYPE_PLAYER = 0;
    public const int REAL_OBJECT_TYPE_FRIEND = 10;
    public const int REAL_OBJECT_TYPE_PK = 11;
}

public static class DropType
{
    /// <summary>
    /// Casts -1 to ENUM_SCENE_DROP as a no-drop constant. The cast compiles whether or not -1 is a
    /// declared member.
    /// </summary>
    public const ENUM_SCENE_DROP None = (ENUM_SCENE_DROP)(-1);
}

public static class NewPlayerGuideState
{
    /// <summary>
    /// Aliases the last guide step, so moving Step_AllButton changes what counts as the final step.
    /// </summary>
    public const GuideStep MAX = GuideStep.Step_AllButton;
}
