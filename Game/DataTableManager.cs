/*
 * Loads every game data table once and keeps it in memory. Read deserializes each table's JSON
 * array, and ById or Map turn the array into a dictionary keyed by id, by another field or by a
 * value tuple, keeping the first row for each key. Some tables also keep a list for range, group
 * or order-based scans. Derived values such as the card scrap map, chapter maxima and filtered
 * lists are computed from tables already read, so the order of steps in Load matters. Most getters
 * are a dictionary lookup that returns null on a miss, or a List.Find/FindAll scan. Some getters
 * return the stored dictionaries and lists themselves, while others return copies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;

/// <summary>
/// 数据表管理：第一次取 Instance 时经 VersionUpdater.Instance.FileMap 读入全部数据表（每表一个 JSON 行数组），
/// 按各查询要用的键建好索引。查不到时返回 null（列表查询返回空表，文字返回 id 本身）.
/// </summary>
public class DataTableManager
{
    private static DataTableManager instance;
    /// <summary>
    /// The new object is stored before Load runs, so Load is entered only once. If it throws, later
    /// reads return that same object without loading again.
    /// </summary>
    public static DataTableManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DataTableManager();
                instance.Load();
            }
            return instance;
        }
    }

    // 主线章节最大编号（读表时算出）
    public static int sceneChapterMaxType
    {
        // Reading this static property triggers the full table load if it has not happened yet.
        get { return Instance.sceneChapterMax; }
    }
    /// <summary>
    /// Starts at 0 and only grows, so it is 0 when SceneData is empty or every chapterType is below
    /// 1.
    /// </summary>
    private int sceneChapterMax;
    /// <summary>
    /// Highest chapterType across all CampaignSceneData rows. It also starts from 0 and is computed
    /// in Load.
    /// </summary>
    public int campaignChapterMaxType;
    /// <summary>
    /// Number of distinct LkkitousenData ids after duplicates are dropped, not the largest id.
    /// </summary>
    public int LkkitousenMax;

    public SceneTalkData talkDataMap;
    public CardSkillHeadInfoList cardskillheadinfos;

    /// <summary>
    /// Same List instance as the private cardList, so changes made through this field are also seen
    /// by GetSuperSkillData and by no dictionary.
    /// </summary>
    public List<CardData> allCardDataList;
    public List<ArmyPointShopData> armyPointDataList;
    public List<ArmyWarData> armyWarData;
    public List<BattlePointRaceData> BattleRaceDataList;
    public List<BossHuntingData> bossHuntLevelAwardList;
    public List<BossHuntingData> bossHuntPointAwardList;
    public List<BountyTaskData> bountyAwardList;
    public List<MultiserverJJCAward> crossRankAwardList;
    /// <summary>
    /// Filled in Load from godweaponIntensifyData by quality: list 1 holds Orange rows, list 2 Red
    /// and list 3 Purple.
    /// </summary>
    public List<godweaponIntensifyData> godweaponIntensifyDataList1;
    public List<godweaponIntensifyData> godweaponIntensifyDataList2;
    public List<godweaponIntensifyData> godweaponIntensifyDataList3;
    public List<JjcPointExchange> jjcPointExchange;
    public List<LuckyTurntableData> luckyTurnAwardList;
    public List<MultiServerKofData> multiServerKofData;
    public List<SurpriseOfMazeAward> surpriseMazeAwardList;
    public List<TitleAttrData> titleAttrDataDataList;
    // 节日表由服务器下发（ServerTableManager）
    public List<HolidayAwardData> holidayAwardDataList = new List<HolidayAwardData>();
    public List<HolidayExchangeAwardData> holidayExchangeAwardData = new List<HolidayExchangeAwardData>();
    /// <summary>
    /// Load does not fill these three. The holiday getters scan them directly, so those getters
    /// return null until rows are added.
    /// </summary>
    public Dictionary<int, HolidayDateData> holidayDateData = new Dictionary<int, HolidayDateData>();

    private Dictionary<int, TxtResData> txtTable;
    private Dictionary<int, ItemData> itemTable;
    private Dictionary<int, IconData> iconTable;
    private Dictionary<int, VIPAward> vipTable;
    private Dictionary<int, CardData> cardTable;
    private Dictionary<int, SwitchData> switchTable;
    private Dictionary<int, EffectTootipsData> effectTootipsTable;
    private Dictionary<int, AdvAttrData> advAttrTable;
    private Dictionary<int, CampaignSceneData> campaignSceneTable;
    private Dictionary<int, DailySceneData> dailySceneTable;
    private Dictionary<int, SceneData> sceneTable;
    private Dictionary<int, SkillData> skillTable;
    /// <summary>
    /// Maps a card id (the scrap item's icon) to the scrap item's id. It is created at construction
    /// so Load can add to it directly.
    /// </summary>
    private Dictionary<int, int> cardScrapTable = new Dictionary<int, int>();
    private Dictionary<int, SceneInfoData> sceneInfoTable;
    private Dictionary<int, PlayerLevel> playerLevelTable;
    private Dictionary<int, PlayerAdvLevel> playerAdvLevelTable;
    private Dictionary<int, godweaponIntensifyData> godweaponIntensifyTable;
    /// <summary>
    /// Value-tuple keys compare by their parts, so a lookup with the same (quality, level) finds
    /// the row without a custom comparer.
    /// </summary>
    private Dictionary<(int, int), godweaponIntensifyData> godweaponIntensifyByQualityAndLV;
    private Dictionary<int, TitleAttrData> titleAttrTable;
    private Dictionary<int, godweaponData> godweaponTable;
    private Dictionary<(int, int), godweaponStarData> godweaponStarTable;
    private Dictionary<int, PersonData> personTable;
    private Dictionary<int, JisiAwardData> jisiAwardTable;
    /// <summary>
    /// Keyed only by army level. When several rows share a level, the first row in the table is the
    /// one kept.
    /// </summary>
    private Dictionary<int, JisiAwardData> jisiAwardByLv;
    private Dictionary<(int, int), JisiAwardData> jisiAwardByLvAndPrs;
    private Dictionary<int, JisiData> jisiTable;
    private Dictionary<int, CardLevel> cardLevelTable;
    private Dictionary<int, CardAdvLevel> cardAdvLevelTable;
    private Dictionary<int, CardAwakeData> cardAwakeTable;
    private Dictionary<int, ArmyExp> armyExpTable;
    private Dictionary<int, IntensifyAppendData> intensifyAppendTable;
    private Dictionary<int, EquipAppendData> equipAppendTable;
    private Dictionary<int, RefineAppendData> refineAppendTable;
    private Dictionary<int, BossHuntingData> bossHuntingTable;
    private Dictionary<int, GodAttrData> godAttrTable;
    private Dictionary<(int, int, int), QuenchStarEquipData> quenchStarEquipTable;
    private List<QuenchStarExpData> quenchStarExpList;
    private Dictionary<int, QuenchStarExpData> quenchStarExpTable;
    private List<CardData> cardList;
    private Dictionary<int, SkillUnitData> skillUnitTable;
    private Dictionary<(int, int), DestinyLevelData> destinyLevelTable;
    private Dictionary<int, DestinyData> destinyTable;
    private List<CostGoldAwardInfo> costGoldAwardList;
    private List<BuyGoldAwardInfo> buyGoldAwardList;
    private Dictionary<int, SuitData> suitTable;
    private Dictionary<int, LkkitousenData> lkkitousenTable;
    private Dictionary<int, SceneAwardData> sceneAwardTable;
    private Dictionary<int, BossComeonData> bossComeonTable;
    private Dictionary<int, BossComeonSceneData> bossComeonSceneTable;
    private List<ArmyForeverShopData> armyForeverShopList;
    private Dictionary<int, ArmyForeverShopData> armyForeverShopTable;
    private Dictionary<int, ArmyPointShopData> armyPointShopTable;
    private Dictionary<int, ArmyDiscountShopData> armyDiscountShopTable;
    private Dictionary<int, ArmyWarData> armyWarTable;
    private Dictionary<int, MultiServerKofData> multiServerKofTable;
    private Dictionary<int, MultiserverKofShopData> multiserverKofShopTable;
    private Dictionary<int, MultiserverJJCAward> multiserverJJCAwardTable;
    private List<MultiServerPurchaseData> multiServerPurchaseList;
    private Dictionary<int, PayData> payTable;
    private List<LkkBossData> lkkBossList;
    private Dictionary<int, LkkBossData> lkkBossTable;
    private Dictionary<int, DropAllItemData> dropAllItemTable;
    private Dictionary<int, DropBagData> dropBagTable;
    private Dictionary<int, DropBuffData> dropBuffTable;
    private Dictionary<int, DamageData> damageTable;
    private Dictionary<int, BuffData> buffTable;
    private Dictionary<int, BulletData> bulletTable;
    private Dictionary<int, SpecialUseItem> specialUseItemTable;
    private Dictionary<int, FashionData> fashionTable;
    private Dictionary<int, FashionEquipShapeData> fashionShapeTable;
    private Dictionary<int, ProFashionMapData> proFashionMapTable;
    private Dictionary<int, DailyTaskData> dailyTaskTable;
    private Dictionary<int, AchievementData> achieveTable;
    private Dictionary<int, ComposeStuff> composeStuffTable;
    private Dictionary<int, BountyTaskData> bountyTaskTable;
    private Dictionary<int, SurpriseOfMazeData> surpriseOfMazeTable;
    private Dictionary<int, SurpriseOfMazeUnitData> surpriseOfMazeUnitTable;
    private Dictionary<int, SurpriseOfMazeAward> surpriseOfMazeAwardTable;
    private Dictionary<int, LuckyTurntableData> luckyTurntableTable;
    private Dictionary<int, DailyBehaviourAwardData> dailyBehaviourAwardTable;
    private List<DailyBehaviourAwardData> dailyBehaviourAwardList;
    private Dictionary<int, CitySiegeParam> citySiegeParamTable;
    private Dictionary<int, CitySiegeMoneyExchange> siegePointTable;
    private Dictionary<int, GetCardWayData> getCardWayTable;
    private Dictionary<int, WanderShop> wanderShopTable;
    private Dictionary<int, AniEffectData> aniEffectTable;
    private List<ActivityAwardData> activityAwardList;
    private Dictionary<int, WarVieReaward> warVieReawardTable;
    private Dictionary<int, VipWelfareData> vipWelfareTable;
    private Dictionary<int, VIPCostData> vipCostTable;
    private Dictionary<int, SigninData> signinTable;
    private Dictionary<int, SceneEnemyPoolData> sceneEnemyPoolTable;
    private Dictionary<int, LuckyDrawPointExchange> luckyDrawPointTable;
    private Dictionary<int, HelpGuideInfoData> helpGuideInfoTable;
    private Dictionary<int, HelpGuideData> helpGuideTable;
    private Dictionary<int, GroupPurchaseCouponExchangeData> groupPurchaseExchangeTable;
    private Dictionary<int, EquipRefine> equipRefineTable;
    private List<ChapterAwardData> chapterAwardList;
    private Dictionary<int, BeginningAwardGroup> beginningAwardGroupTable;
    private Dictionary<int, BeginningAwardData> beginningAwardTable;
    private Dictionary<int, AnnouncementData> announcementTable;

    /// <summary>
    /// Tables kept both as a list and as a dictionary share the same row objects. The list holds
    /// every row, while the dictionary holds only the first row for each key.
    /// </summary>
    private void Load()
    {
        txtTable = ById<TxtResData>("TxtResData");
        itemTable = ById<ItemData>("ItemData");
        iconTable = ById<IconData>("IconData");
        vipTable = ById<VIPAward>("VIPAward");
        // Kept as a list as well as a dictionary so GetSuperSkillData can scan the cards in table
        // order.
        cardList = new List<CardData>(Read<CardData>("CardData"));
        cardTable = Map(cardList, r => r.id);
        allCardDataList = cardList;
        switchTable = ById<SwitchData>("SwitchData");
        effectTootipsTable = ById<EffectTootipsData>("EffectTootipsData");
        advAttrTable = ById<AdvAttrData>("AdvAttrData");
        campaignSceneTable = ById<CampaignSceneData>("CampaignSceneData");
        dailySceneTable = ById<DailySceneData>("DailySceneData");
        sceneTable = ById<SceneData>("SceneData");
        skillTable = ById<SkillData>("SkillData");
        // 卡牌碎片：类型为 CARDSCRAP 的物品，icon 即其卡牌 id
        foreach (ItemData item in itemTable.Values)
        {
            // When several scrap items share an icon, only the first one met while enumerating
            // itemTable is kept. This loop must run after itemTable is loaded.
            if (item.itemType == ITEMTYPE.CARDSCRAP && !cardScrapTable.ContainsKey(item.icon))
            {
                cardScrapTable.Add(item.icon, item.id);
            }
        }
        foreach (SceneData scene in sceneTable.Values)
        {
            // Example: chapterTypes 1, 3 and 2 give 3. This runs only after sceneTable and
            // campaignSceneTable are read.
            sceneChapterMax = Math.Max(sceneChapterMax, scene.chapterType);
        }
        foreach (CampaignSceneData scene in campaignSceneTable.Values)
        {
            campaignChapterMaxType = Math.Max(campaignChapterMaxType, scene.chapterType);
        }
        sceneInfoTable = ById<SceneInfoData>("SceneInfoData");
        playerLevelTable = ById<PlayerLevel>("PlayerLevel");
        playerAdvLevelTable = ById<PlayerAdvLevel>("PlayerAdvLevel");
        godweaponIntensifyData[] intensify = Read<godweaponIntensifyData>("godweaponIntensifyData");
        godweaponIntensifyTable = Map(intensify, r => r.id);
        // One array feeds three views: by id, by (quality, level), and one list per quality. A row
        // whose quality is none of the three shows up only in the dictionaries.
        godweaponIntensifyByQualityAndLV = Map(intensify, r => (r.quality, r.level));
        godweaponIntensifyDataList1 = new List<godweaponIntensifyData>(Array.FindAll(intensify, r => r.quality == (int)GodWeaponQuality.GodWeaponQuality_Orange));
        godweaponIntensifyDataList2 = new List<godweaponIntensifyData>(Array.FindAll(intensify, r => r.quality == (int)GodWeaponQuality.GodWeaponQuality_Red));
        godweaponIntensifyDataList3 = new List<godweaponIntensifyData>(Array.FindAll(intensify, r => r.quality == (int)GodWeaponQuality.GodWeaponQuality_Purple));
        titleAttrDataDataList = new List<TitleAttrData>(Read<TitleAttrData>("TitleAttrData"));
        // The dictionary and titleAttrDataDataList hold the same row objects. An id repeated in
        // the list resolves to its first row here.
        titleAttrTable = Map(titleAttrDataDataList, r => r.id);
        godweaponTable = ById<godweaponData>("godweaponData");
        // Keyed by (quality, star), so two rows with the same pair leave only the first reachable.
        godweaponStarTable = Map(Read<godweaponStarData>("godweaponStarData"), r => (r.quality, r.star));
        // Keyed by excelid rather than id, which is why the getter takes an excel id.
        personTable = Map(Read<PersonData>("PersonData"), r => r.excelid);
        JisiAwardData[] jisiAward = Read<JisiAwardData>("JisiAwardData");
        jisiAwardTable = Map(jisiAward, r => r.id);
        // With rows (armylevel 5, process 1) and (5, 2), jisiAwardByLv[5] is the first of the two,
        // while jisiAwardByLvAndPrs keeps both.
        jisiAwardByLv = Map(jisiAward, r => r.armylevel);
        jisiAwardByLvAndPrs = Map(jisiAward, r => (r.armylevel, r.jisiProcess));
        jisiTable = ById<JisiData>("JisiData");
        // These three are keyed by level rather than id.
        cardLevelTable = Map(Read<CardLevel>("CardLevel"), r => r.level);
        cardAdvLevelTable = Map(Read<CardAdvLevel>("CardAdvLevel"), r => r.level);
        cardAwakeTable = Map(Read<CardAwakeData>("CardAwakeData"), r => r.level);
        armyExpTable = ById<ArmyExp>("ArmyExp");
        intensifyAppendTable = ById<IntensifyAppendData>("IntensifyAppendData");
        equipAppendTable = ById<EquipAppendData>("EquipAppendData");
        refineAppendTable = ById<RefineAppendData>("RefineAppendData");
        BossHuntingData[] bossHunting = Read<BossHuntingData>("BossHuntingData");
        bossHuntingTable = Map(bossHunting, r => r.id);
        // A row with both pointAward and levelAward above 0 lands in both lists. A row with
        // neither is reachable only by id.
        bossHuntPointAwardList = new List<BossHuntingData>(Array.FindAll(bossHunting, r => r.pointAward > 0));
        bossHuntLevelAwardList = new List<BossHuntingData>(Array.FindAll(bossHunting, r => r.levelAward > 0));
        godAttrTable = ById<GodAttrData>("GodAttrData");
        // Three-part key (star, itemstar, itemtype). The getter's parameters must be passed in
        // that same order.
        quenchStarEquipTable = Map(Read<QuenchStarEquipData>("QuenchStarEquipData"), r => (r.star, r.itemstar, r.itemtype));
        quenchStarExpList = new List<QuenchStarExpData>(Read<QuenchStarExpData>("QuenchStarExpData"));
        quenchStarExpTable = Map(quenchStarExpList, r => r.id);
        skillUnitTable = ById<SkillUnitData>("SkillUnitData");
        destinyLevelTable = Map(Read<DestinyLevelData>("DestinyLevelData"), r => (r.destinyId, r.destinyLevel));
        destinyTable = ById<DestinyData>("DestinyData");
        costGoldAwardList = new List<CostGoldAwardInfo>(Read<CostGoldAwardInfo>("CostGoldAwardInfo"));
        buyGoldAwardList = new List<BuyGoldAwardInfo>(Read<BuyGoldAwardInfo>("BuyGoldAwardInfo"));
        suitTable = ById<SuitData>("SuitData");
        lkkitousenTable = ById<LkkitousenData>("LkkitousenData");
        // Counted after ById has dropped duplicate ids.
        LkkitousenMax = lkkitousenTable.Count;
        sceneAwardTable = ById<SceneAwardData>("SceneAwardData");
        bossComeonTable = ById<BossComeonData>("BossComeonData");
        bossComeonSceneTable = ById<BossComeonSceneData>("BossComeonSceneData");
        armyForeverShopList = new List<ArmyForeverShopData>(Read<ArmyForeverShopData>("ArmyForeverShopData"));
        armyForeverShopTable = Map(armyForeverShopList, r => r.id);
        armyPointDataList = new List<ArmyPointShopData>(Read<ArmyPointShopData>("ArmyPointShopData"));
        armyPointShopTable = Map(armyPointDataList, r => r.id);
        armyDiscountShopTable = ById<ArmyDiscountShopData>("ArmyDiscountShopData");
        armyWarData = new List<ArmyWarData>(Read<ArmyWarData>("ArmyWarData"));
        armyWarTable = Map(armyWarData, r => r.id);
        multiServerKofData = new List<MultiServerKofData>(Read<MultiServerKofData>("MultiServerKofData"));
        multiServerKofTable = Map(multiServerKofData, r => r.id);
        multiserverKofShopTable = ById<MultiserverKofShopData>("MultiserverKofShopData");
        // Both views share rows. crossRankAwardList keeps every row in file order, and the
        // dictionary keeps the first row for each id.
        crossRankAwardList = new List<MultiserverJJCAward>(Read<MultiserverJJCAward>("MultiserverJJCAward"));
        multiserverJJCAwardTable = Map(crossRankAwardList, r => r.id);
        multiServerPurchaseList = new List<MultiServerPurchaseData>(Read<MultiServerPurchaseData>("MultiServerPurchaseData"));
        payTable = ById<PayData>("PayData");
        lkkBossList = new List<LkkBossData>(Read<LkkBossData>("LkkBossData"));
        lkkBossTable = Map(lkkBossList, r => r.id);
        dropAllItemTable = ById<DropAllItemData>("DropAllItemData");
        dropBagTable = ById<DropBagData>("DropBagData");
        dropBuffTable = ById<DropBuffData>("DropBuffData");
        damageTable = ById<DamageData>("DamageData");
        buffTable = ById<BuffData>("BuffData");
        bulletTable = ById<BulletData>("BulletData");
        specialUseItemTable = ById<SpecialUseItem>("SpecialUseItem");
        fashionTable = ById<FashionData>("FashionData");
        fashionShapeTable = ById<FashionEquipShapeData>("FashionEquipShapeData");
        proFashionMapTable = ById<ProFashionMapData>("ProFashionMapData");
        dailyTaskTable = ById<DailyTaskData>("DailyTaskData");
        achieveTable = ById<AchievementData>("AchievementData");
        // Keyed by itemid, so GetComposeStuff expects an item id, not a row id.
        composeStuffTable = Map(Read<ComposeStuff>("ComposeStuff"), r => r.itemid);
        BountyTaskData[] bountyTask = Read<BountyTaskData>("BountyTaskData");
        bountyTaskTable = Map(bountyTask, r => r.id);
        // Only bounty rows with starAward above 0 go into the award list. All rows remain in
        // bountyTaskTable.
        bountyAwardList = new List<BountyTaskData>(Array.FindAll(bountyTask, r => r.starAward > 0));
        surpriseOfMazeTable = ById<SurpriseOfMazeData>("SurpriseOfMazeData");
        surpriseOfMazeUnitTable = ById<SurpriseOfMazeUnitData>("SurpriseOfMazeUnitData");
        surpriseMazeAwardList = new List<SurpriseOfMazeAward>(Read<SurpriseOfMazeAward>("SurpriseOfMazeAward"));
        surpriseOfMazeAwardTable = Map(surpriseMazeAwardList, r => r.id);
        luckyTurnAwardList = new List<LuckyTurntableData>(Read<LuckyTurntableData>("LuckyTurntableData"));
        luckyTurntableTable = Map(luckyTurnAwardList, r => r.id);
        dailyBehaviourAwardList = new List<DailyBehaviourAwardData>(Read<DailyBehaviourAwardData>("DailyBehaviourAwardData"));
        dailyBehaviourAwardTable = Map(dailyBehaviourAwardList, r => r.id);
        citySiegeParamTable = ById<CitySiegeParam>("CitySiegeParam");
        siegePointTable = ById<CitySiegeMoneyExchange>("CitySiegeMoneyExchange");
        // Keyed by cardId, so one row per card is reachable.
        getCardWayTable = Map(Read<GetCardWayData>("GetCardWayData"), r => r.cardId);
        wanderShopTable = Map(Read<WanderShop>("WanderShop"), r => r.id);
        aniEffectTable = ById<AniEffectData>("AniEffectData");
        activityAwardList = new List<ActivityAwardData>(Read<ActivityAwardData>("ActivityAwardData"));
        jjcPointExchange = new List<JjcPointExchange>(Read<JjcPointExchange>("JjcPointExchange"));
        warVieReawardTable = ById<WarVieReaward>("WarVieReaward");
        vipWelfareTable = ById<VipWelfareData>("VipWelfareData");
        vipCostTable = ById<VIPCostData>("VIPCostData");
        signinTable = ById<SigninData>("SigninData");
        sceneEnemyPoolTable = ById<SceneEnemyPoolData>("SceneEnemyPoolData");
        luckyDrawPointTable = ById<LuckyDrawPointExchange>("LuckyDrawPointExchange");
        helpGuideInfoTable = ById<HelpGuideInfoData>("HelpGuideInfoData");
        helpGuideTable = ById<HelpGuideData>("HelpGuideData");
        groupPurchaseExchangeTable = ById<GroupPurchaseCouponExchangeData>("GroupPurchaseCouponExchangeData");
        equipRefineTable = ById<EquipRefine>("EquipRefine");
        // Kept only as a list, because GetChapterAwardListByID filters it by chapter on each call.
        chapterAwardList = new List<ChapterAwardData>(Read<ChapterAwardData>("ChapterAwardData"));
        beginningAwardGroupTable = ById<BeginningAwardGroup>("BeginningAwardGroup");
        beginningAwardTable = ById<BeginningAwardData>("BeginningAwardData");
        announcementTable = ById<AnnouncementData>("AnnouncementData");
        BattleRaceDataList = new List<BattlePointRaceData>(Read<BattlePointRaceData>("BattlePointRaceData"));

        // 客户端表：编辑器工具写出的 JSON 文本
        talkDataMap = JsonReader.Deserialize<SceneTalkData>(File.ReadAllText(Path.Combine(VersionFilePath.ClientTableLoadPath, "SceneTalkData.txt")));
        cardskillheadinfos = JsonReader.Deserialize<CardSkillHeadInfoList>(File.ReadAllText(Path.Combine(VersionFilePath.ClientTableLoadPath, "CardSkillHeadInfo.txt")));
    }

    private static T[] Read<T>(string tableName)
    {
        // A null deserialization result becomes an empty array, so every table and list built from
        // it is non-null even when the table has no rows.
        T[] rows = JsonReader.Deserialize<T[]>(VersionUpdater.Instance.FileMap.GetTable(tableName));
        return rows ?? new T[0];
    }

    /// <summary>
    /// Only for row types deriving from BaseData, which supply the id used as the key.
    /// </summary>
    private static Dictionary<int, T> ById<T>(string tableName) where T : BaseData
    {
        return Map(Read<T>(tableName), r => r.id);
    }

    // 同键多行时保留第一行
    private static Dictionary<K, T> Map<K, T>(IEnumerable<T> rows, Func<T, K> key)
    {
        // Builds a fresh dictionary on each call. Example: rows with ids 7, 7 and 9 give {7: the
        // first row, 9}.
        Dictionary<K, T> table = new Dictionary<K, T>();
        foreach (T row in rows)
        {
            K k = key(row);
            if (!table.ContainsKey(k))
            {
                table.Add(k, row);
            }
        }
        return table;
    }

    private static T Find<K, T>(Dictionary<K, T> table, K key) where T : class
    {
        T row;
        // On a miss, TryGetValue leaves row at its default, which is null because T is a class, so
        // the lookup returns null without throwing.
        table.TryGetValue(key, out row);
        return row;
    }

    public string GetTxtDataByID(int id)
    {
        TxtResData data = Find(txtTable, id);
        // A missing id falls back to the id as text, for example 1001 gives "1001", so callers
        // never get null here.
        return data != null ? data.text0 : id.ToString();
    }

    public ItemData GetItemDataByID(int id) { return Find(itemTable, id); }
    /// <summary>
    /// Returns the stored dictionary rather than a copy, so edits made by callers change what every
    /// later lookup sees. The same holds for the other table getters that return a Dictionary.
    /// </summary>
    public Dictionary<int, ItemData> GetItemDataTable() { return itemTable; }
    public IconData GetIconDataByID(int id) { return Find(iconTable, id); }
    /// <summary>
    /// vipTable is keyed by the row id, so level must equal the VIPAward id.
    /// </summary>
    public VIPAward GetVipDataByLevel(int level) { return Find(vipTable, level); }
    public CardData GetCardDataByID(int id) { return Find(cardTable, id); }
    public Dictionary<int, CardData> GetCardDataTable() { return cardTable; }

    public bool GetSwitchState(SYSSWITCHER switcher)
    {
        SwitchData data = Find(switchTable, (int)switcher);
        // A switch with no row in the table reads as off.
        return data != null && data.state;
    }

    public EffectTootipsData GetEffectTootipsDataByID(int id) { return Find(effectTootipsTable, id); }
    public AdvAttrData GetAdvAttrDataTable(int id) { return Find(advAttrTable, id); }
    public CampaignSceneData GetCampaignSceneData(int id) { return Find(campaignSceneTable, id); }
    public Dictionary<int, CampaignSceneData> GetCampaignSceneTable() { return campaignSceneTable; }

    public List<CampaignSceneData> GetCampaignSceneDatabyType(int chapterType)
    {
        // Copies all values into a new list and filters them on every call. Returns an empty list
        // when no scene has that chapterType.
        return new List<CampaignSceneData>(campaignSceneTable.Values).FindAll(r => r.chapterType == chapterType);
    }

    public int GetChapterIDByCampaignSceneID(int id)
    {
        CampaignSceneData data = Find(campaignSceneTable, id);
        // Returns 0 when the id is unknown. GetChapterIDBySceneID below does the same for main
        // scenes.
        return data != null ? data.chapterType : 0;
    }

    public DailySceneData GetDailySceneDataByID(int id) { return Find(dailySceneTable, id); }
    public SceneData GetSceneDataByID(int id) { return Find(sceneTable, id); }
    public Dictionary<int, SceneData> GetSceneDataTable() { return sceneTable; }

    public int GetChapterIDBySceneID(int id)
    {
        SceneData data = Find(sceneTable, id);
        return data != null ? data.chapterType : 0;
    }

    public SceneInfoData GetSceneInfoData(int id) { return Find(sceneInfoTable, id); }
    public SceneAwardData GetSceneAwardByID(int id) { return Find(sceneAwardTable, id); }
    public SceneEnemyPoolData GetSceneEnemyPoolDataByID(int id) { return Find(sceneEnemyPoolTable, id); }
    public SkillData GetSkillDataByID(int id) { return Find(skillTable, id); }
    public SkillUnitData GetSkillUnitDataByID(int id) { return Find(skillUnitTable, id); }

    // 技能等级 n（从 1 起）对应技能表的 subskill(n-1)id
    public SkillUnitData GetSkillUnitDataBySkillIDAndLevel(int skillID, int level)
    {
        SkillData skill = GetSkillDataByID(skillID);
        if (skill == null)
        {
            return null;
        }
        // Example: level 3 reads field subskill2id. Level 0, or a level past the last such field,
        // finds no field and returns null. The field must hold an int, or the unboxing cast
        // throws.
        System.Reflection.FieldInfo field = typeof(SkillData).GetField("subskill" + (level - 1) + "id");
        return field != null ? GetSkillUnitDataByID((int)field.GetValue(skill)) : null;
    }

    // 与该卡共享同一超能技的另一张卡
    public CardData GetSuperSkillData(int superSkillID, int cardID)
    {
        // Linear scan in table order. It returns the first other card with the same superskillid,
        // or null if there is none.
        return cardList.Find(r => r.superskillid == superSkillID && r.id != cardID);
    }

    public int FindCardScrapID(int cardID)
    {
        int scrapID;
        // On a miss, TryGetValue leaves scrapID at 0, so a return of 0 means the card has no scrap
        // item.
        cardScrapTable.TryGetValue(cardID, out scrapID);
        return scrapID;
    }

    public PlayerLevel GetPlayerLevel(int level) { return Find(playerLevelTable, level); }
    public PlayerAdvLevel GetPlayerAdvLevel(int advLevel) { return Find(playerAdvLevelTable, advLevel); }
    public godweaponIntensifyData GetgodweaponIntensifyDataByID(int id) { return Find(godweaponIntensifyTable, id); }
    public godweaponIntensifyData GetgodweaponIntensifyDataByQualityAndLV(int quality, int level) { return Find(godweaponIntensifyByQualityAndLV, (quality, level)); }
    public godweaponStarData GetgodweaponStarDataByQualityAndStar(int quality, int star) { return Find(godweaponStarTable, (quality, star)); }
    public godweaponData GetgodweaponDataByID(int id) { return Find(godweaponTable, id); }
    public TitleAttrData GetTitleAttrDataID(int id) { return Find(titleAttrTable, id); }
    public PersonData GetPersonDataByExcelID(int excelid) { return Find(personTable, excelid); }
    public JisiData GetJisiDataByID(int id) { return Find(jisiTable, id); }
    public JisiAwardData GetJisiAwardDataByID(int id) { return Find(jisiAwardTable, id); }
    public JisiAwardData GetJisiAwardDataByLv(int level) { return Find(jisiAwardByLv, level); }
    public JisiAwardData GetJisiAwardDataByLvAndPrs(int level, int process) { return Find(jisiAwardByLvAndPrs, (level, process)); }
    public CardLevel GetCardLevel(int level) { return Find(cardLevelTable, level); }
    public CardAdvLevel GetCardAdvLevel(int level) { return Find(cardAdvLevelTable, level); }
    public CardAwakeData GetCardAwakeData(int level) { return Find(cardAwakeTable, level); }
    public ArmyExp GetArmyExpByID(int id) { return Find(armyExpTable, id); }
    public IntensifyAppendData GetIntensifyAppendDataByID(int id) { return Find(intensifyAppendTable, id); }
    public EquipAppendData GetEquipAppendDataByID(int id) { return Find(equipAppendTable, id); }
    public RefineAppendData GetRefineAppendDataByID(int id) { return Find(refineAppendTable, id); }
    public BossHuntingData GetBossHuntedDataByID(int id) { return Find(bossHuntingTable, id); }
    public GodAttrData GetGodAttrDataByID(int id) { return Find(godAttrTable, id); }
    public QuenchStarEquipData GeQuenchStarEquipDataBySIT(int star, int itemStar, int itemType) { return Find(quenchStarEquipTable, (star, itemStar, itemType)); }
    public QuenchStarExpData GetQuenchStarExpDataByID(int id) { return Find(quenchStarExpTable, id); }
    /// <summary>
    /// Returns a copy, so callers can sort or trim it without changing the stored list. The same
    /// holds for the other list getters that wrap the stored list in a new List.
    /// </summary>
    public List<QuenchStarExpData> GetAllQuenchStarExpData() { return new List<QuenchStarExpData>(quenchStarExpList); }
    public DestinyData GetDestinyDataByID(int id) { return Find(destinyTable, id); }
    public DestinyLevelData GetDestinyLevelDataByDidAndLv(int destinyId, int level) { return Find(destinyLevelTable, (destinyId, level)); }
    /// <summary>
    /// Filters by awardgroup on each call. An unknown group gives an empty list.
    /// </summary>
    public List<CostGoldAwardInfo> GetAllCostGoldAwardByGroup(int group) { return costGoldAwardList.FindAll(r => r.awardgroup == group); }
    public List<BuyGoldAwardInfo> GetAllBuyGoldAwardByGroup(int group) { return buyGoldAwardList.FindAll(r => r.awardgroup == group); }
    public SuitData GetSuitDataByID(int id) { return Find(suitTable, id); }
    public LkkitousenData GetLkkitousenDataByID(int id) { return Find(lkkitousenTable, id); }
    public BossComeonData GetBossComeonDataByID(int id) { return Find(bossComeonTable, id); }
    public BossComeonSceneData GetBossComeonSceneDataByID(int id) { return Find(bossComeonSceneTable, id); }
    public ArmyForeverShopData GetArmyForeverShopDataTableByID(int id) { return Find(armyForeverShopTable, id); }
    /// <summary>
    /// shoptype 0 and 1 split the same list, so rows of any other shoptype appear in neither
    /// result.
    /// </summary>
    public List<ArmyForeverShopData> GetAllArmyForeverShopData() { return armyForeverShopList.FindAll(r => r.shoptype == 0); }
    public List<ArmyForeverShopData> GetAllArmyForeverFashionShopData() { return armyForeverShopList.FindAll(r => r.shoptype == 1); }
    public ArmyPointShopData GetArmyPointShopDataTableByID(int id) { return Find(armyPointShopTable, id); }
    public ArmyDiscountShopData GetArmyDiscountShopDataByID(int id) { return Find(armyDiscountShopTable, id); }
    public ArmyWarData GetArmyWarDataByID(int id) { return Find(armyWarTable, id); }
    public MultiServerKofData GetMultiServerKofDataByID(int id) { return Find(multiServerKofTable, id); }
    public Dictionary<int, MultiserverKofShopData> GetMultiserverKofShopDataTable() { return multiserverKofShopTable; }
    public MultiserverJJCAward GetMultiserverJJCAwardByID(int id) { return Find(multiserverJJCAwardTable, id); }
    public List<MultiServerPurchaseData> GetAllMultiServerPurchaseData() { return new List<MultiServerPurchaseData>(multiServerPurchaseList); }
    public PayData GetPayDataByID(int id) { return Find(payTable, id); }
    public LkkBossData GetLkkBossDataByID(int id) { return Find(lkkBossTable, id); }
    public List<LkkBossData> GetAllLkkBossData() { return new List<LkkBossData>(lkkBossList); }
    public HolidayDateData GetHolidayDateDataByID(int id) { return Find(holidayDateData, id); }
    /// <summary>
    /// These two scan the lists linearly. The first row with the id wins, and a miss returns null.
    /// </summary>
    public HolidayAwardData GetHolidayAwardDataByID(int id) { return holidayAwardDataList.Find(r => r.id == id); }
    public HolidayExchangeAwardData GetHolidayExchangeAwardDataByID(int id) { return holidayExchangeAwardData.Find(r => r.id == id); }
    public DropAllItemData GetDropAllItemDataByID(int id) { return Find(dropAllItemTable, id); }
    public DropBagData GetDropBagDataByID(int id) { return Find(dropBagTable, id); }
    public DropBuffData GetDropBuffDataByID(int id) { return Find(dropBuffTable, id); }
    public DamageData GetDamageDataByID(int id) { return Find(damageTable, id); }
    public BuffData GetBuffDataByID(int id) { return Find(buffTable, id); }
    public BulletData GetBulletDataByID(int id) { return Find(bulletTable, id); }
    public SpecialUseItem GetSpecialUseItemByID(int id) { return Find(specialUseItemTable, id); }
    public FashionData GetFashionDataByID(int id) { return Find(fashionTable, id); }
    public FashionEquipShapeData GetFashionShapeDataByID(int id) { return Find(fashionShapeTable, id); }
    public ProFashionMapData GetproFashionMapDataByID(int id) { return Find(proFashionMapTable, id); }
    public DailyTaskData GetDailyTaskDataByID(int id) { return Find(dailyTaskTable, id); }
    /// <summary>
    /// Counts distinct ids after duplicate rows are dropped.
    /// </summary>
    public int GetDailTaskNum() { return dailyTaskTable.Count; }
    public AchievementData GetAchieveDataByID(int id) { return Find(achieveTable, id); }
    public ComposeStuff GetComposeStuff(int itemID) { return Find(composeStuffTable, itemID); }
    public BountyTaskData GetBountyTaskData(int id) { return Find(bountyTaskTable, id); }
    public SurpriseOfMazeData GetSurpriseOfMazeDataByID(int id) { return Find(surpriseOfMazeTable, id); }
    public SurpriseOfMazeUnitData GetSurpriseOfMazeUnitDataByID(int id) { return Find(surpriseOfMazeUnitTable, id); }
    public SurpriseOfMazeAward GetSurpriseOfMazeAwardDataByID(int id) { return Find(surpriseOfMazeAwardTable, id); }
    /// <summary>
    /// Both ends of the range are inclusive. With ranges 1–3 and 4–10, rank 3 picks the first row
    /// and rank 4 the second. Overlapping ranges resolve to the earlier row, and a rank no range
    /// covers gives null.
    /// </summary>
    public SurpriseOfMazeAward GetSurpriseOfMazeAwardDataByNRank(int rank) { return surpriseMazeAwardList.Find(r => r.awardNormalRankS <= rank && rank <= r.awardNormalRankE); }
    public SurpriseOfMazeAward GetSurpriseOfMazeAwardDataBySRank(int rank) { return surpriseMazeAwardList.Find(r => r.awardSpRankS <= rank && rank <= r.awardSpRankE); }
    public LuckyTurntableData GetLuckyTurntableDataByID(int id) { return Find(luckyTurntableTable, id); }
    /// <summary>
    /// Same inclusive range rule as the maze awards, with separate normal and special rank columns.
    /// </summary>
    public LuckyTurntableData GetLuckyTurntableDataByNRank(int rank) { return luckyTurnAwardList.Find(r => r.rankStart <= rank && rank <= r.rankEnd); }
    public LuckyTurntableData GetLuckyTurntableDataBySRank(int rank) { return luckyTurnAwardList.Find(r => r.sprankStart <= rank && rank <= r.sprankEnd); }
    public DailyBehaviourAwardData GetDailyBehaviorAwardDatabyId(int id) { return Find(dailyBehaviourAwardTable, id); }
    /// <summary>
    /// Returns a new list of the rows for that week, which is empty when the week has no rows.
    /// </summary>
    public List<DailyBehaviourAwardData> GetDailyBehaviorAwardDatabyWeek(int week) { return dailyBehaviourAwardList.FindAll(r => r.week == week); }
    public CitySiegeParam GetCitySiegeParamByID(int id) { return Find(citySiegeParamTable, id); }
    public Dictionary<int, CitySiegeMoneyExchange> GetSiegePointTable() { return siegePointTable; }
    public GetCardWayData GetgetCardWayDataByID(int cardID) { return Find(getCardWayTable, cardID); }
    public WanderShop GetWanderShopDataByID(int id) { return Find(wanderShopTable, id); }
    public AniEffectData GetAniEffectDataByID(int id) { return Find(aniEffectTable, id); }
    /// <summary>
    /// Uses string ==, so activeName must match activityname exactly, including case.
    /// </summary>
    public List<ActivityAwardData> GetActivityAwardDataByActiveName(string activeName) { return activityAwardList.FindAll(r => r.activityname == activeName); }
    public WarVieReaward GetWarVieReawardByID(int id) { return Find(warVieReawardTable, id); }
    public VipWelfareData GetVipWelfareDataByID(int id) { return Find(vipWelfareTable, id); }
    public VIPCostData GetVIPCostDataByID(int id) { return Find(vipCostTable, id); }
    public SigninData GetSigninDataByID(int id) { return Find(signinTable, id); }
    public Dictionary<int, LuckyDrawPointExchange> GetLuckyDrawPointTable() { return luckyDrawPointTable; }
    public HelpGuideInfoData GetHelpGuideInfoDataByID(int id) { return Find(helpGuideInfoTable, id); }
    public HelpGuideData GetHelpGuideDataById(int id) { return Find(helpGuideTable, id); }
    public GroupPurchaseCouponExchangeData GetGroupPurchaseExchangeData(int id) { return Find(groupPurchaseExchangeTable, id); }
    public EquipRefine GetEquipRefine(int id) { return Find(equipRefineTable, id); }
    /// <summary>
    /// Filters the full list on every call. An unknown chapter gives an empty list.
    /// </summary>
    public List<ChapterAwardData> GetChapterAwardListByID(int chapter) { return chapterAwardList.FindAll(r => r.chapter == chapter); }
    public BeginningAwardGroup GetBeginningAwardGroup(int id) { return Find(beginningAwardGroupTable, id); }
    public BeginningAwardData GetBeginningAwardData(int id) { return Find(beginningAwardTable, id); }
    /// <summary>
    /// Returns the stored dictionary itself, not a copy.
    /// </summary>
    public Dictionary<int, AnnouncementData> GetAnnouncementDataTable() { return announcementTable; }
}
