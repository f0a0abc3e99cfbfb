/*
 * Runs a cross-server group-purchase panel. Awake fills the static labels, builds one button cell
 * per configured goods entry, adds the item and voucher icons, then hides the panel. Show decodes
 * the player's event start and end times and selects the first entry. Selecting an entry
 * highlights its cell and sends a commodity request; the reply stores the server's sales info in
 * goodsSellInfo, and UpdatePanelInfo redraws from curGoodsInfo and goodsSellInfo. Buying, claiming
 * a tier's coupon return and opening the voucher exchange list each send a message, and the reply
 * callbacks registered in Start update Player state and redraw.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Messages;

public class MultiServerPurchasePanel : PanelCommon {

    public static MultiServerPurchasePanel Instance { get { return instance; } }
    /// <summary>
    /// Set in Awake, so Instance stays null until this panel has woken.
    /// </summary>
    private static MultiServerPurchasePanel instance = null;
    
    public GameObject showitemcell;
    public GameObject bnCell;
    public UIScrollView bnView;
    public UIGrid bnGrid;

    public UILabel voucherLb;
    public UILabel dateLb;
    public UILabel leftTimeLb;

    public UISprite buyVoucherBN;

    public UISlider buySlider;
    /// <summary>
    /// The tier arrays below are indexed 0..3 by InitGoodsIcon and UpdatePanelInfo, so each needs
    /// at least four elements in the scene.
    /// </summary>
    public GameObject[] scaleGo;
    public UILabel[] scaleNumLb;
    public UILabel[] returnNumLb;//购买返回代金券的数量
    public GameObject[] getAwardBN;
    public GameObject[] haveGetFlag;
    public UISprite[] getBNIcong;

    public UITable discountTable;
    public UISprite discountFNum;
    public UISprite discountSNum;
    public GameObject discountDot;
    public GameObject itemPos;
    public UILabel oldPriceLb;
    public UILabel newPriceLb;
    public UILabel useVoucherLb;
    public UILabel leftBuyTimesLb;
    public UILabel buyReturnLb;
    private ShowItemInfo itemShow;
    /// <summary>
    /// Replaced from the data table in InitBNCellList; index i here matches cell i in
    /// goodsCellList.
    /// </summary>
    private List<MultiServerPurchaseData> goodsInfoList = new List<MultiServerPurchaseData>();
    private List<GameObject> goodsCellList = new List<GameObject>();
    /// <summary>
    /// Entry chosen by SetPanelShowType; null when the requested id matched nothing.
    /// </summary>
    private MultiServerPurchaseData curGoodsInfo;
    /// <summary>
    /// Latest sales snapshot from a server reply; stays null until the first successful commodity
    /// reply, and UpdatePanelInfo reads it without a null check.
    /// </summary>
    private GroupPruchase_CommodityInfo goodsSellInfo;

    //文本
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;
    public UILabel txtLabel8;
    public UILabel txtLabel9;
    public UILabel txtLabel10;
    public UILabel txtLabel11;
    public UILabel txtLabel12;
    public UILabel txtLabel13;

    /// <summary>
    /// Index n-1 holds the sprite for discount digit n (1..9); a zero digit has no sprite and is
    /// handled separately in UpdatePanelInfo.
    /// </summary>
    private string[] numSprite = new string[9] { "UI_Main_BanJiaXianGou_1", "UI_Main_BanJiaXianGou_2", "UI_Main_BanJiaXianGou_3", "UI_Main_BanJiaXianGou_4", "UI_Main_BanJiaXianGou_5", "UI_Main_BanJiaXianGou_6", "UI_Main_BanJiaXianGou_7", "UI_Main_BanJiaXianGou_8", "UI_Main_BanJiaXianGou_9" };
    private DateTime myBeginTime;
    private DateTime myEndTime;

    /// <summary>
    /// Tier threshold sent with the last coupon claim, kept so ReceiveGetCouponMsgReply knows which
    /// award entry to drop.
    /// </summary>
    private int curGetPurchaseNum;

    void Awake()
    {
        instance = this;

        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81709);//"采购时间"
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81710)+":";//"我的代金卷"
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81711)+":";//"采购进度"
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(81712)+":";//"采购返还"
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(81713)+":";//"原价"
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80254) + ":";
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(81714)+":";//"代金卷"

        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(81715);
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(81716);

        txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80202);//"购买"
        txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80486);//"限购"
        txtLabel12.text = "(" + DataTableManager.Instance.GetTxtDataByID(81717);//"剩余"
        txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(81718);//"取采购返还"

        // Cells are built before Hide, so the grid already holds every entry when Show first
        // repositions it.
        InitBNCellList();
        InitGoodsIcon();
        Hide();
    }

    void Start()
    {
        // Each assignment replaces whatever handler was set on these shared NetworkManager message
        // objects, so replies go only to this panel's methods.
        NetworkManager.Instance.requestCommodityMsg.OnTRCallBack = GetRequestCommodityMsgReply;
        NetworkManager.Instance.buyCommodityMsg.OnTRCallBack = ReceiveBuyCommodityMsgReply;
        NetworkManager.Instance.getCouponMsg.OnTRCallBack = ReceiveGetCouponMsgReply;
        NetworkManager.Instance.requestGPCEListMsg.OnTRCallBack = ReceiveRequestGPCEListMsgReply;
    }

    //================================
    public override void Show()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.MultiServerPurchasePanel;
        }
        //该面板打开发送一次请求协议
        RefreshMyDateTime();
        if (goodsInfoList.Count > 0)
        {
            SetPanelShowType(goodsInfoList[0].id);
        }
        base.Show();
        // Grid layout and scroll position are reset after base.Show, when the cells are visible.
        bnGrid.Reposition();
        bnView.ResetPosition();
    }

    //当该面板打开，channelid，其他通道返还了奖励，此时应刷新面板信息
    public void RefreshCurPanleInfo()
    {
        // Re-selects the first entry, not the one currently selected, and sends a fresh commodity
        // request for it.
        if(goodsInfoList.Count > 0)
        {
            SetPanelShowType(goodsInfoList[0].id);
        }
    }

    private void RefreshMyDateTime()
    {
        // With no player or a negative time, both DateTime fields keep their previous values
        // (DateTime.MinValue before the first successful decode).
        if (Player.Instance == null || Player.Instance.PPTL.MSPBeginTime < 0 || Player.Instance.PPTL.MSPEndTime < 0)
        {
            return;
        }
        // The packed value is split by decimal position: value / 1000000 goes in as the year, the
        // next two digits as the month, then the day, and the last two digits as the hour,
        // following the DateTime(year, month, day, hour, minute, second) parameters; minutes and
        // seconds are always zero.
        int tempBeginDate = Player.Instance.PPTL.MSPBeginTime;
        int tempBeginSec = tempBeginDate % 100;
        int tempBeginMinute = (tempBeginDate / 100) % 100;
        int tempBeginHor = (tempBeginDate / 10000) % 100;
        int tempBeginDay = tempBeginDate / 1000000;
        // DateTime throws ArgumentOutOfRangeException for an invalid part such as month 0, so the
        // server value must decode to a real date.
        myBeginTime = new DateTime(tempBeginDay, tempBeginHor, tempBeginMinute, tempBeginSec, 0, 0);

        int tempEndDate = Player.Instance.PPTL.MSPEndTime;
        int tempEndSec = tempEndDate % 100;
        int tempEndMinute = (tempEndDate / 100) % 100;
        int tempEndHor = (tempEndDate / 10000) % 100;
        int tempEndDay = tempEndDate / 1000000;
        myEndTime = new DateTime(tempEndDay, tempEndHor, tempEndMinute, tempEndSec, 0, 0);
    }

    private void InitBNCellList()
    {
        // Can be called again: existing cells are reused, missing ones are created, and surplus
        // ones are deactivated below.
        goodsInfoList = DataTableManager.Instance.GetAllMultiServerPurchaseData();
        for (int i = 0; i< goodsInfoList.Count; ++i)
        {
            // An existing cell at this index is reused as is.
            if (goodsCellList.Count > i)
            {
            }
            else
            {
                AddOneBN();
            }
            goodsCellList[i].SetActive(true);
            // Each cell prefab must contain a child named MultiServerPurchaseBNCell with a
            // MultiServerPurchaseBNPrefab component.
            goodsCellList[i].transform.FindChild("MultiServerPurchaseBNCell").GetComponent<MultiServerPurchaseBNPrefab>().UpdateInfo(goodsInfoList[i]);
        }
        for (int i = goodsInfoList.Count; i < goodsCellList.Count; ++i)
        {
            goodsCellList[i].SetActive(false);
        }
    }

    private void AddOneBN()
    {
        // NGUITools.AddChild instantiates the prefab under the grid; only a non-null result is
        // recorded.
        GameObject go = NGUITools.AddChild(bnGrid.gameObject, bnCell);
        if (go != null)
        {
            goodsCellList.Add(go);
        }
    }

    private void InitGoodsIcon()
    {
        //添加道具icon
        GameObject tempgo = NGUITools.AddChild(itemPos, showitemcell);
        if (tempgo != null)
        {
            // itemShow stays null if the prefab lacks ShowItemInfo, and later uses check for that.
            itemShow = tempgo.GetComponent<ShowItemInfo>();
        }

        IconData tempdate = DataTableManager.Instance.GetIconDataByID(30061);//代金卷
        // The icon load runs as a coroutine on StaticInstance rather than on this component.
        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(tempdate.atlas, buyVoucherBN, tempdate.name, null));
        // Sets the sprite right away, and the UIButton's normal sprite to match so the button
        // returns to this sprite after hover or press.
        buyVoucherBN.spriteName = "Small_DaiJinJuan";
        buyVoucherBN.GetComponent<UIButton>().normalSprite = buyVoucherBN.spriteName;
        // The four claim buttons get the same voucher icon.
        for(int i = 0; i < 4; ++i)
        {
            StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(tempdate.atlas, getBNIcong[i], tempdate.name, null));
        }
    }
    //===================================================================
    public void SetPanelShowType(int id)
    {
        // Cleared first, so an id that matches no entry leaves every cell unselected and returns
        // before any request.
        curGoodsInfo = null;
        // Assumes goodsCellList has at least as many cells as goodsInfoList, which InitBNCellList
        // sets up.
        for (int i = 0; i < goodsInfoList.Count; ++i)
        {
            if (goodsInfoList[i].id == id)
            {
                goodsCellList[i].transform.FindChild("MultiServerPurchaseBNCell").GetComponent<MultiServerPurchaseBNPrefab>().SetSelectFlagState(true);
                curGoodsInfo = goodsInfoList[i];
            }
            else
            {
                goodsCellList[i].transform.FindChild("MultiServerPurchaseBNCell").GetComponent<MultiServerPurchaseBNPrefab>().SetSelectFlagState(false);
            }
        }

        if (curGoodsInfo == null)
        {
            return;
        }
        // The item preview is shown at once, before the server reply arrives.
        if (itemShow != null)
        {
            itemShow.showEffect = true;
            itemShow.Init(curGoodsInfo.itemid, curGoodsInfo.itemnum);
        }
        //发送数据请求
        SendRequestCommodityMsg(curGoodsInfo.id);
    }

    /// <summary>
    /// Needs curGoodsInfo and goodsSellInfo both set, and purchasenum3 nonzero because the top tier
    /// threshold is the divisor for the progress bar.
    /// </summary>
    public void UpdatePanelInfo()
    {
        //我的代金卷
        voucherLb.text = Player.Instance.GroupPruchaseCoupon.ToString();

        // Text 81382 is formatted with month, day and hour, so minutes never appear in the date
        // range.
        string tempBeginDateStr = string.Format(DataTableManager.Instance.GetTxtDataByID(81382), myBeginTime.Month, myBeginTime.Day, myBeginTime.Hour);
        string tempEndDateStr = string.Format(DataTableManager.Instance.GetTxtDataByID(81382), myEndTime.Month, myEndTime.Day, myEndTime.Hour);
        dateLb.text = tempBeginDateStr + "-" + tempEndDateStr;

        // Four purchase-count thresholds and the coupon each tier returns, in tier order.
        int[] tempawradNumList = new int[4] { curGoodsInfo.purchasenum0, curGoodsInfo.purchasenum1, curGoodsInfo.purchasenum2, curGoodsInfo.purchasenum3 };
        int[] tempawradReturnNumList = new int[4] { curGoodsInfo.coupon0, curGoodsInfo.coupon1, curGoodsInfo.coupon2, curGoodsInfo.coupon3 };

        //采购进度
        float tempStartX = -330f;
        float tempLength = 660f;
        for (int i = 0; i < 4; ++i)
        {
            float tempDisNum = tempLength * tempawradNumList[i] / tempawradNumList[3];
            scaleGo[i].transform.localPosition = new Vector3(tempStartX + (int)tempDisNum, 16, 0);
        }

        // Fill is total sold over the top threshold, clamped to 1; 40 sold of 100 gives 0.4, and
        // 150 gives 1.
        float temp = goodsSellInfo.totalsellcount / (tempawradNumList[3] * 1.0f);
        if (temp > 1f)
            temp = 1;
        buySlider.value = temp;

        for (int i = 0; i < 4; ++i)
        {
            scaleNumLb[i].text = tempawradNumList[i].ToString();
            if (i == 3)
            {
                // Only the top tier label gets text 81383 appended.
                scaleNumLb[i].text += DataTableManager.Instance.GetTxtDataByID(81383);//"以上"
            }
            returnNumLb[i].text = DataTableManager.Instance.GetTxtDataByID(80676) + tempawradReturnNumList[i].ToString();

            //我获得的奖励
            getAwardBN[i].SetActive(false);
            haveGetFlag[i].SetActive(false);

            // A reached tier shows the taken flag when the buyer's firstawardnum is at most its
            // threshold; if the award list holds an entry for that threshold, the claim button
            // shows instead and the flag is hidden.
            if (goodsSellInfo.totalsellcount >= tempawradNumList[i] && goodsSellInfo.buyerinfo != null)
            {
                if (goodsSellInfo.buyerinfo.firstawardnum <= tempawradNumList[i])
                {
                    haveGetFlag[i].SetActive(true);
                }

                List<BuyerAward> tempList = goodsSellInfo.buyerinfo.award;
                if (tempList != null)
                {
                    for (int j = 0; j < tempList.Count; ++j)
                    {
                        if (tempList[j].purchasenum == tempawradNumList[i])
                        {
                            getAwardBN[i].SetActive(true);
                            haveGetFlag[i].SetActive(false);
                            break;
                        }
                    }
                }
            }
        }

        if (itemShow != null)
        {
            itemShow.showEffect = true;
            itemShow.Init(curGoodsInfo.itemid, curGoodsInfo.itemnum);
        }

        //折扣
        int temp1 = (int)(curGoodsInfo.discount * 10) % 10;
        if (temp1 > 0)
        {
            discountFNum.spriteName = numSprite[temp1 - 1];
        }
        else
        {
            Debug.LogError("折扣数有误! discount:" + curGoodsInfo.discount + " tempUnit" + temp1);
        }
        // Second digit rounds discount * 100 before taking the last digit; 0.75 gives 5, showing
        // the dot and numSprite[4], while 0.8 gives 0 and hides both.
        int temp2 = (int)System.Math.Round(curGoodsInfo.discount * 100) % 10;
        if (temp2 > 0)
        {
            discountDot.SetActive(true);
            discountSNum.gameObject.SetActive(true);
            discountSNum.spriteName = numSprite[temp2 - 1];
        }
        else
        {
            discountDot.SetActive(false);
            discountSNum.gameObject.SetActive(false);
        }
        // Repositions the table after digits are shown or hidden so the remaining ones close up.
        discountTable.Reposition();

        oldPriceLb.text = curGoodsInfo.cost.ToString();
        // Discounted price is truncated, not rounded: cost 1000 at 0.75 shows 750, and cost 99 at
        // 0.75 (74.25) shows 74.
        float tempf = curGoodsInfo.cost * curGoodsInfo.discount;
        newPriceLb.text = ((int)tempf).ToString();
        useVoucherLb.text = curGoodsInfo.costcoupon.ToString();
        int hasuserCount = 0;
        if (goodsSellInfo.buyerinfo != null)
        {
            hasuserCount = goodsSellInfo.buyerinfo.buynum;
        }
        // Remaining buys are exchangecount minus the buyer's buynum, with 0 used when there is no
        // buyer info; the result is not clamped.
        leftBuyTimesLb.text = (curGoodsInfo.exchangecount - hasuserCount).ToString();
        buyReturnLb.text = curGoodsInfo.recoupon.ToString();
    }

    void Update()
    {
        // The countdown shows only while server time is strictly between the start and end; at or
        // beyond either bound text 80131 is shown.
        if (ServersTimeManage.Instance.GetCurServersTime() < myEndTime && ServersTimeManage.Instance.GetCurServersTime() > myBeginTime)
        {
            TimeSpan tempSpan = myEndTime - ServersTimeManage.Instance.GetCurServersTime();
            // Days are not padded, while hours, minutes and seconds get a leading zero; 1 day 3 h
            // 5 m 9 s gives "1", "03", "05", "09".
            string tempDays = tempSpan.Days.ToString();
            string tempHours;
            if (tempSpan.Hours < 10)
            {
                tempHours = "0" + tempSpan.Hours.ToString();
            }
            else
            {
                tempHours = tempSpan.Hours.ToString();
            }
            string tempMinutes;
            if (tempSpan.Minutes < 10)
            {
                tempMinutes = "0" + tempSpan.Minutes.ToString();
            }
            else
            {
                tempMinutes = tempSpan.Minutes.ToString();
            }
            string tempSeconds;
            if (tempSpan.Seconds < 10)
            {
                tempSeconds = "0" + tempSpan.Seconds.ToString();
            }
            else
            {
                tempSeconds = tempSpan.Seconds.ToString();
            }
            leftTimeLb.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81384), tempDays, tempHours, tempMinutes, tempSeconds);
        }
        else
        {
            leftTimeLb.text = DataTableManager.Instance.GetTxtDataByID(80131);//"禁用"
        }
    }

    /// <summary>
    /// Checks on the client before sending: remaining buys first, then whether gold covers the
    /// price left after vouchers.
    /// </summary>
    public void StartBuy()
    {
        int hasuserCount = 0;
        if (goodsSellInfo.buyerinfo != null)
        {
            hasuserCount = goodsSellInfo.buyerinfo.buynum;
        }
        if (curGoodsInfo.exchangecount - hasuserCount <= 0)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81192), 0);
            return;
        }
        int needGold = (int)(curGoodsInfo.cost * curGoodsInfo.discount);
        int needVoucher = curGoodsInfo.costcoupon;
        // Vouchers applied are capped at what the player holds; price 750 with costcoupon 200 and
        // 50 vouchers held needs 700 gold.
        if (Player.Instance.GroupPruchaseCoupon < needVoucher)
        {
            needVoucher = Player.Instance.GroupPruchaseCoupon;
        }
        if (Player.Instance.GOLD < (needGold - needVoucher))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940), 0);
            return;
        }
        SendBuyCommodityMsg(curGoodsInfo.id);
    }

    /// <summary>
    /// The four claim buttons each send their own tier's threshold.
    /// </summary>
    public void StartGetAward0()
    {
        SendGetCouponMsg(curGoodsInfo.id, curGoodsInfo.purchasenum0);
    }

    public void StartGetAward1()
    {
        SendGetCouponMsg(curGoodsInfo.id, curGoodsInfo.purchasenum1);
    }

    public void StartGetAward2()
    {
        SendGetCouponMsg(curGoodsInfo.id, curGoodsInfo.purchasenum2);
    }

    public void StartGetAward3()
    {
        SendGetCouponMsg(curGoodsInfo.id, curGoodsInfo.purchasenum3);
    }

    public void StartShowHelpPanel()
    {
        if (RuleTextPanel.Instance)
        {
            RuleTextPanel.Instance.Show(158);
        }
    }

    //显示兑换代金券的供品
    public void StartShowBuyVoucherPanel()
    {
        SendRequestGPCEListMsg();
    }

    
    //===========================
    public void SendRequestCommodityMsg(int id)
    {
        RequestCommodityMsg sendMsg = new RequestCommodityMsg();
        sendMsg.id = id;
        NetworkManager.Instance.requestCommodityMsg.SendMessage(sendMsg);
    }

    public void GetRequestCommodityMsgReply(RequestCommodityMsgReply reply)
    {
        // Only "ok" stores the snapshot and redraws; "notconnect" also leaves the panel through
        // TopPanel.Return, the other known results only show a notice, and any other result is
        // ignored.
        if (reply.result == "ok")
        {
            goodsSellInfo = reply.commodityInfo;
            UpdatePanelInfo();
        }
        else if (reply.result == "notconnect")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81385), 0);
            TopPanel.Instance.Return();
        }
        else if (reply.result == "notcommodity")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81386), 0);
        }
        else if (reply.result == "notdobusiness")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80132), 0);
        }
    }
    //----------------------------
    public void SendBuyCommodityMsg(int id)//购买 
    {
        BuyCommodityMsg sendMsg = new BuyCommodityMsg();
        sendMsg.id = id;
        NetworkManager.Instance.buyCommodityMsg.SendMessage(sendMsg);
    }

    /// <summary>
    /// On "ok", every reward entry carries the new absolute total; Player is set to it, and
    /// GetAwardPanel receives the difference from the old value under a negative id for currencies
    /// or the item id for items.
    /// </summary>
    public void ReceiveBuyCommodityMsgReply(BuyCommodityMsgReply reply)
    {
        if (reply.result == "ok")
        {
            goodsSellInfo = reply.commodityInfo;
            // Gold is set from the reply before the reward entries, so a "gold" entry measures its
            // difference from this new value.
            Player.Instance.SetGold(reply.gold);

            TempOpenEmailGetItem getitem = new TempOpenEmailGetItem();

            // Deserialize returns a new object, replacing the one created above.
            getitem = JsonFx.Json.JsonReader.Deserialize<TempOpenEmailGetItem>(reply.getitems);

            for (int i = 0; i < getitem.getitems.Length; i++)
            {
                if (getitem.getitems[i] != null)
                {
                    if (getitem.getitems[i].type == "money")//获得银币
                    {
                        int value = int.Parse(getitem.getitems[i].value);
                        int money = Player.Instance.MONEY;
                        Player.Instance.SetMoney(value);
                        GetAwardPanel.Instance.SetItemToPanel(-1, value - money);
                    }
                    else if (getitem.getitems[i].type == "jjcpoint")//获得竞技币
                    {
                        int value = int.Parse(getitem.getitems[i].value);
                        int jjcpoint = Player.Instance.JjcPoint;
                        Player.Instance.JjcPoint = value;
                        GetAwardPanel.Instance.SetItemToPanel(-3, value - jjcpoint);
                    }
                    else if (getitem.getitems[i].type == "item")//获得道具
                    {
                        Messages.TempItemInfos tempItem = new TempItemInfos();
                        tempItem = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(getitem.getitems[i].value);

                        // Item gains are counted as the bag count after AddItem minus the count
                        // before it.
                        foreach (ItemSaveInfo item in tempItem.items)
                        {
                            int itemCountBeReplace = Player.Instance.GetItemNumByExcelID(item.id);
                            Player.Instance.AddItem(item);
                            int itemCountAfterReplace = Player.Instance.GetItemNumByExcelID(item.id);
                            GetAwardPanel.Instance.SetItemToPanel(item.id, (itemCountAfterReplace - itemCountBeReplace));
                        }
                    }
                    else if (getitem.getitems[i].type == "citysiegepoint")//获得城战点
                    {
                        int value = int.Parse(getitem.getitems[i].value);
                        int cityPoint = Player.Instance.CITYSIEGGEMONEY;
                        Player.Instance.CITYSIEGGEMONEY = value;
                        GetAwardPanel.Instance.SetItemToPanel(-4, value - cityPoint);
                    }
                    else if (getitem.getitems[i].type == "gold")//获得元宝
                    {
                        int value = int.Parse(getitem.getitems[i].value);
                        int gold = Player.Instance.GOLD;
                        Player.Instance.SetGold(value);
                        GetAwardPanel.Instance.SetItemToPanel(-2, value - gold);
                    }
                    else if (getitem.getitems[i].type == "silvernote")//获得银票
                    {
                        int value = int.Parse(getitem.getitems[i].value);
                        int temp = Player.Instance.SILVER;
                        Player.Instance.SetSilver(value);
                        GetAwardPanel.Instance.SetItemToPanel(-5, value - temp);
                    }
                    else if (getitem.getitems[i].type == "bountymoney")//悬赏货币
                    {
                        int value = int.Parse(getitem.getitems[i].value);
                        int temp = Player.Instance.BountyMoney;
                        Player.Instance.SetBountyMoney(value);
                        GetAwardPanel.Instance.SetItemToPanel(-10, value - temp);
                    }
                    else if (getitem.getitems[i].type == "luckydrawpoint")//幸运
                    {
                        int value = int.Parse(getitem.getitems[i].value);
                        int temp = Player.Instance.LuckyDrawPoint;
                        Player.Instance.LuckyDrawPoint = value;
                        GetAwardPanel.Instance.SetItemToPanel(-9, value - temp);
                    }
                    else if (getitem.getitems[i].type == "groupPruchaseCoupon")//代金券
                    {
                        int value = int.Parse(getitem.getitems[i].value);
                        Player.Instance.SetGroupPruchaseCoupon(value);
                        // The change shown for vouchers is the entry's configured recoupon, not
                        // the difference from the old total.
                        int curChange = curGoodsInfo.recoupon;
                        GetAwardPanel.Instance.SetItemToPanel(-13, curChange);
                    }
                }
            }
            // The award panel opens after every entry is added, then the panel redraws from the
            // new snapshot.
            GetAwardPanel.Instance.ShowAwardPanel();
            UpdatePanelInfo();
        }
        else if (reply.result == "nogoods")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81387), 0);
        }
        else if (reply.result == "buymaxnum")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81192), 0);
        }
        else if (reply.result == "notcommodity")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81386), 0);
        }
        else if (reply.result == "notdobusiness")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80132), 0);
        }
    }
    //--------------------------
    public void SendGetCouponMsg(int id, int num)
    {
        GetCouponMsg sendMsg = new GetCouponMsg();
        sendMsg.id = id;
        sendMsg.purchasenum = num;
        // Stored before sending so the reply handler can match the claimed tier.
        curGetPurchaseNum = num;
        NetworkManager.Instance.getCouponMsg.SendMessage(sendMsg);
    }
    public void ReceiveGetCouponMsgReply(GetCouponMsgReply reply)
    {
        if (reply.result == "ok")
        {
            int curval = reply.groupPruchaseCoupon;
            int oldval = Player.Instance.GroupPruchaseCoupon;
            Player.Instance.SetGroupPruchaseCoupon(curval);
            // The gain shown is the new voucher total minus the old one.
            GetAwardPanel.Instance.SetItemToPanel(-13, curval - oldval);
            GetAwardPanel.Instance.ShowAwardPanel();
            // Removes matching award entries from the local snapshot so the redraw shows the
            // tier's claimed state without a new request.
            for(int i = 0; i < goodsSellInfo.buyerinfo.award.Count; ++i)
            {
                if(goodsSellInfo.buyerinfo.award[i].purchasenum == curGetPurchaseNum)
                {
                    goodsSellInfo.buyerinfo.award.Remove(goodsSellInfo.buyerinfo.award[i]);
                }
            }
            UpdatePanelInfo();
        }
        else if (reply.result == "notdobusiness")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80132), 0);
        }
    }

    public void SendRequestGPCEListMsg()
    {
        RequestGroupPruchaseCouponExchangeListMsg sendMsg = new RequestGroupPruchaseCouponExchangeListMsg();
        NetworkManager.Instance.requestGPCEListMsg.SendMessage(sendMsg);
    }
    public void ReceiveRequestGPCEListMsgReply(RequestGroupPruchaseCouponExchangeListMsgReply reply)
    {
        if (reply.result == "ok")
        {
            Player.Instance.PPTL.gPCExchangeInfoList = reply.exchangeInfos;
            // Sorted by id descending before the exchange panel opens; non-"ok" replies are
            // ignored.
            Player.Instance.PPTL.gPCExchangeInfoList.Sort(
                delegate(GroupPruchaseCouponExchangeInfo a, GroupPruchaseCouponExchangeInfo b)
                {
                    if (a.id < b.id) return 1;
                    else if (a.id > b.id) return -1;
                    return 0;
                });
            ShowPanel.Inst.ShowExchangeVoucherPanel();
        }
    }
}
