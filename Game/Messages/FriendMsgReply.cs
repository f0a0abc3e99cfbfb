/*
 * Friend features as request and reply pairs: listing, recommending, sending and answering
 * requests, chatting, friend PK and buying PK attempts, deleting, notices and gifts. Requests name
 * the other role by a string id, and each reply leads with a result string. Friend lists start as
 * empty lists rather than null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Messages
{
    /// <summary>
    /// Has no fields; the message type alone makes the request.
    /// </summary>
    public class UpdateFriendListMsg 
    {

    }
    public class UpdateFriendListMsgReply
    {
        public string result;
        public List<FriendSaveInfo> friendList = new List<FriendSaveInfo>();
    }
    public class RecommendFriendMsg
    {
        public int type;
    }
    public class RecommendFriendMsgReply
    {
        public string result;
        public List<FriendSaveInfo> friendList = new List<FriendSaveInfo>();
    }
    public class RequestFriendToOtherMsg
    {
        /// <summary>
        /// Both fields start non-null, so a request that fills only one still sends a value for the
        /// other.
        /// </summary>
        public string mongoID = "0";
        public string otherName = string.Empty;
    }
    public class RequestFriendToOtherMsgReply
    {
        public string result;
    }
    public class RespondFriendRequestMsg 
    {
        public string roleID;
        public int respond;
    }
    public class RespondFriendRequestMsgReply
    {
        public string result;
        public FriendSaveInfo friendInfo;
    }
    public class SendFriendTalkMsg
    {
        public string roleID;
        public FriendTalkInfo talkInfo;
    }
    public class SendFriendTalkMsgReply
    {
        public string result;
    }
    public class RequestFriendPKMsg
    {
        public string rolemongoid;
    }
    public class RequestFriendPKMsgReply
    {
        public string result;
        /// <summary>
        /// Friend role data comes as a single string, not a typed object.
        /// </summary>
        public string friendroleinfo;
        public int friendpknum;
    }
    public class EndFriendPKMsg 
    {
        public string roleID;
        /// <summary>
        /// Sent by the client with the fight's outcome; the reply returns the new points, gold and
        /// card stones.
        /// </summary>
        public bool pkResult;
    }
    public class EndFriendPKMsgReply
    {
        public string result;
        public int newpoint;
        public int newgold;
        public int cardstone;
        public string holidaitems;
        /// <summary>
        /// items starts non-null, while holidaitems keeps the default null until set.
        /// </summary>
        public string items = string.Empty;
    }
    public class FriendDeleteMsg
    {
        public string rolemongoid;
    }
    public class FriendDeleteMsgReply
    {
        public string result;
        public string rolemongoid;
    }
    public class ReadFriendNoticeMsg
    {

    }
    public class ReadFriendNoticeMsgReply
    {
        public string result;
    }
    public class BuyFriendPKMsg
    {
    }
    public class BuyFriendPKMsgReply
    {
        public string result;
        public int buyPkCount;
        public int newGold;
    }
    public class GetSystemFriendName
    {

    }
    public class GetSystemFriendNameReply
    {
        public string result;
        public string friendName;
    }

    public class PresentGiftMsg
    {
        public string roleID;
    }
    public class PresentGiftMsgReply
    {
        public string result;
        public string roleID;
    }
    public class ReceiveGiftMsg
    {
        public string roleID;
    }
    public class ReceiveGiftMsgReply
    {
        public string result;
        public string roleID;
        /// <summary>
        /// The array has no initializer, so it is null until assigned.
        /// </summary>
        public ItemSaveInfo[] awards;
    }
}
