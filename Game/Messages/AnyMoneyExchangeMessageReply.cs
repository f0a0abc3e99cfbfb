/*
 * Holds exchangeType together with result, exchangeTime, nowGold and an items string.
 */
using UnityEngine;

namespace Messages
{
    public class AnyMoneyExchangeMessageReply
    {
        public string result;
        public int exchangeType;
        public int exchangeTime;
        public int nowGold;
        public string items;
    }
}
