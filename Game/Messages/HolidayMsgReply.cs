/*
 * Holiday event messages: fetching the active holiday with its dates and states, claiming behavior
 * and exchange awards, and trading deal items. Award replies return items as a string plus the
 * updated PlayerHolidayInfo. The two helper classes at the top sit in the global namespace.
 */
using UnityEngine;
using System.Collections.Generic;
public class DeleteDateBehaviorNameInfo
{
    public List<string> names;
}
/// <summary>
/// Serializable lets Unity's serializer handle this class, including its deleteids list.
/// </summary>
[System.Serializable]
public class DeleteHolidayItem
{
    public List<int> deleteids;
}
namespace Messages
{
    public class GetNowHolidayIDMsg
    {
    }
    public class GetNowHolidayIDMsgReply
    {
        public string result;
        public int actholidayid;
        public int startDate;
        public int endDate;
        public int getDate;
        public string openState;
        public string getState;
    }
    public class GetBehaviorAwardMsg
    {
        public int id;
        public int selectID;
    }
    public class GetBehaviorAwardMsgReply
    {
        public string result;
        public string items;
        public PlayerHolidayInfo holidayinfo;
    }
    public class GetHolidayExchangeAwardMsg
    {
        public int id;
        public int selectID;
    }
    public class GetHolidayExchangeAwardMsgReply
    {
        public string result;
        public string items;
        public PlayerHolidayInfo holidayinfo;
        /// <summary>
        /// The consume fields default to 0 and report what the exchange used up, by type, id and
        /// count.
        /// </summary>
        public int consumeItemType = 0;
        public int consumeItemID = 0;
        public int consumeItemNum = 0;
    }
    public class ExchangeDealItemMsg
    {
        public string itemmongoid;
        public int num;
    }
    public class ExchangeDealItemMsgReply
    {
        public string result;
        public string itemmongoid;
        public string items;
        public int num;
    }
}
