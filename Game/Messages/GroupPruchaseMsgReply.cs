/*
 * Group purchase messages: reading the purchase window, fetching or buying a commodity, claiming
 * coupons by purchasenum, and trading coupons through an exchange list. Commodity replies return
 * GroupPruchase_CommodityInfo, which nests one BuyerInfo with its BuyerAward entries.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Messages
{
    public class GetMultiServerPurchaseTimeMsg
    {

    }

    public class GetMultiServerPurchaseTimeMsgReply
    {
        public string result;
        public int startDay;
        public int startTime;
        public int endTime;
    }

    public class RequestCommodityMsg
    {
        public int id;
    }


    public class BuyerInfo
    {
        public string rolemongoid;
        public int buynum;
        public int firstawardnum;
        /// <summary>
        /// No initializer, so award is null until assigned.
        /// </summary>
        public List<BuyerAward> award;
    }

    public class BuyerAward
    {
        /// <summary>
        /// GetCouponMsg sends a commodity id with a purchasenum, which lines up with this field.
        /// </summary>
        public int purchasenum;
        public int coupon;
    }

    public class GroupPruchase_CommodityInfo
    {
        public int id;
        public int totalsellcount;
        /// <summary>
        /// A single BuyerInfo, not a list, so the commodity info holds one buyer's record.
        /// </summary>
        public BuyerInfo buyerinfo;
    }

    public class RequestCommodityMsgReply
    {
        public string result;
        public GroupPruchase_CommodityInfo commodityInfo;
    }

    public class BuyCommodityMsg
    {
        public int id;
    }

    public class BuyCommodityMsgReply
    {
        public string result;
        public GroupPruchase_CommodityInfo commodityInfo;
        public int gold;
        public string getitems;
    }
    public class GetCouponMsg
    {
        public int id;
        public int purchasenum;
    }
    public class GetCouponMsgReply
    {
        public string result;
        /// <summary>
        /// Uses the same field name as the exchange reply below.
        /// </summary>
        public int groupPruchaseCoupon;
    }

    public class RequestGroupPruchaseCouponExchangeListMsg
    {
    }

    public class GroupPruchaseCouponExchangeInfo
    {
        public int id;
        public int selfexchangenum;
        public int exchangenum;
    }

    public class RequestGroupPruchaseCouponExchangeListMsgReply
    {
        public string result;
        /// <summary>
        /// No initializer, so the list is null until assigned.
        /// </summary>
        public List<GroupPruchaseCouponExchangeInfo> exchangeInfos;
    }

    public class GroupPruchaseCouponExchangeMsg
    {
        public int id;
    }
    /// <summary>
    /// Holds totalexchangenum and singleexchangenum; the exchange reply carries one of these as
    /// newInfo.
    /// </summary>
    public class GroupPruchaseCouponExchangeNum
    {

        public int totalexchangenum;
        public int singleexchangenum;
    }
    public class GroupPruchaseCouponExchangeMsgReply
    {
        public string result;
        public int gold;
        public GroupPruchaseCouponExchangeNum newInfo;
        public int groupPruchaseCoupon;
    }
}
