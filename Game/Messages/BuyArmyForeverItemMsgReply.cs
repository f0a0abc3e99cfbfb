/*
 * Holds newPoint, newMoney and newGold ints; items defaults to an empty string, not null.
 */
using UnityEngine;

namespace Messages
{    
    public class BuyArmyForeverItemMsgReply
    {
        public string result;
        public int dataId;
        public int newPoint;
        public int newMoney;
        public int newGold;
        public string items = string.Empty;
    }
}
