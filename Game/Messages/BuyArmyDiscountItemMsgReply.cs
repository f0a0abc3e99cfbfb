/*
 * Holds result, dataId, newGold and items, plus two ArmyShopInfo lists, myInfo and shopItem, both
 * created empty so they are non-null unless reassigned.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Messages
{    
    public class BuyArmyDiscountItemMsgReply
    {
        public string result;
        public int dataId;     
        public int newGold;
        public string items;

        public List<ArmyShopInfo> myInfo = new List<ArmyShopInfo>();
        public List<ArmyShopInfo> shopItem = new List<ArmyShopInfo>();
    }
}
