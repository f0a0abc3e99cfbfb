/*
 * Messages for JJc ranking battles, the Lkkitousen climb and its boss, and account login. Ranking
 * data comes in two shapes: JJcRankingInfo arrays wrapped by TempJJcRankingInfos, and
 * JJcSceneRankingInfo in paged lists, while the ranking replies carry rankings as a string. Begin
 * and End messages come in pairs: the End request carries fields that match its Begin, such as
 * beAttackIndex, or the token and requestId that BeginLkkBossReply returns.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Implements IComparable by index alone, so List.Sort or Array.Sort puts entries in ascending
/// index order.
/// </summary>
public class JJcRankingInfo : System.IComparable<JJcRankingInfo>
{
    public int index=0;
    public int type=0;

    public string rolemongodbid;
    public string rolename;
    public int sex;
    public int fashion_id;
    public long roleBattlePoint;

    public int cardExcelid0;
    public int cardExcelid1;
    public int cardExcelid2;
    public int cardExcelid3;

    /// <summary>
    /// Delegates to int.CompareTo. Comparing index 3 with index 7 gives a negative value, so 3
    /// sorts first; equal indexes give 0 and keep no set order between them.
    /// </summary>
    public int CompareTo(JJcRankingInfo other)
    {
        return index.CompareTo(other.index);
    }
}
public class JJcSceneRankingInfo
{
    public string roleId;
    public string roleName;
    public int index;
    public int battlePoint ;
    public int level ;
    public int viplevel ;
    public string armyName;
    public int type;
    /// <summary>
    /// Unlike the ranking type above, these two fields start with set values: fashion_id at -1 and
    /// pro at "0".
    /// </summary>
    public int fashion_id = -1;
    public string pro = "0";
}
public class QuickJJcResult
{
    public string result;
    public string holidaitems;
    /// <summary>
    /// Starts empty, so a result with no awards still has a list.
    /// </summary>
    public List<OpenEmailGetItem> award = new List<OpenEmailGetItem>();
}
namespace Messages
{
    public class RequestJJcRankingList
    {
    }
    /// <summary>
    /// Wraps an array of JJcRankingInfo, whereas the ranking replies below carry rankings as a
    /// single string.
    /// </summary>
    public class TempJJcRankingInfos
    {
        public JJcRankingInfo[] rankings;
    }
    public class RequestJJcRankingListReply
    {
        public string result;
        public string rankings;
    }


    public class RefreshJJcRankingList
    {
    }
    public class RefreshJJcRankingListReply
    {
        public string result;
        public string rankings;
    }


    public class BeginJJcBattle
    {
        public int beAttackIndex;
    }
    /// <summary>
    /// Role data for both sides, and robotinfo, come as strings, not typed objects.
    /// </summary>
    public class BeginJJcBattleReply
    {
        public string result;
        public bool battleResult;
        public int jjccount;
        public int jjcMoney;
        public int robot;

        public string beattackroleinfo;
        public string robotinfo;
        public string myroleinfo;
    }

    public class EndJJcBattle
    {
        /// <summary>
        /// Repeats the beAttackIndex sent in BeginJJcBattle, together with the client's
        /// battleResult.
        /// </summary>
        public int beAttackIndex;
        public bool battleResult;
    }
    public class EndJJcBattleReply
    {
        public string result;
        /// <summary>
        /// A single OpenEmailGetItem here, whereas QuickJJcResult holds a list of them.
        /// </summary>
        public OpenEmailGetItem award;
        public int jjccount;
        public int jjcMoney;
        public int money;
        public int jjcextYbcount;
        public string holidaitems;
    }

    public class ExchangeJJcPoint
    {
        public int itemindex;
        public int itemid;
        public int exchangenum;
    }
    public class ExchangeJJcPointReply
    {
        public string result;
        public string items;
        public int itemindex;
        public int exchangetime;
        public int jjcPoint;
    }
    
    public class BuyJoinJJcCountMsg
    {
    }
    public class BuyJoinJJcCountMsgReply
    {
        public string result;
        public int gold;
        public int buyCount;
    }

    public class GetJJcRankingMsg
    {

        /// <summary>
        /// The page to fetch; the reply echoes pagenum next to myRank and that page's entries.
        /// </summary>
        public int pagenum;
    }
    public class GetJJcRankingMsgReply
    {
        public string result;
        public int pagenum;
        public int myRank;
        public List<JJcSceneRankingInfo> rankInfo = new List<JJcSceneRankingInfo>();
    }

    public class QuickChallenge
    {
        public int beAttackIndex;
    }
    public class QuickChallengeReply
    {
        public string result;
        public int jjccount;
        /// <summary>
        /// Each QuickJJcResult carries its own result string, holiday items and award list.
        /// </summary>
        public List<QuickJJcResult> resultList = new List<QuickJJcResult>();
    }


    public class GetLkkServerMaxpassMsg
    {
    }

    public class GetLkkServerMaxpassMsgReply
    {
        public string result;
        public int maxpass;
    }
    public class GetLkkPassTimeMsg
    {
        public int processID;
    }

    public class GetLkkPassTimeMsgReply
    {
        public string result;
        public int serverpasstime;
        public string serverpasstimerolename;
        public int mypasstime;

    }

    public class GetLkkBuffListMsg
    {

    }

    public class GetLkkBuffListMsgReply
    {
        public string result;
        public List<int> buffList = new List<int>();
    }

    public class BeginLkkitousen
    {
        public int process;
    }
    public class BeginLkkitousenReply
    {
        public string result;
        /// <summary>
        /// Begin returns a buff list, and EndLkkitousen sends a buffList back along with bout, win
        /// and totaltime.
        /// </summary>
        public List<int> buffList = new List<int>();
    }

    public class EndLkkitousen
    {
        public int process;
        public int bout;
        public int win;
        public int totaltime;
        public List<int> buffList = new List<int>();
    }
    public class EndLkkitousenReply
    {
        public string result;
        public string items;
        public int money;
        public int lkkitousenPoint;
        public int lkkitousenProcess;
        public int maxlkkitousenProcess;
        /// <summary>
        /// Only the End reply carries servermaxpass; the quick reply returns buffList instead.
        /// </summary>
        public int servermaxpass;
    }
    public class QuickLkkitousen
    {
        public int process;
    }
    public class QuickLkkitousenReply
    {
        public string result;
        public string items;
        public int money;
        public int lkkitousenPoint;
        public int lkkitousenProcess;
        public int maxlkkitousenProcess;
        public List<int> buffList = new List<int>();
    }
    
    public class OpenBoxMsg
    {

    }
    public class OpenBoxMsgReply
    {
        public string result;
        public string items;
        public int gold;
    }
    public class RefreshlkkitousenMsg
    {

    }
    public class RefreshlkkitousenMsgReply
    {
        public string result;
        public int gold;
        public int lkkitousenProcess;
    }

    public class GetlkkitousenListMsg
    {

    }

	/// <summary>
	/// level, viplevel and sex are bytes, so each holds 0 to 255; battleScore is a long like
	/// roleBattlePoint.
	/// </summary>
	public class lkkiousenInfo
	{
		public string rolemogoID;
		public string rolername;  
        public int passTime; 
		public int passMax; 
        public byte level;
        public byte viplevel;
		public long battleScore;
        public byte sex;
        public int fashion;
	}

    public class GetlkkitousenListMsgReply
    {
        public string result;
		/// <summary>
		/// No initializer, so the list is null until assigned.
		/// </summary>
		public List<lkkiousenInfo> lkkiouseninfolist;

    }
    public class BeginLkkBoss
    {
        public int requestId;
    }
    public class BeginLkkBossReply
    {
        public string result;
        /// <summary>
        /// This token goes back in EndLkkBoss together with requestId.
        /// </summary>
        public int token;
        public int requestId;
    }
    public class EndLkkBoss
    {
        public int token;
        public int requestId;
        /// <summary>
        /// isVictory is an int here, not a bool as in EndJJcBattle.
        /// </summary>
        public int isVictory;
    }
    public class EndLkkBossReply
    {
        public string result;
        public int requestId;
        public int isVictory;
        public int awardType;
        public int awardNum;
        public int firstNum;
        /// <summary>
        /// awardItem and firstItem start empty and firstType starts at -1, not at the type
        /// defaults.
        /// </summary>
        public string awardItem=string.Empty;
        public int firstType=-1;
        public string firstItem = string.Empty;
    }

    public class BuyLkkBossNum
    {

    }

    public class BuyLkkBossNumReply
    {
        public string result;
        public int nowGold;
    }
}

namespace Messages
{
    /// <summary>
    /// Login requests: a visitor login that sends only an info map, and a typed login that sends
    /// the same map. Both replies return a userID, and the typed one adds bandate and roleName.
    /// </summary>
    public class VisitorsLoginMsg
    {
        /// <summary>
        /// Starts as an empty dictionary, so keys can be added without creating it first.
        /// </summary>
        public Dictionary<string, string> info = new Dictionary<string, string>();
    }

    public class VisitorsLoginMsgReply
    {
        public string result;
        public string userID;
    }

    public class LoginMsg
    {
        public string type;
        public Dictionary<string, string> info = new Dictionary<string, string>();
    }

    public class LoginMsgReply
    {
        public string result;
        /// <summary>
        /// Stored as a long rather than an int.
        /// </summary>
        public long bandate;
        public string userID;
        public string roleName;
    }
}
