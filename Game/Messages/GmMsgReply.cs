/*
 * GM commands: each request asks for items or cards to be created, for money, gold, energy, VIP or
 * levels to be added, for state to be reset, for the bag to be cleared or for a test draw. Each
 * reply echoes the changed value next to a result string.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Messages
{
    public class GMCreateItemMsg
    {
        public int excelID;
        public int baseLevel;
        public int advLevel;
        public int num;
    }

    public class GMCreateItemMsgReply
    {
        public string result;
        public string info = null;
    }


    public class ShowMeTheMoneyMsg
    {
        public int money = 0;
    }

    public class ShowMeTheMoneyMsgReply
    {
        public string result;
        public int money=0;
    }

    public class GmAddJewel
    {
        public int gold=0;
    }

    public class GmAddJewelReply
    {
        public string result;
        public int gold=0;
    }

    public class GmLevelUPMsg
    {
        public int upLevel;
    }

    public class GmLevelUPMsgReply
    {
        public string result;
        public int upLevel;
    }

    public class GmCreateCardMsg
    {
        public int cardExcelID;
    }
    public class GmCreateCardMsgReply
    {
        public string result;
        public string info;
    }
    public class GmResetStateMsg
    {
    }
    public class GmResetStateMsgReply
    {
        public string result;
    }
    public class GmCardLevelup
    {
        /// <summary>
        /// The card is named here by a string id, while GmCreateCardMsg uses an int excel id.
        /// </summary>
        public string cardid;
        public int level;
    }
    public class GmCardLevelupReply
    {
        public string result;
        public string mongoid;
        public int level;
    }
    /// <summary>
    /// type is sent and echoed in the reply beside the drawn items.
    /// </summary>
    public class GmTestluckdraw
    {
        public int type;
    }
    public class GmTestluckdrawReply
    {
        public string result;
        public int type;
        /// <summary>
        /// Stays null unless the reply fills it, like info in GMCreateItemMsgReply.
        /// </summary>
        public string items=null;
    }
    public class GMClearBag
    {
    }
    public class GMClearBagReply
    {
        public string result;
    }

    public class GmSetMainProgerss
    {
    }
    /// <summary>
    /// Unlike the other replies here, it has no result field at all.
    /// </summary>
    public class GmSetMainProgerssReply
    {
    }
    public class GMAddEnergy
    {
        public int energy;
    }
    public class GMAddEnergyReply
    {
        public string result;
        public int energy;
    }
    /// <summary>
    /// Has no fields; the reply reports the resulting vipLevel.
    /// </summary>
    public class GMAddVIP
    {
    }
    public class GMAddVIPReply
    {
        public string result;
        public int vipLevel;
    }

    public class GMResetBeginning
    {
    }
    public class GMResetBeginningReply
    {
        public string result;
    }
    public class GMGiveMeABoss
    {

    }
    public class GMGiveMeABossReply
    {
        /// <summary>
        /// Both lists start empty, so a reply with no bosses still yields lists to loop over.
        /// </summary>
        public List<int> bossComeonList = new List<int>();
        public List<int> bossComeonKilledList = new List<int>();
    }
}
