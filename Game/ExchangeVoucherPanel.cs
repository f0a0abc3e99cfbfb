/*
 * A singleton panel listing coupon exchange offers, one ExchangeVoucherPrefab cell per entry in
 * the player's gPCExchangeInfoList. Show refreshes the coupon total and the cells, creating cells
 * on demand from the goodsCell prefab under goodsGrid. A cell's exchange button calls
 * SendGroupPruchaseCouponExchangeMsg, which remembers the offer id; the reply handler uses that id
 * to update the matching entry's counts, applies the new gold and coupon totals, shows the coupon
 * gain and redraws both this panel and MultiServerPurchasePanel.
 */
using UnityEngine;
using Messages;
using System.Collections.Generic;

public class ExchangeVoucherPanel : PanelCommon
{
    static ExchangeVoucherPanel instance;
    /// <summary>
    /// Each ExchangeVoucherPrefab instantiates this prefab in its own Awake through Instance, so
    /// instance must be set before any cell is created.
    /// </summary>
    public GameObject showitemcell;//显示item的cell

    public GameObject goodsCell;//商品预制
    public UIScrollView goodsView;//滚动区域 
    public UIGrid goodsGrid;//格子

    //优惠卷总数量
    public UILabel voucherNumLb;
    //当前兑换id
    int curExhcageId;
    /// <summary>
    /// Cells are reused by index and never removed; if the info list shrinks, extra cells keep
    /// their earlier contents.
    /// </summary>
    List<ExchangeVoucherPrefab> exchangeCellList = new List<ExchangeVoucherPrefab>();

    public static ExchangeVoucherPanel Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        Hide();
    }

    // Use this for initialization
    void Start()
    {
        // Assigning the callback replaces any earlier handler on the gPCExchangeMsg channel.
        NetworkManager.Instance.gPCExchangeMsg.OnTRCallBack = ReceiveRGroupPruchaseCouponExchangeMsgReply;
    }

    public override void Show()
    {
        base.Show();
        UpdatePanelInfo();
    }

    /// <summary>
    /// 更新界面信息
    /// </summary>
    void UpdatePanelInfo()
    {
        voucherNumLb.text = Player.Instance.GroupPruchaseCoupon.ToString();
        for (int i = 0; i < Player.Instance.PPTL.gPCExchangeInfoList.Count; i++)
        {
            // The pool grows one cell at a time whenever the list has more entries than existing
            // cells.
            if (exchangeCellList.Count <= i)
            {
                AddOneCell();
            }
            //获取兑换配置数据
            GroupPurchaseCouponExchangeData info = DataTableManager.Instance.GetGroupPurchaseExchangeData(Player.Instance.PPTL.gPCExchangeInfoList[i].id);

            exchangeCellList[i].UpdateInfo(info, Player.Instance.PPTL.gPCExchangeInfoList[i].exchangenum, Player.Instance.PPTL.gPCExchangeInfoList[i].selfexchangenum);
        }
    }

    /// <summary>
    /// 生成一个
    /// </summary>
    void AddOneCell()
    {
        GameObject temp = NGUITools.AddChild(goodsGrid.gameObject, goodsCell);
        if (null != temp)
        {
            exchangeCellList.Add(temp.GetComponent<ExchangeVoucherPrefab>());
        }
    }

    /// <summary>
    /// 发送兑换消息
    /// </summary>
    public void SendGroupPruchaseCouponExchangeMsg(int id)
    {
        Messages.GroupPruchaseCouponExchangeMsg msg = new GroupPruchaseCouponExchangeMsg();
        msg.id = id;
        // Only one pending id is remembered; sending again before the reply arrives overwrites it,
        // and the reply is applied to the latest id.
        curExhcageId = id;
        NetworkManager.Instance.gPCExchangeMsg.SendMessage(msg);
    }

    /// <summary>
    /// 返回兑换消息
    /// </summary>
    /// <param name="reply"></param>
    public void ReceiveRGroupPruchaseCouponExchangeMsgReply(GroupPruchaseCouponExchangeMsgReply reply)
    {
        // Only "ok" is handled; other results leave the panel unchanged and show nothing.
        if (reply.result == "ok")
        {
            Player.Instance.SetGold(reply.gold);
            //修改对应id的 剩余数量
            for (int i = 0; i < Player.Instance.PPTL.gPCExchangeInfoList.Count; i++)
            {
                if (Player.Instance.PPTL.gPCExchangeInfoList[i].id == curExhcageId)
                {
                    Player.Instance.PPTL.gPCExchangeInfoList[i].exchangenum = reply.newInfo.totalexchangenum;
                    Player.Instance.PPTL.gPCExchangeInfoList[i].selfexchangenum = reply.newInfo.singleexchangenum;
                }
            }
            int newGroupPruchaseCoupon = reply.groupPruchaseCoupon;
            // The old total is read before SetGroupPruchaseCoupon so the gain can be computed; for
            // example going from 120 to 150 shows 30.
            int oldGroupPruchaseCoupon = Player.Instance.GroupPruchaseCoupon;
            Player.Instance.SetGroupPruchaseCoupon(newGroupPruchaseCoupon);

            GetAwardPanel.Instance.SetItemToPanel(-13, newGroupPruchaseCoupon - oldGroupPruchaseCoupon);
            GetAwardPanel.Instance.ShowAwardPanel();
            MultiServerPurchasePanel.Instance.UpdatePanelInfo();
            UpdatePanelInfo();
        }
    }
}
