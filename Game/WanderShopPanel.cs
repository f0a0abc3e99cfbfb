/*
 * Shows the wander shop: six goods cells, the next refresh hour, the refreshes left and the
 * refresh cost. Show sends a goods request. The goods reply, a manual refresh reply or a buy reply
 * each update goodsInfoList, then UpdatePanelInfo redraws the panel and the cells. Refreshes are
 * limited by the VIP level's daily allowance and paid with one item 30004 when held, otherwise
 * with 20 gold. A buy records curBuyID so the reply can mark that goods as bought and show its
 * award. The three reply handlers are registered in Start.
 */
using UnityEngine;
using Messages;
using System;

public class WanderShopPanel : PanelCommon
{
    public UILabel refreshTime;
    public UILabel leftRefreshTimes;
    public UISprite costIcon;
    public UILabel refreshCost;
    public UILabel coinNum;
    public UILabel itemNum;
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public GameObject wanderShopCell;
    public UIScrollView infoView;
    public UIGrid infoGrid;
    private Messages.WanderShopList[] goodsInfoList;
    private WanderShopCellPrefab[] wanderShopCellList;
    private int goodsNum;
    private int curBuyID;
    private bool isRefreshByItem;
    
    static WanderShopPanel instance;
    public static WanderShopPanel Instance { get { return instance; } }

    void Awake()
    {
        // goodsNum sets both array sizes and the cell count; reply entries beyond six are dropped.
        goodsNum = 6;
        goodsInfoList = new Messages.WanderShopList[goodsNum];
        wanderShopCellList = new WanderShopCellPrefab[goodsNum];

        for (int i = 0; i < goodsNum; i++)
        {
            // Each instance is a wrapper whose child named WanderShopCell holds the script. The
            // wrapper joins the grid inactive, and UpdatePanelInfo later enables it through
            // transform.parent once it has data.
            GameObject obj = Instantiate(wanderShopCell) as GameObject;
            if (obj != null)
            {
                WanderShopCellPrefab script = obj.transform.FindChild("WanderShopCell").GetComponent<WanderShopCellPrefab>();
                infoGrid.AddChild(obj.transform);
                wanderShopCellList[i] = script;
                obj.transform.localScale = Vector3.one;
                obj.SetActive(false);
            }
            else
            {
                UnityEngine.Debug.LogError("WanderShopCellPrefab初始化失败！");
            }
        }
        // Assigned only after the cells exist; Instance returns null until this Awake has run.
        instance = this;
    }

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80482) + ":";
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80483) + ":";
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80484) + ":";
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80485);
        // Routes replies for the list, refresh and buy messages to this panel's handlers.
        NetworkManager.Instance.wanderRequestMsg.OnTRCallBack = OnGetCurGoodsMsgReply;
        NetworkManager.Instance.wanderRefreshMsg.OnTRCallBack = OnRefreshMsgReply;
        NetworkManager.Instance.wanderBugMsg.OnTRCallBack = OnBuyMsgReply;
    }

    public override void Show()
    {
        base.Show();
        // Stores the current hour of the day, 0 to 23, in the local player info.
        Player.Instance.PLAYERLOCALINFO.lastGoWanderShopTime = System.DateTime.Now.Hour;
        SendGetCurGoodsMsg();
        BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.ShopBegin,BOONACTIVETYPE.ShopEnd);
        BoonActivePanel.Instance.SetSelectPanelState();
    }

    public void UpdatePanelInfo()
    {
        // Computes the next even hour. For example, at 13:xx, 13 / 2 = 6 and (6 + 1) * 2 = 14. At
        // 22 or 23 the result is 24, shown as 0.
        int RefreshTimeHour = (DateTime.Now.Hour / 2 + 1) * 2; 
        if (RefreshTimeHour == 24)
            RefreshTimeHour = 0;
        refreshTime.text = RefreshTimeHour.ToString() + DataTableManager.Instance.GetTxtDataByID(80479);
        long usedRefreshTimes = Player.Instance.GetdailyLimitTimes("refreshWanderShop");
        VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
        // Remaining refreshes are the VIP level's wandershop allowance minus today's used count.
        long leftRefreshValue = vipAward.wandershop - usedRefreshTimes;
        leftRefreshTimes.text = leftRefreshValue.ToString() + DataTableManager.Instance.GetTxtDataByID(80202);
        itemNum.text = Player.Instance.GetItemNumByExcelID(30004).ToString();
        // Matches SendRefreshMsg: the cost is one item 30004 when any is held, otherwise 20, the
        // gold amount SendRefreshMsg checks.
        if (0 >= Player.Instance.GetItemNumByExcelID(30004))
        {
            costIcon.spriteName = "Main_Icon_Yuanbao_xiao";
            refreshCost.text = "20";
        }
        else
        {
            costIcon.spriteName = "Main_Icon_Shuaxinling";
            refreshCost.text = "1";
        }

        coinNum.text = Player.Instance.LuckyDrawPoint.ToString();

        // Null slots are skipped, so their cells keep their previous state.
        for (int i = 0; i < goodsNum; i++)
        {
            if (goodsInfoList[i] == null)
            {
                continue;
            }
            wanderShopCellList[i].UpdateInfo(goodsInfoList[i].id, goodsInfoList[i].buyflag);
            wanderShopCellList[i].transform.parent.gameObject.SetActive(true);
        }
        infoGrid.Reposition();
        infoView.ResetPosition();
    }

    public void SendGetCurGoodsMsg()
    {
        Messages.RequestWanderShopList msg = new Messages.RequestWanderShopList();
        NetworkManager.Instance.wanderRequestMsg.SendMessage(msg);
    }

    public void OnGetCurGoodsMsgReply(Messages.RequestWanderShopListReply reply)
    {
        // A non-ok result leaves the list untouched, but it is still sorted and redrawn. An ok
        // reply with fewer than six entries overwrites only the leading slots.
        if ("ok" == reply.result)
        {
            int i = 0;
            foreach (Messages.WanderShopList curWanderShopList in reply.infos)
            {
                if (i < goodsNum)
                {
                    goodsInfoList[i] = curWanderShopList;
                    i++;
                }
            }
        }

        // Sorts using the comparison that WanderShopList defines, so cell order follows that order
        // rather than the reply order.
        Array.Sort(goodsInfoList);
        UpdatePanelInfo();
    }

    public void SendRefreshMsg()
    {
        // When the day's count has reached the allowance, the method searches VIP levels above the
        // current one, up to 15, for the first with a larger allowance. It offers a pay panel
        // showing that level, the VIP exp still needed and its allowance. If no level qualifies, a
        // notice is shown instead. No request is sent either way.
        long usedRefreshTimes = Player.Instance.GetdailyLimitTimes("refreshWanderShop");
        VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
        if (usedRefreshTimes >= vipAward.wandershop)
        {
            int nextVipLevel = -1;
            int nextTimes = 0;
            int needMoreMoney = 0;
            for (int i = Player.Instance.VipLevel + 1; i <= 15; ++i)
            {
                VIPAward temAward = DataTableManager.Instance.GetVipDataByLevel(i);
                if (temAward.wandershop > vipAward.wandershop)
                {
                    nextVipLevel = i;
                    nextTimes = temAward.wandershop;
                    needMoreMoney = temAward.needExp - Player.Instance.VipExp;
                    break;
                }
            }
            if (nextVipLevel != -1)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(81519),nextVipLevel,needMoreMoney,nextTimes));
                }

            }
            else
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81520), 0);
            }
            return;
        }

        // The payment source is remembered in isRefreshByItem so the reply knows whether to deduct
        // one 30004. A gold refresh needs at least 20 gold.
        if (0 >= Player.Instance.GetItemNumByExcelID(30004))
        {
            if (20 > Player.Instance.GOLD)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                return;
            }
            isRefreshByItem = false;
        }
        else
        {
            isRefreshByItem = true;
        }
        Messages.ManualRefreshWanderShopList msg = new Messages.ManualRefreshWanderShopList();
        NetworkManager.Instance.wanderRefreshMsg.SendMessage(msg);
    }

    public void OnRefreshMsgReply(Messages.ManualRefreshWanderShopListReply reply)
    {
        if ("ok" == reply.result)
        {
            // The server's used count and gold replace the local values; item 30004 is deducted
            // locally only when it paid for the refresh.
            Player.Instance.SetdailyLimitTimes("refreshWanderShop", reply.count, -1);
            Player.Instance.SetGold(reply.gold);
            int i = 0;
            foreach (Messages.WanderShopList curWanderShopList in reply.infos)
            {
                if (i < goodsNum)
                {
                    goodsInfoList[i] = curWanderShopList;
                    i++;
                }
            }
            Array.Sort(goodsInfoList);
            if (isRefreshByItem)
            {
                Player.Instance.MinusItemNum(30004, 1);
            }
            UpdatePanelInfo();
        }
    }

    /// <summary>
    /// curBuyID is kept for OnBuyMsgReply, which uses it to find the goods entry and the award.
    /// </summary>
    public void SendBugMsg(int id)
    {
        Messages.BuyWanderShopItem msg = new Messages.BuyWanderShopItem();
        msg.id = id;
        curBuyID = id;
        NetworkManager.Instance.wanderBugMsg.SendMessage(msg);
    }

    /// <summary>
    /// On ok, the reply updates the balance and items, marks the goods as bought, redraws and shows
    /// the award panel. Each listed error result shows a notice from the text table; any other
    /// result shows nothing.
    /// </summary>
    public void OnBuyMsgReply(Messages.BuyWanderShopItemReply reply)
    {
        if ("ok" == reply.result)
        {
            //减少钱
            if (reply.type == 0)
            {
                // reply.type chooses which balance reply.money replaces: 0 gold, 1 LuckyDrawPoint,
                // 2 money.
                Player.Instance.SetGold(reply.money);
            }
            else if (reply.type == 1)
            {
                Player.Instance.LuckyDrawPoint = reply.money;
            }
            else if (reply.type == 2)
            {
                Player.Instance.SetMoney(reply.money);
            }
            foreach (ItemSaveInfo itemSaveInfo in reply.items)
            {
                //获取物品
                WanderShop wanderShopData = DataTableManager.Instance.GetWanderShopDataByID(curBuyID);
                // The award panel gets the bought goods' table itemid and itemnum, not the
                // received item's own id. For a card id, isPiece is false only when the bag holds
                // that card and its haveCard is false.
                if (itemSaveInfo.id / 10000 == 2)
                {
                    bool isPiece = false;
                    Card card = Player.Instance.FindCardFromBagByID(itemSaveInfo.id) as Card;
                    if (card != null && !card.haveCard)
                    {
                        isPiece = false;
                    }
                    else
                    {
                        isPiece = true;
                    }
                    GetAwardPanel.Instance.SetItemToPanel(wanderShopData.itemid, wanderShopData.itemnum, true, isPiece);
                }
                else
                {
                    GetAwardPanel.Instance.SetItemToPanel(wanderShopData.itemid, wanderShopData.itemnum);
                }
                
                Player.Instance.AddItem(itemSaveInfo);
            }
            // Marks the first matching goods as bought and resets curBuyID to -1.
            for (int i = 0; i < goodsNum; i++)
            {
                if (goodsInfoList[i] != null && curBuyID == goodsInfoList[i].id)
                {
                    goodsInfoList[i].buyflag = 1;
                    curBuyID = -1;
                    break;
                }
            }
            UpdatePanelInfo();
            GetAwardPanel.Instance.ShowAwardPanel();
        }
        else if ("surpassBagHaveItem" == reply.result)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80147), 0);
        }
        else if ("notid" == reply.result)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81534), 0);
        }
        else if ("buyed" == reply.result)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81535), 0);
        }
        else if ("insuffcientmoney" == reply.result)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(944), 0);
        }
        else if ("insuffcientpoint" == reply.result)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81536), 0);
        }
        else if ("insuffcientgold" == reply.result)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940), 0);
        }
    }

    public void GetCoin()
    {
        if (ShowPanel.Inst)
        {
            // Opens the get-way panel with id 100002, if ShowPanel exists.
            ShowPanel.Inst.ShowGetCardWayPanel(100002);
        }
    }

}
