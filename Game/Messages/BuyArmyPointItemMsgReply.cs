/*
 * Holds result, dataId, buyNum and the newPoint, newGold, newMoney and newLuckydrawPoint ints;
 * items starts as an empty string.
 */
using UnityEngine;

namespace Messages
{
    public class BuyArmyPointItemMsgReply
    {
        public string result;
        public int dataId;
        public int buyNum;
        public int newPoint;
        public int newGold;
        public int newMoney;
        public int newLuckydrawPoint;

        public string items = string.Empty;
    }
}
