/*
 * One row of the coupon exchange panel, showing an offer's gold cost, its coupon reward, and the
 * global and per-player remaining counts, and forwarding the exchange request to
 * ExchangeVoucherPanel. Awake instantiates the item display cells from the panel's showitemcell
 * prefab, so the panel instance must exist first. UpdateInfo fills those displays and caches the
 * remaining counts that StartExchange checks.
 */
using UnityEngine;
using Messages;

public class ExchangeVoucherPrefab : MonoBehaviour
{
    public GameObject costItemPos;//显示消耗的位置
    public GameObject[] awardItemPos;//显示获得物品的位置
    ShowItemInfo costItemShow;//只显示消耗的item
    public UILabel leftTimesLb;//剩余次数
    public UILabel allTimesLb;//总次数
    public UILabel selfLeftTimesLb;//个人剩余次数
    public UILabel selfAllTimesLb;//个人总次数
    GroupPurchaseCouponExchangeData myInfo;
    int leftNum = 0;
    int selfLeftNum = 0;
    /// <summary>
    /// Fixed at three slots; Awake fills only as many as awardItemPos has, and UpdateInfo touches
    /// all three.
    /// </summary>
    ShowItemInfo[] awardItemShow = new ShowItemInfo[3];    
    void Awake()
    {
        GameObject costItem = NGUITools.AddChild(costItemPos, ExchangeVoucherPanel.Instance.showitemcell);
        if (null != costItem)
        {
            costItemShow = costItem.GetComponent<ShowItemInfo>();
        }
        for (int i = 0; i < awardItemPos.Length; ++i)
        {
            GameObject ai = NGUITools.AddChild(awardItemPos[i], ExchangeVoucherPanel.Instance.showitemcell);
            if (null != ai)
            {
                awardItemShow[i] = ai.GetComponent<ShowItemInfo>();
            }
        }
    }

    /// <summary>
    /// 更新信息
    /// </summary>
    public void UpdateInfo(GroupPurchaseCouponExchangeData info, int buyNum, int selfBuyNum)
    {
        // A null config leaves the row and its cached counts as they were.
        if (info == null)
        {
            return;
        }
        myInfo = info;
        // Remaining uses equal the configured maximum minus uses so far; for example a maxnum of
        // 100 with 40 bought leaves 60.
        leftNum = myInfo.maxnum - buyNum;
        selfLeftNum = myInfo.singleplayermaxnum - selfBuyNum;
        //显示消耗
        if (costItemShow)
        {
            costItemShow.Init(CommonItemID.gold, myInfo.gold);
        }
        //显示获得物品
        for (int i = 0; i < awardItemShow.Length; i++)
        {
            // Only the first slot is used, showing the coupon reward; the other slots are hidden.
            if (i == 0)
            {
                awardItemShow[i].gameObject.SetActive(true);
                awardItemShow[i].Init(CommonItemID.groupPruchaseCoupon, myInfo.coupon);
            }
            else
            {
                awardItemShow[i].gameObject.SetActive(false);
            }
        }
        //剩余次数
        leftTimesLb.text = leftNum.ToString();
        allTimesLb.text = "/" + myInfo.maxnum.ToString();
        selfLeftTimesLb.text = selfLeftNum.ToString();
        selfAllTimesLb.text = "/" + myInfo.singleplayermaxnum.ToString();
    }

    /// <summary>
    /// 开始兑换
    /// </summary>
    public void StartExchange()
    {
        // The limit check runs before the gold check; before UpdateInfo has run both counts are 0,
        // so the exchange is refused.
        if (selfLeftNum <= 0 || leftNum <= 0)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81193), 0);
            return;
        }
        else
        {
            // Enough gold sends the request through the panel, which tracks the id for the reply.
            if (Player.Instance.GOLD >= myInfo.gold)
            {
                ExchangeVoucherPanel.Instance.SendGroupPruchaseCouponExchangeMsg(myInfo.id);
            }
            else if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940), 0);
            }
        }
    }
}
