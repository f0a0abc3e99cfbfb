/*
 * A debug panel for GM commands. Its buttons and input fields build GM request messages and send
 * them through NetworkManager. The reply handlers registered in Start apply the server's results
 * to Player and refresh whichever panels are present. Some actions change only local Player state,
 * such as level, progress, equipment, guide step and shake count; others also notify the server.
 * An empty numeric input falls back to a fixed default; any other text is parsed with int.Parse or
 * float.Parse. Start also caches every card row and every CARDSCRAP item row from
 * DataTableManager, and RandomCard draws from the cached cards.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using Messages;
using System;

/// <summary>
/// 测试面板
/// </summary>
public class TestPanel : PanelCommon
{
    //获得英雄列表
    public List<CardData> cardDatas = new List<CardData>();
    /// <summary>
    /// Filled in Start with every item-table row whose itemType is CARDSCRAP.
    /// </summary>
    public List<ItemData> cardStuffDatas = new List<ItemData>();
    /// <summary>
    /// Holds one deserialized TempItemInfos per successful lucky-draw reply. OnTestluckyDraw clears
    /// it before sending, and printLuckyDarwLog tallies it once its count reaches the expected
    /// number.
    /// </summary>
    private List<TempItemInfos> lucky = new List<TempItemInfos>();

    //调试command
    public GameObject commond;
    /// <summary>
    /// 创建物品的ID
    /// </summary>
    public UIInput createItemID;
    /// <summary>
    /// Optional inputs for CreateItem: an empty base or advance level becomes 0 and an empty count
    /// becomes 1, while other text must parse as an int.
    /// </summary>
    public UIInput createItemBaseLevel;
    public UIInput createItemAdvLevel;
    public UIInput createItemNum;
    /// <summary>
    /// When empty, OnClickLevelup asks for a one-level GM level-up.
    /// </summary>
    public UIInput levelupNum;
    /// <summary>
    /// When empty, AddMoney sends 10000; jewelNum below uses the same default in AddJewel.
    /// </summary>
    public UIInput moneyNum;
    public UIInput jewelNum;
    /// <summary>
    /// Receives the JSON text written by GetSaveInfo.
    /// </summary>
    public UIInput getSaveInfo;
    /// <summary>
    /// An empty type means 1 and an empty count means 20; each lucky-draw reply reads luckycount
    /// again to know how many results to wait for.
    /// </summary>
    public UIInput luckytype;
    public UIInput luckycount;
    /// <summary>
    /// When empty, AddEnergy requests 5 energy.
    /// </summary>
    public UIInput addEnergy;

    /// <summary>
    /// 战斗节奏输入框
    /// </summary>
    public UIInput accInput;
    public UIInput accInput1;
    /// <summary>
    /// Pace values set from the inputs above. accinput starts at 0.07 but accinput1 starts at 0
    /// until SetAccInput1 runs; both become 0.07 when their field is empty.
    /// </summary>
    [HideInInspector]
    public float accinput = 0.07f;
    [HideInInspector]
    public float accinput1;
    public UIInput accPos;
    public UIInput accPos1;
    /// <summary>
    /// The position values start at 15, but SetAccPos and SetAccPos1 store 20 when their field is
    /// empty.
    /// </summary>
    [HideInInspector]
    public float accpos = 15;
    [HideInInspector]
    public float accpos1 = 15;

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened panel.
    /// </summary>
    public static TestPanel Instance = null;

    //用来区分战斗信息的文本
    private static int tempNum = 0;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        // Each assignment replaces the reply handler held by that GM channel, so replies to these
        // requests reach this panel only after Start has run.
        NetworkManager.Instance.gmCreateItemWork.OnTRCallBack = OnCreateItemReply;
        NetworkManager.Instance.gmShowMeTheMoney.OnTRCallBack = OnShowMeTheMoneyReply;
        NetworkManager.Instance.gmAddJewel.OnTRCallBack = OnGmAddJewelReply;
        NetworkManager.Instance.gmLevelup.OnTRCallBack = OnGmLevelupReply;
        NetworkManager.Instance.gmCreateCard.OnTRCallBack = OnGmCreateCardReply;
        NetworkManager.Instance.gmResetState.OnTRCallBack = OnGmResetStateReply;
        NetworkManager.Instance.gmCardLevelup.OnTRCallBack = OnGmUpCardLevel;
        NetworkManager.Instance.gmTestluckdraw.OnTRCallBack = OnGmTestluckdrawReply;
        NetworkManager.Instance.gmClearBag.OnTRCallBack = OnGmClearBagReply;
        NetworkManager.Instance.gmSetMainProgerss.OnTRCallBack = OnGmSetMainProgerssReply;
        NetworkManager.Instance.gmAddEnergy.OnTRCallBack = OnGMAddEnergyReply;
        NetworkManager.Instance.gmAddVIP.OnTRCallBack = OnAddVIPReply;
        NetworkManager.Instance.gmResetBeginning.OnTRCallBack = OnGMResetBeginningReply;
        NetworkManager.Instance.gmBossComeOn.OnTRCallBack = BossComeOnReply;
        // The command area stays hidden until Open or ShowCommond is called.
        commond.SetActive(false);
        Show();
        //初始化获得英雄列表
        Dictionary<int, CardData> cardDic = DataTableManager.Instance.GetCardDataTable();
        // Appends every card row in the dictionary's enumeration order; the list is not cleared
        // first.
        foreach (var card in cardDic)
        {
            this.cardDatas.Add(card.Value);
        }
        Dictionary<int, ItemData> itemDic = DataTableManager.Instance.GetItemDataTable();
        foreach (var data in itemDic)
        {
            // Only card-scrap items go into cardStuffDatas.
            if (data.Value.itemType == ITEMTYPE.CARDSCRAP)
            {
                this.cardStuffDatas.Add(data.Value);
            }
        }
    }

    //等级归0
    public void ResetLevel()
    {
        Player.Instance.ResetLevel();
    }
    //进度归0
    public void ResetProgress()
    {
        Player.Instance.MainProgerss = 0;
    }
    /// <summary>
    /// Only ClearBag's GMClearBag message reaches the server; the level, money, gold, progress and
    /// scene resets made here stay local.
    /// </summary>
    public void ResetSaveInfo()
    {
        Player.Instance.ResetLevel();
        Player.Instance.PLAYERSAVEINFO.money = 0;
        Player.Instance.PLAYERSAVEINFO.gold = 0;
        Player.Instance.MainProgerss = 0;
        // Each scene's pass count and star index go back to 0.
        foreach(PostInfo postInfo in Player.Instance.PLAYERSAVEINFO.sceneInfos)
        {
            postInfo.passNum = 0;
            postInfo.starIndex = 0;
        }
        ClearBag();
    }
    //进度+１
    public void AddProgress()
    {
        Player.Instance.MainProgerss++;
    }
    public void OpenAllScene()
    {
        // Progress is raised locally. The GmSetMainProgerss message carries no fields set here,
        // and its reply handler does nothing.
        Player.Instance.MainProgerss = 1000;
        Messages.GmSetMainProgerss msg = new Messages.GmSetMainProgerss();
        NetworkManager.Instance.gmSetMainProgerss.SendMessage(msg);
    }
    /// <summary>
    /// 打开调试command
    /// </summary>
    public void Open()
    {
        commond.SetActive(true);
        Show();
    }
    public void Close()
    {
        Hide();
    }
    public void RandomCard()
    {
        // The int overload of Random.Range excludes the upper bound, so index lies in 0..Count-1.
        // cardDatas must be non-empty, which holds only if the card table had rows when Start ran.
        int index = UnityEngine.Random.Range(0,cardDatas.Count);
        Messages.GmCreateCardMsg msg = new Messages.GmCreateCardMsg();
        msg.cardExcelID = cardDatas[index].id;
        NetworkManager.Instance.gmCreateCard.SendMessage(msg);
    }
    public void AddMoney()
    {
        Messages.ShowMeTheMoneyMsg msg = new Messages.ShowMeTheMoneyMsg();
        // Empty input sends 10000; other text must parse as an int. The reply adds the returned
        // amount to the current money.
        if(this.moneyNum.value == string.Empty)
        {
            msg.money = 10000;
        }
        else
        {
            msg.money = int.Parse(this.moneyNum.value);
        }
        NetworkManager.Instance.gmShowMeTheMoney.SendMessage(msg);
    }
    public void GetSaveInfo()
    {
        if (Player.Instance != null)
        {
            // Writes the whole save record as JSON into the getSaveInfo field so it can be
            // inspected.
            String json = JsonWriter.Serialize(Player.Instance.PLAYERSAVEINFO);
            getSaveInfo.value = json;
        }
    }
    public void AddJewel()
    {
        Messages.GmAddJewel msg = new Messages.GmAddJewel();
        if (this.jewelNum.value == string.Empty)
        {
            msg.gold = 10000;
        }
        else
        {
            msg.gold = int.Parse(this.jewelNum.value);
        }
        NetworkManager.Instance.gmAddJewel.SendMessage(msg);
    }
    public void AddGMItem()
    {
        // Sends six separate requests, each for one item at base and advance level 0; each reply
        // adds its own item.
        CreateItembyID(10030);
        CreateItembyID(11027);
        CreateItembyID(12030);
        CreateItembyID(13027);
        CreateItembyID(14027);
        CreateItembyID(15026);
    }
    /// <summary>
    /// Resets local bag state first, then sends GMClearBag. Items and equipment records are
    /// emptied, and EquipItems is replaced by a new array of 11 empty slots. Card bag entries stay
    /// listed but go back to level 1, zero experience, zero advance level and not owned.
    /// </summary>
    public void ClearBag()
    {
        if (Player.Instance != null)
        {
            Player.Instance.Items.Clear();
            Player.Instance.EquipItems = new BaseItem[11];
            Player.Instance.PLAYERSAVEINFO.equipItems.Clear();
            Player.Instance.PLAYERSAVEINFO.items.Clear();
            foreach (ItemSaveInfo item in Player.Instance.PLAYERSAVEINFO.cardBagItems)
            {
                item.cardLevel = 1;
                item.cardExp = 0;
                item.cardAdvLevel = 0;
                item.cardSkillLevel = 0;
                item.haveCard = false;
            }
            // The live Card objects get the same resets as the save records, except
            // cardSkillLevel, which only the save records clear.
            foreach(BaseItem v in Player.Instance.CardBagItems)
            {
                Card card = v as Card;
                card.cardLevel = 1;
                card.cardExp = 0;
                card.cardAdvLevel = 0;
                card.haveCard = false;
            }
            // The card panel is rebuilt only if it exists.
            if (CardPanel.Instance != null)
            {
                CardPanel.Instance.InitCardList();
                CardPanel.Instance.UpdateCardList();
            }
            Messages.GMClearBag msg = new Messages.GMClearBag();
            NetworkManager.Instance.gmClearBag.SendMessage(msg);
        }
    }
    /// <summary>
    /// Empties the 11 equipment slots in place, locally only. Unlike ClearBag, nothing is sent and
    /// the array is kept, so EquipItems must already have at least 11 slots.
    /// </summary>
    public void ClearEquip()
    {
        if (Player.Instance != null)
        {
            for (int i = 0; i < 11; i++)
            {
                Player.Instance.EquipItems[i] = null;
            }
            if (CardPanel.Instance != null)
            {
                CardPanel.Instance.InitCardList();
                CardPanel.Instance.UpdateCardList();
            }
        }
    }
    public void AddEnergy()
    {
        int value;
        // Empty input requests 5 energy.
        if(addEnergy.value == string.Empty)
        {
            value = 5;
        }
        else
        {
            value = int.Parse(addEnergy.value);
        }
        Messages.GMAddEnergy msg = new Messages.GMAddEnergy();
        msg.energy = value;
        NetworkManager.Instance.gmAddEnergy.SendMessage(msg);
    }
    void OnGMAddEnergyReply(Messages.GMAddEnergyReply reply)
    {
        // Sets energy to the server's value instead of adding to it.
        Player.Instance.SetEnergy(reply.energy);
    }
    public void SHAttrPanel()
    {
    }
    /// <summary>
    /// 恢复摇钱次数
    /// </summary>
    public void RecoverShakeNum()
    {
        // Local only: the daily shake count becomes 3, and the shake panel redraws if present.
        Player.Instance.DailyShakeNum = 3;
        if (ShakeMoneyPanel.Instance)
        {
            ShakeMoneyPanel.Instance.UpdateInfo();
        }
    }
    public void ShowCommond()
    {
        commond.SetActive(true);
    }
    public void HideCommond()
    {
        commond.SetActive(false);
    }
    public void ShowLog()
    {
        LogMonitor.instance.showLog = !LogMonitor.instance.showLog;
    }
    public void ClearLog()
    {
        LogMonitor.instance.ClearLog();
    }
    public void TestButton()
    {
    }

    public void ShowBuffList()
    {
        Player.Instance.ListBuffs();
    }

    public void ShowItemID()
    {
        Player.Instance.gmShowID = !Player.Instance.gmShowID;
    }
    public void SkilNoCD()
    {
        Player.Instance.gmSkillNoCD = !Player.Instance.gmSkillNoCD;
    }
    public void SendSceneEndMsg()
    {
        LogicManage.Instance.OnSceneEnd(1, 0);
    }

    public void AddBattleNotice()
    {
        BattleNoticePanel.Instance.ShowText((++tempNum).ToString());
    }
    public void CreateItem()
    {
        // An empty ID does nothing.
        if (createItemID.value == string.Empty)
        {
            return;
        }
        int id = int.Parse(createItemID.value);
        // Integer division routes IDs 20000 to 29999 to card creation. For example, 20015 / 10000
        // is 2 and creates a card, while 12030 / 10000 is 1 and takes the item path.
        if (id / 10000 == 2)
        {
            Messages.GmCreateCardMsg msg = new Messages.GmCreateCardMsg();
            msg.cardExcelID = id;
            NetworkManager.Instance.gmCreateCard.SendMessage(msg);
        }
        else
        {
            // Empty level fields default to 0 and an empty count defaults to 1.
            int baseLevel;
            if (this.createItemBaseLevel.value == string.Empty)
            {
                baseLevel = 0;
            }
            else
            {
                baseLevel = int.Parse(this.createItemBaseLevel.value);
            }
            int advLevel;
            if (this.createItemAdvLevel.value == string.Empty)
            {
                advLevel = 0;
            }
            else
            {
                advLevel = int.Parse(this.createItemAdvLevel.value);
            }
            int num;
            if (this.createItemNum.value == string.Empty)
            {
                num = 1;
            }
            else
            {
                num = int.Parse(this.createItemNum.value);
            }
            Messages.GMCreateItemMsg msg = new Messages.GMCreateItemMsg();
            msg.excelID = id;
            msg.baseLevel = baseLevel;
            msg.advLevel = advLevel;
            msg.num = num;
            NetworkManager.Instance.gmCreateItemWork.SendMessage(msg);
        }
    }
    void CreateItembyID(int id)
    {
        Messages.GMCreateItemMsg msg = new Messages.GMCreateItemMsg();
        msg.excelID = id;
        msg.baseLevel = 0;
        msg.advLevel = 0;
        msg.num = 1;
        NetworkManager.Instance.gmCreateItemWork.SendMessage(msg);
    }

    public void OnCreateItemReply(Messages.GMCreateItemMsgReply reply)
    {
        // reply.info is a JSON item list. Only its first entry is added, so the list must hold at
        // least one item.
        ItemSaveInfoList list = JsonReader.Deserialize<ItemSaveInfoList>(reply.info);
        ItemSaveInfo info = list.items[0];
        Player.Instance.AddItem(info);
    }
    public void OnShowMeTheMoneyReply(Messages.ShowMeTheMoneyMsgReply reply)
    {
        // Adds the returned amount to money.
        Player.Instance.AddMoney(reply.money);
    }
    public void OnGmAddJewelReply(Messages.GmAddJewelReply reply)
    {
        // Sets gold to the returned value rather than adding it.
        Player.Instance.SetGold(reply.gold);
    }
    public void OnClickLevelup()
    {
        int level;
        // Empty input means one level.
        if (this.levelupNum.value == string.Empty)
        {
            level = 1;
        }
        else
        {
            level = int.Parse(this.levelupNum.value);
        }
        Messages.GmLevelUPMsg msg = new Messages.GmLevelUPMsg();
        msg.upLevel = level;
        NetworkManager.Instance.gmLevelup.SendMessage(msg);
    }
    void OnGmLevelupReply(Messages.GmLevelUPMsgReply reply)
    {
        Player.Instance.GmLevelUP(reply.upLevel);
    }
    void OnGmCreateCardReply(Messages.GmCreateCardMsgReply reply)
    {
        // Replies whose result is not "ok" are ignored.
        if (reply.result == "ok")
        {
            ItemSaveInfoList list = JsonReader.Deserialize<ItemSaveInfoList>(reply.info);
            ItemSaveInfo info = list.items[0];
            // The card's haveCard is read before AddItem applies the reply, so the notices compare
            // the old ownership with info.haveCard.
            Card card = Player.Instance.FindCardFromBagByID(info.id) as Card;
            if (card != null)
            {
                // Not owned before but owned now shows an "obtained" notice. Owned before and
                // still owned shows a notice that the duplicate was converted into
                // card.stoneConvert soul pieces. Any other combination shows no notice.
                if (!card.haveCard && info.haveCard)
                {
                    if (NoticePanel.Instance != null)
                    {
                        NoticePanel.Instance.ShowNotice("获得【" + DataTableManager.Instance.GetTxtDataByID(card.name) + "】！");
                    }
                }
                else if(card.haveCard && info.haveCard)
                {
                    if (NoticePanel.Instance != null)
                    {
                        NoticePanel.Instance.ShowNotice("获得【" + DataTableManager.Instance.GetTxtDataByID(card.name) + "】，已有英雄，自动兑换为【" +
                            DataTableManager.Instance.GetTxtDataByID(card.name) + "将魂】" + card.stoneConvert + "个！");
                    }
                }
                // The item is added whether or not the card was already in the bag.
                Player.Instance.AddItem(info);
            }
            else
            {
                Player.Instance.AddItem(info);
            }
            // The card list refreshes only while the card panel is active.
            if(CardPanel.Instance != null && CardPanel.Instance.gameObject.activeSelf)
            {
                CardPanel.Instance.UpdateCardList();
            }
        }
    }
    public void ClickResetState()
    {
        // The reply handler for this request does nothing.
        Messages.GmResetStateMsg msg = new Messages.GmResetStateMsg();
        NetworkManager.Instance.gmResetState.SendMessage(msg);
    }

    void OnGmResetStateReply(Messages.GmResetStateMsgReply reply)
    {

    }
    void OnGmUpCardLevel(Messages.GmCardLevelupReply reply)
    {
        if (reply.result == "ok")
        {
            // Only the save record's cardLevel changes; if no item matches the ID, nothing
            // happens.
            Card card = Player.Instance.GetItemByMongodbID(reply.mongoid) as Card;
            if (card == null)
            {
                return;
            }
            card.itemSaveInfo.cardLevel = reply.level;
        }
    }
    void OnGmClearBagReply(Messages.GMClearBagReply reply)
    {

    }
    void OnGmSetMainProgerssReply(Messages.GmSetMainProgerssReply reply)
    {

    }

    /// <summary>
    /// With both fields empty, this sends 20 separate type-1 draw requests. lucky is cleared first,
    /// so the tally covers only this batch.
    /// </summary>
    public void OnTestluckyDraw()
    {
        int typeNum;
        if(luckytype.value == string.Empty)
        {
            typeNum = 1;
        }else
        {
            typeNum = int.Parse(luckytype.value);
        }
        int countNum;
        if(luckycount.value == string.Empty)
        {
            countNum = 20;
        }else
        {
            countNum = int.Parse(luckycount.value);
        }
        lucky.Clear();
        for(int i = 0; i < countNum; i++)
        {
            Messages.GmTestluckdraw msg = new Messages.GmTestluckdraw();
            msg.type = typeNum;
            NetworkManager.Instance.gmTestluckdraw.SendMessage(msg);
        }
    }

    void OnGmTestluckdrawReply(Messages.GmTestluckdrawReply reply)
    {
        // The expected count is read again from luckycount, using the same default of 20 as when
        // sending.
        int countNum;
        if (luckycount.value == string.Empty)
        {
            countNum = 20;
        }
        else
        {
            countNum = int.Parse(luckycount.value);
        }
        // Only "ok" replies are kept, so the summary prints only when countNum draws have
        // succeeded.
        if (reply.result == "ok")
        {

            TempItemInfos luckys = new TempItemInfos();
            luckys = JsonReader.Deserialize<TempItemInfos>(reply.items);
            lucky.Add(luckys);
            // The test is equality, not at-least, so the summary prints once, on the reply that
            // completes the batch.
            if (lucky.Count == countNum)
            {
                printLuckyDarwLog();
            }
        }
    }
    void printLuckyDarwLog()
    {
        // Counts how many result entries carry each item id across all draws, ignoring quantities.
        // For example, draws returning ids {a, b} and {a} give a:2 and b:1. One log line is
        // written per id.
        Dictionary<int, int> dictionary = new Dictionary<int, int>();
        foreach (TempItemInfos luck in lucky)
        {
            foreach (ItemSaveInfo itemSaveInfo in luck.items)
            {
                if (dictionary.ContainsKey(itemSaveInfo.id))
                {
                    dictionary[itemSaveInfo.id] = dictionary[itemSaveInfo.id] + 1;
                }
                else
                {
                    dictionary.Add(itemSaveInfo.id, 1);
                }
            }
        }
        foreach (KeyValuePair<int, int> item in dictionary)
        {
            Debug.Log("itemid" + item.Key.ToString() + " count " + item.Value.ToString());
        }
    }

    //重置新手簿
    public void ResetBeginning()
    {
        // Clears the local beginner-award records, then asks the server to do the same.
        Player.Instance.BeginningAwardInfo.Clear();
        GMResetBeginning msg = new GMResetBeginning();
        NetworkManager.Instance.gmResetBeginning.SendMessage(msg);
    }
    void OnGMResetBeginningReply(GMResetBeginningReply reply)
    {
    }

    public void SetGuide()
    {
        // Each guide method sets the step locally and sends its integer value to the server.
        Player.Instance.NewPlayerGuide = GuideStep.Step_TreasureBox;
        NewPlayerGuideMsg msg = new NewPlayerGuideMsg();
        msg.guideID = (int)Player.Instance.NewPlayerGuide;
        NetworkManager.Instance.newPlayerGuid.SendMessage(msg);
    }
    public void ResetGuide()
    {
        Player.Instance.NewPlayerGuide = GuideStep.Step_Begin;
        NewPlayerGuideMsg msg = new NewPlayerGuideMsg();
        msg.guideID = (int)Player.Instance.NewPlayerGuide;
        NetworkManager.Instance.newPlayerGuid.SendMessage(msg);
    }
    public void OverGuide()
    {
        Player.Instance.NewPlayerGuide = GuideStep.Step_End;
        NewPlayerGuideMsg msg = new NewPlayerGuideMsg();
        msg.guideID = (int)Player.Instance.NewPlayerGuide;
        NetworkManager.Instance.newPlayerGuid.SendMessage(msg);
        // Ending the guide also resets and hides the guide panel if present.
        if (GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ResetGuideGO(false);
            GuidePanel.Instance.Hide();
        }
    }

    public void AddVIP()
    {
        GMAddVIP msg = new GMAddVIP();
        NetworkManager.Instance.gmAddVIP.SendMessage(msg);
    }
    public void OnAddVIPReply(GMAddVIPReply reply)
    {
        // Takes the VIP level from the reply and refreshes the VIP panel if it exists.
        Player.Instance.PLAYERSAVEINFO.vipLevel = reply.vipLevel;
        if (VIPPanel.instance != null)
        {
            VIPPanel.instance.UpdatePlayerInfo();
            VIPPanel.instance.UpdateVipInfo();
        }
    }
    public void SetAccInput()
    {
        // Empty input restores 0.07; other text must parse as a float.
        if (accInput.value == string.Empty)
        {
            accinput = 0.07f;
        }
        else
        {
            accinput = float.Parse(accInput.value);
        }
    }
    public void SetAccInput1()
    {
        if (accInput1.value == string.Empty)
        {
            accinput1 = 0.07f;
        }
        else
        {
            accinput1 = float.Parse(accInput1.value);
        }
    }
    public void SetAccPos()
    {
        // Empty input gives 20, not the initial 15.
        if (accPos.value == string.Empty)
        {
            accpos = 20f;
        }
        else
        {
            accpos = float.Parse(accPos.value);
        }
    }
    public void SetAccPos1()
    {
        if (accPos1.value == string.Empty)
        {
            accpos1 = 20f;
        }
        else
        {
            accpos1 = float.Parse(accPos1.value);
        }
    }
    public void ShowConnectState()
    {
        // Shown as a notice when the notice panel exists, and written to the log in every case.
        if (NoticePanel.Instance)
            NoticePanel.Instance.ShowNotice("服务器连接状态：" + ConnectTool.Instance.LoginServerConnect);
        Debug.Log("当前服务器连接状态：" + ConnectTool.Instance.LoginServerConnect);
    }

    public void BossComeOn()
    {
        GMGiveMeABoss msg = new GMGiveMeABoss();
        NetworkManager.Instance.gmBossComeOn.SendMessage(msg);
    }

    public void BossComeOnReply(GMGiveMeABossReply reply)
    {
        // A null list means no boss spawned.
        if (reply.bossComeonList == null)
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice("Boss没刷出来！");
        }
        else
        {
            // With no known boss list, the campaign id of every returned boss is listed.
            if (Player.Instance.PPTL.bossIDList == null && reply.bossComeonList != null)
            {
                string noticeText = "第";
                for (int i = 0; i < reply.bossComeonList.Count; i++)
                {
                    BossComeonData bossComeonData = DataTableManager.Instance.GetBossComeonDataByID(reply.bossComeonList[i]);
                    noticeText += bossComeonData.campaignid + ",";
                }
                noticeText += "关有boss来了";
                if (NoticePanel.Instance)
                    NoticePanel.Instance.ShowNotice(noticeText);
            }
            else
            {
                string noticeText = string.Empty;
                List<int> bossLevel = new List<int>();
                // Otherwise only bosses not already in PPTL.bossIDList are listed. For returned
                // [5, 7] with known [5], only boss 7's campaign id appears; if none are new, the
                // no-boss notice shows. The known list is not updated here.
                for (int i = 0; i < reply.bossComeonList.Count; i++)
                {
                    if (!Player.Instance.PPTL.bossIDList.Contains(reply.bossComeonList[i]))
                    {
                        BossComeonData bossComeonData = DataTableManager.Instance.GetBossComeonDataByID(reply.bossComeonList[i]);
                        noticeText += bossComeonData.campaignid + ",";
                    }
                }
                if (noticeText == string.Empty)
                {
                    noticeText = "boss没刷出来！";
                }else
                {
                    noticeText = "第" + noticeText + "关有boss来了";
                }
                if (NoticePanel.Instance)
                    NoticePanel.Instance.ShowNotice(noticeText);
                
            }
        }
    }
}
