/*
 * Replies for one-off and repeated fashion strengthening, the repeated one also reporting the
 * stones spent; both keep battlePpint at -1 until set.
 */
using UnityEngine;

namespace Messages
{
    public class FashionIntensifyMsgReply
    {
        public string result;
        public string mongoID;
        public int money;
        public int baseLevel;
        public int battlePpint = -1;
    }
    public class FashionIntensifyTimesMsgReply
    {
        public string result;
        public string mongoID;
        public int money;
        public int costStoneNum;
        public int baseLevel;
        public int battlePpint = -1;
    }
}
