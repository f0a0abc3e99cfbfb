/*
 * A singleton confirmation panel that lets the player either use a held token item or buy one more
 * with gold, for one of two token kinds chosen by an integer type (1 or 2). ShowExchangePanel
 * stores the type. UpdateInfo then derives itemID, costGold and exchangeTime from VIP data and
 * today's usage. UseItem and BuyCounts act on those cached fields, so UpdateInfo must run before
 * either button is pressed. BuyCounts checks gold, remaining daily purchases and bag space before
 * sending an exchange request; the reply handler registered in Start applies the server's counts,
 * gold and items, then calls UpdateInfo again to redraw.
 */
using UnityEngine;
using Messages;
using JsonFx.Json;
using System.Text;

//转换或是使用二次确认面板
public class ExchangeOrUseMakeSurePanel : PanelCommon
{
    /// <summary>
    /// Awake keeps the first instance and destroys the GameObject of any later duplicate, so this
    /// always points at the first panel created.
    /// </summary>
    static ExchangeOrUseMakeSurePanel instance;
    public ShowItemInfo showItem;
    public UILabel itemNumName;
    public UILabel itemNum;
    public UILabel describe;
    public UILabel buyCost;
    public UILabel buyCount;
    public UILabel owned;
    public UISprite xuanshangling;
    public UISprite gongchengling;

    //兑换类型 1兑换攻城令 2兑换悬赏令
    int exchangeType;
    /// <summary>
    /// Set by UpdateInfo to 30033 for type 1 or 30081 for type 2; UseItem reads it, so it stays 0
    /// until UpdateInfo has run with one of those types.
    /// </summary>
    int itemID;
    //每天最多兑换几次
    int exchangeTime = 0;
    /// <summary>
    /// Gold price of the next purchase as computed by UpdateInfo; BuyCounts compares the player's
    /// gold against this cached value and does not recompute it.
    /// </summary>
    int costGold = 0;
    public static ExchangeOrUseMakeSurePanel Instance
    {
        get
        {
            return instance;
        }
    } 

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        // Hidden at startup; the panel becomes visible through ShowExchangePanel.
        this.Hide();
    }

    // Use this for initialization
    void Start()
    {
        // Assigning the callback replaces whatever handler the shared anyMoneyExchange channel had
        // before, so exchange replies are routed here.
        NetworkManager.Instance.anyMoneyExchange.OnTRCallBack = OnAnyMoneyExchangeReply;
    }

    /// <summary>
    /// 打开兑换窗口   1兑换攻城令 2兑换悬赏令
    /// </summary>
    public void ShowExchangePanel(int type)
    {
        exchangeType = type;
        // Labels are filled before Show so the panel never appears with stale text for the new
        // type.
        UpdateInfo();
        Show();
    }


    /// <summary>
    /// 刷新信息
    /// </summary>
    public void UpdateInfo()
    {        
        VIPAward vipInfo = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
        // Purchases already made today for this exchange type, looked up under the key
        // "anyMoneyExchange" plus the type.
        int usedTime = Player.Instance.GetDailyLimitContent2("anyMoneyExchange", exchangeType);
        int itemCount = 0;
        //攻城令
        if (exchangeType == 1)
        {			
			StringBuilder stringMax = new StringBuilder();
            itemID = 30033;
            itemCount = Player.Instance.GetItemNumByExcelID(itemID);

            // If showItem is not assigned the method returns here, leaving costGold, exchangeTime
            // and every label from the previous call.
            if (showItem == null)
            {
                return;
            }
            showItem.Init(itemID, itemCount);
            // The price depends on how many purchases were already made today; the documented -2
            // result means the VIP cap has been reached.
            costGold = GetBuyCitySiegeCost(usedTime);
            gongchengling.gameObject.SetActive(true);
            xuanshangling.gameObject.SetActive(false);

            itemNumName.text = DataTableManager.Instance.GetTxtDataByID(81187) + "：";
            //兑换攻城令上限 
            int exchangeCitySigiMax = GameConfigManager.gameConfig.citysiegetokenmaxnum;
            //当前攻城令数量
            int citySigiMax = Player.Instance.CitySiegeToken;
            // NGUI colour codes: current count in green, then a white slash and the configured
            // maximum; for example 3 held with a maximum of 10 shows "3 / 10".
            stringMax.AppendFormat("[00FF00]{0}[FFFFFF] / {1}", citySigiMax, exchangeCitySigiMax);
            itemNum.text = stringMax.ToString();

            describe.text = DataTableManager.Instance.GetTxtDataByID(81188);
            if (null != vipInfo)
            {
                // exchangeTime is only overwritten when VIP data exists for the level; otherwise
                // it keeps the value left from an earlier call, or 0.
                exchangeTime = vipInfo.dailyTokenLimit;
            }
        }
        //悬赏令
        else if (exchangeType == 2)
        {	
            StringBuilder stringMax = new StringBuilder();
            itemID = 30081;
            itemCount = Player.Instance.GetItemNumByExcelID(itemID);

            if (showItem == null)
            {
                return;
            }
            showItem.Init(itemID, itemCount);
            costGold = GetBuyBountyCost(usedTime);
            gongchengling.gameObject.SetActive(false);
            xuanshangling.gameObject.SetActive(true);

            itemNumName.text = DataTableManager.Instance.GetTxtDataByID(81189) + "：";
            //兑换悬赏令上限
            int exchangeBountyMax = GameConfigManager.gameConfig.bountyTokenCountMax;
            //当前悬赏令数量
            int bountyMax = Player.Instance.BountyCount;
            stringMax.AppendFormat("[00FF00]{0}[FFFFFF] / {1}", bountyMax, exchangeBountyMax);
            itemNum.text = stringMax.ToString();

            describe.text = DataTableManager.Instance.GetTxtDataByID(81190);
            if (null != vipInfo)
            {
                exchangeTime = vipInfo.dailyBountyCountLimit;
            }
        }
        // Any type other than 1 or 2 skips both branches, so these labels then show the previous
        // costGold, exchangeTime and an item count of 0.
        buyCost.text = costGold.ToString();
        // Remaining purchases today are limit minus used; for example a limit of 5 with 2 used
        // shows 3.
        buyCount.text = DataTableManager.Instance.GetTxtDataByID(81191) + "：" + (exchangeTime - usedTime);
        owned.text = DataTableManager.Instance.GetTxtDataByID(80484) + "：" + itemCount;
    }

    /// <summary>
    /// 购买次数话费的元宝数 time表示已经购买的次数
    /// </summary>
    /// <returns> -2的时候表示已经达到VIP等级的上限</returns>
    public int GetBuyCitySiegeCost(int time)
    {

        ///根据VIP等级和已经购买的次数比较 得到所需花费的元宝
        return Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.token, time);
    }

    /// <summary>
    /// 购买次数话费的元宝数 time表示已经购买的次数
    /// </summary>
    /// <returns> -2的时候表示已经达到VIP等级的上限</returns>
    public int GetBuyBountyCost(int time)
    {

        ///根据VIP等级和已经购买的次数比较 得到所需花费的元宝
        return Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.bounty, time);
    }

    /// <summary>
    /// 使用物品  
    /// </summary>
    public void UseItem()
    {
        // Without at least one of the item in the bag, a notice built from the item's name plus
        // text 80209 is shown and nothing is sent.
        if (Player.Instance.GetItemNumByExcelID(itemID) < 1)
        {
            ItemData itemData = DataTableManager.Instance.GetItemDataByID(itemID);
            if (null != itemData && NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(itemData.name) + DataTableManager.Instance.GetTxtDataByID(80209), 0);
            }
            return;
        }

        // 存放物品的位置满了
        if (Player.Instance.BagFull())
        {
            // Using the item can add items to the bag, so a full bag opens the bag-full panel
            // instead of sending the request.
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }

        Item item = Player.Instance.FindItemFromBagByID(itemID) as Item;
        if (null != item)
        {
            // The request targets the stack returned by FindItemFromBagByID and passes the
            // quantity as the string "1".
            Player.Instance.SendUseSepcialItemMsg(item.ID, item.MongodbID, "1");
        }
    }

    /// <summary>
    /// 购买
    /// </summary>
    public void BuyCounts()
    {
        // Gold is checked first, so a player short of gold is sent to the payment panel even if
        // today's purchases are already used up.
        if (Player.Instance.GOLD < costGold)
        {
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowGoToPayPanel();
            }     
            return;
        }

        // Usage is read again at click time rather than reusing the value from UpdateInfo.
        int usedTime = Player.Instance.GetDailyLimitContent2("anyMoneyExchange", exchangeType);
        if (exchangeTime - usedTime < 1)
        {

            // Stays -1 when no VIP level above the current one raises the daily limit.
            int canUpVipLevel = -1;
            int maxTimes = 0;
            int needExp = 0;
            VIPAward v = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);

            //计算可以升级的vip
            if (exchangeType == 1)//1兑换攻城令
            {
                // Scans levels above the current one up to 15 for the first whose token limit
                // exceeds the current level's; for example at VIP 3 with limit 2, if level 5 is
                // first with limit 4, the result is level 5, maxTimes 4 and needExp equal to level
                // 5's needExp minus the player's VipExp.
                for (int i = Player.Instance.VipLevel + 1; i <= 15; ++i)
                {
                    VIPAward vInfo = DataTableManager.Instance.GetVipDataByLevel(i);
                    if (vInfo.dailyTokenLimit > v.dailyTokenLimit)
                    {
                        canUpVipLevel = i;
                        maxTimes = vInfo.dailyTokenLimit;
                        needExp = vInfo.needExp - Player.Instance.VipExp;
                        break;
                    }
                }
            }
            else //2兑换悬赏令
            {
                // Same scan as for type 1, but comparing the bounty daily limit; any type other
                // than 1 takes this branch.
                for (int i = Player.Instance.VipLevel + 1; i <= 15; ++i)
                {					
                    VIPAward vInfo2 = DataTableManager.Instance.GetVipDataByLevel(i);
                    if (vInfo2.dailyBountyCountLimit > v.dailyBountyCountLimit)
                    {
                        canUpVipLevel = i;
                        maxTimes = vInfo2.dailyBountyCountLimit;
                        needExp = vInfo2.needExp - Player.Instance.VipExp;
                        break;
                    }
                }
            }

            if (canUpVipLevel != -1)
            {
                if (ShowPanel.Inst)
                {
                    // Text 80885 is formatted with the target VIP level, the experience still
                    // needed and the daily limit that level would give.
                    ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(80885), canUpVipLevel, needExp, maxTimes));   
                }
            }
            else
            {
                // No higher level raises the limit, so only a notice is shown.
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80886), 0);
            }      

            return;
        }

        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }

        // The server performs the exchange; local gold, counts and items change only when
        // OnAnyMoneyExchangeReply receives "ok".
        AnyMoneyExchangeMessage msg = new AnyMoneyExchangeMessage();
        msg.exchangeType = exchangeType;
        NetworkManager.Instance.anyMoneyExchange.SendMessage(msg);
    }

    public void OnAnyMoneyExchangeReply(AnyMoneyExchangeMessageReply reply)
    {
        // "ok" applies the server's usage count, gold and items; "nogold" and "notime" show
        // notices; any other result string is ignored without feedback.
        if (reply.result == "ok")
        {
            Player.Instance.UpdateDailyLimitContent2("anyMoneyExchange", reply.exchangeType, reply.exchangeTime);
            Player.Instance.SetGold(reply.nowGold);
            TempItemInfos data = new TempItemInfos();
            // reply.items is a JSON string; it is deserialized into the item list and each entry
            // is added to the bag.
            data = JsonReader.Deserialize<TempItemInfos>(reply.items);
            foreach (ItemSaveInfo temp in data.items)
            {
                Player.Instance.AddItem(temp);
            }
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80327), 0);
            // Redraws so the remaining count and next price reflect the new usage.
            UpdateInfo();
        }
        else if (reply.result == "nogold")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940), 0);
        }
        else if (reply.result == "notime")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81192), 0);
        }
    }
}
