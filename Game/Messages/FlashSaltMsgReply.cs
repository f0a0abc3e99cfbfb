/*
 * Buys a flash-sale item picked by group and item index; the reply returns gold and the gained
 * items as one string.
 */
using UnityEngine;

namespace Messages
{
    public class BuyIteminFlashSaltMsg
    {
        public int groupid;
        public int itemindex;
    }
    public class BuyIteminFlashSaltMsgReply
    {
        public string result;
        public int gold;
        public string getitems;
    }
}
