/*
 * Holds result plus myInfo and shopItem ArmyShopInfo lists, both created empty, in the same shape
 * as the discount buy reply.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Messages
{    
    public class GetArmyDiscountItemMsgReply
    {
        public string result;
        public List<ArmyShopInfo> myInfo = new List<ArmyShopInfo>();
        public List<ArmyShopInfo> shopItem = new List<ArmyShopInfo>();
    }
}
