/*
 * Gift box messages: asking for a channel's box returns tipText and wechatText, and claiming a box
 * by giftboxid returns its items as one string.
 */
using UnityEngine;

namespace Messages
{
    public class GetGiftBoxMsg
    {
        public string channelname = string.Empty;
    }
    public class GetGiftBoxMsgReply
    {
        public string result;
        public string tipText;
        public string wechatText;
    }
    public class AcquireGiftBoxMsg
    {
        public string giftboxid;
    }
    public class AcquireGiftBoxMsgReply
    {
        public string result;
        public string getitems;
    }
}
