/*
 * Holds scratch data handed from game code to UI panels. For most panels, a ShowInit method stores
 * its arguments in public fields, and a matching ShowRelease method clears some of them
 * afterwards. Some methods compute values instead: attribute differences, merged buff stacks,
 * bit-flag and threshold checks for reward activities, and activity states from server time packed
 * into integers. The ChangeTo methods are scene-change hooks; only ChangeToBattle has an effect,
 * resetting the kill counter.
 */
using Messages;
using System.Collections.Generic;
using System;
using UnityEngine;

public class PlayerPanelTempInfo
{
    /// <summary>
    /// 兑换成功 -- 获得物品特效面板 -- 物品暂存队列
    /// </summary>
    public List<ExchangeItemInfo> exchangeItemList = new List<ExchangeItemInfo>();
    /// <summary>
    /// 伤害数值
    /// </summary>
    public bool isShowDamageNum;
    /// <summary>
    /// 名望值
    /// </summary>
    public bool isShowMingWang;
    /// <summary>
    /// 兵力
    /// </summary>
    public bool isShowArmyPoint;
    /// <summary>
    /// Set by ShowInitCBLP and reset to null by ShowReleaseCBLP; null means no value is held.
    /// </summary>
    public string cblpMongoID = null;
    public int DGPTimes;
    public long DGPDownload;
    public long DGPAward;
    public int SRPTimes;
    public int SRPRate;
    public int SRPAward;
    public int cawpChapterNum;
    public ChapterAwardData cawpData;
    /// <summary>
    /// Defaults to true, and ShowInitCAWP's canGet parameter also defaults to true.
    /// </summary>
    public bool cawpCanGet = true; 
    public int destinySkillId;
    public int destinySkillLv;
    /// <summary>
    /// Snapshot of the attributes taken before an equipment change. CreateAttrChange consumes it
    /// and resets it to null.
    /// </summary>
    public AttrData[] oldAttr;
    /// <summary>
    /// Per-slot difference between the current attributes and the snapshot, built by
    /// CreateAttrChange; null when there was no snapshot.
    /// </summary>
    public AttrData[] apTempAttr;
    public int equipStar;
    public int intensifyLv;
    public int refineLv;
    public int apType;
    public BaseItem apItem;
    public AttrData[] buffAtrr;
    public int pbpLineType;
    public Item gpItem;
    public FlashSaleGroup tsbpGroup;
    public DiscountSaleGroup dsbpGroup;
    public int mybpType;
    public Player oepPlayer;
    public bool spRobberyShow;
    public TempItemInfos ecrpItems;
    /// <summary>
    /// Starts at -1, and no method here changes it.
    /// </summary>
    public int ecrpstarNow = -1;
    public int ecrpGetMoney;
    public int ecrpAddNum;
    public Item eipItem;
    public Item eripItem;
    public Item easpItem;
    public int emspstyle;
    public int emspid;
    public float emspcost;
    public int emspget;
    public long emsplTimes;
    public string emspName;
    public int emspIndex;
    public int emspItemID;
    public int emspMaxNum;
    /// <summary>
    /// Replaced by reference in ShowInitRPPT; ShowReleaseRPP does not clear it.
    /// </summary>
    public List<BaseItem> rppItemList = new List<BaseItem>();
    public List<BaseItem> jrpItems;
    public int jjcInt1;
    public int jjcInt2;
    public OpenEmailGetItem huntItem;
    public Award dailyItem;
    public BaseItem rppItem;
    public int rppType;
    public int vpExp;
    public int vpMoney;
    public int qpovstrpMoney;
    public int qpovstrpPoint;
    public TempItemInfos qpovstrpAllItemInfo;
    public bool openBCOPanel;
    /// <summary>
    /// Boss列表数据
    /// </summary>
    public List<int> bossIDList;
    /// <summary>
    /// 全部Boss列表数据
    /// </summary>
    public List<int> bossKilledIDList;
    public int ldrpType;
    public Award[] ldrpItems;
    /// <summary>
    /// Built by ShowInitOVTP as one entry per effect type, with stacked values.
    /// </summary>
    public List<AttrData> lkkBuffList = null;
    public int jovstpSceneID;
    public LkkitousenData jovstpData;
    public SceneAwardData jbpAwardData;
    public SceneData jbpData;
    public bool jbpIsCampaign;
    /// <summary>
    /// 关卡简介
    /// </summary>
    public string cspsynopsis;
    public SuitData cppData;
    public int cppLevel;
    public Card capCard;
    public Card caapCard;
    public Card carpcardInfo;
    public Card calupItem;
    public CampaignSceneData ctippData;
    public float bovstmspCostnum;
    public int bovstmspLTimes;
    public ChapterAwardData arpAwardData;
    public ExchangePanel aepPanelType;
    public ItemSaveInfo cshpcardInfo;
    public int ovrpMoney;
    public int ovrpPoint;
    public List<BaseItem> ovrpItems;
    public bool ovrpState;

    public int curKillIndex;

    public TransportationFoodDate myGrainInfo = null;
    public int myGrabGrainIndex;
    public int revengeEnemyNum;
    public List<TransportationFoodDate> enemyList = null;
    public bool grabNewRecord;
    public List<TransportationFoodDate> grabGrainInfoList = new List<TransportationFoodDate>();
    public List<Vector3> cellPositionList = new List<Vector3>();
    //战队战（寂灭之塔）
    //通关次数
    public int armyWarAttackTime = -1;
    //通关关卡数
    public int finishLevel;
    public int autoType;
    public List<string> applist = new List<string>();
    public int classType = -1;
    public int armyWarlevel = -1;
    public List<int> finishArmyWarType = new List<int>();
    public List<AcceptMemberinfo> acceptMemberinfo = new List<AcceptMemberinfo>();
    public int acceptNum = -1;
    public int armyLevel = -1;
    public int requestLevel = -1;
    public int isSacrifice = -1;
    public int isQTSacrifice = -1;
    public int isLLSacrifice = -1;
    public int isXTSacrifice = -1;
    public int isGetAward = -1;
    public GetBossHuntingInfoMsgReply BHPReply;
    public long BHPBossCostSum;
    public long BHPHutingNum = -1;
    public int getBHPInfoType = 0;
    public ENUM_ACTIVEAWARD_TYPE activeAwardPanelType;
    public ItemSaveInfo cardSaveInfo;
    public FlashSale tempFlashSale;
    public FlashSale flashdata;

    public DiscountSale tempDiscountSale;
    public DiscountSale discountdata;

    public long oldBattlePoint;
    public long newBattlePoint;
    public ITEMTYPE itemType;
    public Card trainCard = null;
    public int panelType;
    public string panelText;
    public DateTime luckyttStartTime;
    public DateTime luckyttEndTime;
    public int myLuckyturnPoint;
    public int myluckyRanking;
    public int SuperTurnRank;
    public int freeluckyTimes;
    public int luckyTiems;
    public int freelucuryTimes;
    public int luxuryTiems;
    public bool requestTurnTableNotice;
    public int jackpot;
    public int luxuryJackpot;
    public List<TurnTableLog> turnTableLogList = new List<TurnTableLog>();
    public List<LuckyTurntableData> turnTableAwardInfoList = new List<LuckyTurntableData>();
    public List<TurnRankingPlayer> turnTableRankingInfoList = new List<TurnRankingPlayer>();
    public LoopSingDataT loopSignData = null;
    public int loopStartDate;
    public int loopEndDate;
    public string friendID;
    public int friendLevel;
    public int friendProgress;
    public long friendBattleScore;
    public int bGSAwardStartDate;
    public int bGSAwardEndDate;
    public int bGSAwareGroup;
    public int bGAAwardStartDate;
    public int bGAAwardEndDate;
    //当前累计消费水晶的大于1-5天可领取奖励的状态
    public int awardState;
    public int JisiProgress;
    public int[] JisiitemID = new int[3]; //奖品ID
    public int[] JisiitemNum = new int[3];//奖品个数

    public int bGAAwardGroup;
    public int crossPK_times;
    public int MBPType;
    public int BPRType = 0;
    public DateTime BPRTime;
    public int BPRDays;
    public int BPRRank;
    public int cGDAwardStartDate;
    public int cGDAwardEndDate;
    public int cGDAwareGroup;
    public int cGAAwardStartDate;
    public int cGAAwardEndDate;
    public int cGAAwardGroup;
    
    public List<MultiserverKofPlayerInfo> myTeam = new List<MultiserverKofPlayerInfo>();
    public List<MultiserverKofPlayerInfo> otherTeam = new List<MultiserverKofPlayerInfo>();

    public List<SingleAnnouncement> singleAnnouncementDataList = new List<SingleAnnouncement>();
    public List<string> circulateAnnoumcementDataList = new List<string>();
    public string fivestarTxt = string.Empty;
    public List<int> awardPointlist = new List<int>();
    public List<int> awardRoundlist = new List<int>();
    public int SOMPanelType;
    public int SOMPoint;
    public int SOMNRank;
    public int SOMSRank;
    //到第几轮了
    public int SOMRound;
    //排第几名
    public int SOMPosition;
    public List<SurpriseMazeOneToFiveRoleInfo> SOMEndShowRank;
    public bool isOpenNoticePanel;
    public List<NoticInfo> SOMPNoticeInfo = new List<NoticInfo>();
    public DateTime SOMSTime;
    public DateTime SOMETime;
    public List<GroupPruchaseCouponExchangeInfo> gPCExchangeInfoList = new List<GroupPruchaseCouponExchangeInfo>();
    //跨服拼证书状态
    public int MSPBeginTime;
    public int MSPEndTime;
    //跨服砸金蛋 开始时间
    public int redPacketStartTime = -1;
    //跨服砸金蛋 结束时间
    public int redPacketEndTime = -1;
    public int packetPoint;
    //跨服砸金蛋 剩余刷新次数
    public long resetNormalPacketNum;
    public long resetLuxuryPacketNum;
    //跨服砸金蛋 已打开次数
    public int haveOpenNormalPacketNum;
    public int haveOpenLuxuryPacketNum;
    //跨服砸金蛋 进入游戏查看红包剩余数量 -- 0:检测未完成 1:完成
    public int redPacketPanelState = 1;
    public List<RedPacketInfo> RedluckyPacketList = new List<RedPacketInfo>();
    public List<RedPacketInfo> RedluxuryPacketList = new List<RedPacketInfo>();
    //跨服砸金蛋 关闭请求公告面板
    public bool requestRedPacketNotice;
    //跨服砸金蛋 红包剩余数量通知
    public List<Addredpacketnotice> addredpacketnotice = new List<Addredpacketnotice>();

    public int allCityFriendNum;
    /// <summary>
    /// 成长目标活动--遍历每日好友红包
    /// </summary>
    public List<FriendCityNumInfo> friendCityNumInfoList = new List<FriendCityNumInfo>();
    #region 装备奥义tips
    public float EATHP;
    public float EATAtk;
    public float EATPdef;
    public float EATMdef;
    public float EATDamageSeepen;
    public float EATDamageDuction;
    public float EATDamageSeepenP;
    public float EATDamageDuctionpP;
    public EquipTipsType EATtype;
    #endregion
    public int crossRankType;
    public int crossRankShowStatus;
    public int crossRank_times = -1;
    public int crossRank = -1;
    public string crossRankOpstatus = string.Empty;
    public int crossRankIsRealyGo = -1;
    public int crossRankStartTime = -1;
    public int crossRankEndTime = -1;
    public int crossRankHistoryType = -1;
    public int crossRankHistory = -1;
    public List<int> CrossRankHistoryAwardList = new List<int>();
    public List<RankInfo> CrossRankList = new List<RankInfo>();
    public List<RankInfo> CRankList = new List<RankInfo>();


    public float receiveMsgTime;
    public int flag;
    public float receiveVieMsgTime;
    public int vieWeaponflag;
    public int vieWeaponRed;
    /// <summary>
    /// Both start at -1, and no method here assigns them.
    /// </summary>
    public int GWCardID =-1;
    public int godWeaponId=-1;
    /// <summary>
    /// Arrays of four empty slots; nothing here fills them.
    /// </summary>
    public AttrData[] godWeaponAdvAttr=new AttrData[4];
    public AttrData[] godWeaponStarAttr = new AttrData[4];
    public MultiserverVieRewardData vieWeaponInfo = new MultiserverVieRewardData();

    public float bvwmspCostnum;
    public long bvwmspLTimes;

    public Dictionary<string, GPSkuInfo> lannevikGoogleSkus = new Dictionary<string, GPSkuInfo>();

    // 登录领取
    public string downloadUrl = string.Empty;
    public string downloadTipText = string.Empty;
    public List<GuideDownloadAward> downloadAwardList = new List<GuideDownloadAward>();

    public string giftboxTipText = string.Empty;
    public string giftboxWechatText = string.Empty;


    /// <summary>
    /// All setup comes from the field initializers.
    /// </summary>
    public PlayerPanelTempInfo()
    {
    }

    #region EIE

    /// <summary>
    /// Queues one item; nothing is shown until ShowEndEIEP runs.
    /// </summary>
    public void SetItemToList(int id, int num)
    {
        ExchangeItemInfo temp = new ExchangeItemInfo();
        temp.id = id;
        temp.num = num;
        exchangeItemList.Add(temp);
    }

    public void ShowEndEIEP()
    {
        //添加兑换出来的物品
        if (exchangeItemList != null)
        {
            for (int i = 0; i < exchangeItemList.Count; ++i)
            {
                ExchangeItemInfo info = exchangeItemList[i];
                // Forwards the items to ExchangeItemEffectPanel.Instance in the order they were
                // queued.
                ExchangeItemEffectPanel.Instance.SetItemToList(info.id, info.num);
            }
        }

        // Emptying the queue keeps a later call from passing the same items on again.
        exchangeItemList.Clear();
    }

    public void ShowInitEIEP() { }
    public void ShowReleaseEIEP() { }

    #endregion

    // 打开临时面板缓存 临时面板
    public void ShowInitTMP()
    {
    }
    public void ShowReleaseTMP()
    {
    }
    // 打开公开聊天频道面板 临时面板
    public void ShowInitCBLP( string mongoID)
    {
        cblpMongoID = mongoID;
    }
    public void ShowReleaseCBLP()
    {
        cblpMongoID = null;
    }
    // 打开进阶成功面板 临时面板
    public void ShowInitSRP( int times, int rate, int award )
    {
        SRPTimes = times;
        SRPRate = rate;
        SRPAward = award;
    }
    public void ShowReleaseSRP()
    {
    }
    // 打开章节奖励面板 临时面板
    public void ShowInitCAWP( int chapterNum, ChapterAwardData data, bool canGet = true)
    {
        cawpChapterNum = chapterNum;
        cawpData = data;
        cawpCanGet = canGet;
    }
    public void ShowReleaseCAWP()
    {
        // Only the data is cleared; cawpChapterNum and cawpCanGet keep their last values until the
        // next ShowInitCAWP.
        cawpData = null;
    }
    // 打开奥义升级面板 临时面板
    public void ShowInitDLUP( int skillId, int skillLv )
    {
        destinySkillId = skillId;
        destinySkillLv = skillLv;
    }
    public void ShowReleaseDLUP()
    {
    }
    /// <summary>
    /// 装备属性变化前端缓存属性值写入类中、启用属性变化面板时既可计算新增属性
    /// </summary>
    public void CreateAttrChange()
    {
        // Without a snapshot there is nothing to compare, so the result is null rather than a
        // stale difference.
        if (oldAttr == null)
        {
            apTempAttr = null;
            return;
        }
        // CreateAttrs fills apTempAttr with the current attributes, which are then overwritten in
        // place by the differences.
        Player.Instance.CreateAttrs(out apTempAttr);
        // Only the first eight slots are compared, so both arrays need at least eight entries.
        // Example: a snapshot attack of 100 and a current attack of 130 leave 30 in that slot.
        for (int i = 0; i < 8; i++)
        {
            if (oldAttr[i] == null)
            {
                Debug.LogWarning("属性变化面板，未初始化旧值");
                // A slot with no snapshot keeps the full current value instead of a difference.
                continue;
            }
            apTempAttr[i].value = apTempAttr[i].value - oldAttr[i].value;
        }
        // Clearing the snapshot means that a second call without a new snapshot yields null.
        oldAttr = null;
    }
    // 打开装备属性变化面板 临时面板
    public void ShowInitAP( int type, BaseItem item )
    {
        apType = type;
        apItem = item;
        // oldAttr must be recorded before this call, or the panel receives no differences.
        CreateAttrChange();
    }
    public void ShowReleaseAP()
    {
        apTempAttr = null;
        apType = -1;
        apItem = null;
    }

    //// 打开斗法道行属性变化面板 临时面板
    public void ShowInitPBP( int type )
    {
        // Unlike most ShowInit methods, this one also reads the player's buff attributes at call
        // time, into buffAtrr.
        pbpLineType = type;
        Player.Instance.CreateBuffAttrs(out buffAtrr);
    }
    public void ShowReleasePBP()
    {
        buffAtrr = null;
    }
    /// <summary>
    /// 兑换钻石临时面板
    /// </summary>
    public void ShowInitGP(Item item)
    {
        gpItem = item;
    }
    public void ShowInitTSBP( FlashSaleGroup group, int type )
    {
        tsbpGroup = group;
        // Each TSBP overload clears the other group, so at most one of tsbpGroup and dsbpGroup is
        // set. The discount overload leaves mybpType unchanged.
        dsbpGroup = null;
        mybpType = type;
    }
    public void ShowInitTSBP(DiscountSaleGroup group)
    {
        tsbpGroup = null;
        dsbpGroup = group;
    }
    public void ShowReleaseTSBP()
    {
        tsbpGroup = null;
        dsbpGroup = null;
        mybpType = 0;
    }
    public void ShowInitOEP( Player otherPlayer )
    {
        oepPlayer = otherPlayer;
    }
    public void ShowReleaseOEP()
    {
        oepPlayer = null;
    }
    // 打开结算面板
    public void ShowInitSP(bool robbery)
    {
        spRobberyShow = robbery;
    }
    public void ShowReleaseSP()
    {
    }
    // 打开兑换成功临时面板
    public void ShowInitECRP(TempItemInfos items, int getMoney, int addNum)
    {
        ecrpItems = items;
        ecrpGetMoney = getMoney;
        ecrpAddNum = addNum;
    }
    public void ShowReleaseECRP()
    {
        ecrpItems = null;
        // Release sets ecrpAddNum back to 1 rather than 0.
        ecrpAddNum = 1;
    }
    // 打开强化装备临时面板
    public void ShowInitEIP( Item item )
    {
        eipItem = item;
    }
    public void ShowReleaseEIP()
    {
        eipItem = null;
    }
    // 打开装备精炼临时面板
    public void ShowInitERIP( Item item )
    {
        eripItem = item;
    }
    public void ShowReleaseERIP()
    {
        eripItem = null;
    }
    // 打开装备星级提升临时面板
    public void ShowInitEASP(Item item)
    {
        easpItem = item;
    }
    public void ShowReleaseEASP()
    {
        easpItem = null;
    }
    // 打开提升水晶商城临时面板
    public void ShowInitEMSP(int style, int id, float cost, int get, long lTimes, string itemName, int index, int itemID, int maxNum)
    {
        emspstyle = style;
        emspid = id;
        emspcost = cost;
        emspget = get;
        emsplTimes = lTimes;
        emspName = itemName;
        emspIndex = index;
        emspItemID = itemID;
        emspMaxNum = maxNum;
    }
    public void ShowReleaseEMSP()
    {
    }
    /// <summary>
    /// Only items has no default; the other values fall back to 0 or null.
    /// </summary>
    public void ShowInitJRP(List<BaseItem> items, int i1 = 0, int i2 = 0, OpenEmailGetItem hItem = null, Award dItem = null)
    {
        jrpItems = items;
        jjcInt1 = i1;
        jjcInt2 = i2;
        huntItem = hItem;
        dailyItem = dItem;
    }
    public void ShowReleaseJRP()
    {
        jrpItems = null;
        // Only the list and the hunt item are cleared; jjcInt1, jjcInt2 and dailyItem keep their
        // values.
        huntItem = null;
    }
    public void ShowInitRPP(BaseItem item, int type)
    {
        rppItem = item;
        rppType = type;
    }

    public void ShowInitRPPT(List<BaseItem> items, int type)
    {
        rppItemList = items;
        rppType = type;
    }
    public void ShowReleaseRPP()
    {
        // Clears only the single item; rppItemList and rppType remain.
        rppItem = null;
    }
    // 打开获得经验临时面板
    public void ShowInitVP(int exp, int money)
    {
        vpExp = exp;
        vpMoney = money;
    }
    public void ShowReleaseVP()
    {
    }
    //View竞技场斗法秘术
    public void ShowInitQPOVSTRP(int money,int point, TempItemInfos allItemInfo)
    {
        qpovstrpMoney = money;
        qpovstrpPoint = point;
        qpovstrpAllItemInfo = allItemInfo;
    }
    public void ShowReleaseQPOVSTRP()
    {
        qpovstrpAllItemInfo = null;
    }


    /// <summary>
    /// 挑战世界BOSS面板
    /// </summary>
    public void ShowInitBCOP(List<int> idList, List<int> killedIdList)
    {
        bossIDList = idList;
        bossKilledIDList = killedIdList;
    }
    public void ShowReleaseBCOP()
    {
    }


    /// <summary>
    /// 自动斗法奖励小结
    /// </summary>
    public void ShowInitLDRP(int type, Award[] items)
    {
        ldrpType = type;
        ldrpItems = items;
    }
    public void ShowReleaseLDRP()
    {
        ldrpItems = null;
    }

    public void ShowInitOVTP(List<int> buffList)
    {
        // A new list is built on every call, so entries from an earlier call never carry over.
        lkkBuffList = new List<AttrData>();
        for (int i = 0; i < buffList.Count; i++)
        {
            AttrData attr = new AttrData();
            DropBuffData dropData = DataTableManager.Instance.GetDropBuffDataByID(buffList[i]);
            // IDs without a drop-buff row are skipped.
            if (dropData != null)
            {
                DamageData damageData = DataTableManager.Instance.GetDamageDataByID(dropData.Damageid);
                // Only the damage row's first base attribute and its maximum value are used.
                attr.type = (ENUM_EFFECTTYPE)damageData.baseAttr0;
                attr.value = damageData.baseAttrMaxVal0;
                bool isExist = false;
                // Linear search for an existing entry with the same effect type.
                for (int j = 0; j < lkkBuffList.Count; j++)
                {
                    if (lkkBuffList[j].type == attr.type)
                    {
                        BuffData buff = DataTableManager.Instance.GetBuffDataByID(damageData.buffid);
                        // The stack count is the current total divided by one buff's value,
                        // truncated to an integer, and adding stops at the buff's layer limit.
                        // Example: with value 50 and layer 3, three drops give 150. A fourth drop
                        // leaves it at 150, because 150/50 = 3 is not below 3.
                        int haveNum = (int)lkkBuffList[j].value / (int)attr.value;
                        if (haveNum < buff.layer)
                        {
                            lkkBuffList[j].value += attr.value;
                        }
                        isExist = true;
                        break;
                    }
                }
                if (!isExist)
                {
                    // The first drop of each effect type starts a new entry.
                    lkkBuffList.Add(attr);
                }
            }
        }
    }

    public void ShowReleaseOVTP()
    {
        lkkBuffList = null;
    }

    public void ShowInitJOVSTP(int sceneID, LkkitousenData data)
    {
        jovstpData = data;
        jovstpSceneID = sceneID;
    }

    public void ShowReleaseJOVSTP()
    {
        jovstpData = null;
    }

    /// <summary>
    /// 剧情
    /// </summary>
    /// <param name="data"></param>
    public void ShowInitJBP(SceneData data, SceneAwardData awarddata, bool isCampaign = false)
    {
        jbpData = data;
        jbpAwardData = awarddata;
        jbpIsCampaign = isCampaign;
    }

    public void ShowReleaseJBP()
    {
        jbpData = null;
        jbpAwardData = null;
    }

    /// <summary>
    /// 关卡简介
    /// </summary>
    /// <param name="synopsis"></param>
    public void ShowInitCSP(string synopsis)
    {
        cspsynopsis = synopsis;
    }

    public void ShowReleaseCSP()
    {
        // Release leaves an empty string, not null.
        cspsynopsis = string.Empty;
    }
    /// <summary>
    /// 神技图鉴
    /// </summary>
    /// <param name="data"></param>
    public void ShowInitCPP(SuitData data, int level)
    {
        cppData = data;
        cppLevel = level;
    }

    public void ShowReleaseCPP()
    {
        cppData = null;
    }

    #region CAP
    public void ShowInitCAP(Card selectCard)
    {
        capCard = selectCard;
    }

    public void ShowReleaseCAP()
    {
        capCard = null;
    }
    #endregion

    #region CAAP
    public void ShowInitCAAP(Card card)
    {
        caapCard = card;
    }

    public void ShowReleaseCAAP()
    {
        caapCard = null;
    }
    #endregion

    #region CARP
    public void ShowInitCARP(Card cardInfo)
    {
        carpcardInfo = cardInfo;
    }

    public void ShowReleaseCARP()
    {
        carpcardInfo = null;
    }
    #endregion

    #region CALUP
    public void ShowInitCALUP(Card item)
    {
        calupItem = item;
    }

    public void ShowReleaseCALUP()
    {
        calupItem = null;
    }
    #endregion
    //挑战BOSS副本面板
    public void ShowInitCTIPP(CampaignSceneData data)
    {
        ctippData = data;
    }
    public void ShowReleaseCTIPP()
    {
        ctippData = null;
    }

    public void ShowInitARP(ChapterAwardData data)
    {
        arpAwardData = data;
    }

    public void ShowReleaseARP()
    {
        arpAwardData = null;
    }

    public void ShowInitB0VSTMSP(float cost, int lTimes)
    {
        bovstmspCostnum = cost;
        bovstmspLTimes = lTimes;
    }
    public void ShowReleaseB0VSTMSP()
    {

    }

    public void ShowInitAEP(ExchangePanel type)
    {
        aepPanelType = type;
    }

    public void ShowReleaseAEP()
    {

    }

    public void ShowInitCSHP(ItemSaveInfo cardInfo)
    {
        cshpcardInfo = cardInfo;
    }

    public void ShowReleaseCSHP()
    {
        cshpcardInfo = null;
    }


    /// <summary>
    /// 杀敌递增
    /// </summary>
    public void AddKillIndex()
    {
        // Counts kills since the last ChangeToBattle.
        curKillIndex++;
    }

    public int GetCurKillIndex() {
        return curKillIndex;
    }

    /// <summary>
    /// 重置面板参数，进入战斗场景时调用
    /// </summary>
    private void InitOneVSthousandResultPanel()
    {
        // Called from ChangeToBattle, so each battle starts counting from 0.
        curKillIndex = 0;
    }

    public void ShowOVRPInit(int money, int point, List<BaseItem> items, bool state)
    {
        ovrpMoney = money;
        ovrpPoint = point;
        ovrpItems = items;
        ovrpState = state;
    }

    public void ShowOVRPRelease()
    {
        ovrpItems = null;
    }

    /// <summary>
    /// 粮草和劫粮活动当前时间是否可用。
    /// 返回0，说明在可用时间内
    /// 返回1，活动未开启
    /// 返回2，没开始
    /// 返回3，结束
    /// </summary>
    /// <returns></returns>
    public int GetActiveRunningState()
    {
        // A non-active day returns 1 at once, before any time is read.
        if (!Player.Instance.IsActiveDay()) return 1;
        DateTime now = ServersTimeManage.Instance.GetCurServersTime();
        // The window uses today's server date with whole hours taken from the game config, and
        // both ends are inclusive. Example: begin hour 12 and duration 2: 11:59 gives 2, 12:00
        // through 14:00:00 gives 0, and 14:00:01 gives 3.
        DateTime start = new DateTime(now.Year, now.Month, now.Day, GameConfigManager.gameConfig.transportationfood_begintime, 0, 0);
        DateTime end = new DateTime(now.Year, now.Month, now.Day, GameConfigManager.gameConfig.transportationfood_begintime + GameConfigManager.gameConfig.transportationfood_time, 0, 0);
        if (now >= start && now <= end) return 0;
        else if (now < start) return 2;
        else return 3;
    }

    /// <summary>
    /// 粮草和劫粮活动当前时间是否早于开始时间。
    /// 返回true，在开始时间之前（没开始）
    /// 返回false,活动已开始
    /// </summary>
    /// <returns></returns>
    public bool IsActiveNotStart()
    {
        // On a non-active day this reports not started, the same as before the start hour.
        if (!Player.Instance.IsActiveDay()) return true;
        DateTime now = ServersTimeManage.Instance.GetCurServersTime();
        DateTime start = new DateTime(now.Year, now.Month, now.Day, GameConfigManager.gameConfig.transportationfood_begintime, 0, 0);
        if (now >= start) return false;
        else return true;
    }

    public long GetGrabLeftTimes()
    {
        // The result is a base of 3, plus the daily count under "buytransportationfoodplunder" and
        // GetGrabTimeAddTiems, minus the daily count under "transportationfoodplunder". Example:
        // 1, 1 and 2 give 3.
        return 3 + Player.Instance.GetdailyLimitTimes("buytransportationfoodplunder") + GetGrabTimeAddTiems() - Player.Instance.GetdailyLimitTimes("transportationfoodplunder");
    }

    private int GetGrabTimeAddTiems()
    {
        DateTime now = ServersTimeManage.Instance.GetCurServersTime();
        DateTime start = new DateTime(now.Year, now.Month, now.Day, GameConfigManager.gameConfig.transportationfood_begintime, 0, 0);
        TimeSpan add10Hours = new TimeSpan(10, 0, 0);
        TimeSpan offTime = add10Hours;
        int resultTimes = 0;
        int maxTime = 100;
        // Counts each 10-hour mark after today's start hour that has already passed; maxTime caps
        // the loop at 100. Because start uses now's own date, less than 24 hours can pass, so the
        // result is at most 2. Example: 15 hours after the start hour gives 1; before the 10-hour
        // mark, or before the start hour, it gives 0.
        while (now > start + offTime && resultTimes < maxTime)
        {
            offTime = offTime + add10Hours;
            ++resultTimes;
        }
        return resultTimes;
    }




    /// <summary>
    /// These auto-properties have no logic, and nothing in this class reads or writes them.
    /// </summary>
    public string memberName
    {
        get;
        set;
    }

    public string memberID
    {
        get;
        set;
    }

    public int curAutoType
    {
        get;
        set;
    }

    public int curOperateType
    {
        get;
        set;
    }

    public int kickMasterState
    {
        get;
        set;
    }

    public int operateMemberType
    {
        get;
        set;
    }

    /// <summary>
    /// BOOS狩猎临时面板
    /// </summary>
    /// <param name="reply"></param>
    public void ShowInitBHP(GetBossHuntingInfoMsgReply reply)
    {
        BHPReply = reply;
    }

    /// <summary>
    /// BOOS狩猎显示阵法属性临时面板
    /// </summary>
    public void ShowReleaseBHP()
    {
        BHPReply = null;
    }

    /// <summary>
    /// 兑换武将品质查看武将属性面板
    /// </summary>
    /// <param name="info"></param>
    public void ShowInitSSHP(ItemSaveInfo info)
    {
        cardSaveInfo = info;
    }
    public void ShowReleaseSSHP()
    {
        cardSaveInfo = null;
    }

    /// <summary>
    /// 活动进行中临时面板
    /// </summary>
    /// <param name="data"></param>
    public void ShowInitTSP(FlashSale data)
    {
        flashdata = data;
        // Both fields take the same object, but ShowReleaseTSP clears only flashdata, so
        // tempFlashSale still holds the last sale after release.
        tempFlashSale = data;
    }

    public void ShowReleaseTSP()
    {
        flashdata = null;
    }

    public void ShowInitDSP(DiscountSale data)
    {
        discountdata = data;
        // Same pattern: ShowReleaseDSP clears discountdata and leaves tempDiscountSale.
        tempDiscountSale = data;
    }

    public void ShowReleaseDSP()
    {
        discountdata = null;
    }

    /// <summary>
    /// 标记战力前
    /// </summary>
    public void ShowBeginIFP()
    {
        newBattlePoint = Player.Instance.BATTLESCROE;
    }

    /// <summary>
    /// 标记战力后
    /// </summary>
    public void ShowEndIFP()
    {
        oldBattlePoint = Player.Instance.BATTLESCROE;
    }

    /// <summary>
    /// 升级面板临时变量
    /// </summary>
    /// <param name="type"></param>
    public void ShowInitCEP(ITEMTYPE type)
    {
        itemType = type;
    }
    public void ShowReleaseCEP() { }

    /// <summary>
    /// 炼化面板临时变量
    /// </summary>
    public void ShowInitCTP(Card cd)
    {
        trainCard = null;
        trainCard = cd;
    }
    public void ShowReleaseCTP()
    {
        trainCard = null;
    }


    /// <summary>
    /// 游戏公告临时缓存
    /// </summary>
    /// <param name="paneltype"></param>
    public void ShowIDP(int paneltype)
    {
        panelType = paneltype;
    }

    public void ShowReleaseIDP() { }

    /// <summary>
    /// 切页签暂存
    /// </summary>
    /// <param name="paneltext"></param>
    public void ShowPayText(string paneltext)
    {
        panelText = paneltext;
    }

    public void ShowReleasePayText()
    {
        panelText = null;
    }

    public void ShowReleaseLTT() { }

    #region 跨服幻灵鉴赏大会排行

    public int GetluckyttTimesState()
    {
        DateTime now = ServersTimeManage.Instance.GetCurServersTime();
        DateTime Start = new DateTime(luckyttStartTime.Year, luckyttStartTime.Month, luckyttStartTime.Day);
        DateTime End = new DateTime(luckyttEndTime.Year, luckyttEndTime.Month, luckyttEndTime.Day, 23, 59, 59);
        // Outside the whole-day span, from midnight on the start date to 23:59:59 on the end date,
        // the result is 0. Inside it, the result is 1 before the exact start time, 2 up to the
        // exact end time, and 3 after it on the end date. Example: start 10:00 on day 1 and end
        // 22:00 on day 3: day 1 at 09:00 gives 1, day 2 gives 2, day 3 at 23:00 gives 3, and day 4
        // gives 0.
        if (now >= Start && now <= End)
        {
            if (now < luckyttStartTime)
            {
                return 1;
            }
            else if (now <= luckyttEndTime)
                return 2;
            else
                return 3;
        }
        else
            return 0;

    }

    #endregion

    #region 签到抽奖
    public void ShowInitLSP(LoopSingDataT data, int startDate, int endDate)
    {
        loopSignData = data;
        loopStartDate = startDate;
        loopEndDate = endDate;
    }

    public void ShowReleaseLSP()
    {
        loopSignData = null;
        // Release marks both dates as -1.
        loopStartDate = -1;
        loopEndDate = -1;
    }
    #endregion

    #region 抢必传好友
    public void ShowInitOSP(string id, int level, int progress, long battleScore)
    {
        friendID = id;
        friendLevel = level;
        friendProgress = progress;
        friendBattleScore = battleScore;
    }

    public void ShowReleaseOSP()
    {
        friendID = string.Empty;
        // Release resets the id to an empty string and the level to -1.
        friendLevel = -1;
        friendProgress = 0;
        friendBattleScore = 0;
    }
    #endregion

    #region 累计获取奖励
    public void ShowInitBGS(int startDate, int endDate, int awardGroup)
    {
        bGSAwardStartDate = startDate;
        bGSAwardEndDate = endDate;
        bGSAwareGroup = awardGroup;
    }

    public void ShowReleaseBGS()
    {
        bGSAwardStartDate = -1;
        bGSAwardEndDate = -1;
        bGSAwareGroup = -1;
    }

    public bool IsBGSAwardFinish(int idex)
    {
        // Each award index is one bit of the saved flag. Example: index 2 tests mask 4, and a flag
        // of 5 (binary 101) has that bit set, so the award counts as finished. C# masks int shift
        // counts to five bits, so index 32 would test bit 0.
        int flag = 1 << idex;
        int result = flag & Player.Instance.PLAYERSAVEINFO.buygoldsingleawardfinishflag;
        if (result != 0)
            return true;
        return false;
    }

    public bool IsBGSAwardGet(int idex)
    {
        int flag = 1 << idex;
        // Same bit test against the get flag; finished and collected are tracked in separate
        // flags.
        int result = flag & Player.Instance.PLAYERSAVEINFO.buygoldsingleawardgetflag;
        if (result != 0)
            return true;
        return false;
    }
    #endregion

    #region 累计消费奖励
    public void ShowInitBGA(int startDate, int endDate, int awardGroup)
    {
        bGAAwardStartDate = startDate;
        bGAAwardEndDate = endDate;
        bGAAwardGroup = awardGroup;
    }

    public void ShowReleaseBGA()
    {
        bGAAwardStartDate = -1;
        bGAAwardEndDate = -1;
        bGAAwardGroup = -1;
    }

    public bool IsBGAAwardFinish(int index)
    {
        var awardList = DataTableManager.Instance.GetAllBuyGoldAwardByGroup(bGAAwardGroup);
        // Unlike the single-purchase check, this compares the row's costnum with
        // buygoldaccumulateawardfinishflag as an amount, not as bits. An award counts as finished
        // once the saved value reaches its cost; for example, costnum 300 against a saved 450
        // gives true.
        if (awardList[index] != null && awardList[index].costnum <= Player.Instance.PLAYERSAVEINFO.buygoldaccumulateawardfinishflag)
            return true;
        return false;
    }

    public bool IsBGAAwardGet(int idex)
    {
        int flag = 1 << idex;
        // The collected state is still a bit flag, with one bit per index.
        int result = flag & Player.Instance.PLAYERSAVEINFO.buygoldaccumulateawardgetflag;
        if (result != 0)
            return true;
        return false;
    }
    #endregion

    #region 首充活动
    public void ShowInitAHAP(int state, int progress)
    {
        awardState = state;
        JisiProgress = progress;
    }

    public void ShowReleaseAHAP() { }

    #endregion

    #region ---双倍充值

    public void ShowInitDBP()
    {
    }

    public void ShowReleaseDBP() { }
    #endregion

    #region   —— 跨平台充值
    public void ShowInitMBP(int type)
    {
      MBPType = type;
    }

    public void ShowReleaseMBP() { }

    #endregion

    public void AddAnnouncementDataToList(SingleAnnouncement info)
    {
        // Analysis runs on each structured entry before it is stored.
        info.Analysis();
        singleAnnouncementDataList.Add(info);
        // Sorts by level, highest first. List.Sort is not stable, so entries with equal level keep
        // no guaranteed order.
        singleAnnouncementDataList.Sort(delegate (SingleAnnouncement left, SingleAnnouncement right)
        {
            if (left.level == right.level)
            {
                return 0;
            }
            else
            {
                if (left.level < right.level)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
        });
    }

    public void AddAnnouncementDataToList(string context, AnnouncementData.AnnouncementType type)
    {
        if (type == AnnouncementData.AnnouncementType.Type_Normal)
        {
            SingleAnnouncement newData = new SingleAnnouncement();
            // Plain text entries get level 0 and are appended at the end without Analysis or
            // re-sorting.
            newData.level = 0;
            newData.data = context;
            singleAnnouncementDataList.Add(newData);
        }
        else if (type == AnnouncementData.AnnouncementType.Type_circulate)
        {
            // Circulating texts go to a separate string list; any other type is ignored.
            circulateAnnoumcementDataList.Add(context);
        }
    }

    #region 战力比拼


    public void ShowInitBPRP(int time, int rank)
    {
        if (time > 0)
        {
            // time is a packed yyyyMMdd integer that is split by division: /10000 gives the year,
            // %10000/100 the month and %100 the day. A value of 0 or less leaves BPRTime
            // unchanged, while BPRDays still stores the raw value.
            this.BPRTime = new DateTime(time / 10000, time % 10000 / 100, time % 100);
        }

        this.BPRRank = rank;
        this.BPRDays = time;
    }

    public void ShowReleaseBPRP()
    {
    }

    #endregion

    #region 消费水晶活动
    #region 每日大礼
    public void ShowInitCGD(int startDate, int endDate, int awardGroup)
    {
        cGDAwardStartDate = startDate;
        cGDAwardEndDate = endDate;
        cGDAwareGroup = awardGroup;
    }

    public void ShowReleaseCGD()
    {
        cGDAwardStartDate = -1;
        cGDAwardEndDate = -1;
        cGDAwareGroup = -1;
    }

    public bool IsCGDAwardFinish(int index)
    {
        var awardList = DataTableManager.Instance.GetAllCostGoldAwardByGroup(cGDAwareGroup);
        // Threshold check like IsBGAAwardFinish, against costgolddailyawardfinishflag.
        if (awardList[index]!=null&&awardList[index].costnum <= Player.Instance.PLAYERSAVEINFO.costgolddailyawardfinishflag)
            return true;
        return false;
    }

    public bool IsCGDAwardGet(int idex)
    {
        int flag = 1 << idex;
        // Bit test, with one bit per index.
        int result = flag & Player.Instance.PLAYERSAVEINFO.costgolddailyawardgetflag;
        if (result != 0)
            return true;
        return false;
    }
    #endregion

    #region 消费水晶大礼
    public void ShowInitCGA(int startDate, int endDate, int awardGroup)
    {
        cGAAwardStartDate = startDate;
        cGAAwardEndDate = endDate;
        cGAAwardGroup = awardGroup;
    }

    public void ShowReleaseCGA()
    {
        cGAAwardStartDate = -1;
        cGAAwardEndDate = -1;
        cGAAwardGroup = -1;
    }

    public bool IsCGAAwardFinish(int index)
    {
        var awardList = DataTableManager.Instance.GetAllCostGoldAwardByGroup(cGAAwardGroup);
        // Threshold check against costgoldaccumulateawardfinishflag.
        if (awardList[index] != null && awardList[index].costnum <= Player.Instance.PLAYERSAVEINFO.costgoldaccumulateawardfinishflag)
            return true;
        return false;
    }

    public bool IsCGAAwardGet(int idex)
    {
        int flag = 1 << idex;
        int result = flag & Player.Instance.PLAYERSAVEINFO.costgoldaccumulateawardgetflag;
        if (result != 0)
            return true;
        return false;
    }
    #endregion
    #endregion

    public void ChangeToCapital()
    {

    }

    public void ChangeToBattle()
    {
        // Entering a battle resets the kill counter; the other ChangeTo hooks do nothing.
        InitOneVSthousandResultPanel();
    }

    public void ChangeToPK()
    {

    }

    public void ChangeToCrossRank()
    {
    }

    public void ChangeToVieWeapon()
    {
    }

    public void ChangeToSiege()
    {

    }

    public void ChangeToLogin()
    {
    }

    public void ChangeToGrabGrain()
    {
    }

    public void ChangeToHunting()
    {
    }

    public void ChangeToGuide()
    {
    }
    public void ChangeToDailyScene()
    {

    }

    public void ChangeToArmyWar()
    {
    }

    public void ChangeToCrossPKScene()
    {
    }

    #region 惊喜大迷宫静态结果
    public void ShowInitSOMP(int type, int point, int round, int position, List<SurpriseMazeOneToFiveRoleInfo> endShowRank)
    {
        SOMPanelType = type;
        SOMPoint = point;
        SOMRound = round;
        SOMPosition = position;
        SOMEndShowRank = endShowRank;
    }

    public void ShowReleaseSOMP()
    {
        // Release clears only the rank list; the other values remain.
        SOMEndShowRank = null;
    }
    #endregion

    #region 跨服拼--活动状态[-1关0开1]
    public int GetMSPActiveState()
    {
        // Returns -1 when the switch is off or the server has not been open for enough days.
        // Otherwise RefreshMSPActiveDate reloads the window, and the result is 1 inside it and 0
        // outside.
        bool isSwitchOn = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.MultiServerPurchase);
        if (!isSwitchOn)
        {
            return -1;
        }

        if (ServersTimeManage.Instance.OpenServerDay < Player.Instance.multiServerPurchaseStartDay)
        {
            return -1;
        }

        // Refreshing on every query keeps the window in step with the player's current values.
        RefreshMSPActiveDate();

        DateTime now = ServersTimeManage.Instance.GetCurServersTime();
        // Packs server time as yyyyMMddHH into one int so it can be compared with the stored
        // times; a four-digit year times 1000000 still fits in an int.
        int curTime = now.Year * 1000000 + now.Month * 10000 + now.Day * 100 + now.Hour;
        // The end hour is exclusive, and unset times of -1 always give 0.
        if (MSPBeginTime > 0 && MSPEndTime > 0 && curTime >= MSPBeginTime && curTime < MSPEndTime)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    public void RefreshMSPActiveDate()
    {
        // Resets both to -1 first, so a window from an earlier call does not survive when the
        // opening day has not been reached.
        this.MSPBeginTime = -1;
        this.MSPEndTime = -1;

        if (ServersTimeManage.Instance.OpenServerDay < Player.Instance.multiServerPurchaseStartDay)
        {
            return;
        }

        this.MSPBeginTime = Player.Instance.multiServerPurchaseStartTime ;
        this.MSPEndTime = Player.Instance.multiServerPurchaseEndTime;
    }
    #endregion

    #region 跨服砸金蛋
    
    public int GetRedPacketState()
    {
        DateTime now = ServersTimeManage.Instance.GetCurServersTime();
        int curTime = now.Year * 1000000 + now.Month * 10000 + now.Day * 100 + now.Hour;
        // Same yyyyMMddHH packing as GetMSPActiveState, but here the end hour is inclusive and the
        // result outside the window is -1.
        if (redPacketStartTime > 0 && redPacketEndTime > 0 && curTime >= redPacketStartTime && curTime <= redPacketEndTime)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }
    #endregion

    #region 展现装备奥义
    public void ShowInitEAT(EquipTipsType type, float hp, float atk, float pdef, float mdef, float damageSeepenP, float damageDuctionP, float damageSeepen, float damageDuction)
    {
        EATtype = type;
        EATHP = hp;
        EATAtk = atk;
        EATPdef = pdef;
        EATMdef = mdef;
        // The last four arguments come in a different order from the fields, with the percentage
        // values first. Each of the four is divided by 100; for example, 250 becomes 2.5.
        EATDamageSeepen = damageSeepen / 100;
        EATDamageDuction = damageDuction / 100;
        EATDamageSeepenP = damageSeepenP / 100;
        EATDamageDuctionpP = damageDuctionP / 100;

    }

    public void ShowReleaseEAT()
    {
        EATHP = 0;
        EATAtk = 0;
        EATPdef = 0;
        EATMdef = 0;
        EATDamageSeepen = 0;
        EATDamageDuction = 0;
        EATDamageSeepenP = 0;
        EATDamageDuctionpP = 0;
    }
    #endregion

    public List<MultiserverKofPlayerInfo> GetMyTeam()
    {
        // Returns the live list, so changes a caller makes also change this object's team data.
        return myTeam;
    }

    public List<MultiserverKofPlayerInfo> GetOtherTeam()
    {
        return otherTeam;
    }

    #region 快速竞技结果
    public void ShowInitQuickAP(List<QuickJJcResult> list)
    {
        // Replaces the list reference, so the caller's list is shared, not copied.
        quickAPResultList = list;
    }
    /// <summary>
    /// 快速竞技 ，复制 so... ，白色按钮 ，先打前五个
    /// </summary>
    public List<QuickJJcResult> quickAPResultList = new List<QuickJJcResult>();
    #endregion
    #region 成长目标活动信息
    public int actholidayid = -1;
    public int holidayStartTime = -1;
    public int holidayEndTime = -1;
    public string holidayOpenState = "False";
    public string holidayGetState = "False";
    public int holidayGetDate = -1;
    #endregion

    #region 领取经验记载的次数
    public int lkkGetItemNum = -1;
    #endregion

    #region 无敌是多么寂寞面板
    public void ShowInitBVWMSP(float cost, long lTimes)
    {
        bvwmspCostnum = cost;
        bvwmspLTimes = lTimes;
    }
    public void ShowReleaseBVWMSP()
    {

    }
    #endregion
}
