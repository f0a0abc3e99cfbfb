/*
 * Pairs a dataid with a buynum count; both discount-shop replies use it as the element type of
 * their two lists.
 */
using UnityEngine;

namespace Messages
{
    public class ArmyShopInfo
    {
        public int dataid;
        public int buynum;
    }
}
